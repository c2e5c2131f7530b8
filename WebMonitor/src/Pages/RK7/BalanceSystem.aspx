<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.BalanceSystem" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Системный баланс</title>
</head>
<body>
    <form id="BalanceSystemForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Системный баланс"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
