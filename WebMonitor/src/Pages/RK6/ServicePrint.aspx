<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.ServicePrint" %>
<!DOCTYPE html>
<html>
<head>
    <title>Заказы клиентов</title>
</head>
<body>
    <form id="ServicePrintForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Заказы клиентов"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
