<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CreditOnAccount.PaymentMethod" %>
<asp:Literal ID="Message" runat="server" />
