/*
 * Text box editor for a card security code, in which hiding the required validator is what allows
 * nulls. BindData ignores the meta field and only caps input at four characters. Read values are
 * trimmed, and an empty box gives null only when nulls are allowed.
 */
using System;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
	public class Text_Edit_CreditCard_SecurityCode : System.Web.UI.UserControl, IEditControl
	{
        private const int NumDigistInSecurityCode = 4;
		protected TextBox txtValue;
		protected RequiredFieldValidator vldValue_Required;
		protected RegularExpressionValidator securityCode_validation;

		protected void Page_Load(object sender, EventArgs e)
		{
		}
		#region IEditControl Members

		public object Value
		{
			get
			{
                // Whitespace-only text is treated as empty; when nulls are not allowed, the
                // trimmed empty string is returned instead of null.
                if (AllowNulls && txtValue.Text.Trim() == string.Empty)
                    return null;

				return txtValue.Text.Trim();
			}
			set
			{
				if (value != null)
					txtValue.Text  = value.ToString();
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
            // The getter reads the validator's visibility back, so AllowNulls and the required
            // check always agree.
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
				// The box and its required validator are switched together, so a read-only box is
				// never flagged as missing.
				txtValue.Enabled = (!value);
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
			txtValue.MaxLength = NumDigistInSecurityCode;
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
