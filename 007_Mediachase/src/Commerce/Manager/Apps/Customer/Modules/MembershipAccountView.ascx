<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customer.Modules.MembershipAccountView" %>
<%@ Register TagPrefix="uc" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<uc:BlockHeaderLight ID="bhl" runat="server" />
<table><tr id="trUsername" runat="server"><td></td></tr></table>
<asp:Label ID="UserNameLabel" runat="server" />
<asp:Literal ID="lblUserName" runat="server" />
<asp:Label ID="Label11" runat="server" />
<asp:Label ID="IsLockedOut" runat="server" />
<table><tr id="trDescription" runat="server"><td></td></tr></table>
<asp:Label ID="lblDescr" runat="server" />
<asp:Literal ID="lblDecr" runat="server" />
<asp:Label ID="Label8" runat="server" />
<asp:Label ID="LastActivityDate" runat="server" />
<table><tr id="trEmail" runat="server"><td></td></tr></table>
<asp:Label ID="Label3" runat="server" />
<asp:Literal ID="lblEmail" runat="server" />
<asp:Label ID="Label12" runat="server" />
<asp:Label ID="LastLoginDate" runat="server" />
<table><tr id="trPasswordChanged" runat="server"><td></td></tr></table>
<asp:Label ID="Label13" runat="server" />
<asp:Label ID="LastPasswordChangedDate" runat="server" />
<table><tr id="trNoAccount" runat="server"><td></td></tr></table>
<asp:Label ID="Label2" runat="server" />
<asp:Button ID="btnDeleteAccount" runat="server" Text="Delete account" />
<asp:LinkButton ID="btnRefresh" runat="server" Text="Refresh" />
