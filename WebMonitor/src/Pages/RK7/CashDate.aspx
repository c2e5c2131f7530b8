<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.CashDate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Кассовая дата</title>
</head>
<body>
    <form id="CashDateForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Кассовая дата"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
