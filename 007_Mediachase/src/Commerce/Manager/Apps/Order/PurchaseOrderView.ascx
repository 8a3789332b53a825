<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Mediachase.Commerce.Orders" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps.Order.Modules" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Register TagPrefix="order" TagName="ShortInfo" Src="~/Apps/Order/Modules/ShortInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="GeneralView" Src="~/Apps/Order/Modules/GeneralView.ascx" %>
<%@ Register TagPrefix="order" TagName="ShipmentInfo" Src="~/Apps/Order/Modules/ShipmentInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="CustomerInfo" Src="~/Apps/Order/Modules/CustomerInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="BillingAddress" Src="~/Apps/Order/Modules/BillingAddress.ascx" %>
<%@ Register TagPrefix="order" TagName="EditModeMarker" Src="~/Apps/Order/Modules/EditModeMarker.ascx" %>
<script runat="server">
	// The purchase order's object view, the order of the query string's "id" (not found: 404): the edit mode marker (shown
	// while the order is in edit mode, with its save, cancel and unlock buttons), its short information,
	// general view, customer and billing address bound to the order, and a shipment's information for each shipment of its
	// first form, bound as the order's object repeater binds it (the shipment with its row). Bound before rendering, after
	// the view's commands ran.
	protected void Page_PreRender(object sender, EventArgs e)
	{
		PurchaseOrder order = OrderContext.Current.Get<PurchaseOrder>(ManagementHelper.GetIntFromQueryString("id"));
		if (order == null)
		{
			Response.StatusCode = 404;
			Response.End();
		}
		Info.DataItem = order;
		Info.DataBind();
		General.LoadControlValues(order);
		Customer.DataItem = order;
		Customer.DataBind();
		Billing.DataItem = order;
		Billing.DataBind();
		Shipments.DataSource = order.OrderForms.Count > 0 ? order.OrderForms[0].Shipments.ToArray() : new Shipment[0];
		Shipments.DataBind();
	}

	protected void Shipments_ItemDataBound(object sender, RepeaterItemEventArgs e)
	{
		ShipmentInfo shipment = (ShipmentInfo)e.Item.FindControl("Shipment");
		shipment.DataItem = new ObjectRepeaterDataItem { ParentItem = e.Item, DataItem = e.Item.DataItem };
		shipment.DataBind();
	}
</script>
<order:EditModeMarker ID="Marker" runat="server" />
<order:ShortInfo ID="Info" runat="server" />
<order:GeneralView ID="General" runat="server" />
<order:CustomerInfo ID="Customer" runat="server" />
<order:BillingAddress ID="Billing" runat="server" />
<asp:Repeater ID="Shipments" runat="server" OnItemDataBound="Shipments_ItemDataBound">
	<ItemTemplate><order:ShipmentInfo ID="Shipment" runat="server" /></ItemTemplate>
</asp:Repeater>
