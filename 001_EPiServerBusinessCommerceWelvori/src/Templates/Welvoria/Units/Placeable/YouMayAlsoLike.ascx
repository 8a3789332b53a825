<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="YouMayAlsoLike.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.YouMayAlsoLike" %>
<%@ Register TagPrefix="Welvoria" TagName="EntryQuantityControl" Src="EntryQuantityControl.ascx" %>
<asp:Repeater ID="YouMayAlsoLikeItemsList" runat="server">
    <ItemTemplate>
        <div class="enoCrossSellItem">
            <%# Mediachase.Commerce.Website.Helpers.StoreHelper.GetEntryDisplayName((Mediachase.Commerce.Catalog.Objects.Entry)Container.DataItem) %>
            <Welvoria:EntryQuantityControl ID="CrossSellQuantity" runat="server" />
            <asp:LinkButton ID="AddCrossSell" runat="server" CommandName="Add" CommandArgument='<%# ((Mediachase.Commerce.Catalog.Objects.Entry)Container.DataItem).ID %>' />
        </div>
    </ItemTemplate>
</asp:Repeater>
