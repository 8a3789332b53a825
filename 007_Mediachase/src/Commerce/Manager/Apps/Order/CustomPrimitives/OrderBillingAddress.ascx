<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.OrderBillingAddress" %>
<asp:Label ID="Label1" runat="server" />
<asp:Literal ID="addrName" runat="server" />
<button id="btnEditAddress" runat="server">Edit address</button>
<asp:Literal ID="Literal1" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Literal ID="lblAddress" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:Literal ID="lblPhone" runat="server" />
