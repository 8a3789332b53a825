<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Mediachase.Commerce.Orders" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps_Code.Order" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps.Order.Modules" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Register TagPrefix="order" TagName="PaymentPlanView" Src="~/Apps/Order/Modules/PaymentPlanView.ascx" %>
<%@ Register TagPrefix="order" TagName="ShipmentInfo" Src="~/Apps/Order/Modules/ShipmentInfo.ascx" %>
<%@ Register TagPrefix="order" TagName="ShippingInformation" Src="~/Apps/Order/Modules/ShippingInformation.ascx" %>
<%@ Register TagPrefix="order" TagName="OrderBillingAddress" Src="~/Apps/Order/CustomPrimitives/OrderBillingAddress.ascx" %>
<%@ Register TagPrefix="order" TagName="RelatedEntityView" Src="~/Apps/Order/Modules/RelatedEntityView.ascx" %>
<script runat="server">
	// The payment plan's object view, the plan of the query string's "id" (not found: 404): its status, currency and
	// customer (Modules/PaymentPlanView), its billing address block (CustomPrimitives/OrderBillingAddress, as the purchase order view's), a shipment's information, its shipping information (Modules/ShippingInformation, whose commands are
	// the OrderAddress-List's, PPOrderAddress-List's for the plan) and its line items for each shipment of its first form,
	// and its payments, addresses, notes, promotions and purchase orders (Modules/RelatedEntityView, the lists of
	// Config/View/PaymentPlan-ObjectView.*.xml), bound as the purchase order view binds them: from the plan of the
	// request's context ("OrderGroupId", OrderHelper), before the grids load on the first request, and on a postback once
	// the view's commands ran, with the plan read again.
	int OrderGroupId
	{
		get { return ManagementHelper.GetIntFromQueryString("id"); }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		HttpContext.Current.Items["OrderGroupId"] = OrderGroupId;
		if (OrderHelper.GetPaymentPlanById(OrderGroupId) == null)
		{
			Response.StatusCode = 404;
			Response.End();
		}
		if (!IsPostBack)
			BindLists();
	}

	void BindLists()
	{
		PaymentPlan plan = (PaymentPlan)OrderHelper.GetPaymentPlanById(OrderGroupId);
		Plan.DataItem = plan;
		Plan.DataBind();
		Shipments.DataSource = plan.OrderForms.Count > 0 ? plan.OrderForms[0].Shipments.ToArray() : new Shipment[0];
		Shipments.DataBind();
		foreach (RelatedEntityView list in new[] { Payments, Addresses, Notes, Promotions, PurchaseOrders })
			list.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		BillingEdit.LoadControlValues(OrderHelper.GetPaymentPlanById(OrderGroupId));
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
</script>
<order:PaymentPlanView ID="Plan" runat="server" />
<order:OrderBillingAddress ID="BillingEdit" runat="server" />
<asp:Repeater ID="Shipments" runat="server" OnItemDataBound="Shipments_ItemDataBound">
	<ItemTemplate><order:ShipmentInfo ID="Shipment" runat="server" />
	<order:ShippingInformation ID="Shipping" runat="server" />
	<order:RelatedEntityView ID="LineItems" runat="server" RelatedToClassName="PaymentPlan" RelatedClassName="LineItem" /></ItemTemplate>
</asp:Repeater>
<h3>Payments</h3>
<order:RelatedEntityView ID="Payments" runat="server" RelatedToClassName="PaymentPlan" RelatedClassName="Payment" />
<h3>Addresses</h3>
<order:RelatedEntityView ID="Addresses" runat="server" RelatedToClassName="PaymentPlan" RelatedClassName="Address" />
<h3>Notes</h3>
<order:RelatedEntityView ID="Notes" runat="server" RelatedToClassName="PaymentPlan" RelatedClassName="Note" />
<h3>Promotions</h3>
<order:RelatedEntityView ID="Promotions" runat="server" RelatedToClassName="PaymentPlan" RelatedClassName="Promotion" />
<h3>Purchase orders</h3>
<order:RelatedEntityView ID="PurchaseOrders" runat="server" RelatedToClassName="PaymentPlan" RelatedClassName="PurchaseOrders" />
