<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.PaymentPlanStatus" %>
<asp:Button ID="btnEditInfo" runat="server" Text="Edit info" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblNo" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="lblCreated" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:Label ID="lblOrderTotal" runat="server" />
<asp:Label ID="lblCurrency" runat="server" />
<asp:Label ID="lblCurrencyValue" runat="server" />
