<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.EntryTypes.CatalogEntry" %>
<%@ Register TagPrefix="meta" Namespace="Mediachase.Commerce.Manager.Core.MetaData" Assembly="Mediachase.Commerce.Manager" %>
<table>
	<tr id="VariationRow" runat="server">
		<td>Variation:</td>
		<td><asp:DropDownList ID="VariationList" runat="server" AutoPostBack="true" /></td>
	</tr>
	<tr id="WarehouseRow" runat="server">
		<td>Warehouse:</td>
		<td>
			<asp:DropDownList ID="WarehouseList" runat="server" AutoPostBack="true" />
			<asp:CustomValidator ID="WarehouseValidator" runat="server" ControlToValidate="WarehouseList" OnServerValidate="WarehouseList_Validate" Display="Dynamic" Text="*" />
		</td>
	</tr>
	<tr id="PackageItemsRow" runat="server">
		<td colspan="2">
			<asp:DataGrid ID="PackageItemsGrid" runat="server" AutoGenerateColumns="false">
				<Columns>
					<asp:BoundColumn DataField="ID" HeaderText="Code" />
					<asp:BoundColumn DataField="DisplayName" HeaderText="Name" />
					<asp:BoundColumn DataField="Quantity" HeaderText="Quantity" />
				</Columns>
			</asp:DataGrid>
		</td>
	</tr>
	<tr id="BundleItemsRow" runat="server">
		<td colspan="2">
			<asp:Literal ID="Literal1" runat="server" Text="Bundle items:" />
			<asp:DataGrid ID="BundleItemsGrid" runat="server" AutoGenerateColumns="false">
				<Columns>
					<asp:BoundColumn DataField="ID" HeaderText="Code" />
					<asp:BoundColumn DataField="DisplayName" HeaderText="Name" />
					<asp:BoundColumn DataField="Quantity" HeaderText="Quantity" />
				</Columns>
			</asp:DataGrid>
		</td>
	</tr>
	<tr id="SuggestedPriceRow" runat="server">
		<td>Suggested price:</td>
		<td><asp:DropDownList ID="SuggestedPriceList" runat="server" AutoPostBack="true" /></td>
	</tr>
	<tr id="DisplayPriceRow" runat="server">
		<td><asp:Literal ID="DisplayPriceLiteral" runat="server" Text="Price:" /></td>
		<td><asp:Label ID="DisplayPriceLabel" runat="server" /></td>
	</tr>
	<tr id="UnitPriceRow" runat="server">
		<td><asp:Literal ID="PriceLiteral" runat="server" Text="Unit price:" /></td>
		<td>
			<asp:TextBox ID="UnitPrice" runat="server" AutoPostBack="true" OnTextChanged="UnitPrice_TextChanged" />
			<asp:RequiredFieldValidator ID="PriceRFValidator" runat="server" ControlToValidate="UnitPrice" Display="Dynamic" Text="*" />
			<asp:RangeValidator ID="PriceRangeValidator" runat="server" ControlToValidate="UnitPrice" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic" Text="*" />
			<asp:HiddenField ID="UnitPriceStatus" runat="server" />
		</td>
	</tr>
	<tr id="QuantityValueRow" runat="server">
		<td><asp:Literal ID="QuantityLiteral" runat="server" Text="Quantity:" /></td>
		<td>
			<asp:TextBox ID="QuantityValue" runat="server" AutoPostBack="true" Text="1" />
			<asp:RequiredFieldValidator ID="QuantityRFValidator" runat="server" ControlToValidate="QuantityValue" Display="Dynamic" Text="*" />
			<asp:RangeValidator ID="QuantityRangeValidator" runat="server" ControlToValidate="QuantityValue" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic" Text="*" />
		</td>
	</tr>
	<tr id="InventoryRow" runat="server">
		<td><asp:Literal ID="InStockLiteral" runat="server" Text="In stock:" /></td>
		<td><asp:Label ID="InStockLabel" runat="server" /> <asp:Literal ID="ReservedLiteral" runat="server" Text="Reserved:" /> <asp:Label ID="ReservedLabel" runat="server" /></td>
	</tr>
	<tr id="DiscountRow" runat="server">
		<td><asp:Literal ID="DiscountLiteral" runat="server" Text="Discount:" /></td>
		<td>
			<asp:TextBox ID="DiscountAmount" runat="server" />
			<asp:DropDownList ID="DiscountAmountType" runat="server">
				<asp:ListItem Text="%" Value="1" />
				<asp:ListItem Text="Value" Value="2" />
			</asp:DropDownList>
			<asp:CustomValidator ID="DiscountAmountValidator" runat="server" ControlToValidate="DiscountAmount" OnServerValidate="DiscountAmountValidator_Validate" Display="Dynamic" Text="*" />
		</td>
	</tr>
	<tr id="DiscountDescrRow" runat="server">
		<td id="DiscountDescrCell" runat="server" colspan="2"><asp:TextBox ID="DiscountDescr" runat="server" /></td>
	</tr>
	<tr id="DiscountTotalRow" runat="server">
		<td><asp:Literal ID="DiscountTotalLiteral" runat="server" Text="Discount total:" /></td>
		<td><asp:Label ID="DiscountTotalLabel" runat="server" /></td>
	</tr>
	<tr id="TotalRow" runat="server">
		<td><asp:Literal ID="TotalLiteral" runat="server" Text="Total:" /></td>
		<td><asp:Label ID="TotalLabel" runat="server" /></td>
	</tr>
</table>
<meta:EditTab ID="MetaDataTab" runat="server" />
