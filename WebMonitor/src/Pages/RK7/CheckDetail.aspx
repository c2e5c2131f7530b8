<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebMonitor.Pages.RK7.CheckDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Чек</title>
</head>
<body>
    <form id="CheckDetailForm" runat="server">
        <asp:Label ID="TitleLabel" runat="server" Text="Чек"></asp:Label>
        <asp:PlaceHolder ID="PlaceHolder" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
