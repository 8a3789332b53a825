/*
 * Edits a single return reason inside an admin tab. The host passes a ReturnReasonsDto through
 * LoadContext. On the first request, Page_Load fills the name, sort order and visibility controls
 * from that dto's first row. SaveChanges writes the edited values back into the context's dto,
 * adding a row when it has none. A server validator rejects a name that another return reason
 * already uses. LoadContext must run before the first Page_Load, because BindForm reads the stored
 * dto when editing.
 */
namespace Mediachase.Commerce.Manager.Order.Tabs
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Mediachase.Commerce.Orders.Dto;
	using Mediachase.Commerce.Orders.Managers;
	using Mediachase.Web.Console.BaseClasses;
	using Mediachase.Web.Console.Common;
	using Mediachase.Web.Console.Interfaces;

	/// <summary>
	///		Summary description for ReturnReasonEditTab.
	/// </summary>
	public partial class ReturnReasonEditTab : OrderBaseUserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
	{
		private const string _ReturnReasonDtoString = "ReturnReasonsDto";
		private const string _ReturnReasonIdString = "returnreasonid";
		/// <summary>
		/// Set only by LoadContext; BindForm dereferences it whenever the id is positive, so a
		/// missing dto there throws.
		/// </summary>
		private ReturnReasonsDto _ReturnReason = null;

		/// <summary>
		/// Gets the return reason id from the query string.
		/// </summary>
		/// <value>The return reason id.</value>
		public Int32 ReturnReasonId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString(_ReturnReasonIdString);
			}
		}

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
				BindForm();
		}

		private void BindForm()
		{
			// A positive id means an existing reason is being edited; otherwise the form gets
			// new-item defaults of sort order 0 and visible.
			if (this.ReturnReasonId > 0)
			{
				if (this._ReturnReason.ReturnReasonDictionary.Count > 0)
				{
					this.tbReturnReason.Text = this._ReturnReason.ReturnReasonDictionary[0].ReturnReasonText;
					this.SortOrder.Text = this._ReturnReason.ReturnReasonDictionary[0].Ordering.ToString();
					this.IsVisible.IsSelected = this._ReturnReason.ReturnReasonDictionary[0].Visible;
				}
				else
				{
					base.DisplayErrorMessage(String.Format("ReturnReason with id={0} not found.", this.ReturnReasonId));
				}
			}
			else
			{
				this.SortOrder.Text = "0";
				this.IsVisible.IsSelected = true;
			}
		}

		#region Validators
		public void ReturnReasonCheck(object sender, ServerValidateEventArgs args)
		{
			ReturnReasonsDto dto = ReturnReasonsManager.GetReturnReasonByName(args.Value);
			// Fails only when the matching row belongs to a different id and its text equals the
			// input ignoring case, so reason 5 keeping its own name "Damaged" still passes.
			if ((dto != null && dto.ReturnReasonDictionary.Count > 0) &&
				(dto.ReturnReasonDictionary[0].ReturnReasonId != this.ReturnReasonId) &&
				(String.Compare(dto.ReturnReasonDictionary[0].ReturnReasonText, args.Value, StringComparison.CurrentCultureIgnoreCase) == 0))
			{
				args.IsValid = false;
			}
			else
			{
				args.IsValid = true;
			}
		}
		#endregion

		#region IAdminContextControl Members

		/// <summary>
		/// Loads the context.
		/// </summary>
		/// <param name="context">The context.</param>
		public void LoadContext(IDictionary context)
		{
			this._ReturnReason = (ReturnReasonsDto)context[_ReturnReasonDtoString];
		}

		/// <summary>
		/// Saves the changes.
		/// </summary>
		/// <param name="context">The context.</param>
		public void SaveChanges(IDictionary context)
		{
			// Reads the dto from the dictionary passed to this call, not from the field set in
			// LoadContext.
			ReturnReasonsDto _returnreason = (ReturnReasonsDto)context[_ReturnReasonDtoString];
			ReturnReasonsDto.ReturnReasonDictionaryRow row = null;

			if (_returnreason == null)
				return;

			if (_returnreason.ReturnReasonDictionary.Count > 0)
				row = _returnreason.ReturnReasonDictionary[0];
			else
				row = _returnreason.ReturnReasonDictionary.NewReturnReasonDictionaryRow();

			row.ReturnReasonText = this.tbReturnReason.Text;
			// Int32.Parse throws if the text is not a whole number.
			row.Ordering = Int32.Parse(this.SortOrder.Text);
			row.Visible = this.IsVisible.IsSelected;

			// A row from NewReturnReasonDictionaryRow stays detached until it is added to the
			// table, while an existing row is already attached and must not be added again.
			if (row.RowState == DataRowState.Detached)
				_returnreason.ReturnReasonDictionary.Rows.Add(row);
		}

		#endregion
	}
}
