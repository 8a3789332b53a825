<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="BundleExternalResources.aspx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.BundleExternalResources" %>
<asp:Repeater ID="externalResource" runat="server">
    <ItemTemplate><a href="<%# Container.DataItem %>"><%# GetAssetName((string)Container.DataItem) %></a></ItemTemplate>
</asp:Repeater>
