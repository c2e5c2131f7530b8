<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.SumWaiters" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Сумма по официантам</title>
</head>
<body>
    <form id="SumWaitersForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Сумма по официантам"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
