<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.PaymentTransactionTypeControl" %>
<asp:Panel ID="pnlTransactionType" runat="server">
	Transaction type: <asp:DropDownList ID="ddlTransactionType" runat="server" AutoPostBack="true" />
</asp:Panel>
<asp:Panel ID="pnlOrderPayments" runat="server" Visible="false">
	<asp:Label ID="ExistingPayments" runat="server" Text="Existing payments:" />
	<asp:RadioButtonList ID="rblOrderPayments" runat="server" AutoPostBack="true" />
</asp:Panel>
