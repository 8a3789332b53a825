<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyPaymentStep" %>
<asp:Label ID="OrderDiscountString" runat="server" /> <asp:Label ID="TotalCostString" runat="server" />
