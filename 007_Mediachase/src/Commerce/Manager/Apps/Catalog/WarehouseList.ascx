<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="EPiServer.ServiceLocation" %>
<%@ Import Namespace="Mediachase.Commerce.Inventory" %>
<%@ Import Namespace="Mediachase.Web.Console.Controls" %>
<%@ Register TagPrefix="console" Namespace="Mediachase.Commerce.Manager.Core.Controls" Assembly="Mediachase.Commerce.Manager" %>
<script runat="server">
	// The warehouses of the warehouse repository, keyed by their id, bound after the view's commands ran (the delete
	// command deletes the checked ones).
	protected void Page_PreRender(object sender, EventArgs e)
	{
		MyListView.DataSource = ServiceLocator.Current.GetInstance<IWarehouseRepository>().List().ToList();
		MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString("WarehouseId");
		MyListView.DataBind();
	}
</script>
<console:CalretecListViewControl ID="MyListView" runat="server" AppId="Catalog" ViewId="WarehouseList" />
