/*
 * Edits a date field through a picker control, mapping the picker's required flag to AllowNulls
 * and its enabled flag to ReadOnly. Value reads the picker's selected date, and setting null
 * leaves the picker unchanged. Before rendering, the required flag is cleared whenever nulls are
 * allowed or the control is read-only.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Ibn.Web.UI.MetaUI.Primitives
{
	public class DateTime_Edit : UserControl , IEditControl
	{
		protected PickerControl dtcValue;

		public DateTime_Edit()
		{
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected void Page_PreRender(object sender, System.EventArgs e)
		{
			// AllowNulls reads this same flag, so a read-only control also reports AllowNulls as
			// true after this step.
			if (AllowNulls || ReadOnly)
				dtcValue.DateIsRequired = false;
		}

		// Public Properties

		#region IValue Members
		public object Value
		{
			get
			{
				DateTime val = dtcValue.SelectedDate;
				// DateTime.MinValue means no date only when nulls are allowed; otherwise MinValue
				// is returned as an actual date.
				if (AllowNulls && val == System.DateTime.MinValue)
					return null;
				else
					return val;

			}
			set
			{
				if (value != null)
					dtcValue.SelectedDate = (DateTime)value;
			}
		}

		public System.Boolean ShowLabel
		{
			get { return true;}
			set { }
		}

		public System.String Label
		{
			get { return ""; }
			set { }
		}

		public System.Boolean AllowNulls
		{
			get { return !dtcValue.DateIsRequired;}
			set { dtcValue.DateIsRequired = !value;}
		}

		public System.Int32 RowCount
		{
			get { return 1;}
			set { }
		}

		public System.Boolean ReadOnly
		{
			get { return !dtcValue.Enabled;}
			set { dtcValue.Enabled = !value;}
		}

		public System.String LabelWidth
		{
			get { return ""; }
			set { }
		}

		#endregion

		#region IEditControl Members

		public void BindData(MetaField field)
		{

		}


		public String FieldName
		{
			// Kept in view state so the name survives postbacks.
			set { ViewState["FieldName"] = value; }
			get
			{
				if (ViewState["FieldName"] != null)
					return ViewState["FieldName"].ToString();
				else
					return "";
			}
		}

		#endregion

		#region IEditControl Members

		/// <summary>
		/// Sets the tab index.
		/// </summary>
		/// <value>The index of the tab.</value>
		public Int16 TabIndex
		{
			set
			{
				// Forwards the value straight to the picker.
				this.dtcValue.TabIndex = value;
			}
		}

		#endregion
	}
}
