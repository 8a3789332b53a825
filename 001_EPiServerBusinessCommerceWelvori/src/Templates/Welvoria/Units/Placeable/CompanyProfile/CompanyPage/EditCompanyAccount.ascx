<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage.EditCompanyAccount" %>
<script runat="server">
    // The language file's texts of the validators.
    protected void Page_Load(object sender, EventArgs e)
    {
        RequiredCompanyText.ErrorMessage = Translate("/Welvoria/validation/required");
        CompanyNameHtmlAndScriptAreNotAllowed.ErrorMessage = Translate("/Welvoria/validation/htmlandscriptarenotallowed");
    }
</script>
<div class="enoEditCompanyAccount">
    <asp:TextBox ID="CompanyNameText" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredCompanyText" runat="server" ControlToValidate="CompanyNameText" />
    <asp:RegularExpressionValidator ID="CompanyNameHtmlAndScriptAreNotAllowed" runat="server" ControlToValidate="CompanyNameText" ValidationExpression="[^<>]*" />
    <asp:DropDownList ID="BusinessCategoryList" runat="server" DataTextField="Name" DataValueField="Name" />
    <asp:LinkButton ID="SaveCommand" runat="server" OnClick="SaveCommand_Click" Text="Save" />
    <asp:LinkButton ID="CancelCommand" runat="server" OnClick="CancelCommand_Click" Text="Cancel" CausesValidation="false" />
</div>
