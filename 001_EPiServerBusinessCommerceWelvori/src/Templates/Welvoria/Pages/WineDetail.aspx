<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages.WineDetail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form runat="server">
        <asp:PlaceHolder ID="ProductInfoHolder" runat="server" />
        <div><%= FooterAdvertise %></div>
    </form>
</body>
</html>
