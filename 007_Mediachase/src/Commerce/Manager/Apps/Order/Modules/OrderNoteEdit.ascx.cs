/*
 * Shows one order note for editing, or blank fields for a new note, inside a frame form host.
 * CurrentOrderNote is looked up among the inherited CurrentOrderGroup's notes by the OrderNoteId
 * query value, and edit mode simply means such a note was found. The host calls LoadControlValues
 * to fill the fields on the first request and SaveControlValues to collect them; this control
 * stores nothing itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Web.Console.Interfaces;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	///		Edit form for an order note.
	/// </summary>
	public partial class OrderNoteEdit : CartBaseUserControl, IFrameFormControl
	{
		protected int OrderNoteId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("OrderNoteId");
			}
		}

		private EPiServer.Commerce.Order.IOrderNote _currentOrderNote;

		protected EPiServer.Commerce.Order.IOrderNote CurrentOrderNote
		{
			get
			{
				if (_currentOrderNote == null && CurrentOrderGroup != null)
				{
					// Cached after the first successful lookup; it stays null, leaving the form in
					// create mode, when the id is absent (0) or matches no note.
					_currentOrderNote = CurrentOrderGroup.Notes.FirstOrDefault(x => x.OrderNoteId == OrderNoteId);
				}
				return _currentOrderNote;
			}
		}

		protected bool IsEditMode
		{
			get
			{
				return CurrentOrderNote != null;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		private void BindData(bool reset)
		{
			if (IsEditMode)
			{
				SetFormFieldsValues(CurrentOrderNote.Type, CurrentOrderNote.Title, CurrentOrderNote.Detail, ManagementHelper.GetContactName(CurrentOrderNote.CustomerId), CurrentOrderNote.Created);
				CreatorRow.Visible = true;
				CreateDateRow.Visible = true;
			}
			else
			{
				SetFormFieldsValues(string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue);
				CreatorRow.Visible = false;
				CreateDateRow.Visible = false;
			}
		}

		private void SetFormFieldsValues(string nodeType, string title, string text, string creator, DateTime createDate)
		{
			tbNoteTitle.Text = title;
			tbNoteText.Text = text;
			CreatedByLabel.Text = creator;
			// Converts the stored value to local time and shows only the current culture's short
			// time pattern.
			CreateDateLabel.Text = createDate.ToLocalTime().ToString("t");
		}

		#region IFrameFormControl Members

		public void LoadControlValues(object sender)
		{
			lblErrorInfo.Text = string.Empty;

			if (!IsPostBack)
			{
				BindData(true);
			}
		}

		/// <summary>
		/// Returns the title and detail under fixed keys; OrderNoteId is added only in edit mode,
		/// so its absence tells the consumer to create a note.
		/// </summary>
		public System.Collections.Generic.IDictionary<string, string> SaveControlValues(object sender)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			result.Add("OrderNoteTitle", tbNoteTitle.Text);
			result.Add("OrderNoteDetail", tbNoteText.Text);

			if (IsEditMode)
			{
				result.Add("OrderNoteId", CurrentOrderNote.OrderNoteId.ToString());
			}

			return result;
		}

		public string ValidationGroup
		{
			get
			{
				return string.Empty;
			}
		}

		#endregion
	}
}
