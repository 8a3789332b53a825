<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CreditOnAccount.ConfigurePayment" %>
<asp:Literal ID="Literal1" runat="server" Text="Company payment method" /> <asp:CheckBox ID="IsCompanyPaymentMethod" runat="server" />
