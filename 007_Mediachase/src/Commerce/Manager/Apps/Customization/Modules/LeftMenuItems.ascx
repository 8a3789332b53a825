<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItems" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Customization" ViewId="LeftMenuItem-List" MainUpdatePanel-UpdateMode="Conditional" />
<script type="text/javascript">
	// The hide and show commands act on one item: the first item checked in the list.
	function leftMenuCheckedItem(params) {
		var checked = document.getElementById('<%= MyListView.ClientID %>_MainListView_checkedItems').value.split(';')[0];
		if (!checked) return false;
		return JSON.stringify({ CommandName: JSON.parse(params).CommandName, CommandArguments: { primaryKeyId: checked } });
	}
</script>
