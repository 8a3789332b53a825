<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OptionalPaymentMethodList" %>
<asp:ListView ID="OptionalPaymentOptionList" runat="server" EnableViewState="false" DataKeyNames="SystemKeyword" OnItemDataBound="OptionalPaymentOptionList_ItemDataBound">
    <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate>
        <li><asp:CheckBox ID="PaymentOptionCheckBox" runat="server" Text='<%# Eval("Name") %>' />
            <asp:PlaceHolder ID="PaymentOptionHolder" runat="server" /></li>
    </ItemTemplate>
</asp:ListView>
<asp:Label ID="PayByGiftCardString" runat="server" /> <asp:Label ID="RemainToPayString" runat="server" />
<asp:LinkButton ID="UpdateRemainingCost" runat="server" OnClick="UpdateRemainingCost_Click" Text="Update" />
