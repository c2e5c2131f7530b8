<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.BalanceSystem" %>
<!DOCTYPE html>
<html>
<head>
    <title>Системный баланс</title>
</head>
<body>
    <form id="BalanceSystemForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Системный баланс"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
