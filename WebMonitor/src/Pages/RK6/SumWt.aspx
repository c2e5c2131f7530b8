<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK6.WtSum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Суммы по официантам</title>
</head>
<body>
    <form id="WtSumForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Суммы по официантам"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
