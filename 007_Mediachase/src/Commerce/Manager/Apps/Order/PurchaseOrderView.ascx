<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Mediachase.Commerce.Orders" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps_Code.Order" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps.Order.Modules" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Register TagPrefix="order" TagName="ShortInfo" Src="~/Apps/Order/Modules/ShortInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="GeneralView" Src="~/Apps/Order/Modules/GeneralView.ascx" %>
<%@ Register TagPrefix="order" TagName="ShipmentInfo" Src="~/Apps/Order/Modules/ShipmentInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="ShippingInformation" Src="~/Apps/Order/Modules/ShippingInformation.ascx" %>
<%@ Register TagPrefix="order" TagName="CustomerInfo" Src="~/Apps/Order/Modules/CustomerInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="BillingAddress" Src="~/Apps/Order/Modules/BillingAddress.ascx" %>
<%@ Register TagPrefix="order" TagName="OrderBillingAddress" Src="~/Apps/Order/CustomPrimitives/OrderBillingAddress.ascx" %>
<%@ Register TagPrefix="order" TagName="EditModeMarker" Src="~/Apps/Order/Modules/EditModeMarker.ascx" %>
<%@ Register TagPrefix="order" TagName="RelatedEntityView" Src="~/Apps/Order/Modules/RelatedEntityView.ascx" %>
<%@ Register TagPrefix="order" TagName="ReturnOrderDetails" Src="~/Apps/Order/Modules/ReturnOrderDetails.ascx" %>
<script runat="server">
	// The purchase order's object view, the order of the query string's "id" (not found: 404): the edit mode marker (shown
	// while the order is in edit mode, with its save, cancel and unlock buttons), its short information,
	// general view, customer and billing address bound to the order, the billing address block (CustomPrimitives/OrderBillingAddress, with
	// its edit, bound to the order being edited, which the address dialog's return to the view changes), and a shipment's information, its shipping information (Modules/ShippingInformation, whose commands are
	// the OrderAddress-List's, PPOrderAddress-List's for the plan) and its line items for
	// each shipment of its first form, bound as the order's object repeater binds it (the shipment with its row: its line
	// items, whose toolbar holds the shipment's commands), then the order's returns (Modules/ReturnOrderDetails for each
	// return form, with the return's buttons) and the order's payments, addresses, notes and promotions
	// (Modules/RelatedEntityView, the lists of Config/View/PurchaseOrder-ObjectView.*.xml). The lists read the order of the request's context ("OrderGroupId",
	// OrderHelper: in edit mode the edited copy): bound before their grids load on the first request, and on a postback
	// once the view's commands ran, with the order read again. The other modules are bound before rendering.
	int OrderGroupId
	{
		get { return ManagementHelper.GetIntFromQueryString("id"); }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		HttpContext.Current.Items["OrderGroupId"] = OrderGroupId;
		if (OrderHelper.GetPurchaseOrderById(OrderGroupId) == null)
		{
			Response.StatusCode = 404;
			Response.End();
		}
		if (!IsPostBack)
			BindLists();
	}

	void BindLists()
	{
		PurchaseOrder order = OrderHelper.GetPurchaseOrderById(OrderGroupId);
		Shipments.DataSource = order.OrderForms.Count > 0 ? order.OrderForms[0].Shipments.ToArray() : new Shipment[0];
		Shipments.DataBind();
		Returns.DataSource = order.ReturnOrderForms.ToArray();
		Returns.DataBind();
		foreach (RelatedEntityView list in new[] { Payments, Addresses, Notes, Promotions })
			list.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		PurchaseOrder order = OrderContext.Current.Get<PurchaseOrder>(OrderGroupId);
		Info.DataItem = order;
		Info.DataBind();
		General.LoadControlValues(order);
		Customer.DataItem = order;
		Customer.DataBind();
		Billing.DataItem = order;
		Billing.DataBind();
		BillingEdit.LoadControlValues(OrderHelper.GetPurchaseOrderById(OrderGroupId));
		if (IsPostBack)
		{
			OrderHelper.RemoveOrderGroupFromContext(OrderGroupId);
			BindLists();
		}
	}

	protected void Shipments_ItemDataBound(object sender, RepeaterItemEventArgs e)
	{
		ObjectRepeaterDataItem item = new ObjectRepeaterDataItem { ParentItem = e.Item, DataItem = e.Item.DataItem };
		ShipmentInfo shipment = (ShipmentInfo)e.Item.FindControl("Shipment");
		shipment.DataItem = item;
		shipment.DataBind();
		ShippingInformation shipping = (ShippingInformation)e.Item.FindControl("Shipping");
		shipping.DataItem = item;
		shipping.DataBind();
		RelatedEntityView lineItems = (RelatedEntityView)e.Item.FindControl("LineItems");
		lineItems.DataItem = item;
		lineItems.DataBind();
	}

	protected void Returns_ItemDataBound(object sender, RepeaterItemEventArgs e)
	{
		ReturnOrderDetails details = (ReturnOrderDetails)e.Item.FindControl("Return");
		details.DataItem = new ObjectRepeaterDataItem { ParentItem = e.Item, DataItem = e.Item.DataItem };
		details.DataBind();
	}
</script>
<order:EditModeMarker ID="Marker" runat="server" />
<order:ShortInfo ID="Info" runat="server" />
<order:GeneralView ID="General" runat="server" />
<order:CustomerInfo ID="Customer" runat="server" />
<order:BillingAddress ID="Billing" runat="server" />
<order:OrderBillingAddress ID="BillingEdit" runat="server" />
<asp:Repeater ID="Shipments" runat="server" OnItemDataBound="Shipments_ItemDataBound">
	<ItemTemplate><order:ShipmentInfo ID="Shipment" runat="server" />
	<order:ShippingInformation ID="Shipping" runat="server" />
	<order:RelatedEntityView ID="LineItems" runat="server" RelatedToClassName="Order" RelatedClassName="LineItem" /></ItemTemplate>
</asp:Repeater>
<asp:Repeater ID="Returns" runat="server" OnItemDataBound="Returns_ItemDataBound">
	<ItemTemplate><order:ReturnOrderDetails ID="Return" runat="server" /></ItemTemplate>
</asp:Repeater>
<h3>Payments</h3>
<order:RelatedEntityView ID="Payments" runat="server" RelatedToClassName="Order" RelatedClassName="Payment" />
<h3>Addresses</h3>
<order:RelatedEntityView ID="Addresses" runat="server" RelatedToClassName="Order" RelatedClassName="Address" />
<h3>Notes</h3>
<order:RelatedEntityView ID="Notes" runat="server" RelatedToClassName="Order" RelatedClassName="Note" />
<h3>Promotions</h3>
<order:RelatedEntityView ID="Promotions" runat="server" RelatedToClassName="Order" RelatedClassName="Promotion" />
