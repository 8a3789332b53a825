<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderLineItemEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="meta" Namespace="Mediachase.Commerce.Manager.Core.MetaData" Assembly="Mediachase.Commerce.Manager" %>
<asp:Label ID="lblErrorInfo" runat="server" ForeColor="Red" />
<table>
	<tr><td><asp:Label ID="Label7" runat="server" Text="Code:" /></td><td><asp:Label ID="CodeLabel" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label1" runat="server" Text="Name:" /></td><td><asp:Label ID="DisplayNameLabel" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label3" runat="server" Text="List price:" /></td><td><asp:Label ID="ListPrice" runat="server" /></td></tr>
	<tr><td><asp:Label ID="LabelPlacedPrice" runat="server" Text="Placed price:" /></td>
		<td><asp:TextBox ID="PlacedPrice" runat="server" />
			<asp:RequiredFieldValidator ID="rfvPlacedPrice" runat="server" ControlToValidate="PlacedPrice" Display="Dynamic" ErrorMessage="*" />
			<asp:RangeValidator ID="rvPlacedPrice" runat="server" ControlToValidate="PlacedPrice" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic" ErrorMessage="*" /></td></tr>
	<tr id="DiscountDescrRow" runat="server"><td><asp:Label ID="Label4" runat="server" Text="Discount:" /></td>
		<td id="DiscountDescrCell" runat="server"><asp:TextBox ID="DiscountDescription" runat="server" />
			<asp:TextBox ID="DiscountAmount" runat="server" />
			<asp:DropDownList ID="DiscountAmountType" runat="server"><asp:ListItem Value="1" Text="%" /><asp:ListItem Value="2" Text="Value" /></asp:DropDownList>
			<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="DiscountAmount" Display="Dynamic" ErrorMessage="*" />
			<asp:CustomValidator ID="DiscountAmountValidator" runat="server" ControlToValidate="DiscountAmount" Display="Dynamic" ErrorMessage="*" OnServerValidate="DiscountAmountValidate" /></td></tr>
	<tr><td><asp:Label ID="Label13" runat="server" /><asp:Label ID="Label5" runat="server" /><asp:Label ID="Label2" runat="server" Text="Quantity:" /></td>
		<td><asp:TextBox ID="Quantity" runat="server" AutoPostBack="true" />
			<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Quantity" Display="Dynamic" ErrorMessage="*" />
			<asp:RangeValidator ID="RangeValidator3" runat="server" ControlToValidate="Quantity" Type="Double" MinimumValue="0.01" MaximumValue="1000000000" Display="Dynamic" ErrorMessage="*" /></td></tr>
	<tr id="chargeForShipmentRow" runat="server"><td colspan="2"><asp:CheckBox ID="chkboxChargeForShipmentChange" runat="server" /> <asp:Label ID="lblChargeForShipment" runat="server" Text="Charge for the shipment change" /></td></tr>
</table>
<meta:EditTab ID="MetaDataTab" runat="server" />
<div>
	<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
	<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
</div>
