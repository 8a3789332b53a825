<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.PickupList" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<c1:CalretecListViewControl ID="MyListView" runat="server" AppId="Order" ViewId="Pickup-List" />
<script type="text/javascript">
	// The picked-up command acts on one shipment: the first one checked in the list (its key: order, shipment, customer).
	function pickupCheckedShipment(params) {
		var key = document.getElementById('<%= MyListView.ClientID %>_MainListView_checkedItems').value.split(';')[0];
		if (!key) return false;
		var ids = key.split('::');
		return JSON.stringify({ CommandName: JSON.parse(params).CommandName, CommandArguments: { OrderGroupId: ids[0], ShipmentId: ids[1] } });
	}
</script>
