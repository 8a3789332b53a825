<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.BillingAddress" %>
<%@ Register TagPrefix="design" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<design:BlockHeaderLight ID="bhl" runat="server" />
<table>
	<tr><td><asp:Label ID="lblCustomerText" runat="server" Text="Customer:" /></td><td><asp:Label ID="lblCustomer" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label2" runat="server" Text="Billing address:" /></td><td><asp:Label ID="lblAddress" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label3" runat="server" /></td><td><asp:Label ID="Label4" runat="server" /></td></tr>
</table>
