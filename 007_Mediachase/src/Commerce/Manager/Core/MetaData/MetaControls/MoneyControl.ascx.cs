/*
 * Edits one decimal money meta field in a text box, following the same bind, save and read pattern
 * as the integer editor but parsing with Decimal.Parse and writing through MDContext. Empty text
 * maps to null only when the field allows nulls.
 */
#region

using System;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Storage;

#endregion

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{

	/// <summary>
	///		Summary description for MoneyControl.
	/// </summary>
	public partial class MoneyControl : MetaControlBase
	{

		#region Page_Load
		protected void Page_Load(object sender, EventArgs e)
		{

		}
		#endregion

		public override void DataBind()
		{
			BindData();

			base.DataBind();
		}

		private void BindData()
		{
            // The required validator is on exactly when nulls are disallowed, so empty input is
            // flagged only for required fields.
            RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

			if (MetaField.MultiLanguageValue)
				MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
			else
				MetaLabelCtrl.Text = MetaField.FriendlyName;

			object value = GetMetaFieldValue();
			MetaValueCtrl.Text = value != null ? value.ToString() : String.Empty;

			MetaDescriptionCtrl.Text = MetaField.Description;

			RequiredFieldValidator1.ErrorMessage = string.Format("the {0} field is required", MetaField.FriendlyName);
		}

		public override void Update()
		{
			if (string.IsNullOrEmpty(MetaValueCtrl.Text) && MetaField.AllowNulls)
			{
				MetaHelper.SetMetaFieldValue(MDContext, this.MetaObject, MetaField.Name, new object[] { null });
			}
			else
			{
				// Decimal.Parse uses the current culture, so "12.50" reads as 12.50 only where a
				// period is the decimal separator; empty or non-numeric text throws
				// FormatException.
				MetaHelper.SetMetaFieldValue(
					MDContext,
					this.MetaObject,
					MetaField.Name,
					new object[] { Decimal.Parse(MetaValueCtrl.Text) });
			}
		}

		protected override object GetControlValue()
		{
			if (string.IsNullOrEmpty(MetaValueCtrl.Text) && MetaField.AllowNulls)
			{
				return null;
			}
			else
			{
				return Decimal.Parse(MetaValueCtrl.Text);
			}
		}
	}
}
