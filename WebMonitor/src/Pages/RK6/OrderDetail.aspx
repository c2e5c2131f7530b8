<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.OrderDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Заказ</title>
</head>
<body>
    <form id="OrderDetailForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Заказ"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
