<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.ShoppingCartStatus" %>
<asp:Button ID="btnEditCurrency" runat="server" Text="Edit currency" />
<asp:Button ID="btnEditMarket" runat="server" Text="Edit market" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblNo" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="lblCreated" runat="server" />
<asp:Label ID="Label5" runat="server" />
<asp:Label ID="lblOrderLevelDiscount" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:Label ID="lblOrderTotal" runat="server" />
<asp:Label ID="lblCurrency" runat="server" />
<asp:Label ID="lblCurrencyValue" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="lblMarket" runat="server" />
