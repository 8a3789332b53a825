<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SideMenu" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/SideMenuControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AccountDetails" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/MySettings/AccountDetails.ascx" %>
<script runat="server">
    // The unit's save: the member's details, once its validators pass, behind the anti-forgery token.
    protected void SaveSettings_Click(object sender, EventArgs e)
    {
        AccountDetailsControl.UpdateAccountDetails();
    }
</script>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:SideMenu runat="server" />
    <Welvoria:AccountDetails ID="AccountDetailsControl" runat="server" />
    <asp:Button ID="SaveSettings" runat="server" Text="Save" OnClick="SaveSettings_Click" />
</asp:Content>
