<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderGroupQuickEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" CssClass="ibn-error" />
<table>
	<tr>
		<td><asp:Label ID="Label7" runat="server" Text="Currency:" AssociatedControlID="ddOrderCurrencyList" /></td>
		<td><asp:DropDownList ID="ddOrderCurrencyList" runat="server" DataTextField="Name" DataValueField="CurrencyCode" /></td>
	</tr>
</table>
<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
