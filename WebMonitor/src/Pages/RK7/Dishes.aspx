<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.Dishes" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Потребление блюд</title>
</head>
<body>
    <form id="DishesForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Потребление блюд"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
