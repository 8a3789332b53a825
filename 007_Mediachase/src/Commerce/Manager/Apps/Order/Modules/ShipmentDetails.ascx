<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ShipmentDetails" %>
<%@ Register TagPrefix="console" TagName="ListViewWithoutDockTop" Src="~/Apps/Customer/Modules/CalretecListViewControlWithoutDockTop.ascx" %>
<%@ Register TagPrefix="console" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<console:BlockHeaderLight ID="BlockHeaderLight1" runat="server" />
<table>
	<tr>
		<td><asp:Label ID="Label4" runat="server" Text="Shipping address:" /></td>
		<td><asp:Literal ID="lblShipAddress" runat="server" /></td>
	</tr>
	<tr>
		<td><asp:Label ID="Label1" runat="server" Text="Shipping method:" /></td>
		<td><asp:Label ID="lblShipMethod" runat="server" /></td>
	</tr>
</table>
<console:ListViewWithoutDockTop ID="MyListView" runat="server" />
