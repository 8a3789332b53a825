namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using EPiServer.ServiceLocation;
	using Mediachase.BusinessFoundation;
	using Mediachase.Commerce.Customers;
	using Mediachase.Commerce.Inventory;
	using Mediachase.Commerce.Manager.Core;
	using Mediachase.Commerce.Manager.Core.Controls;
	using Mediachase.Commerce.Orders.Dto;
	using Mediachase.Commerce.Orders.Managers;
	using Mediachase.Commerce.Security;
	using Mediachase.Ibn.Web.UI;
	using Mediachase.Web.Console.Controls;

	/// <summary>
	/// Summary description for PickLists.
	/// </summary>
	public class PickLists : UserControl
	{
		protected Mediachase.BusinessFoundation.McDock DockLeft;
		protected Mediachase.BusinessFoundation.McDock DockRight;
		protected Mediachase.BusinessFoundation.McDock DockTop;
		protected System.Web.UI.WebControls.Label WarehouseLabel;
		protected System.Web.UI.WebControls.DropDownList Warehouse;
		protected Mediachase.BusinessFoundation.McDock DockBottom;
		protected CalretecListViewControl MyListView;

		/// <summary>
		/// Gets the sort expression.
		/// </summary>
		protected string SortExpression
		{
			get
			{
				string retVal = string.Empty;

				object httpVal = this.ViewState["SortExpression"];

				if (httpVal != null)
				{
					retVal = httpVal.ToString();
				}

				return retVal;
			}

			set
			{
				this.ViewState["SortExpression"] = value;
			}
		}

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			MyListView.CurrentListView.Sorting += this.CurrentListViewSorting;

			// The warehouse drop-down is bound once; the pick lists are rebound on every request
			// because the list view does not keep its data across postbacks.
			if (!IsPostBack)
			{
				this.BindWarehouses();
			}

			this.BindPickLists();
		}

		/// <summary>
		/// Handles the PreRender event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_PreRender(object sender, EventArgs e)
		{
			// Rebinds again after event handlers have run, so a sort or warehouse change made
			// during the postback is shown in this response.
			BindPickLists();
			this.MyListView.MainUpdatePanel.Update();
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the Warehouse control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void WarehouseChanged(object sender, EventArgs e)
		{
			string warehouseCode = this.Warehouse.SelectedValue;

			// Keep selection in the context
			HttpContext.Current.Items["WarehouseCode"] = warehouseCode;
			// Stored in the user profile so the choice is restored by BindWarehouses on the next
			// visit, and in HttpContext.Items for other controls in this request.
			SecurityContext.Current.CurrentUserProfile["WarehouseCode"] = warehouseCode;

			this.BindPickLists();
		}

		/// <summary>
		/// Handles ListView sorting
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private void CurrentListViewSorting(object sender, ListViewSortEventArgs e)
		{
			// Must iterate through ViewColumns to extract the actual sort expression to use
			foreach (Mediachase.Web.Console.Config.ViewColumn viewColumn in this.MyListView.CurrentListView.GetAdminView().Columns)
			{
				// The sort is accepted only when it matches a sortable admin-view column, ignoring
				// case, so ViewState never holds an arbitrary DataView sort string. The result
				// looks like "Created DESC".
				if (viewColumn.AllowSorting && (string.Compare(viewColumn.GetSortExpression(), e.SortExpression, StringComparison.OrdinalIgnoreCase) == 0))
				{
					this.SortExpression = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");
				}
			}
		}

		/// <summary>
		/// Populates warehouse dropdown
		/// </summary>
		private void BindWarehouses()
		{
			this.Warehouse.DataSource = GetWarehouses();
			this.Warehouse.DataValueField = "Key";
			this.Warehouse.DataTextField = "Value";
			this.Warehouse.DataBind();

			// "[ Not Set ]" has an empty value to match lists with no warehouse. "[ Any ]" is
			// inserted at index 0, and GetPickLists treats index 0 as "all warehouses".
			this.Warehouse.Items.Add(new ListItem("[ Not Set ]", string.Empty));
			this.Warehouse.Items.Insert(0, new ListItem("[ Any ]", "*"));

			string lastSelection = SecurityContext.Current.CurrentUserProfile["WarehouseCode"] as string;

			// Selects the warehouse saved in the profile when it is still in the list.
			CHelper.SafeSelect(this.Warehouse, lastSelection);

			// Keep selection in the context
			HttpContext.Current.Items["WarehouseCode"] = this.Warehouse.SelectedValue;
		}

		/// <summary>
		/// Returns the warehouse dictionary
		/// </summary>
		private static Dictionary<string, string> GetWarehouses()
		{
			var retVal = new Dictionary<string, string>();

			foreach (IWarehouse warehouse in ServiceLocator.Current.GetInstance<IWarehouseRepository>().List())
			{
				// Keeps the first warehouse for a duplicate code, since adding it again would
				// throw.
				if (!retVal.ContainsKey(warehouse.Code))
				{
					retVal.Add(warehouse.Code, warehouse.Name);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Binds the pick lists.
		/// </summary>
		private void BindPickLists()
		{
			DataView view = GetPickLists().DefaultView;
			string sort = this.SortExpression;

			if (!String.IsNullOrEmpty(sort))
			{
				// Sort must name columns of the table built in GetPickLists, or the DataView
				// throws.
				view.Sort = sort;
			}

			this.MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(new[] { "PickListId" });
			this.MyListView.DataSource = view;
			this.MyListView.DataBind();
		}

		/// <summary>
		/// Gets the pick lists.
		/// </summary>
		/// <returns>Picklists</returns>
		private DataTable GetPickLists()
		{
			Dictionary<string, string> warehouses = GetWarehouses();

			DataTable retVal = new DataTable();

			// The invariant locale makes sorting and comparison on this table independent of the
			// request culture.
			retVal.Locale = CultureInfo.InvariantCulture;
			retVal.Columns.Add(new DataColumn("PickListId", typeof(int)));
			retVal.Columns.Add(new DataColumn("Name", typeof(string)));
			retVal.Columns.Add(new DataColumn("PackingShipments", typeof(int)));
			retVal.Columns.Add(new DataColumn("Created", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Local });
			retVal.Columns.Add(new DataColumn("CreatedBy", typeof(string)));
			retVal.Columns.Add(new DataColumn("WarehouseCode", typeof(string)));
			retVal.Columns.Add(new DataColumn("CreatorName", typeof(string)));
			retVal.Columns.Add(new DataColumn("WarehouseName", typeof(string)));

			var dto = PickListManager.GetDto();

			if (dto != null)
			{
				// SelectedIndex 0 is "[ Any ]"; its "*" value is passed along with the
				// all-warehouses flag.
				var lists = PickListManager.GetPickListsByWarehouse(dto, this.Warehouse.SelectedValue, this.Warehouse.SelectedIndex == 0);

				if (lists != null)
				{
					foreach (PickListDto.PickListRow picklist in lists)
					{
						string warehouseName;
						string warehouseCode = picklist.WarehouseCode;

						if (string.IsNullOrEmpty(warehouseCode))
						{
							warehouseName = "[ Not Set ]";
						}
						else if (warehouses.ContainsKey(warehouseCode))
						{
							warehouseName = warehouses[warehouseCode];
						}
						else
						{
							warehouseName = "[ Unknown ]";
						}

						string creatorName = string.Empty;
						string createdBy = picklist.CreatedBy;

						if (!string.IsNullOrEmpty(createdBy))
						{
							// CreatedBy must be a GUID string; any other non-empty value makes the
							// Guid constructor throw.
							var customerContact = CustomerContext.Current.GetContactById(new Guid(createdBy));

							if (customerContact != null)
							{
								creatorName = customerContact.FullName;
							}
						}

						int id = picklist.PickListId;
						var row = retVal.NewRow();

						row["PickListId"] = id;
						row["Name"] = picklist.Name;
						// One extra count lookup per pick list.
						row["PackingShipments"] = PickListManager.GetPackingShipmentsCount(id);
						row["Created"] = picklist.Created;
						row["CreatedBy"] = createdBy;
						row["WarehouseCode"] = warehouseCode;
						row["CreatorName"] = creatorName;
						row["WarehouseName"] = warehouseName;

						retVal.Rows.Add(row);
					}
				}
			}

			return retVal;
		}

	}
}
