<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Payments.MetaData.Authorize.EditTab" %>
<%@ Register TagPrefix="web" Namespace="Mediachase.Commerce.Website.Controls" Assembly="Mediachase.Commerce.Website" %>
<asp:Image ID="Image1" runat="server" /><asp:Image ID="Image2" runat="server" /><asp:Image ID="Image3" runat="server" /><asp:Image ID="Image4" runat="server" />
<table>
	<tr><td><asp:Label ID="Label7" runat="server" Text="Name on card:" /></td><td><asp:TextBox ID="creditCardName" runat="server" />
		<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="creditCardName" Display="Dynamic" Text="*" /></td></tr>
	<tr><td><asp:Label ID="Label8" runat="server" Text="Card number:" /></td><td><asp:TextBox ID="creditCardNumber" runat="server" />
		<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="creditCardNumber" Display="Dynamic" Text="*" />
		<web:CreditCardValidator ID="CCValidator" runat="server" ControlToValidate="creditCardNumber" Display="Dynamic" Text="*" /></td></tr>
	<tr><td><asp:Label ID="Label9" runat="server" Text="Expiration:" /></td><td><asp:Label ID="Label10" runat="server" /><asp:DropDownList ID="creditCardExpireMonth" runat="server" /><asp:DropDownList ID="creditCardExpireYear" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label11" runat="server" Text="Security code:" /></td><td><asp:TextBox ID="creditCardCSC" runat="server" />
		<asp:RequiredFieldValidator ID="CIDValidator" runat="server" ControlToValidate="creditCardCSC" Display="Dynamic" Text="*" /></td></tr>
</table>
