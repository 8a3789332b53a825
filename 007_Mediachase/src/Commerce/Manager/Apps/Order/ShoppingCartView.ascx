<%@ Control Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="Mediachase.Commerce.Orders" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps_Code.Order" %>
<%@ Import Namespace="Mediachase.Commerce.Manager.Apps.Order.Modules" %>
<%@ Import Namespace="Mediachase.Web.Console.Common" %>
<%@ Register TagPrefix="order" TagName="ShoppingCartView" Src="~/Apps/Order/Modules/ShoppingCartView.ascx" %>
<%@ Register TagPrefix="order" TagName="RelatedEntityView" Src="~/Apps/Order/Modules/RelatedEntityView.ascx" %>
<script runat="server">
	// The shopping cart's object view: its status, currency and customer (Modules/ShoppingCartView), from the cart of the
	// query string's "id" or else the cart edited in the session, and that cart's line items and notes
	// (Modules/RelatedEntityView, the lists of Config/View/ShoppingCart-ObjectView.*.xml; none without a cart of the "id"),
	// bound as the purchase order view binds its lists: from the cart of the request's context ("OrderGroupId",
	// OrderHelper), before the grids load on the first request, and on a postback once the view's commands ran, with the
	// cart read again.
	int OrderGroupId
	{
		get { return ManagementHelper.GetIntFromQueryString("id"); }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		HttpContext.Current.Items["OrderGroupId"] = OrderGroupId;
		if (OrderHelper.GetShoppingCartById(OrderGroupId) == null)
			Lists.Controls.Clear();
		else if (!IsPostBack)
			BindLists();
	}

	void BindLists()
	{
		LineItems.DataBind();
		Notes.DataBind();
	}

	protected void Page_PreRender(object sender, EventArgs e)
	{
		OrderHelper.RemoveOrderGroupFromContext(OrderGroupId);
		Cart.DataItem = OrderHelper.GetShoppingCartById(OrderGroupId);
		Cart.DataBind();
		if (IsPostBack && Cart.DataItem != null)
			BindLists();
	}
</script>
<order:ShoppingCartView ID="Cart" runat="server" />
<asp:PlaceHolder ID="Lists" runat="server">
<h3>Line items</h3>
<order:RelatedEntityView ID="LineItems" runat="server" RelatedToClassName="ShoppingCart" RelatedClassName="LineItem" />
<h3>Notes</h3>
<order:RelatedEntityView ID="Notes" runat="server" RelatedToClassName="ShoppingCart" RelatedClassName="Notes" />
</asp:PlaceHolder>
