/*
 * Edits one integer meta field in a text box: DataBind fills the label, text and validator from
 * MetaField and the current value, Update parses the text and writes it through MetaHelper, and
 * GetControlValue returns the same parsed value without storing it. Empty text becomes null only
 * when the field allows nulls.
 */
#region

using System;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Storage;

#endregion

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
	/// <summary>
	///		Summary description for IntegerControl.
	/// </summary>
	public partial class IntegerControl : MetaControlBase
	{

		protected void Page_Load(object sender, EventArgs e)
		{			
		}

		public override void DataBind()
		{
			BindData();

			base.DataBind();
		}

		private void BindData()
		{
			RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

			// Multi-language fields show the language, e.g. FriendlyName "Quantity" with
			// LanguageCode "en" gives "Quantity (en)".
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
			// Empty text with AllowNulls false falls through to Int32.Parse, which throws
			// FormatException, as does any non-integer text.
			if (string.IsNullOrEmpty(MetaValueCtrl.Text) && MetaField.AllowNulls)
			{
				MetaHelper.SetMetaFieldValue(MetaField.Context, this.MetaObject, MetaField.Name, new object[] { null });
			}
			else
			{
				MetaHelper.SetMetaFieldValue(
					MetaField.Context,
					this.MetaObject,
					MetaField.Name,
					new object[] { Int32.Parse(MetaValueCtrl.Text) });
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
				return Int32.Parse(MetaValueCtrl.Text);
			}
		}
	}
}
