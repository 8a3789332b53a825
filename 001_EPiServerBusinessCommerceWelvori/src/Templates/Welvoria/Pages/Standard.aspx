<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages.Standard" %>
<%@ Register TagPrefix="Welvoria" TagName="BreadCrumbs" Src="~/Templates/Welvoria/Units/Static/BreadCrumbs.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="FooterModule" Src="~/Templates/Welvoria/Units/Static/FooterModule.ascx" %>
<!DOCTYPE html>
<html>
<head><title><%: Heading %></title></head>
<body>
    <Welvoria:BreadCrumbs runat="server" />
    <h1><%: Heading %></h1>
    <div><%= CurrentPage["MainBody"] %></div>
    <Welvoria:FooterModule runat="server" />
</body>
</html>
