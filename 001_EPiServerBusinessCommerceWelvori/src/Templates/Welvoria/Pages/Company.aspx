<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CompanyAuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="CompanyDetails" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/CompanyPage/CompanyDetails.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="EditCompanyAccount" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/CompanyPage/EditCompanyAccount.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="CompanyOrders" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/CompanyPage/CompanyOrders.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="LatestReviews" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/LatestReviews.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:CompanyDetails runat="server" />
    <Welvoria:EditCompanyAccount runat="server" />
    <Welvoria:CompanyOrders runat="server" />
    <Welvoria:LatestReviews runat="server" />
</asp:Content>
