<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.PaymentTransactionTypeControl" %>
<asp:Panel ID="pnlTransactionType" runat="server" />
<asp:DropDownList ID="ddlTransactionType" runat="server" />
<asp:Panel ID="pnlOrderPayments" runat="server" />
<asp:Label ID="ExistingPayments" runat="server" />
<asp:RadioButtonList ID="rblOrderPayments" runat="server" />
