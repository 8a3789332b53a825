<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.PaymentMethodSelectControl" %>
<%@ Register TagPrefix="meta" Namespace="Mediachase.Commerce.Manager.Core.MetaData" Assembly="Mediachase.Commerce.Manager" %>
<asp:Panel ID="pnlAmount" runat="server">
	<asp:Label ID="Label1" runat="server" Text="Amount:" />
	<asp:TextBox ID="tbAmount" runat="server" />
	<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="tbAmount" Type="Double" MinimumValue="0" MaximumValue="1000000000" Display="Dynamic" ErrorMessage="*" />
</asp:Panel>
<div>
	<asp:Label ID="Label2" runat="server" Text="Payment method:" />
	<asp:DropDownList ID="PaymentMethodList" runat="server" AutoPostBack="true" DataMember="PaymentMethod" DataTextField="Name" DataValueField="PaymentMethodId" />
</div>
<asp:PlaceHolder ID="MetaPlaceHolder" runat="server" />
<meta:PaymentSelectEditTab ID="MetaDataTab" runat="server" />
