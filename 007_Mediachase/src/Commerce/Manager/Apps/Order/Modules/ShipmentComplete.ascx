<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ShipmentComplete" %>
<asp:Label ID="InfoLabel" runat="server" />
<table id="InfoTable" runat="server"></table>
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="ShipmentIdLabel" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="CustomerLabel" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:Literal ID="AddressLabel" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="MethodLabel" runat="server" />
<asp:Label ID="Label5" runat="server" />
<asp:TextBox ID="TrackingNumber" runat="server" />
<asp:RequiredFieldValidator ID="TrackingNumberValidator" runat="server" ControlToValidate="TrackingNumber" Display="Dynamic" ErrorMessage="*" />
