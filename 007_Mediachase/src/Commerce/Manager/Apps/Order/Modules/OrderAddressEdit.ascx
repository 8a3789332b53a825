<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderAddressEdit" %>
<asp:DropDownList ID="ddlAddresses" runat="server" DataTextField="Name" DataValueField="Name" />
<asp:RequiredFieldValidator ID="AddressRequiredValidator" runat="server" ControlToValidate="ddlAddresses" Display="Dynamic" ErrorMessage="*" />
