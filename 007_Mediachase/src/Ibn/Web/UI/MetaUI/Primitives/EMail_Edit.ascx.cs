/*
 * Edits an e-mail meta field through one text box, a required-field validator and a regex
 * validator. AllowNulls is stored as the required validator's visibility, and ReadOnly switches
 * the text box and both validators together. BindData copies the MaxLength and RegexPattern
 * attributes from the MetaField onto the text box and the regex validator.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Ibn.Web.UI.MetaUI.Primitives
{
	public class EMail_Edit : System.Web.UI.UserControl, IEditControl
	{
		protected TextBox txtValue;
		protected RegularExpressionValidator vldValue_RegEx;
		protected RequiredFieldValidator vldValue_Required;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		#region IEditControl Members

		public object Value
		{
			get
			{
				// Whitespace-only input becomes null only when nulls are allowed; otherwise the
				// trimmed text is returned, which may be empty.
				if (AllowNulls && txtValue.Text.Trim() == string.Empty)
					return null;
				return txtValue.Text.Trim();
			}
			set
			{
				// A null value leaves the existing text unchanged rather than clearing it.
				if (value != null)
					this.txtValue.Text = value.ToString();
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
			}
		}

		public string Label
		{
			get
			{
                return "";
			}
			set
			{
			}
		}

		public bool AllowNulls
		{
			get
			{
				// There is no separate flag: whether the required validator is hidden is the
				// stored state.
				return !vldValue_Required.Visible;
			}
			set
			{
				vldValue_Required.Visible = !value;
			}
		}

		public int RowCount
		{
			get
			{
				return 1;
			}
			set
			{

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
				txtValue.Enabled = !value;
				vldValue_Required.Enabled = !value;
				vldValue_RegEx.Enabled = !value;

				// Setting ReadOnly back to false does not restore the earlier CssClass.
				if (value)
					this.txtValue.CssClass = "text-readonly";
			}
		}

		public string LabelWidth
		{
            get { return ""; }
            set { }
		}

		public void BindData(MetaField field)
		{
			// Setup Validators
			if (field.Attributes.ContainsKey("MaxLength"))
				txtValue.MaxLength = (int) field.Attributes["MaxLength"];

			if (field.Attributes.ContainsKey("RegexPattern"))
				vldValue_RegEx.ValidationExpression = field.Attributes["RegexPattern"].ToString();
		}

		public string FieldName
		{
			get
			{
				// Kept in ViewState so the name survives postbacks.
				if(this.ViewState["FieldName"] != null)
					return this.ViewState["FieldName"].ToString();
				else
					return String.Empty;
			}
			set
			{
				this.ViewState["FieldName"] = value;
			}
		}

		public short TabIndex
		{
			set
			{
				this.txtValue.TabIndex = value;
			}
		}

		#endregion
	}
}
