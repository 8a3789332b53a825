<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.BreadCrumbs" %>
<%@ Register TagPrefix="EPiServer" Namespace="EPiServer.Web.WebControls" Assembly="EPiServer" %>
<EPiServer:PageList ID="EpiBreadCrumps" runat="server">
    <HeaderTemplate><div class="enoBreadCrumbs"></HeaderTemplate>
    <ItemTemplate><%# GetElements((EPiServer.Core.PageData)Container.DataItem) %></ItemTemplate>
    <SeparatorTemplate> / </SeparatorTemplate>
    <FooterTemplate></div></FooterTemplate>
</EPiServer:PageList>
