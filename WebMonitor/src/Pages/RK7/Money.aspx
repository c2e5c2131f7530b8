<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.Money" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Выручка</title>
</head>
<body>
    <form id="MoneyForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Выручка"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
