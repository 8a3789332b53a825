<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="WelcomeStep" Src="~/Templates/Welvoria/Units/Placeable/CompanyCheckoutWelcomeStep.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressStep" Src="~/Templates/Welvoria/Units/Placeable/CompanyCheckoutAddressStep.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="PaymentStep" Src="~/Templates/Welvoria/Units/Placeable/CompanyPaymentStep.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="ConfirmationStep" Src="~/Templates/Welvoria/Units/Placeable/CheckoutConfirmationStep.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:WelcomeStep ID="WelcomeStep" runat="server" />
    <Welvoria:AddressStep ID="AddressStep" runat="server" />
    <Welvoria:PaymentStep ID="PaymentStep" runat="server" />
    <Welvoria:ConfirmationStep ID="ConfirmationStep" runat="server" Visible="false" />
</asp:Content>
