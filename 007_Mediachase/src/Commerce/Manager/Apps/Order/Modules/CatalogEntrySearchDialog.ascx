<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.CatalogEntrySearchDialog" %>
<%@ Register TagPrefix="mc" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<script type="text/javascript">
	// The key of the row checked in the list goes to the hidden field that the configure button posts.
	function SaveSelectedId() {
		var row = document.querySelector('#<%= MyListView.ClientID %> input[type=checkbox]:checked, #<%= MyListView.ClientID %> input[type=radio]:checked');
		document.getElementById('<%= SelectedEntryId.ClientID %>').value = row ? row.value : '';
	}
</script>
<mc:McLayout ID="MainLayout" runat="server">
<mc:McDock ID="DockTop" runat="server" />
<asp:Label ID="lblErrorInfo" runat="server" CssClass="ibn-error" Visible="false" />
<table id="SearchTable" runat="server">
	<tr>
		<td><asp:TextBox ID="tbKeywordValue" runat="server" /></td>
		<td><asp:Button ID="SearchButton" runat="server" Text="Search" OnClick="SearchButton_Click" /></td>
		<td><asp:LinkButton ID="AdvancedSearchButton" runat="server" Text="Advanced" OnClick="AdvancedSearchButton_Click" /></td>
	</tr>
</table>
<table id="AdvancedTable" runat="server" visible="false">
	<tr>
		<td><asp:DropDownList ID="ddlCatalogs" runat="server" /></td>
		<td><asp:DropDownList ID="ddlLanguages" runat="server" /></td>
		<td>
			<asp:DropDownList ID="ddlEntryTypes" runat="server">
				<asp:ListItem Text="All types" Value="[all]" />
				<asp:ListItem Text="Variation" Value="Variation" />
				<asp:ListItem Text="Product" Value="Product" />
				<asp:ListItem Text="Package" Value="Package" />
				<asp:ListItem Text="Bundle" Value="Bundle" />
			</asp:DropDownList>
		</td>
	</tr>
</table>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="CatalogEntrySearch" />
<input type="hidden" id="SelectedEntryId" runat="server" />
<asp:UpdatePanel ID="EntryUpdatePanel" runat="server">
	<ContentTemplate>
		<div id="EntryInfoBlock" runat="server" visible="false">
			<asp:Label ID="SelectedEntry" runat="server" Text="Entry:" /> <asp:Label ID="SelectedEntryLabel" runat="server" />
		</div>
		<asp:Panel ID="ControlPanel" runat="server" Visible="false" />
	</ContentTemplate>
</asp:UpdatePanel>
<mc:McDock ID="DockBottom" runat="server" />
<asp:Button ID="CancelButton" runat="server" CausesValidation="false" />
<asp:Button ID="ConfigureButton" runat="server" Text="Configure" CausesValidation="false" OnClick="ConfigureButton_Click" />
<asp:Button ID="BackButton" runat="server" Text="Back" Visible="false" CausesValidation="false" OnClick="BackButton_Click" />
<asp:Button ID="AddItemButton" runat="server" Text="Add" Visible="false" OnClick="AddItemButton_Click" />
</mc:McLayout>
