<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.CompanyAuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="CompanyDetails" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/CompanyPage/CompanyDetails.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="EditCompanyAccount" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/CompanyPage/EditCompanyAccount.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="CompanyOrders" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/CompanyPage/CompanyOrders.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="LatestReviews" Src="~/Templates/Welvoria/Units/Placeable/CompanyProfile/LatestReviews.ascx" %>
<script runat="server">
    // The details' Edit shows the company account form, which starts hidden; its save or cancel shows the details again.
    protected void CompanyDetails_EditSettings(object sender, EventArgs e)
    {
        EditCompanyAccountControl.Visible = true;
    }

    protected void EditCompanyAccount_Done(object sender, EventArgs e)
    {
        CompanyDetailsControl.Visible = true;
    }
</script>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:CompanyDetails ID="CompanyDetailsControl" runat="server" OnEditSettings="CompanyDetails_EditSettings" />
    <Welvoria:EditCompanyAccount ID="EditCompanyAccountControl" runat="server" OnSaveSettings="EditCompanyAccount_Done" OnCancelSettings="EditCompanyAccount_Done" />
    <Welvoria:CompanyOrders runat="server" />
    <Welvoria:LatestReviews runat="server" />
</asp:Content>
