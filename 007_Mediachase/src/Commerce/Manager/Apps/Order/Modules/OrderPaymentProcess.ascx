<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderPaymentProcess" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="order" TagName="PaymentTransactionTypeControl" Src="~/Apps/Order/Modules/PaymentTransactionTypeControl.ascx" %>
<%@ Register TagPrefix="order" TagName="PaymentMethodSelectControl" Src="~/Apps/Order/Modules/PaymentMethodSelectControl.ascx" %>
<asp:Label ID="lblErrorInfo" runat="server" ForeColor="Red" />
<order:PaymentTransactionTypeControl ID="TransactionTypeControl1" runat="server" />
<order:PaymentMethodSelectControl ID="PaymentMethodSelectControl1" runat="server" />
<div>
	<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
	<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
</div>
