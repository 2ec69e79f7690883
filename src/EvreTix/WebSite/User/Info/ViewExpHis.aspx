<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ViewExpHis.aspx.cs" Inherits="EvreTix.WebSite.User.Info.ViewExpHis" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>积分记录</title></head>
<body>
<form id="form1" runat="server">
    <p>时间：<asp:Label ID="LblOperDate" runat="server" /></p>
    <p>IP：<asp:Label ID="LblOperatorIP" runat="server" /></p>
    <p>积分：<asp:Label ID="LblCount" runat="server" /></p>
    <p>说明：<asp:Label ID="LblDetail" runat="server" /></p>
    <p>操作人：<asp:Label ID="LblOperator" runat="server" /></p>
</form>
</body>
</html>
