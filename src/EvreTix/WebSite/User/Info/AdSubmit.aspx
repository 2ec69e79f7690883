<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AdSubmit.aspx.cs" Inherits="User_Info_AdSubmit" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>广告提交</title></head>
<body>
<form id="form1" runat="server">
    <p>名称：<input type="text" id="Proname" runat="server" /></p>
    <p>价格：<input type="text" id="Wholesaleone" runat="server" /></p>
</form>
</body>
</html>
