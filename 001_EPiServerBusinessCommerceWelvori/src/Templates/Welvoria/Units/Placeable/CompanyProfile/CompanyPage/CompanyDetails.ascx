<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage.CompanyDetails" %>
<div class="enoCompanyDetails">
    <% if (CurrentCustomerContact != null && CurrentCustomerContact.ContactOrganization != null) { %><h2><%: CurrentCustomerContact.ContactOrganization.Name %></h2><% } %>
    <p><%: CompanyMembers %></p>
    <asp:LinkButton ID="EditSettingsCommand" runat="server" OnClick="EditSettingsCommand_Click" Text="Edit" CausesValidation="false" />
</div>
