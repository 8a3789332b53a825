<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderShippingMethodEdit" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<asp:Panel ID="FormPanel" runat="server" />
<asp:Label ID="Label5" runat="server" />
<asp:DropDownList ID="ddlShippingMethods" runat="server" DataTextField="Name" DataValueField="ShippingMethodId" />
<asp:RequiredFieldValidator ID="ShippingMethodRequiredValidator" runat="server" ControlToValidate="ddlShippingMethods" Display="Dynamic" ErrorMessage="*" />
