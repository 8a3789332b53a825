/*
 * Lists an order's related objects, such as shipments or return forms, as repeated XmlFormBuilder
 * items. The view key "LayoutType:ClassName:PlaceName" picks an entry in a static map that
 * supplies a data-source delegate and a visibility delegate; with an unknown key DataBind does
 * nothing and visibility falls back to the base class. DataBind binds the repeater, and each
 * ItemDataBound builds a form builder whose InnerDataBind pushes a wrapper for the item into
 * nested MCDataBoundControls. On postback with no DataItem, CreateChildControls rebuilds a form
 * builder for each existing repeater item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.Code;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public class ObjectRepeater : MCDataBoundControl
	{
		protected McRepeater ObjRepeater;

		#region ClassField

		/// <summary>
		/// Pairs a data source with a visibility test; the constructor makes visibility always
		/// true, and an object initializer that sets FuncIsVisible replaces it, because
		/// initializers run after the constructor.
		/// </summary>
		class RelatedViewInfo
		{
			public Func<OrderGroup, IEnumerable> FuncDataSource;
			public Func<OrderGroup, bool> FuncIsVisible;

			public RelatedViewInfo()
			{
				FuncIsVisible = new Func<OrderGroup, bool>(IsVisible);
			}

			bool IsVisible(OrderGroup order)
			{
				return true;
			}
		}

		#endregion

		#region GlobalField

		private const string _emptyMsg = "No Data To Display";
		/// <summary>
		/// Static and shared by every instance; only the ReturnOrder entry overrides visibility,
		/// and the two OrderShipment entries share the same shipment source.
		/// </summary>
		private static Dictionary<string, RelatedViewInfo> _RelatedViewMap =
			new Dictionary<string, RelatedViewInfo>()
			{
				{
					"ObjectView:PurchaseOrder:OrderShipment", new RelatedViewInfo()
																   {
																	   FuncDataSource = new Func<OrderGroup, IEnumerable>(
																	   GetOrderShipments)
																   }
				},
				{
					"ObjectView:PurchaseOrder:ReturnOrder", new RelatedViewInfo()
																{
																	FuncDataSource = new Func<OrderGroup, IEnumerable>(
																	GetOrderReturnForms),
																	FuncIsVisible = new Func<OrderGroup, bool>(
																	IsVisibleReturnFormsTab)
																}
				},
				{
					"ObjectView:PaymentPlan:OrderShipment", new RelatedViewInfo()
																{
																	FuncDataSource = new Func<OrderGroup, IEnumerable>(
																	GetOrderShipments)
																}
				}
			};
		#endregion

		#region Const
		protected int OrderGroupId
		{
			get
			{
				// Same lookup as GeneralView: a context item first, then the "id" query value, and
				// the entry must unbox to int.
				object key = HttpContext.Current.Items["OrderGroupId"];
				if (key == null)
					key = ManagementHelper.GetIntFromQueryString("id");
				return (int)key;
			}
		}
		#endregion

		#region Properties

		public System.Guid CustomerId
		{
			get
			{
				return ManagementHelper.GetGuidFromQueryString("customerid");
			}
		}

		public string ClassName
		{
			// Kept in view state so the value survives postbacks; an unset value reads as an empty
			// string.
			get { return ManagementHelper.GetStringValue(ViewState["__ClassName"], string.Empty); }
			set { ViewState["__ClassName"] = value; }
		}


		public string PlaceName
		{
			get { return ManagementHelper.GetStringValue(ViewState["__PlaceName"], string.Empty); }
			set { ViewState["__PlaceName"] = value; }
		}

		public LayoutType LayoutTypeValue
		{
			get
			{
				// Without a stored value the layout is Normal, which matches no key in the map.
				if (ViewState["__LayoutTypeValue"] != null)
					return (LayoutType)ViewState["__LayoutTypeValue"];
				return LayoutType.Normal;
			}
			set { ViewState["__LayoutTypeValue"] = value; }
		}

		private RelatedViewInfo CurrentRelatedViewInfo
		{
			get
			{
				RelatedViewInfo retVal = null;
				string key = this.CurrentViewKey;
				// Returns null for any key not in the map, and callers use null to mean no related
				// view.
				if (_RelatedViewMap.ContainsKey(key))
				{
					retVal = _RelatedViewMap[key];
				}
				return retVal;
			}
		}

		private string CurrentViewKey
		{
			get
			{
				// For example, ObjectView with PurchaseOrder and ReturnOrder gives
				// "ObjectView:PurchaseOrder:ReturnOrder", the map's second key.
				return string.Join(":", new string[] { LayoutTypeValue.ToString(), ClassName, PlaceName });
			}
		}
		#endregion

		#region Events

		protected override void OnInit(EventArgs e)
		{
			// The handler is attached in OnInit so it is in place before any DataBind fills the
			// repeater.
			this.ObjRepeater.ItemDataBound += this.ObjRepeater_ItemDataBound;
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		protected override void CreateChildControls()
		{
			// Rebuilding happens only on a postback without a bound DataItem; the order type
			// follows the view ID, a payment plan for "PaymentPlan-ObjectView" and a purchase
			// order otherwise.
			if (this.Page.IsPostBack && this.DataItem == null)
			{
				OrderGroup order = null;
				if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
					order = Commerce.Manager.Apps_Code.Order.OrderHelper.GetPaymentPlanById(this.OrderGroupId) as OrderGroup;
				else
					order = Commerce.Manager.Apps_Code.Order.OrderHelper.GetPurchaseOrderById(this.OrderGroupId);

				if (order != null && order.OrderForms.Count > 0)
				{
					foreach (RepeaterItem item in ObjRepeater.Items)
					{
						this.CreateXmlFormBuilderControl(item);
					}
				}
			}

			base.CreateChildControls();
		}

		private XmlFormBuilder CreateXmlFormBuilderControl(RepeaterItem item)
		{
			XmlFormBuilder objectItem = new XmlFormBuilder();
			// Every item's builder gets the ID "RepItem"; this is unique within each RepeaterItem
			// because each item is its own naming container.
			objectItem.ID = "RepItem";
			objectItem.LayoutType = this.LayoutTypeValue;
			objectItem.LayoutMode = LayoutMode.AlternatingItem;
			objectItem.ClassName = this.ClassName;
			objectItem.PlaceName = this.PlaceName;
			item.Controls.Add(objectItem);
			return objectItem;
		}

		public override void DataBind()
		{
			RelatedViewInfo viewInfo = this.CurrentRelatedViewInfo;
			if (viewInfo == null)
				return;/// do nothing
			OrderGroup order = null;
			// A bound DataItem must be an OrderGroup; otherwise the order comes from OrderHelper's
			// context lookup by OrderGroupId.
			if (this.DataItem != null)
			{
				order = (OrderGroup)this.DataItem;
			}
			else
				order = OrderHelper.GetOrderGroupFromContext(OrderGroupId);

			// An order with no forms is skipped, which keeps GetOrderShipments from indexing an
			// empty OrderForms.
			if (order != null && order.OrderForms.Count > 0)
			{
				// For the ReturnOrder view, a non-PurchaseOrder makes the delegate throw
				// ArgumentException.
				ObjRepeater.DataSource = viewInfo.FuncDataSource.Invoke(order);
				ObjRepeater.DataBind();

				if (ObjRepeater.Items.Count == 0)
				{
					// An empty list shows a bordered footer with the "No Data To Display" text.
					this.ObjRepeater.FooterHtml = string.Format("<table style='width: 100%; height: 50px; text-align: center; border: 1px solid #95B7F3; border-top: none;'><tr><td style='text-align: center;'><span>{0}</span></td></tr></table>", _emptyMsg);
				}
			}
		}

		public override bool CheckVisibility(object dataItem)
		{
			RelatedViewInfo viewInfo = this.CurrentRelatedViewInfo;
			if (viewInfo != null)
				return viewInfo.FuncIsVisible.Invoke(dataItem as OrderGroup);
			else
				return base.CheckVisibility(dataItem);
		}

		private void ObjRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			// The InnerDataBind handler reads this field rather than its event arguments, so each
			// item's wrapper is stored before that item's builder binds.
			_bindObject = new ObjectRepeaterDataItem()
							  {
								  ParentItem = e.Item,
								  DataItem = e.Item.DataItem
							  };

			XmlFormBuilder objectItem = this.CreateXmlFormBuilderControl(e.Item);
			objectItem.InnerDataBind += this.objectItem_InnerDataBind;
			objectItem.DataBind();
		}

		/// <summary>
		/// Holds the wrapper for the item most recently bound, and each ItemDataBound replaces it.
		/// </summary>
		object _bindObject;

		protected void objectItem_InnerDataBind(object sender, EventArgs e)
		{
			MakeDataBindColl(((XmlFormBuilder)sender).Controls, _bindObject);
		}

		/// <summary>
		/// Walks the tree depth-first, binding each MCDataBoundControl found and not descending
		/// into it, so its own children are left to it.
		/// </summary>
		private static void MakeDataBindColl(ControlCollection coll, object obj)
		{
			foreach (Control item in coll)
			{
				if (item is MCDataBoundControl)
				{
					MCDataBoundControl db = (MCDataBoundControl)item;
					db.DataItem = obj;
					db.DataBind();
				}
				else if (item.Controls.Count > 0)
					MakeDataBindColl(item.Controls, obj);
			}
		}

		private static IEnumerable<Shipment> GetOrderShipments(OrderGroup order)
		{
			if (order == null)
				throw new ArgumentNullException("order");

			// Only the first order form's shipments are listed; ToArray returns a snapshot of
			// them.
			return order.OrderForms[0].Shipments.ToArray();
		}

		private static IEnumerable<OrderForm> GetOrderReturnForms(OrderGroup order)
		{
			if (order == null)
				throw new ArgumentNullException("order");

			PurchaseOrder po = order as PurchaseOrder;
			if (po != null)
			{
				// Return forms exist only on purchase orders, and other order groups are rejected
				// below.
				return po.ReturnOrderForms.ToArray();
			}
			else
				throw new ArgumentException("Argument must be of PurchaseOrder type", "order");
		}

		private static bool IsVisibleReturnFormsTab(OrderGroup order)
		{
			return (order is PurchaseOrder);
		}
		#endregion
	}

	/// <summary>
	/// class ObjectRepeaterDataItem
	/// </summary>
	public class ObjectRepeaterDataItem
	{
		public RepeaterItem ParentItem;
		public object DataItem;
	}
}
