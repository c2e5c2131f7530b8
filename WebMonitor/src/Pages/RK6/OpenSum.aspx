<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.OpenSum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Открытые суммы</title>
</head>
<body>
    <form id="OpenSumForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Открытые суммы"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
