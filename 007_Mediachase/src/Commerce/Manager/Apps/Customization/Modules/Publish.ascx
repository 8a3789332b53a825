<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customization.Modules.Publish" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="upload" Namespace="Mediachase.FileUploader.Web.UI" Assembly="Mediachase.FileUploader" %>
<mc:JsTreePanel ID="MenuTree" runat="server" />
<asp:HiddenField ID="NodeIdField" runat="server" />
<script type="text/javascript">
	// The tree's script after it shows the menu (its AfterRenderScript): the node chosen is the place of the new item.
	function InitMenuTree() {
		$find('<%= MenuTree.ClientID %>').add_nodeClick(function (tree, node) {
			document.getElementById('<%= NodeIdField.ClientID %>').value = node.id;
			document.getElementById('<%= SelectedItemLabel.ClientID %>').innerHTML = node.text;
		});
	}
</script>
<table>
	<tr><td><asp:Literal ID="Literal1" runat="server" Text="Menu item" /></td><td><asp:Label ID="SelectedItemLabel" runat="server" /></td></tr>
	<tr>
		<td><asp:Literal ID="Literal2" runat="server" Text="Text" /></td>
		<td><asp:TextBox ID="ItemText" runat="server" /><asp:RequiredFieldValidator ID="ItemTextRequiredValidator" runat="server" ControlToValidate="ItemText" Display="Dynamic" ErrorMessage="A text is required." /></td>
	</tr>
	<tr>
		<td><asp:Literal ID="Literal3" runat="server" Text="Order" /></td>
		<td>
			<asp:TextBox ID="ItemOrder" runat="server" Text="10000" />
			<asp:RequiredFieldValidator ID="ItemOrderRequiredValidator" runat="server" ControlToValidate="ItemOrder" Display="Dynamic" ErrorMessage="An order is required." />
			<asp:RangeValidator ID="ItemOrderRangeValidator" runat="server" ControlToValidate="ItemOrder" Type="Integer" MinimumValue="0" MaximumValue="100000" Display="Dynamic" ErrorMessage="The order is a whole number." />
		</td>
	</tr>
	<tr>
		<td><asp:Literal ID="Literal4" runat="server" Text="Client script" /></td>
		<td><asp:TextBox ID="ClientScript" runat="server" /><asp:RequiredFieldValidator ID="ClientScriptRequiredFieldValidator" runat="server" ControlToValidate="ClientScript" Display="Dynamic" ErrorMessage="A client script is required." /></td>
	</tr>
	<tr><td><asp:Literal ID="Literal6" runat="server" Text="Permissions" /></td><td><asp:TextBox ID="ItemPermissions" runat="server" /></td></tr>
	<tr><td><asp:Literal ID="Literal5" runat="server" Text="Icon" /></td><td><upload:McHtmlInputFile ID="fAssetFile" runat="server" /></td></tr>
</table>
<mc:IMButton ID="PublishButton" runat="server" Text="Publish" OnServerClick="PublishButton_ServerClick" />
<mc:IMButton ID="CloseButton" runat="server" Text="Close" />
