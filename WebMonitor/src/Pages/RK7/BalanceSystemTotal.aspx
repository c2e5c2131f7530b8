<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.BalanceSystemTotal" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Системный баланс: все серверы</title>
</head>
<body>
    <form id="BalanceSystemTotalForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Системный баланс: все серверы"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
