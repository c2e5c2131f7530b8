<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.Balance" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Баланс</title>
</head>
<body>
    <form id="BalanceForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Баланс"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
