<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MySettings.AccountDetails" %>
<script runat="server">
    // The language file's texts of the validators whose code-behind sets none (it sets those of the custom validators).
    protected void Page_Load(object sender, EventArgs e)
    {
        RequiredFirstName.ErrorMessage = RequiredLastName.ErrorMessage = RequiredEmail.ErrorMessage = Translate("/Welvoria/validation/required");
        FirstNameHtmlAndScriptAreNotAllowed.ErrorMessage = LastNameHtmlAndScriptAreNotAllowed.ErrorMessage = Translate("/Welvoria/validation/htmlandscriptarenotallowed");
    }
</script>
<div class="enoAccountDetails">
    <asp:DropDownList ID="TitleDropDownList" runat="server" />
    <asp:CustomValidator ID="TitleCustomValidator" runat="server" />
    <asp:TextBox ID="FirstNameText" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFirstName" runat="server" ControlToValidate="FirstNameText" />
    <asp:RegularExpressionValidator ID="FirstNameHtmlAndScriptAreNotAllowed" runat="server" ControlToValidate="FirstNameText" ValidationExpression="[^<>]*" />
    <asp:TextBox ID="LastNameText" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredLastName" runat="server" ControlToValidate="LastNameText" />
    <asp:RegularExpressionValidator ID="LastNameHtmlAndScriptAreNotAllowed" runat="server" ControlToValidate="LastNameText" ValidationExpression="[^<>]*" />
    <asp:TextBox ID="EmailText" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredEmail" runat="server" ControlToValidate="EmailText" />
    <asp:CustomValidator ID="EmailCustomValidator" runat="server" ControlToValidate="EmailText" />
    <input type="checkbox" id="ChangePasswordOption" runat="server" />
    <asp:TextBox ID="CurrentPasswordText" runat="server" TextMode="Password" />
    <asp:CustomValidator ID="CurrentPasswordCustomValidator" runat="server" />
    <asp:TextBox ID="PasswordText" runat="server" TextMode="Password" />
    <asp:CustomValidator ID="PasswordCustomValidator" runat="server" />
    <asp:TextBox ID="ConfirmPasswordText" runat="server" TextMode="Password" />
    <asp:CustomValidator ID="ConfirmPasswordCustomValidator" runat="server" />
    <input type="checkbox" id="ReceiveNewsletterOption" runat="server" />
    <input type="checkbox" id="ReceiveOffersOption" runat="server" />
</div>
