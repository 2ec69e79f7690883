<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ExchangeSilverCoin.aspx.cs" Inherits="User_Info_ExchangeSilverCoin" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>积分兑换银币</title></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="Login" runat="server" Visible="false">
        <p>请输入二级密码：<asp:TextBox ID="Second" runat="server" TextMode="Password" />
        <asp:Button ID="sure" runat="server" Text="确定" OnClick="sure_Click" /></p>
    </asp:Panel>
    <asp:Panel ID="DV_show" runat="server">
        <p>用户名：<asp:Label ID="LblUser" runat="server" /></p>
        <p>银币：<asp:Label ID="LblSilverCoin" runat="server" /></p>
        <p>积分：<asp:Label ID="LblUserExp" runat="server" /></p>
        <p>使用积分兑换银币：<asp:TextBox ID="TxtExp" runat="server" />分（兑换比率：<asp:Label ID="LblExpRate" runat="server" />）</p>
        <asp:Button ID="EBtnSubmit" runat="server" Text="兑换" OnClick="EBtnSubmit_Click" />
    </asp:Panel>
</form>
</body>
</html>
