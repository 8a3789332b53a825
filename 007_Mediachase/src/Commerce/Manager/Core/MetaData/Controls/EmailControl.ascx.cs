using System;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Manager.Core.MetaData.MetaControls;
using Mediachase.Commerce.Storage;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.MetaData.Controls
{
	/// <summary>
	/// Email Control
	/// </summary>
	public class EmailControl : TextUserControlBase
	{
		protected Label MetaLabelCtrl;
		protected TextBox MetaValueCtrl;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected RegularExpressionValidator RegularExpressionValidator1;
		protected Label MetaDescriptionCtrl;

		/// <summary>
		/// Handles the Load event of the EmailControl control.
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
			// A value is required only when the field does not allow nulls.
			RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

			if (MetaField.MultiLanguageValue)
				MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
			else
				MetaLabelCtrl.Text = MetaField.FriendlyName;

			object fieldValue = GetMetaFieldValue();
			// A null value shows as an empty box rather than failing in ToString.
			MetaValueCtrl.Text = fieldValue?.ToString() ?? string.Empty;
			
			MetaDescriptionCtrl.Text = MetaField.Description;
			// The message uses the friendly name, e.g. "the Email field is required".
			RequiredFieldValidator1.ErrorMessage = string.Format("the {0} field is required", MetaField.FriendlyName);
		}
	}
}
