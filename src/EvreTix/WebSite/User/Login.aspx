<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Login.aspx.cs" Inherits="EvreTix.WebSite.User.Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员登录</title></head>
<body>
<form id="form1" runat="server">
    <p>用户名：<asp:TextBox ID="TxtUserName" runat="server" /></p>
    <p>密码：<asp:TextBox ID="TxtPassword" runat="server" TextMode="Password" /></p>
    <asp:Button ID="EBtnSubmit" runat="server" Text="登录" OnClick="EBtnSubmit_Click" />
</form>
</body>
</html>
