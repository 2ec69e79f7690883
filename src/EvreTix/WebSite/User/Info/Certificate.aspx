<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Certificate.aspx.cs" Inherits="User_Info_Certificate" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>我的证书</title></head>
<body>
<form id="form1" runat="server">
    <asp:Image ID="Image1" runat="server" AlternateText="证书" />
</form>
</body>
</html>
