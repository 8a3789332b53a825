<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.GiftCard.PaymentMethod" %>
<%-- The checkout loads this control with its payment method's system keyword, GiftCard, as its ID, and validates the group of that ID. --%>
<asp:TextBox ID="CardNumber" runat="server" />
<asp:RequiredFieldValidator ID="CCRequiredValidator" runat="server" ControlToValidate="CardNumber" ValidationGroup="GiftCard" Display="Dynamic" ErrorMessage="*" />
<asp:TextBox ID="CardCSC" runat="server" />
<asp:RequiredFieldValidator ID="CIDValidator" runat="server" ControlToValidate="CardCSC" ValidationGroup="GiftCard" Display="Dynamic" ErrorMessage="*" />
