<%@ Page Language="C#" AutoEventWireup="true" CodeFile="PostPointP.aspx.cs" Inherits="User_Info_PostPointP" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>赠送积分</title></head>
<body>
<form id="form1" runat="server">
    <asp:HiddenField ID="HdnUserID" runat="server" />
    <input type="hidden" id="rblExp" runat="server" value="3" />
    <p>您的余额：<asp:Label ID="lblCoin" runat="server" />元</p>
    <p>对方用户名：<asp:TextBox ID="UserName2" runat="server" AutoPostBack="true" OnTextChanged="UserName2_TextChanged" />
        真实姓名：<asp:Label ID="TrueName" runat="server" /></p>
    <p>积分：<asp:TextBox ID="TxtScore" runat="server" AutoPostBack="true" OnTextChanged="TxtScore_TextChanged" /></p>
    <p>佣金：<asp:TextBox ID="Txtpurse" runat="server" />元</p>
    <p>说明：<asp:TextBox ID="TxtDetail" runat="server" /></p>
    <p>二级密码：<asp:TextBox ID="Second" runat="server" TextMode="Password" /></p>
    <asp:Button ID="EBtnSubmit" runat="server" Text="赠送" OnClick="EBtnSubmit_Click" />
    <asp:Button ID="Button1" runat="server" Text="返回" OnClick="Button1_Click" />
</form>
</body>
</html>
