<%@ Page Language="C#" AutoEventWireup="true" CodeFile="PostPurse.aspx.cs" Inherits="EvreTix.WebSite.User.PostPurse" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>赠送金额</title></head>
<body>
<form id="form1" runat="server">
    <asp:HiddenField ID="HdnUserID" runat="server" />
    <input type="hidden" id="rblExp" runat="server" value="3" />
    <p>您的余额：<asp:Label ID="lblCoin" runat="server" />元</p>
    <p>对方用户名：<asp:TextBox ID="UserName2" runat="server" /></p>
    <p>对方Email：<asp:TextBox ID="UserEmail" runat="server" /></p>
    <p>金额：<asp:TextBox ID="TxtScore" runat="server" /></p>
    <p>说明：<asp:TextBox ID="TxtDetail" runat="server" /></p>
    <asp:Button ID="EBtnSubmit" runat="server" Text="赠送" OnClick="EBtnSubmit_Click" />
    <asp:Button ID="Button1" runat="server" Text="返回" OnClick="Button1_Click" />
</form>
</body>
</html>
