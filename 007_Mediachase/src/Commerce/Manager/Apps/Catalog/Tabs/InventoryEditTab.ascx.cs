/*
 * Tab for editing a catalog entry's inventory per warehouse. On first load it fills the warehouse
 * list, preselects the first warehouse, and fills the form from that warehouse's record in the
 * entry model or with defaults. Choosing another warehouse rebinds the form from the model kept in
 * session. SaveChanges turns the form back into an InventoryRecord for the selected warehouse and
 * replaces any record for that warehouse in WarehouseInventories, and the caller then persists it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Catalog.Tabs
{
	/// <summary>
	///  Displays inventory information and form to edit inventory per warehouse.
	/// </summary>
	public partial class WarehouseInventoryEditTab : CatalogBaseUserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
	{
        /// <summary>
        /// Warehouse whose inventory BindForm shows; it is set only by BindDropDownLists and by the
        /// selection handler in the same request.
        /// </summary>
        private string _warehouseCode;

		/// <summary/>
		/// <param name="context">Dictionary that is passed to UserControl from calling PlugInControl.</param>
		public void LoadContext(IDictionary context)
		{
            CatalogEntryModel model = CatalogEntryModel.GetModel(context);

			if (!this.IsPostBack)
			{   
                BindDropDownLists();
                BindForm(model);
			}
        }

        private void BindForm(CatalogEntryModel model)
        {
            // Nothing is bound when the model has no catalog entry row.
            if(model.CatalogEntryDto.CatalogEntry.Count > 0)
            {
                // With no warehouse code or no records the inventory is null and the defaults
                // below apply; SingleOrDefault throws if two records share the code.
                var inventory = !string.IsNullOrEmpty(_warehouseCode) 
                                && model.WarehouseInventories.Count() > 0 
                                    ? model.WarehouseInventories.SingleOrDefault(i => i.WarehouseCode.Equals(_warehouseCode)) 
                                    : null;

                if (inventory != null)
                {
                    // The in-stock box shows available plus reserved, e.g. 8 available and 2
                    // reserved show 10; SaveChanges subtracts reserved again, storing 10 and 2
                    // back as 8 and 2.
                    InStockQty.Text = (inventory.PurchaseAvailableQuantity + inventory.AdditionalQuantity).ToString();
                    ReservedQty.Text = inventory.AdditionalQuantity.ToString();
                    ReorderMinQty.Text = inventory.ReorderMinQuantity.ToString();
                    PreorderQty.Text = inventory.PreorderAvailableQuantity.ToString();
                    // Dates are stored in UTC and shown in local time; SaveChanges converts them
                    // back with ToUniversalTime.
                    PreorderAvail.Value = inventory.PreorderAvailableUtc.ToLocalTime();
                    BackorderQty.Text = inventory.BackorderAvailableQuantity.ToString();
                    BackorderAvail.Value = inventory.BackorderAvailableUtc.ToLocalTime();

                    // The status list is matched against the bool's string form, "True" or
                    // "False", ignoring case; SaveChanges reads it back with bool.Parse.
                    ManagementHelper.SelectListItem(InventoryStatusList, inventory.IsTracked.ToString(), StringComparer.OrdinalIgnoreCase);
                }
                else
                {
                    // Defaults for a warehouse with no record yet; the status list keeps its
                    // current selection.
                    InStockQty.Text = "0";
                    ReservedQty.Text = "0";
                    ReorderMinQty.Text = "1";
                    PreorderQty.Text = "10";
                    PreorderAvail.Value = DateTime.Now;
                    BackorderQty.Text = "10";
                    BackorderAvail.Value = DateTime.Now;
                }
            }
        }

        private void BindDropDownLists()
        {
            // Warehouses are added only while the list holds at most one item, so repeated calls
            // don't duplicate them; the first warehouse returned becomes the selection.
            if (WarehouseList.Items.Count <= 1)
            {   
                var warehouses = ServiceLocator.Current.GetInstance<IWarehouseRepository>().List();
                if(warehouses.Count() > 0)
                {
                    WarehouseList.Items.AddRange(warehouses.Select(warehouse => new ListItem(warehouse.Name, warehouse.Code)).ToArray());
                    var warehouse = warehouses.First();
                    _warehouseCode = warehouse.Code;
                    WarehouseList.SelectedValue = _warehouseCode;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every load because event handlers added in code are not kept across
            // postbacks.
            WarehouseList.SelectedIndexChanged += WarehouseList_SelectedIndexChanged;   
        }

	    private void WarehouseList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The form is refilled from the session model for the new warehouse, replacing any
            // unsaved values in the boxes.
            _warehouseCode = WarehouseList.SelectedValue;
            BindForm(CatalogEntryModel.GetModel(this.Session));
	    }

        public override void DataBind()
        {
            base.DataBind();
            BindForm(CatalogEntryModel.GetModel(Session));
        }

        /// <summary>
        /// Saves changes from controls into incoming context parameter. The calling PlugInControl will perform a save.
        /// </summary>
        /// <param name="context">Context.</param>
		public void SaveChanges(IDictionary context)
		{
            // A selected value of "0" is rejected before any field is parsed.
            if (WarehouseList.SelectedValue == "0")
            {
                throw new InvalidOperationException("Please select a warehouse in the list.");
            }

            CatalogEntryModel model = CatalogEntryModel.GetModel(Session);
            var existingInventory = model.WarehouseInventories.FirstOrDefault(i => i.WarehouseCode.Equals(WarehouseList.SelectedValue));
            // Edits go into a copy of the existing record, or a new record; the old one is removed
            // and the copy added, leaving one record for this warehouse.
            var inventory = (existingInventory != null) ? new InventoryRecord(existingInventory) : new InventoryRecord();

            // decimal.Parse throws on text that isn't a number, and the model is then left
            // unchanged.
            inventory.PurchaseAvailableQuantity = decimal.Parse(InStockQty.Text) - decimal.Parse(ReservedQty.Text);
            inventory.AdditionalQuantity = decimal.Parse(ReservedQty.Text);
            inventory.ReorderMinQuantity = decimal.Parse(ReorderMinQty.Text);
            inventory.PreorderAvailableQuantity = decimal.Parse(PreorderQty.Text);
            inventory.PreorderAvailableUtc = PreorderAvail.Value.ToUniversalTime();
            inventory.BackorderAvailableQuantity = decimal.Parse(BackorderQty.Text);
            inventory.BackorderAvailableUtc = BackorderAvail.Value.ToUniversalTime();
            inventory.IsTracked = bool.Parse(InventoryStatusList.SelectedValue);
            inventory.WarehouseCode = WarehouseList.SelectedValue;
            // The record is tied to the code of the first catalog entry row.
            inventory.CatalogEntryCode = model.CatalogEntryDto.CatalogEntry[0].Code;

            if (existingInventory != null)
            {
                model.WarehouseInventories.Remove(existingInventory);
            }

            model.WarehouseInventories.Add(inventory);
		}
	}
}
