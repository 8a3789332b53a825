<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Market.Tabs.MarketEditTab" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Web.Console.Controls" Assembly="Mediachase.Web.Console" %>
<%@ Register TagPrefix="core" TagName="BooleanEditControl" Src="~/Core/Controls/BooleanEditControl.ascx" %>
<table>
	<tr>
		<td>Market ID</td>
		<td>
			<asp:TextBox ID="MarketID" runat="server" MaxLength="8" />
			<asp:RequiredFieldValidator ID="MarketIDRequiredValidator" runat="server" ControlToValidate="MarketID" Display="Dynamic" ErrorMessage="A market ID is required." />
			<asp:RegularExpressionValidator ID="MarketIDLengthValidator" runat="server" ControlToValidate="MarketID" Display="Dynamic" ValidationExpression="^.{1,8}$" ErrorMessage="A market ID has at most 8 characters." />
			<asp:RegularExpressionValidator ID="MarketIDValidator" runat="server" ControlToValidate="MarketID" Display="Dynamic" ValidationExpression="^[A-Za-z0-9_\-]+$" ErrorMessage="A market ID has letters, digits, '_' and '-' only." />
			<asp:CustomValidator ID="MarketIDUniqueCustomValidator" runat="server" ControlToValidate="MarketID" Display="Dynamic" OnServerValidate="MarketIDCheck" ErrorMessage="A market with this ID exists." />
		</td>
	</tr>
	<tr>
		<td>Name</td>
		<td>
			<asp:TextBox ID="MarketName" runat="server" MaxLength="50" />
			<asp:RequiredFieldValidator ID="MarketNameRequiredValidator" runat="server" ControlToValidate="MarketName" Display="Dynamic" ErrorMessage="A market name is required." />
			<asp:RegularExpressionValidator ID="MarketNameValidator" runat="server" ControlToValidate="MarketName" Display="Dynamic" ValidationExpression="^.{1,50}$" ErrorMessage="A market name has at most 50 characters." />
			<asp:CustomValidator ID="MarketNameUniqueCustomValidator" runat="server" ControlToValidate="MarketName" Display="Dynamic" OnServerValidate="MarketNameCheck" ErrorMessage="A market with this name exists." />
		</td>
	</tr>
	<tr><td>Description</td><td><asp:TextBox ID="MarketDescription" runat="server" TextMode="MultiLine" /></td></tr>
	<tr><td>Enabled</td><td><core:BooleanEditControl ID="IsMarketActive" runat="server" /></td></tr>
	<tr><td>Prices include tax</td><td><core:BooleanEditControl ID="IsPricesIncludeTax" runat="server" /></td></tr>
	<tr><td colspan="2"><asp:Literal ID="Literal2" runat="server" Text="Countries" /></td></tr>
	<tr id="CountryTableRow" runat="server"><td colspan="2"><console:DualList ID="CountryList" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label3" runat="server" Text="Countries" /></td><td><asp:DropDownList ID="ddlCountryList" runat="server" /></td></tr>
	<tr><td colspan="2"><asp:Literal ID="Literal5" runat="server" Text="Languages" /></td></tr>
	<tr id="LanguageTableRow" runat="server"><td colspan="2"><console:DualList ID="LanguageList" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label1" runat="server" Text="Default language" /></td><td><asp:DropDownList ID="ddlLanguageList" runat="server" /></td></tr>
	<tr><td colspan="2"><asp:Literal ID="Literal1" runat="server" Text="Currencies" /></td></tr>
	<tr id="CurrencyTableRow" runat="server"><td colspan="2"><console:DualList ID="CurrencyList" runat="server" /></td></tr>
	<tr><td><asp:Label ID="Label2" runat="server" Text="Default currency" /></td><td><asp:DropDownList ID="ddlCurrencyList" runat="server" /></td></tr>
</table>
