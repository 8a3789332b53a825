using System;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Storage;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
	/// <summary>
	/// Summary description for DecimalControl.
	/// </summary>
	public class DecimalControl : MetaControlBase
	{
		protected Label MetaLabelCtrl;
		protected TextBox MetaValueCtrl;
		protected RangeValidator MetaValueRgValidator;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected Label MetaDescriptionCtrl;

		/// <summary>
		/// Handles the Load event of the DecimalControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Binds the data to controls.
		/// </summary>
		public override void DataBind()
		{
			BindData();
			base.DataBind();
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

			if (MetaField.MultiLanguageValue)
				MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
			else
				MetaLabelCtrl.Text = MetaField.FriendlyName;

			object fieldValue = GetMetaFieldValue();
			MetaValueCtrl.Text = fieldValue?.ToString() ?? string.Empty;
			
			MetaDescriptionCtrl.Text = MetaField.Description;
			RequiredFieldValidator1.ErrorMessage = string.Format("the {0} field is required", MetaField.FriendlyName);
		}

		/// <summary>
		/// Updates this instance.
		/// </summary>
		public override void Update()
		{
			// Empty text is stored as null only for nullable fields. An empty box on a required
			// field goes on to decimal.Parse below.
			if (string.IsNullOrEmpty(MetaValueCtrl.Text) && MetaField.AllowNulls)
			{
				// The null is wrapped in a one-element array, so the call receives an array
				// holding null rather than a null array.
				MetaHelper.SetMetaFieldValue(MetaField.Context, MetaObject, MetaField.Name, new object[] { null });
				return;
			}

            // Parsing uses the current culture. It throws on empty or non-numeric text and on
            // values beyond the decimal range.
            MetaHelper.SetMetaFieldValue(MetaField.Context, MetaObject, MetaField.Name, decimal.Parse(MetaValueCtrl.Text));
		}

		protected override object GetControlValue()
		{
            // This follows the same rule as Update, so both paths store null for an empty nullable
            // field.
            if (string.IsNullOrEmpty(MetaValueCtrl.Text) && MetaField.AllowNulls)
		        return null;

		    return decimal.Parse(MetaValueCtrl.Text);
		}
	}
}
