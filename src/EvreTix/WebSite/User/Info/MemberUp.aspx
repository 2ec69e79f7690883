<%@ Page Language="C#" AutoEventWireup="true" CodeFile="MemberUp.aspx.cs" Inherits="User_Info_MemberUp" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员组升级</title></head>
<body>
<form id="form1" runat="server">
    <p>用户名：<asp:Label ID="LblUser" runat="server" /></p>
    <p>会员组：<asp:Label ID="LblUserGrade" runat="server" /></p>
    <p>资金余额：<asp:Label ID="LblBalance" runat="server" /></p>
    <asp:RadioButtonList ID="MemberUpRule" runat="server" />
    <asp:Button ID="EBtnSubmit" runat="server" Text="升级" OnClick="EBtnSubmit_Click" />
</form>
</body>
</html>
