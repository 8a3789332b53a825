<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderCreateReturn" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="console" TagName="ListViewWithoutDockTop" Src="~/Apps/Customer/Modules/CalretecListViewControlWithoutDockTop.ascx" %>
<%@ Register TagPrefix="console" TagName="BlockHeaderLight" Src="~/Apps/Common/Design/BlockHeaderLight.ascx" %>
<asp:UpdatePanel ID="DialogContentPanel" runat="server" UpdateMode="Conditional">
	<ContentTemplate>
		<asp:Label ID="lblErrorInfo" runat="server" CssClass="ibn-error" />
		<console:ListViewWithoutDockTop ID="MyListView" runat="server" ShowTopToolbar="true" MainUpdatePanel-UpdateMode="Conditional" />
		<console:BlockHeaderLight ID="BlockHeaderLight1" runat="server" />
		<table>
			<tr><td><asp:Label ID="Label13" runat="server" Text="Items total:" /></td><td><asp:Label ID="ItemsTotal" runat="server" /></td></tr>
			<tr><td><asp:Label ID="Label12" runat="server" Text="Invalidated discounts:" /></td><td><asp:Label ID="InvalidDiscountsTotal" runat="server" /></td></tr>
			<tr><td></td><td><asp:Label ID="OrderTotal" runat="server" /></td></tr>
		</table>
		<console:BlockHeaderLight ID="InvalidDiscountsBlockHeader" runat="server" />
		<asp:PlaceHolder ID="NoInvalidatedDiscounts" runat="server">None</asp:PlaceHolder>
		<asp:Repeater ID="rptInvalidDiscounts" runat="server">
			<ItemTemplate><div><%# Eval("Description") %>: <%# Eval("SavedAmount") %></div></ItemTemplate>
		</asp:Repeater>
		<console:BlockHeaderLight ID="bhl" runat="server" />
		<asp:Label ID="Label7" runat="server" Text="Comments:" AssociatedControlID="tbComments" />
		<asp:TextBox ID="tbComments" runat="server" TextMode="MultiLine" />
	</ContentTemplate>
</asp:UpdatePanel>
<mc:IMButton ID="btnSave" runat="server" Text="OK" OnServerClick="btnSave_ServerClick" />
<mc:IMButton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnServerClick="btnCancel_ServerClick" />
