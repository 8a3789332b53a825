<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.GiftCard.ConfigurePayment" %>
<asp:Literal ID="Literal1" runat="server" Text="Gift card is optional" /> <asp:CheckBox ID="IsOptional" runat="server" />
