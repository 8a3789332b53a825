<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderCompleteReturnForm" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="order" TagName="PaymentTransactionTypeControl" Src="~/Apps/Order/Modules/PaymentTransactionTypeControl.ascx" %>
<%@ Register TagPrefix="order" TagName="PaymentMethodSelectControl" Src="~/Apps/Order/Modules/PaymentMethodSelectControl.ascx" %>
<asp:Label ID="lblErrorInfo" runat="server" ForeColor="Red" Visible="false" />
<asp:BulletedList ID="blWarnings" runat="server" />
<table>
	<tr><td>Items total:</td><td><asp:Label ID="lblItemsTotal" runat="server" /></td></tr>
	<tr><td>Invalid discounts:</td><td><asp:Label ID="lblInvalidDiscountsTotal" runat="server" /></td></tr>
	<tr><td>Exchange total:</td><td><asp:Label ID="lblExchangeTotal" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label1" runat="server" Text="Refund:" /></td>
		<td><asp:TextBox ID="tbAmount" runat="server" />
			<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAmount" Display="Dynamic" ErrorMessage="*" />
			<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="tbAmount" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic" ErrorMessage="*" /></td></tr>
</table>
<order:PaymentTransactionTypeControl ID="TransactionTypeControl1" runat="server" />
<order:PaymentMethodSelectControl ID="PaymentMethodSelectControl1" runat="server" UseAmountControl="false" />
<div>
	<mc:IMButton ID="btnSave" runat="server" Text="OK" OnServerClick="btnSave_ServerClick" />
	<mc:IMButton ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnServerClick="btnCancel_ServerClick" />
</div>
