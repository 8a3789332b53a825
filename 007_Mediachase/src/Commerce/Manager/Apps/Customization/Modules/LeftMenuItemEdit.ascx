<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItemEdit" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.FileUploader.Web.UI" Assembly="Mediachase.FileUploader" %>
<table>
	<tr>
		<td><asp:Literal ID="Literal2" runat="server" Text="Text" /></td>
		<td><asp:TextBox ID="ItemText" runat="server" /><asp:RequiredFieldValidator ID="ItemTextRequiredValidator" runat="server" ControlToValidate="ItemText" Display="Dynamic" ErrorMessage="A text is required." /></td>
	</tr>
	<tr id="ItemUrlRow" runat="server">
		<td><asp:Literal ID="ItemUrlLiteral" runat="server" Text="URL" /></td>
		<td><asp:TextBox ID="ItemUrl" runat="server" /></td>
	</tr>
	<tr>
		<td><asp:Literal ID="Literal3" runat="server" Text="Order" /></td>
		<td>
			<asp:TextBox ID="ItemOrder" runat="server" />
			<asp:RequiredFieldValidator ID="ItemOrderRequiredValidator" runat="server" ControlToValidate="ItemOrder" Display="Dynamic" ErrorMessage="An order is required." />
			<asp:RangeValidator ID="ItemOrderRangeValidator" runat="server" ControlToValidate="ItemOrder" Type="Integer" MinimumValue="0" MaximumValue="100000" Display="Dynamic" ErrorMessage="The order is a whole number." />
		</td>
	</tr>
	<tr><td><asp:Literal ID="Literal6" runat="server" Text="Permissions" /></td><td><asp:TextBox ID="ItemPermissions" runat="server" /></td></tr>
	<tr>
		<td><asp:Literal ID="Literal5" runat="server" Text="Icon" /></td>
		<td><mc:McHtmlInputFile ID="fAssetFile" runat="server" /> <img id="imgPhoto" runat="server" alt="" /> <asp:LinkButton ID="DeleteButton" runat="server" OnClick="DeleteButton_Click" CausesValidation="false" /></td>
	</tr>
</table>
<asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_ServerClick" />
<asp:Button ID="CancelButton" runat="server" Text="Cancel" CausesValidation="false" />
