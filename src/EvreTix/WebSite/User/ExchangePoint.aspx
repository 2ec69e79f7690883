<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ExchangePoint.aspx.cs" Inherits="EvreTix.WebSite.User.ExchangePoint" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>兑换点券</title></head>
<body>
<form id="form1" runat="server">
    <h3>兑换<asp:Label ID="Nav1" runat="server" /></h3>
    <p>用户名：<asp:Label ID="LblUser" runat="server" /></p>
    <p><asp:Literal ID="LitPointName2" runat="server" />：<asp:Label ID="LblUserPoint" runat="server" /></p>
    <p>资金余额：<asp:Label ID="LblBalance" runat="server" /></p>
    <p>积分：<asp:Label ID="LblUserExp" runat="server" /></p>
    <p><asp:RadioButton ID="RblBalance" runat="server" GroupName="Exchange" Checked="true" Text="使用资金兑换" /><asp:Literal ID="LitPointName3" runat="server" />：
        <asp:TextBox ID="TxtBalance" runat="server" />元（兑换比率：<asp:Label ID="LblMoneyRate" runat="server" />）</p>
    <p><asp:RadioButton ID="RblExp" runat="server" GroupName="Exchange" Text="使用积分兑换" /><asp:Literal ID="LitPointName4" runat="server" />：
        <asp:TextBox ID="TxtExp" runat="server" />分（兑换比率：<asp:Label ID="LblExpRate" runat="server" />）</p>
    <asp:Button ID="EBtnSubmit" runat="server" Text="兑换" OnClick="EBtnSubmit_Click" /><asp:Literal ID="LitPointName5" runat="server" />
</form>
</body>
</html>
