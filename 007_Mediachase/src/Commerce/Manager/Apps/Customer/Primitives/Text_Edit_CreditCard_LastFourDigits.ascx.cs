/*
 * Text box editor for a card's last four digits that also checks them against the card number
 * editor on the same page. Each load attaches a server validation handler to the custom validator.
 * That handler searches the page's control tree depth-first for the first
 * Text_Edit_CreditCard_CreditCardNumber and fails only when that control holds a number that does
 * not end with this box's text. With no such control, or with a null number, validation passes.
 * Null permission follows the required validator's visibility, and BindData caps input at four
 * characters.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
	public class Text_Edit_CreditCard_LastFourDigits : System.Web.UI.UserControl, IEditControl
	{
        private const int NumDigistInLastFourDigits = 4;
		protected TextBox txtValue;
		protected RequiredFieldValidator vldValue_Required;
		protected RegularExpressionValidator lastFourDigits_validation;
		protected CustomValidator customValidator;

		protected void Page_Load(object sender, EventArgs e)
		{
            // Subscriptions are not kept between requests, so the handler has to be attached again
            // on every load before validation runs.
            customValidator.ServerValidate += new ServerValidateEventHandler(customValidator_ServerValidate);
		}

        private void customValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Starts as valid, so the check fails only when a card number is actually found and
            // does not match.
            args.IsValid = true;

            // find the text box that holds the card number
            var control =  FindControlByTypeRecursive<Text_Edit_CreditCard_CreditCardNumber>(this.Page);

            if (control != null)
            {
                // check that the card number ends with the text from this control
                if (control.Value != null)
                {
                    string value = System.Convert.ToString(control.Value);
                    // The box text is compared untrimmed against the trimmed number. For example,
                    // "4111111111111111" with "1111" passes, with "1112" fails, and with "1111 "
                    // fails; an empty box passes because every string ends with the empty string.
                    args.IsValid = value.EndsWith(txtValue.Text);
                }
            }
        }
        /// <summary>
        /// Checks the given control itself first, then its children in order, recursing into each
        /// one, and returns the first match in that pre-order walk, or null if none is found.
        /// </summary>
        private T FindControlByTypeRecursive<T>(Control parentCtrl) where T : Control
        {
            T ctrl = null;

            if (parentCtrl is T)
            {
                ctrl = (T)parentCtrl;
            }
            else
            {
                if (parentCtrl.Controls != null)
                {
                    foreach (Control loopCtrl in parentCtrl.Controls)
                    {
                        ctrl = FindControlByTypeRecursive<T>(loopCtrl);

                        // Exit when first instance is found     
                        if (ctrl != null)
                        {
                            break;
                        }
                    }
                }
            }

            return ctrl;
        }

		#region IEditControl Members

		public object Value
		{
			get
			{
                // Whitespace-only text counts as empty, so it yields null when nulls are allowed
                // and an empty string when they are not.
                if (AllowNulls && txtValue.Text.Trim() == string.Empty)
                    return null;

				return txtValue.Text.Trim();
			}
			set
			{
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
			// Four characters matches the number of digits this field holds; any pattern check
			// comes from the separate regular expression validator.
			txtValue.MaxLength = NumDigistInLastFourDigits;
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
