<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderLineItemMove" %>
<asp:Label ID="lblErrorInfo" runat="server" />
<asp:Panel ID="FormPanel" runat="server" />
<asp:UpdatePanel ID="MainContentPanel" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Label ID="Label7" runat="server" />
<asp:TextBox ID="tbQuantityToMove" runat="server" />
<asp:RequiredFieldValidator ID="QuantityToMoveRequired" runat="server" ControlToValidate="tbQuantityToMove" Display="Dynamic" ErrorMessage="*" />
<asp:RangeValidator ID="QuantityToMoveRangeValidator" runat="server" ControlToValidate="tbQuantityToMove" Display="Dynamic" ErrorMessage="*" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
<asp:RadioButton ID="rbExistingShipment" runat="server" GroupName="TargetShipment" OnCheckedChanged="rbExistingShipment_CheckedChanged" />
<asp:DropDownList ID="ddlShipments" runat="server" OnSelectedIndexChanged="ddlShipments_SelectedIndexChanged" />
<asp:RequiredFieldValidator ID="ShipmentRequiredValidator" runat="server" ControlToValidate="ddlShipments" Display="Dynamic" ErrorMessage="*" />
<asp:RadioButton ID="rbNewShipment" runat="server" GroupName="TargetShipment" OnCheckedChanged="rbNewShipment_CheckedChanged" />
<asp:Label ID="Label1" runat="server" />
<table><tr id="NewShippingRow" runat="server"><td></td></tr></table>
<table id="tblNewShippingDetails" runat="server"></table>
<asp:Label ID="lblAddress" runat="server" />
<asp:HiddenField ID="hfSelectedShippingAddress" runat="server" />
<asp:DropDownList ID="ddlNewShippingAddress" runat="server" />
<asp:RequiredFieldValidator ID="NewAddressRequiredValidator" runat="server" ControlToValidate="ddlNewShippingAddress" Display="Dynamic" ErrorMessage="*" />
<asp:Label ID="lblShippingMethod" runat="server" />
<asp:DropDownList ID="ddlNewShippingMethod" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="ShippingMethodId" OnSelectedIndexChanged="ddlNewShippingMethod_SelectedIndexChanged" />
<asp:RequiredFieldValidator ID="ShippingMethodRequiredValidator" runat="server" ControlToValidate="ddlNewShippingMethod" Display="Dynamic" ErrorMessage="*" />
<asp:CheckBox ID="chkboxChargeForFromShipmentChange" runat="server" />
<asp:Label ID="lblChargeForFromShipment" runat="server" />
<asp:CheckBox ID="chkboxChargeForToShipmentChange" runat="server" />
<asp:Label ID="lblChargeForToShipment" runat="server" />
