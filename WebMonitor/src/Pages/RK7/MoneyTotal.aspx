<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.MoneyTotal" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Выручка: все серверы</title>
</head>
<body>
    <form id="MoneyTotalForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Выручка: все серверы"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
