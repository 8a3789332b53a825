<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ReturnOrderLineItemEdit" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<asp:Panel ID="FormPanel" runat="server">
	<asp:UpdatePanel ID="MainContentPanel" runat="server" UpdateMode="Conditional">
		<ContentTemplate>
			<table>
				<tr id="LineItemSelectRow" runat="server"><td><asp:Label ID="Label5" runat="server" Text="Line item:" /></td><td><asp:DropDownList ID="OriginalLineItems" runat="server" AutoPostBack="true" DataTextField="Code" DataValueField="LineItemId" /></td></tr>
				<tr><td><asp:Label ID="Label7" runat="server" Text="Code:" /></td><td><asp:Label ID="CodeLabel" runat="server" /></td></tr>
				<tr><td><asp:Label ID="Label1" runat="server" Text="Name:" /></td><td><asp:Label ID="DisplayName" runat="server" /></td></tr>
				<tr><td><asp:Label ID="Label3" runat="server" Text="List price:" /></td><td><asp:Label ID="ListPrice" runat="server" /></td></tr>
				<tr><td><asp:Label ID="LabelPlacePrice" runat="server" Text="Placed price:" /></td><td><asp:Label ID="PlacedPrice" runat="server" /></td></tr>
				<tr><td><asp:Label ID="LabelDiscount" runat="server" Text="Discount:" /></td><td><asp:Label ID="Discount" runat="server" /></td></tr>
				<tr><td><asp:Label ID="Label6" runat="server" Text="Quantity:" /></td><td><asp:Label ID="QuantityText" runat="server" /></td></tr>
				<tr><td><asp:Label ID="Label2" runat="server" Text="Return quantity:" /></td><td><asp:TextBox ID="ReturnQuantity" runat="server" />
					<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ReturnQuantity" Display="Dynamic" Text="*" />
					<asp:RangeValidator ID="QuantityRangeValidator" runat="server" ControlToValidate="ReturnQuantity" Type="Double" MinimumValue="0" Display="Dynamic" Text="*" />
					<asp:CompareValidator ID="CompareValidator" runat="server" ControlToValidate="ReturnQuantity" Operator="DataTypeCheck" Type="Double" Display="Dynamic" Text="*" /></td></tr>
				<tr><td id="DivReturnReason" runat="server"><asp:Label ID="LabelReturnReason" runat="server" Text="Return reason:" /></td><td><asp:DropDownList ID="ReturnReasonList" runat="server" /></td></tr>
			</table>
		</ContentTemplate>
	</asp:UpdatePanel>
</asp:Panel>
<c1:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<c1:IMButton ID="btnCancel" runat="server" />
