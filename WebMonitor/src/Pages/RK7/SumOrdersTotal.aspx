<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.SumOrdersTotal" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Сумма по заказам: все серверы</title>
</head>
<body>
    <form id="SumOrdersTotalForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Сумма по заказам: все серверы"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
