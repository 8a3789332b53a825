/*
 * Shows in a grid the records that belong to one order group, chosen by the pair of class names
 * kept in view state. The records are line items, payments, addresses, notes, promotions or child
 * purchase orders. A static map turns that pair into grid view settings, key columns and a
 * list-building function. OnInit applies the settings. LoadDataAndDataBind, reached from DataBind,
 * from Page_Load on a postback or from a paging change, loads the order group whose id is in
 * HttpContext.Items and binds whatever the function returns. Shipment line items keep their
 * shipment id in view state so that a postback without a data item finds the same shipment again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.Commerce.Catalog.Linking;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus;
using CalretecListView = Mediachase.Web.Console.Controls.CalretecListView;


namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public class RelatedEntityView : MCDataBoundControl
	{
		/// <summary>
		/// Table cell that holds the grid; OnPreRender puts LeftPadding on it as padding-left.
		/// </summary>
		protected HtmlTableCell tdGrid;
		/// <summary>
		/// Grid that gets its view settings in OnInit and its list, row count and key columns in
		/// LoadDataAndDataBind.
		/// </summary>
		protected CalretecGridCustomDataSource MyListView;

		/// <summary>
		/// Read from the request on every access; null when the request carries no such value.
		/// </summary>
		protected string ClassName
		{
			get
			{
				return this.Request["ClassName"];
			}
		}

		public string AppId
		{
			get
			{
				return Mediachase.Web.Console.Common.ManagementHelper.GetAppIdFromQueryString();
			}
		}
	
		/// <summary>
		/// Must be placed in HttpContext.Items earlier in the same request; with no entry, unboxing
		/// null throws NullReferenceException.
		/// </summary>
		public int OrderGroupId
		{
			get
			{
				return (int)HttpContext.Current.Items["OrderGroupId"];
			}
		}

		/// <summary>
		/// Shipment id kept across postbacks for GetShipmentLineItems; -1 until a shipment data
		/// item has been bound.
		/// </summary>
		private int _dataItemId
		{
			get
			{
				return this.ViewState["__dataItemId"] != null ? (int)this.ViewState["__dataItemId"] : -1;
			}
			set
			{
				this.ViewState["__dataItemId"] = value;
			}
		}

		/// <summary>
		/// Owner side of the lookup key, for example "Order" or "ShoppingCart"; an empty string
		/// when never set.
		/// </summary>
		public string RelatedToClassName
		{
			get 
			{ 
				string retVal = "";

				if( this.ViewState["RelatedToClassName"] != null )
					retVal = (string)this.ViewState["RelatedToClassName"];

				return retVal; 
			}
			set { this.ViewState["RelatedToClassName"] = value; }
		}

		/// <summary>
		/// Related side of the lookup key, for example "Payment"; an empty string when never set.
		/// </summary>
		public string RelatedClassName
		{
			get
			{
				string retVal = "";

				if (this.ViewState["RelatedClassName"] != null)
					retVal = (string)this.ViewState["RelatedClassName"];

				return retVal;
			}
			set { this.ViewState["RelatedClassName"] = value; }
		}

		/// <summary>
		/// A CSS length such as "20px"; null or empty leaves the grid cell unstyled.
		/// </summary>
		public string LeftPadding
		{
			get
			{
				string retVal = "";

				if (this.ViewState["LeftPadding"] != null)
					retVal = (string)this.ViewState["LeftPadding"];

				return retVal;
			}
			set { this.ViewState["LeftPadding"] = value; }
		}

		/// <summary>
		/// Builds the key from both class names. For "PaymentPlan" and "Note" the key is
		/// "PaymentPlan:Note". An unknown pair, or two unset names giving ":", returns null, and
		/// callers then skip the settings or the binding.
		/// </summary>
		private RelatedViewInfo FindCurrentRelatedViewInfo()
		{
			RelatedViewInfo found = null;
			string key = RelatedToClassName + ":" + RelatedClassName;
			if (RelatedViewMap.ContainsKey(key))
			{
				found = RelatedViewMap[key];
			}

			return found;
		}

		/// <summary>
		/// Injected resolves each service on first use of .Service; only the repository is per
		/// instance.
		/// </summary>
		private readonly Injected<IOrderRepository> _orderRepository;
		private static readonly Injected<IFeatureSwitch> _featureSwitch;
		private static readonly Injected<ReferenceConverter> _referenceConverter;
		/// <summary>
		/// Built once by the static constructor and only read afterwards, so all instances share
		/// it.
		/// </summary>
		private static readonly IDictionary<string, RelatedViewInfo> RelatedViewMap;

		static RelatedEntityView()
		{
			// The lookup key is "RelatedToClassName:RelatedClassName", for example
			// "Order:Payment". Any pair not listed here gets no view settings in OnInit and no
			// data bind. Entries without PrimaryKeys use the default key column "Id".
			// The addresses are keyed by their OrderGroupAddressId, which the address deletes read (an
			// OrderAddress's "Id" is its meta object's, 0 for every address); a plan's list is the plan's
			// address list (PPOrderAddress-List, whose commands run the plan's handlers).
			RelatedViewMap = new Dictionary<string, RelatedViewInfo>
			{
				{ "Order:LineItem", new RelatedViewInfo { ViewName = "PurchaseOrder-ObjectView", PlaceName = "OrderLineItem-List", ToolBarEnable = true, FuncDataSource = GetShipmentLineItems, PrimaryKeys = new[] { "LineItemId", "ShipmentId" } } },
				{ "Order:Payment", new RelatedViewInfo { ViewName = "PurchaseOrder-ObjectView", PlaceName = "OrderPayment-List", ToolBarEnable = true, FuncOrderGroupDataSource = GetOrderPayments, PrimaryKeys = new[] { "PaymentId" } } },
				{ "Order:Address", new RelatedViewInfo { ViewName = "OrderAddress-List", ToolBarEnable = true, FuncDataSource = GetOrderAddresses, PrimaryKeys = new[] { "OrderGroupAddressId" } } },
				{ "Order:Note", new RelatedViewInfo { ViewName = "PurchaseOrder-ObjectView", PlaceName = "OrderNote-List", ToolBarEnable = true, FuncOrderGroupDataSource = GetOrderNotes, PrimaryKeys = new[] { "OrderNoteId" } } },
				{ "Order:Promotion", new RelatedViewInfo { ViewName = "PurchaseOrder-ObjectView", PlaceName = "OrderPromotion-List", ToolBarEnable = true, FuncDataSource = GetPromotions } },
				{ "ReturnOrder:LineItem", new RelatedViewInfo { ViewName = "PurchaseOrder-ObjectView.ReturnOrder", PlaceName = "ReturnOrderLineItem-List", ToolBarEnable = false, FuncDataSource = GetReturnOrderLineItems } },
				{ "PaymentPlan:LineItem", new RelatedViewInfo { ViewName = "PaymentPlan-ObjectView", PlaceName = "OrderLineItem-List", ToolBarEnable = true, FuncDataSource = GetShipmentLineItems, PrimaryKeys = new[] { "LineItemId", "ShipmentId" } } },
				{ "PaymentPlan:Payment", new RelatedViewInfo { ViewName = "PaymentPlan-ObjectView", PlaceName = "OrderPayment-List", ToolBarEnable = true, FuncOrderGroupDataSource = GetOrderPayments, PrimaryKeys = new[] { "PaymentId" } } },
				{ "PaymentPlan:Address", new RelatedViewInfo { ViewName = "PPOrderAddress-List", ToolBarEnable = true, FuncDataSource = GetOrderAddresses, PrimaryKeys = new[] { "OrderGroupAddressId" } } },
				{ "PaymentPlan:Note", new RelatedViewInfo { ViewName = "PaymentPlan-ObjectView", PlaceName = "OrderNote-List", ToolBarEnable = true, FuncOrderGroupDataSource = GetOrderNotes, PrimaryKeys = new[] { "OrderNoteId" } } },
				{ "PaymentPlan:Promotion", new RelatedViewInfo { ViewName = "PaymentPlan-ObjectView", PlaceName = "OrderPromotion-List", ToolBarEnable = true, FuncDataSource = GetPromotions } },
				{ "PaymentPlan:PurchaseOrders", new RelatedViewInfo { ViewName = "PaymentPlan-ObjectView", PlaceName = "OrderPurchaseOrders-List", ToolBarEnable = true, FuncDataSource = GetPurchaseOrdersFromPaymentPlan } },
				{ "ShoppingCart:LineItem", new RelatedViewInfo { ViewName = "ShoppingCart-ObjectView", PlaceName = "ShoppingCartLineItem-List", ToolBarEnable = true, FuncOrderGroupDataSource = GetOrderLineItems, PrimaryKeys = new[] { "LineItemId" } } },
				{ "ShoppingCart:Notes", new RelatedViewInfo { ViewName = "ShoppingCart-ObjectView", PlaceName = "ShoppingCartNotes-List", ToolBarEnable = true, FuncOrderGroupDataSource = GetOrderNotes, PrimaryKeys = new[] { "OrderNoteId" } } }
			};
		}

		/// <summary>
		/// A postback that supplies no data item rebuilds the list from the ids kept in view state,
		/// so the grid still has rows.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			if (Page.IsPostBack && DataItem == null)
				LoadDataAndDataBind();
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (!String.IsNullOrEmpty(LeftPadding))
			{
				tdGrid.Style.Add(HtmlTextWriterStyle.PaddingLeft, LeftPadding);
			}

			base.OnPreRender(e);
		}

		/// <summary>
		/// Does not call the base DataBind, so binding this control means only filling the grid
		/// from the mapped function.
		/// </summary>
		public override void DataBind()
		{
			LoadDataAndDataBind();
		}

		/// <summary>
		/// On a postback, Init runs before view state is loaded. The class names must therefore
		/// already be assigned, for example by markup attributes. Otherwise no entry is found and
		/// the grid keeps its default view settings.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			var rvInfo = FindCurrentRelatedViewInfo();
			if (rvInfo != null)
			{
				MyListView.ShowTopToolbar = rvInfo.ToolBarEnable;
				MyListView.ViewId = rvInfo.ViewName;
				MyListView.PlaceName = rvInfo.PlaceName;
			}

			// Set even when no entry matches, so the grid always knows its application module.
			MyListView.Module = AppId;
			base.OnInit(e);
		}

		/// <summary>
		/// Paging changes only arrive on postbacks; rebinding gives the grid the rows of the new
		/// page.
		/// </summary>
		protected void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
		{
			if (Page.IsPostBack)
			{
				LoadDataAndDataBind();
			}
		}
		
		/// <summary>
		/// Does nothing for an unmapped pair. Otherwise it loads the order group, runs one data
		/// function and copies its result into a list, which fixes the count and runs lazy
		/// iterators exactly once. It then binds the list to the grid.
		/// </summary>
		private void LoadDataAndDataBind()
		{
			var rvInfo = FindCurrentRelatedViewInfo();
			if (rvInfo != null)
			{
				List<object> dataSource = new List<object>();
				if (rvInfo.FuncDataSource != null || rvInfo.FuncOrderGroupDataSource != null)
				{
					IOrderGroup orderGroup;
					var currentItem = DataItem;
					IEnumerable ds = null;
					// A serialized cart is not stored as an order-group row, so it is loaded
					// through the order repository; every other case uses the order helper with
					// the same id.
					if (RelatedToClassName.Equals("ShoppingCart") && _featureSwitch.Service.IsSerializedCartsEnabled())
					{
						orderGroup = _orderRepository.Service.Load<ICart>(OrderGroupId);
					}
					else
					{
						orderGroup = OrderHelper.GetOrderGroupFromContext(OrderGroupId);
					}

					// FuncOrderGroupDataSource wins when both are set. Both ShoppingCart entries
					// use it, so the OrderGroup cast below is never reached for a
					// repository-loaded cart.
					if (rvInfo.FuncOrderGroupDataSource != null)
					{
						ds = rvInfo.FuncOrderGroupDataSource(orderGroup, currentItem, this);
					}
					else if (rvInfo.FuncDataSource != null)
					{
						// A null order group casts to null and the function then throws
						// ArgumentNullException; a non-OrderGroup instance makes the cast throw
						// InvalidCastException.
						ds = rvInfo.FuncDataSource((OrderGroup)orderGroup, currentItem, this);
					}

					// Several functions return null for "no records", which binds as an empty
					// list.
					if (ds != null)
					{
						// This loop is where the iterator functions actually run, including their
						// null checks and GetShipmentLineItems' update of _dataItemId and
						// ContainerId.
						foreach (var data in ds)
						{
							dataSource.Add(data);
						}
					}

					// Entries without their own PrimaryKeys pass the default {"Id"}.
					MyListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(rvInfo.PrimaryKeys);
				}

				// An empty list still binds, so the grid shows no rows instead of stale ones.
				MyListView.DataSource = dataSource;
				MyListView.Count = dataSource.Count;
				MyListView.DataBind();
			}
		}

		/// <summary>
		/// Per-pair settings: view and place names for the grid, toolbar flag, key columns and at
		/// most one of the two list functions.
		/// </summary>
		private class RelatedViewInfo
		{
			public string ViewName { get; set; }
			public string PlaceName { get; set; }
			public bool ToolBarEnable;
			/// <summary>
			/// Used by the Promotion, ReturnOrder line-item and PurchaseOrders entries, which set
			/// no keys.
			/// </summary>
			public string[] PrimaryKeys = { "Id" };
			/// <summary>
			/// Receives the order group cast to the OrderGroup class, the control's DataItem and
			/// this control.
			/// </summary>
			public Func<OrderGroup, object, RelatedEntityView, IEnumerable> FuncDataSource;
			/// <summary>
			/// Receives the order group as loaded, so a serialized cart also works here.
			/// </summary>
			public Func<IOrderGroup, object, RelatedEntityView, IEnumerable> FuncOrderGroupDataSource;
		}

		#region Get List Datasource

		/// <summary>
		/// Lists the line items of one shipment as DataRowView rows. Being an iterator, none of its
		/// body, the null check included, runs until the caller enumerates it.
		/// </summary>
		private static IEnumerable<DataRowView> GetShipmentLineItems(IOrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			IShipment currentShipment = null;

			ObjectRepeaterDataItem shipmentDataItem = dataItem as ObjectRepeaterDataItem;
			// First bind: the repeater item wraps the shipment. Its id is saved in view state and
			// used as the grid's container id, so each shipment's grid is told apart.
			if (shipmentDataItem != null && shipmentDataItem.DataItem is IShipment)
			{
				currentShipment = (IShipment)shipmentDataItem.DataItem;
				relatedEntityView._dataItemId = currentShipment.ShipmentId;
				relatedEntityView.MyListView.ContainerId = relatedEntityView._dataItemId.ToString();
			}
			else
			{
				// Postback: the shipment is found again by the saved id in the first form. With -1
				// or a removed shipment, no match is found and the list is empty.
				currentShipment = orderGroup.GetFirstForm().Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == relatedEntityView._dataItemId);
			}

			// A missing shipment yields no rows instead of an exception.
			IEnumerable<ILineItem> lineItems = currentShipment?.LineItems ?? Enumerable.Empty<ILineItem>();

			var dataSource = CreateLineItemDataSource();
			var currency = new Currency(orderGroup.Currency);

			foreach (var lineItem in lineItems)
			{
				var dr = dataSource.NewRow();
				dr["ShipmentId"] = currentShipment.ShipmentId;
				dr["LineItemId"] = lineItem.LineItemId;
				dr["Code"] = lineItem.Code;
				dr["DisplayName"] = lineItem.DisplayName;
				dr["Quantity"] = lineItem.Quantity;
				// A text price, or a message when the entry is gone or has no price in this
				// market.
				dr["ListPrice"] = GetListPriceString(orderGroup.MarketId, orderGroup.MarketName, currency, lineItem, orderGroup.CustomerId);
				dr["ExtendedPrice"] = lineItem.GetExtendedPrice(currency).Amount;
				dr["DiscountedPrice"] = lineItem.GetDiscountedPrice(currency).Amount;				
				dr["PlacedPrice"] = new Money(lineItem.PlacedPrice, currency).ToString();
				dr["OrderLevelDiscountAmount"] = lineItem.GetOrderDiscountValue();
				dr["LineItemDiscountAmount"] = lineItem.GetEntryDiscountValue();
				dr["BillingCurrency"] = currency;
				dr["CustomDiscountDescr"] = OrderHelper.GetDiscountNamesList(orderGroup.GetFirstForm(), lineItem);				
				dataSource.Rows.Add(dr);
			}

			// Rows are handed out through the default view, so the grid binds DataRowView objects
			// that match the column names above.
			foreach (DataRowView row in dataSource.DefaultView)
			{
				yield return row;
			}
		}

		/// <summary>
		/// Same row layout as GetShipmentLineItems, but over every line item of the first form,
		/// with ShipmentId left empty; a group without a form gives no rows.
		/// </summary>
		private static IEnumerable<DataRowView> GetOrderLineItems(IOrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			var dataSource = CreateLineItemDataSource();
			Currency currency = orderGroup.Currency;

			var orderForm = orderGroup.GetFirstForm();
			if (orderForm != null)
			{
				foreach (var lineItem in orderForm.GetAllLineItems())
				{
					var dr = dataSource.NewRow();
					dr["LineItemId"] = lineItem.LineItemId;
					dr["Code"] = lineItem.Code;
					dr["DisplayName"] = lineItem.DisplayName;
					dr["Quantity"] = lineItem.Quantity;
					dr["ListPrice"] = GetListPriceString(orderGroup.MarketId, orderGroup.MarketName, currency, lineItem, orderGroup.CustomerId);
					dr["ExtendedPrice"] = lineItem.GetExtendedPrice(currency).Amount;
					dr["DiscountedPrice"] = lineItem.GetDiscountedPrice(currency).Amount;
					dr["PlacedPrice"] = new Money(lineItem.PlacedPrice, currency).ToString();
					dr["OrderLevelDiscountAmount"] = lineItem.GetOrderDiscountValue();
					dr["LineItemDiscountAmount"] = lineItem.GetEntryDiscountValue();
					dr["BillingCurrency"] = currency;
					dr["CustomDiscountDescr"] = OrderHelper.GetDiscountNamesList(orderForm, lineItem);

					dataSource.Rows.Add(dr);
				}
			}

			foreach (DataRowView row in dataSource.DefaultView)
			{
				yield return row;
			}
		}

		/// <summary>
		/// Shared column layout for both line-item lists. Columns that neither list fills, such as
		/// TaxRate, Status or Warehouse, stay DBNull.
		/// </summary>
		private static DataTable CreateLineItemDataSource()
		{
			// Create datasource
			return new DataTable
			{
				Columns = 
				{
					{ "ShipmentId", typeof(int) },
					{ "LineItemId", typeof(int) },
					{ "Code", typeof(string) },
					{ "DisplayName", typeof(string) },
					{ "Description", typeof(string) },
					{ "Quantity", typeof(decimal) },
					{ "ListPrice", typeof(string) },
					{ "ExtendedPrice", typeof(decimal) },
					{ "TaxRate", typeof(decimal) },
					{ "ExchangeRate", typeof(decimal) },
					{ "Status",typeof(string)},
					{ "PlacedPrice", typeof(string)},
					{ "OrderLevelDiscountAmount", typeof(decimal)},
					{ "LineItemDiscountAmount", typeof(decimal)},
					{ "BillingCurrency", typeof(string)},
					{ "CustomDiscountDescr", typeof(string)},			
					{ "Warehouse", typeof(string) },
					{ "DiscountedPrice", typeof(decimal) }
				}
			};
		}

		/// <summary>
		/// Returns the customer's price in the market and currency for the line's code and quantity
		/// as formatted money, a deleted-entry message when the code no longer maps to catalog
		/// content, or "Not available in" plus the market name when no price is found.
		/// </summary>
		private static string GetListPriceString(MarketId marketId, string marketName, Currency currency, ILineItem lineItem, Guid CustomerId)
		{
			if (ContentReference.IsNullOrEmpty(_referenceConverter.Service.GetContentLink(lineItem.Code)))
				return "Entry was deleted or its code has been changed.";

			Price price = OrderHelper.GetLineItemPrice(marketId, currency, lineItem.Code, lineItem.Quantity, CustomerId);

			if (price != null)
				return price.Money.ToString();

			return "Not available in " + marketName;
		}

		/// <summary>
		/// Returns the line items of the order form that the repeater item wraps, or an empty array
		/// for any other data item.
		/// </summary>
		private static IEnumerable<LineItem> GetReturnOrderLineItems(OrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			ObjectRepeaterDataItem orderFromDataItem = dataItem as ObjectRepeaterDataItem;
			if (orderFromDataItem != null && orderFromDataItem.DataItem is OrderForm)
			{
				return ((OrderForm)orderFromDataItem.DataItem).LineItems.ToArray();
			}

			return new LineItem[0];
		}

		/// <summary>
		/// Returns the first order form's payments as an array, or null when the group has no
		/// forms.
		/// </summary>
		private static IEnumerable<Mediachase.Commerce.Orders.Payment> GetOrderPayments(OrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			var orderForm = orderGroup.OrderForms.Count > 0 ? orderGroup.OrderForms[0] : null;
			if (orderForm != null)
			{
				return orderForm.Payments.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Returns null when there is no first form. The Cast is deferred, so a payment that is not
		/// that Payment class throws InvalidCastException during the copy loop in
		/// LoadDataAndDataBind.
		/// </summary>
		private static IEnumerable<Mediachase.Commerce.Orders.Payment> GetOrderPayments(IOrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			var orderForm = orderGroup.GetFirstForm();
			if (orderForm == null)
			{
				return null;
			}

			return orderForm.Payments.Cast<Mediachase.Commerce.Orders.Payment>();
		}

		/// <summary>
		/// Finds the purchase orders whose ParentOrderGroupId is this plan's id, through the order
		/// search. Each result is returned with its Modified meta field converted to local time.
		/// </summary>
		private static IEnumerable<Mediachase.Commerce.Orders.PurchaseOrder> GetPurchaseOrdersFromPaymentPlan(OrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}
			OrderSearchParameters searchParameters = new OrderSearchParameters();
			OrderSearchOptions searchOptions = new OrderSearchOptions();
			searchOptions.Namespace = "Mediachase.Commerce.Orders";
			searchOptions.Classes.Add("PurchaseOrder");
			// Returns at most the first 500 matches, starting at record 0; totalRecords is not
			// used to fetch more.
			searchOptions.RecordsToRetrieve = 500;
			searchParameters.SqlMetaWhereClause = String.Format("{0} = {1}", "ParentOrderGroupId", orderGroup.OrderGroupId);
			searchOptions.StartingRecord = 0;			
			int totalRecords;
			PurchaseOrder[] purchaseOrdersArray;
			purchaseOrdersArray = OrderContext.Current.Search<PurchaseOrder>(searchParameters, searchOptions, out totalRecords);
			// No matches gives null and so an empty grid. The Select is lazy, so each order's
			// "Modified" field is overwritten only as the caller enumerates it.
			if (purchaseOrdersArray.Length == 0)
			{
				return null;
			}
			// return the array of items found.
			return purchaseOrdersArray.Select((c) => { c["Modified"] = c.Modified?.ToLocalTime(); return c; });
		}

		/// <summary>
		/// Returns a snapshot array of the group's addresses.
		/// </summary>
		private static IEnumerable<OrderAddress> GetOrderAddresses(OrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			return orderGroup.OrderAddresses.ToArray();
		}

		/// <summary>
		/// Builds one anonymous row per promotion of the first form, sorted by discount type. The
		/// row holds the name, a group label taken from the "OrderStrings" global resources and the
		/// coupon code, or "none" when the promotion has none.
		/// </summary>
		private static IEnumerable<object> GetPromotions(OrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			var list = new List<object>();
			var promoGroupName = string.Empty;

			foreach (var item in orderGroup.GetFirstForm().Promotions.OrderBy(d => d.DiscountType))
			{
				// LineItem maps to "Entry", so its label key is "PromotionGroup_Entry". Any other
				// type uses its own enum name.
				promoGroupName = item.DiscountType == DiscountType.LineItem ? "Entry" : Enum.Parse(typeof(DiscountType), item.DiscountType.ToString(), true).ToString();
				var promoGroupTitle = (string)relatedEntityView.GetGlobalResourceObject("OrderStrings", "PromotionGroup_" + promoGroupName);

				// A Shipping promotion shows the raw enum name instead of the looked-up title. A
				// missing resource gives a null label.
				list.Add(new
				{
					Name = item.Name,
					DiscountType = item.DiscountType == DiscountType.Shipping ? item.DiscountType.ToString() : promoGroupTitle,
					CouponCode = string.IsNullOrEmpty(item.CouponCode) ? "none" : item.CouponCode
				});
			}

			return list;
		}

		/// <summary>
		/// Lists the group's notes as DataRowView rows, oldest first, adding a contact name looked
		/// up from each note's customer id. Like the line-item lists, it runs only when enumerated.
		/// </summary>
		private static IEnumerable<DataRowView> GetOrderNotes(IOrderGroup orderGroup, object dataItem, RelatedEntityView relatedEntityView)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			var dataTable = new DataTable();
			dataTable.Columns.Add(new DataColumn("OrderNoteId", typeof(int)));
			dataTable.Columns.Add(new DataColumn("CustomerId", typeof(Guid)));
			dataTable.Columns.Add(new DataColumn("UserName", typeof(string)));
			// Local mode makes the column hold and return Created as local time.
			dataTable.Columns.Add(new DataColumn("Created", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Local });
			dataTable.Columns.Add(new DataColumn("Title", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Type", typeof(string)));
			dataTable.Columns.Add(new DataColumn("Detail", typeof(string)));

			foreach (var note in orderGroup.Notes.OrderBy(d => d.Created))
			{
				var dr = dataTable.NewRow();
				// A note without an id, such as one on a serialized cart, leaves the column
				// empty.
				dr["OrderNoteId"] = (object)note.OrderNoteId ?? DBNull.Value;
				dr["CustomerId"] = note.CustomerId;
				dr["UserName"] = Mediachase.Web.Console.Common.ManagementHelper.GetContactName(note.CustomerId);
				dr["Created"] = note.Created;
				dr["Title"] = note.Title;
				dr["Type"] = note.Type;
				dr["Detail"] = note.Detail;
				dataTable.Rows.Add(dr);
			}

			foreach (DataRowView row in dataTable.DefaultView)
			{
				yield return row;
			}
		}

		#endregion Get List Datasource
	}
}
