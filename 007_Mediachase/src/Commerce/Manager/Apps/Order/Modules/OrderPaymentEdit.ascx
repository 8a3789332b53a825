<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderPaymentEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="meta" Namespace="Mediachase.Commerce.Manager.Core.MetaData" Assembly="Mediachase.Commerce.Manager" %>
<asp:Label ID="lblErrorInfo" runat="server" ForeColor="Red" />
<asp:UpdatePanel ID="DialogContentPanel" runat="server" UpdateMode="Conditional">
	<ContentTemplate>
		<table>
			<tr><td><asp:Label ID="Label5" runat="server" Text="Payment type:" /></td>
				<td><asp:DropDownList ID="PaymentType" runat="server" AutoPostBack="true" />
					<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="PaymentType" Display="Dynamic" ErrorMessage="*" /></td></tr>
			<tr><td><asp:Label ID="Label1" runat="server" Text="Payment method:" /></td>
				<td><asp:Label ID="Label2" runat="server" /><asp:DropDownList ID="PaymentMethodList" runat="server" DataTextField="Name" DataValueField="PaymentMethodId" />
					<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="PaymentMethodList" Display="Dynamic" ErrorMessage="*" /></td></tr>
			<tr><td><asp:Label ID="Label6" runat="server" Text="Name:" /></td>
				<td><asp:Label ID="Label7" runat="server" /><asp:TextBox ID="Name" runat="server" /></td></tr>
			<tr><td><asp:Label ID="Label8" runat="server" Text="Amount:" /></td>
				<td><asp:Label ID="Label9" runat="server" /><asp:TextBox ID="Amount" runat="server" />
					<asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="Amount" Display="Dynamic" ErrorMessage="*" />
					<asp:RangeValidator ID="RangeValidatorAmount" runat="server" ControlToValidate="Amount" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic" ErrorMessage="*" /></td></tr>
			<tr><td><asp:Label ID="Label10" runat="server" Text="Status:" /></td>
				<td><asp:Label ID="Label11" runat="server" /><asp:DropDownList ID="PaymentStatus" runat="server">
					<asp:ListItem Value="Pending" /><asp:ListItem Value="Processed" /><asp:ListItem Value="Failed" /></asp:DropDownList></td></tr>
			<tr><td colspan="2"><asp:Label ID="Label12" runat="server" /><asp:PlaceHolder ID="MetaPlaceHolder" runat="server" />
				<meta:EditTab ID="MetaDataTab" runat="server" /></td></tr>
		</table>
	</ContentTemplate>
</asp:UpdatePanel>
<div>
	<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
	<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
</div>
