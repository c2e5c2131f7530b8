<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.SumWaitersTotal" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Сумма по официантам: все серверы</title>
</head>
<body>
    <form id="SumWaitersTotalForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Сумма по официантам: все серверы"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
