<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="YouMayAlsoLikeTab.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.YouMayAlsoLikeTab" %>
<asp:Repeater ID="YouMayAlsoLikeList" runat="server">
    <ItemTemplate>
        <div class="enoAlsoLikeItem" data-code="<%# GetAssociationProductCode(Container.DataItem) %>"><%# GetAssociationDisplayName(Container.DataItem) %></div>
    </ItemTemplate>
</asp:Repeater>
