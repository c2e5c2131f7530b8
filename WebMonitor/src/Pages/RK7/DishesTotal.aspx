<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.DishesTotal" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Потребление блюд: все серверы</title>
</head>
<body>
    <form id="DishesTotalForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Потребление блюд: все серверы"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
