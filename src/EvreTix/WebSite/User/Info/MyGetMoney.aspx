<%@ Page Language="C#" AutoEventWireup="true" CodeFile="MyGetMoney.aspx.cs" Inherits="User_Info_MyGetMoney" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>推广返利收入</title></head>
<body>
<form id="form1" runat="server">
    <p>推广会员：<asp:Label ID="lblCountNum" runat="server" />个，有效：<asp:Label ID="lblCountIsVal" runat="server" />个，收入：<asp:Label ID="lblIncome" runat="server" />元</p>
    <asp:HiddenField ID="hfRemoney" runat="server" />
    <asp:Panel ID="content" runat="server">
        <table>
            <tr><th>推广会员</th><th>有效</th></tr>
            <asp:Repeater ID="repf" runat="server">
                <ItemTemplate><tr><td><%# GetName(Eval("RecommUserId").ToString()) %></td><td><%# GetisVal(Eval("isValid").ToString()) %></td></tr></ItemTemplate>
            </asp:Repeater>
        </table>
        <p>共<asp:Label ID="Allnum" runat="server" />条 <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Prevpage" runat="server" />
            <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
            页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
            <asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" />条/页
            转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页</p>
        <asp:Button ID="btnRe" runat="server" Text="转入资金" OnClick="btnRe_Click" />
    </asp:Panel>
    <asp:Panel ID="nocontent" runat="server">暂无推广记录</asp:Panel>
</form>
</body>
</html>
