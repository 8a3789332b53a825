<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage.EditCompanyAccount" %>
<div class="enoEditCompanyAccount">
    <asp:TextBox ID="CompanyNameText" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredCompanyText" runat="server" ControlToValidate="CompanyNameText" />
    <asp:RegularExpressionValidator ID="CompanyNameHtmlAndScriptAreNotAllowed" runat="server" ControlToValidate="CompanyNameText" ValidationExpression="[^<>]*" />
    <asp:DropDownList ID="BusinessCategoryList" runat="server" />
    <asp:LinkButton ID="SaveCommand" runat="server" OnClick="SaveCommand_Click" Text="Save" />
    <asp:LinkButton ID="CancelCommand" runat="server" OnClick="CancelCommand_Click" Text="Cancel" CausesValidation="false" />
</div>
