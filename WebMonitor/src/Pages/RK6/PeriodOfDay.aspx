<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.PeriodOfDay" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Выручка по периодам дня</title>
</head>
<body>
    <form id="PeriodOfDayForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Выручка по периодам дня"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
