<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.ShipmentList" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.BusinessFoundation" Assembly="Mediachase.BusinessFoundation" %>
<%@ Register TagPrefix="c2" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<script runat="server">
	// The data source calls this control itself.
	protected void ObjectDataSource1_ObjectCreating(object sender, ObjectDataSourceEventArgs e) { e.ObjectInstance = this; }
	protected void ObjectDataSource1_ObjectDisposing(object sender, ObjectDataSourceDisposingEventArgs e) { e.Cancel = true; }
</script>
<%-- The docks lay out inside a layout (McDock). --%>
<c1:McLayout ID="MainLayout" runat="server">
<c1:McDock ID="DockLeft" runat="server" />
<c1:McDock ID="DockRight" runat="server" />
<c1:McDock ID="DockTop" runat="server" />
<asp:Label ID="WarehouseLabel" runat="server" />
<asp:DropDownList ID="Warehouse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="WarehouseChanged" />
<c1:McDock ID="DockBottom" runat="server" />
<%-- The shipments of the status in the query string (released by default; status=Packing for Shipment-List-Packing), of
     the pick list of the query string's PickListId (all by default), from the warehouse chosen (FindShipment of
     this control), all of them, which the list's pager pages: Mono's ListView misreads a data source's server paging. --%>
<asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="Mediachase.Commerce.Manager.Apps.Order.ShipmentList"
	SelectMethod="FindShipment" OnObjectCreating="ObjectDataSource1_ObjectCreating" OnObjectDisposing="ObjectDataSource1_ObjectDisposing">
	<SelectParameters>
		<asp:ControlParameter Name="selectedWarehouseCode" ControlID="Warehouse" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" />
		<asp:QueryStringParameter Name="selectedPickListId" QueryStringField="PickListId" DefaultValue="*" />
		<asp:QueryStringParameter Name="shipmentStatus" QueryStringField="status" DefaultValue="Released" />
		<asp:Parameter Name="orderBy" DefaultValue="" />
		<asp:Parameter Name="startingRecord" Type="Int32" DefaultValue="0" />
		<asp:Parameter Name="recordsToRetrieve" Type="Int32" DefaultValue="2147483647" />
	</SelectParameters>
</asp:ObjectDataSource>
<c2:CalretecListViewControl ID="MyListView" runat="server" DataSourceID="ObjectDataSource1" />
</c1:McLayout>
<script type="text/javascript">
	// The pick-and-pack command acts on the checked shipments (their keys, as the list keeps them) of the warehouse chosen.
	function shipmentsToPickList(params) {
		var items = document.getElementById('<%= MyListView.ClientID %>_MainListView_checkedItems').value;
		if (!items) return false;
		return JSON.stringify({ CommandName: JSON.parse(params).CommandName, CommandArguments: { Items: encodeURIComponent(items),
			WarehouseCode: encodeURIComponent(document.getElementById('<%= Warehouse.ClientID %>').value) } });
	}
</script>
