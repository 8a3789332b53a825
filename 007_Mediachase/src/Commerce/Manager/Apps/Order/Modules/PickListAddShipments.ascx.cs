namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Collections.Generic;
	using System.Web.UI.WebControls;
	using Mediachase.Commerce.Manager.Apps_Code.Order;
	using Mediachase.Commerce.Orders.Dto;
	using Mediachase.Commerce.Orders.Managers;
	using Mediachase.Web.Console.Interfaces;

	/// <summary>
	/// Summary description for PickListAddShipments.
	/// </summary>
	public class PickListAddShipments : System.Web.UI.UserControl, IFrameFormControl
	{
		protected RadioButton createNewOption;
		protected Label Label1;
		protected Label Label2;
		protected TextBox listName;
		protected RadioButton addToExistingOption;
		protected Label Label3;
		protected Label Label4;
		protected DropDownList list;
		protected CustomValidator listNameValidator;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Binding only on first load keeps the user's list choice and typed name across
			// postbacks.
			if (!IsPostBack)
			{
				BindData();
			}
		}

		/// <summary>
		/// Gets the warehouse code.
		/// </summary>
		/// <returns>Warehouse code</returns>
		private string GetWarehouseCode()
		{
			return Request.QueryString["WarehouseCode"];
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			// The default new list name is the current local time, for example "2024-03-05 14:07",
			// formatted with the invariant culture.
			this.listName.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);

			// Only lists in the warehouse from the query string are offered; the false flag asks
			// for that warehouse alone rather than all of them.
			this.list.DataSource = GetPickLists(GetWarehouseCode());
			this.list.DataValueField = "PickListId";
			this.list.DataTextField = "Name";
			this.list.DataBind();
		}

		/// <summary>
		/// Checks for the supplied list name uniquness
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args">Validation event arguments</param>
		public void listNameCheck(object sender, ServerValidateEventArgs args)
		{
			// Adding to an existing list needs a selected list. Creating a new one needs a name
			// that is not whitespace. Any other combination fails validation.
			if (this.addToExistingOption.Checked && (list.SelectedItem != null))
			{
				args.IsValid = true;
				return;
			}

			if (this.createNewOption.Checked && !string.IsNullOrWhiteSpace(this.listName.Text))
			{
				args.IsValid = true;
				return;
			}

			args.IsValid = false;
		}

		/// <summary>
		/// Returns the picked lists
		/// </summary>
		/// <returns></returns>
		private static IEnumerable<PickListDto.PickListRow> GetPickLists(string warehouseCode)
		{
			IEnumerable<PickListDto.PickListRow> retVal = null;

			var dto = PickListManager.GetDto();

			if (dto != null)
			{
				retVal = PickListManager.GetPickListsByWarehouse(dto, warehouseCode, false);
			}

			// Returns null when no DTO is available, which binds the drop-down as empty.
			return retVal;
		}

		#region IFrameFormControl members

		/// <summary>
		/// Gets the validation group.
		/// </summary>
		/// <value>The validation group.</value>
		public string ValidationGroup
		{
			get { return listNameValidator.ValidationGroup; }
		}

		/// <summary>
		/// Loads control values when page is loaded.
		/// </summary>
		/// <param name="sender">The <see cref="Mediachase.Web.Console.Interfaces.IFrameForm"/> instance containing the event data.</param>
		public void LoadControlValues(object sender)
		{
		}

		/// <summary>
		/// Saves the control values when form is submited.
		/// </summary>
		/// <param name="sender">The <see cref="Mediachase.Web.Console.Interfaces.IFrameForm"/> instance containing the event data.</param>
		/// <returns>Form values</returns>
		public System.Collections.Generic.IDictionary<string, string> SaveControlValues(object sender)
		{

			var retVal = new Dictionary<string, string>();

			retVal.Add("Items", Request.QueryString["Items"]);
			retVal.Add("WarehouseCode", this.GetWarehouseCode());

			// Falls back to a new list name whenever the existing-list option is not usable, so
			// exactly one of TargetPickListId and NewPickListName is returned.
			if (this.addToExistingOption.Checked && (this.list.SelectedItem != null))
			{
				retVal.Add("TargetPickListId", this.list.SelectedItem.Value);
			}
			else
			{
				retVal.Add("NewPickListName", this.listName.Text);
			}

			return retVal;
		}

		#endregion
	}
}
