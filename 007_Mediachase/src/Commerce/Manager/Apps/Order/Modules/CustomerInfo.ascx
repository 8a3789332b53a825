<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.CustomerInfo" %>
<%@ Register TagPrefix="design" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<design:BlockHeaderLight ID="bhl" runat="server" />
<table>
	<tr><td><asp:Label ID="Label1" runat="server" Text="Customer ID:" /></td><td><asp:Label ID="lblCustId" runat="server" /></td></tr>
	<tr><td><asp:Label ID="lblCustomerText" runat="server" Text="Customer:" /></td><td><asp:Label ID="lblCustomer" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label2" runat="server" Text="E-mail:" /></td><td><asp:Label ID="lblEmailAddress" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label3" runat="server" /></td><td><asp:Label ID="Label4" runat="server" /></td></tr>
</table>
<asp:Button ID="btnCancelOrder" runat="server" Text="Cancel order" />
