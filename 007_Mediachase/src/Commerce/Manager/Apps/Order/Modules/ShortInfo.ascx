<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ShortInfo" %>
<table>
	<tr>
		<td><asp:Label ID="Label2" runat="server" Text="Order #:" /> <asp:Label ID="lblOrderNo" runat="server" /></td>
		<td><asp:Label ID="Label3" runat="server" Text="Total:" /> <asp:Label ID="lblTotal" runat="server" /></td>
		<td><asp:Label ID="Label1" runat="server" Text="Customer:" /> <asp:Label ID="lblCustomer" runat="server" /></td>
		<td><asp:Label ID="Label6" runat="server" Text="Status:" /> <asp:Label ID="lblStatus" runat="server" /></td>
		<td id="cellParentOrder" runat="server" visible="false"><asp:Label ID="Label4" runat="server" Text="Parent order:" /> <asp:HyperLink ID="linkParentOrder" runat="server" /></td>
	</tr>
</table>
