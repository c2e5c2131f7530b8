<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.SumOrders" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Сумма по заказам</title>
</head>
<body>
    <form id="SumOrdersForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Сумма по заказам"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
