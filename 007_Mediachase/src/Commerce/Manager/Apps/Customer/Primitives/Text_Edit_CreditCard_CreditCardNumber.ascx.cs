/*
 * Text box editor for a credit card number, in which the required-field validator doubles as the
 * null switch: hiding it allows nulls. BindData ignores the meta field and only caps input at 19
 * characters. Values are read trimmed, and an empty box yields null only when nulls are allowed;
 * otherwise it yields an empty string.
 */
using System;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
	public class Text_Edit_CreditCard_CreditCardNumber : System.Web.UI.UserControl, IEditControl
	{
        private const int MaxNumDigistInCreditCardNumber = 19;
		protected TextBox txtValue;
		protected RequiredFieldValidator vldValue_Required;
		protected RegularExpressionValidator creditCardNumber_validation;

		protected void Page_Load(object sender, EventArgs e)
		{
		}
		#region IEditControl Members

		public object Value
		{
			get
			{
                if (AllowNulls && txtValue.Text.Trim() == string.Empty)
                    return null;
				return txtValue.Text.Trim();
			}
			set
			{
				// A null value leaves the box text unchanged.
				if (value != null)
					txtValue.Text = value.ToString();
			}
		}

		public bool ShowLabel
		{
			get
			{
				return true;
			}
			set
			{
				// Does nothing
			}
		}

		public string Label
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Does nothing
			}
		}

        public bool AllowNulls
        {
            // Nulls are allowed exactly when the required validator is hidden, so the two settings
            // cannot disagree.
            get { return !vldValue_Required.Visible; }
            set { vldValue_Required.Visible = (!value); }
        }

		public int RowCount
		{
			get
			{
				return 1;
			}
			set
			{
				// Does nothing
			}
		}

		public bool ReadOnly
		{
			get
			{
				return !txtValue.Enabled;
			}
			set
			{
				txtValue.Enabled = (!value);
				// Disabling the validator together with the box means a read-only empty box does
				// not fail the required check.
				vldValue_Required.Enabled = (!value);
				if (value)
					txtValue.CssClass = "text-readonly";
			}
		}

		public string LabelWidth
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Does nothing
			}
		}

		public void BindData(MetaField field)
		{
            txtValue.MaxLength = MaxNumDigistInCreditCardNumber;
		}

		public string FieldName
		{
			get
			{
				if (ViewState["FieldName"] != null)
					return ViewState["FieldName"].ToString();
				return String.Empty;
			}
			set { ViewState["FieldName"] = value; }
		}

		public short TabIndex
		{
			set
			{
				txtValue.TabIndex = value;
			}
		}
		#endregion
	}
}
