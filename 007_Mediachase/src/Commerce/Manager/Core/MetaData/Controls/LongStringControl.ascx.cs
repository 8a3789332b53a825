using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Manager.Core.MetaData.MetaControls;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Manager.Core.MetaData.Controls
{
	/// <summary>
	/// Summary description for LongStringControl.
	/// </summary>
	public class LongStringControl : TextUserControlBase
	{
		protected Label MetaLabelCtrl;
		protected TextBox MetaValueCtrl;
		protected Label MetaDescriptionCtrl;
		protected RequiredFieldValidator RequiredFieldValidator1;

		/// <summary>
		/// Handles the Load event of the LongStringControl control.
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
			// The box may be left empty only when the field allows nulls.
			RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

			if (MetaField.MultiLanguageValue)
				MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
			else
				MetaLabelCtrl.Text = MetaField.FriendlyName;

			object fieldValue = GetMetaFieldValue();
			// A missing or null value binds as an empty string, so the box is never null.
			MetaValueCtrl.Text = fieldValue?.ToString() ?? string.Empty;
			
			MetaDescriptionCtrl.Text = MetaField.Description;
			// The friendly name is built into the message, e.g. "the Notes field is required".
			RequiredFieldValidator1.ErrorMessage = string.Format("the {0} field is required", MetaField.FriendlyName);
		}
	}
}
