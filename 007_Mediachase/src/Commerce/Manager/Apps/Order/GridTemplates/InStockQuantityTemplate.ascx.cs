/*
 * Shows how much of one catalog entry can be bought, in a grid cell. On load it takes the entry
 * row from DataItem and a warehouse code from session. With a warehouse code it shows that
 * warehouse's purchase-available quantity plus its additional quantity. Without one it sums those
 * two quantities over every inventory record the inventory service returns for the entry code.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.InventoryService;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
	/// <summary>
	/// Summary description for InStockQuantityTemplate
	/// </summary>
	public partial class InStockQuantityTemplate : BaseUserControl, ICalretecListViewTemplate
	{
		#region ICalretecListViewTemplate Members

		/// <summary>
		/// Page_Load reads this value, so it must be assigned before the control loads; anything
		/// other than a CatalogEntryRow leaves the literal untouched.
		/// </summary>
		private object _DataItem;
		public object DataItem
		{
			get { return _DataItem; }
			set { _DataItem = value; }
		}
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			var item = DataItem as CatalogEntryDto.CatalogEntryRow;
			if (item == null)
			{
				return;
			}
			
			// Cleared first so the cell is empty when no inventory record is found for the entry.
			InStockQuantityLiteral.Text = String.Empty;
			var selectedWarehouse = Session["SelectedWarehouseForAddedEntry"];

			// The session value may be absent or empty; either case takes the all-warehouses path
			// below.
			if (!string.IsNullOrEmpty(selectedWarehouse?.ToString()))
			{
				var inventory = ServiceLocator.Current.GetInstance<IInventoryService>().Get(item.Code, selectedWarehouse.ToString());
				if (inventory != null)
				{
					InStockQuantityLiteral.Text = (inventory.PurchaseAvailableQuantity + inventory.AdditionalQuantity).ToString();
				}
			}
			else
			{
				var entryInventories = ServiceLocator.Current.GetInstance<IInventoryService>().QueryByEntry(new[] { item.Code });

				// With no records the text stays empty; with records holding 5+1 and 3+0 the cell
				// shows 9.
				if (entryInventories.Any())
				{
					InStockQuantityLiteral.Text = entryInventories.Sum(x => x.PurchaseAvailableQuantity + x.AdditionalQuantity).ToString();
				}
			}
		}
	}
}
