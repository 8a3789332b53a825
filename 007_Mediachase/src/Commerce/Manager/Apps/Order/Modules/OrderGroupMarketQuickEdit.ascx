<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.OrderGroupMarketQuickEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<asp:Label ID="lblErrorInfo" runat="server" CssClass="ibn-error" />
<table>
	<tr>
		<td><asp:Label ID="Label7" runat="server" Text="Market:" AssociatedControlID="ddOrderMarketList" /></td>
		<td><asp:DropDownList ID="ddOrderMarketList" runat="server" DataTextField="MarketName" DataValueField="MarketId" /></td>
	</tr>
</table>
<mc:IMButton ID="btnSave" runat="server" OnServerClick="btnSave_ServerClick" />
<mc:IMButton ID="btnCancel" runat="server" CausesValidation="false" />
