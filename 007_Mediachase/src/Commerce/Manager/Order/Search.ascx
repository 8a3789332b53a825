<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Order.OrderSearchList" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<%@ Register TagPrefix="orders" Namespace="Mediachase.Commerce.Orders.DataSources" Assembly="Mediachase.Commerce" %>
<mc:McLayout ID="MainLayout" runat="server">
<mc:McDock ID="DockTop" runat="server" />
<asp:Panel ID="pnlMain" runat="server" DefaultButton="btnSearch">
	<table>
		<tr>
			<td><asp:Literal ID="Literal1" runat="server" Text="Type:" /></td>
			<td>
				<asp:DropDownList ID="ClassType" runat="server" AutoPostBack="true">
					<asp:ListItem Text="Purchase orders" Value="PurchaseOrder" />
					<asp:ListItem Text="Carts" Value="ShoppingCart" />
					<asp:ListItem Text="Payment plans" Value="PaymentPlan" />
				</asp:DropDownList>
			</td>
			<td><asp:Literal ID="Literal4" runat="server" Text="Date:" /></td>
			<td><asp:DropDownList ID="DateRange" runat="server" AutoPostBack="true" /></td>
			<td><asp:Literal ID="lbRmaDescr" runat="server" Text="RMA #:" /></td>
			<td><asp:TextBox ID="tbRmaNUmber" runat="server" /></td>
		</tr>
		<tr>
			<td><asp:Literal ID="Literal5" runat="server" Text="Customer:" /></td>
			<td><asp:TextBox ID="CustomerKeyword" runat="server" /></td>
			<td><asp:Literal ID="Literal2" runat="server" Text="Status:" /></td>
			<td><asp:DropDownList ID="OrderStatusList" runat="server" /></td>
			<td><console:CalendarDatePicker ID="StartDate" runat="server" /></td>
		</tr>
		<tr>
			<td><asp:Literal ID="Literal3" runat="server" Text="Order #:" /></td>
			<td><asp:TextBox ID="OrderNumber" runat="server" /></td>
			<td><asp:Literal ID="Literal6" runat="server" Text="E-mail:" /></td>
			<td><asp:TextBox ID="CustomerEmail" runat="server" /></td>
			<td><asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_OnClick" /></td>
		</tr>
		<tr>
			<td><asp:Literal ID="Literal8" runat="server" Text="Market:" /></td>
			<td><asp:DropDownList ID="MarketsList" runat="server" DataTextField="value" DataValueField="key" /></td>
			<td><console:CalendarDatePicker ID="EndDate" runat="server" /></td>
			<td><asp:Literal ID="Literal7" runat="server" Text="Phone:" /></td>
			<td><asp:TextBox ID="CustomerPhone" runat="server" /></td>
			<td>
				<asp:UpdatePanel ID="upSearchButton" runat="server" UpdateMode="Conditional">
					<ContentTemplate><asp:Button ID="btnSearch" runat="server" Text="Search" /></ContentTemplate>
				</asp:UpdatePanel>
			</td>
		</tr>
	</table>
</asp:Panel>
<orders:OrderDataSource ID="OrderListDataSource" runat="server" />
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="OrderSearchList" />
</mc:McLayout>
