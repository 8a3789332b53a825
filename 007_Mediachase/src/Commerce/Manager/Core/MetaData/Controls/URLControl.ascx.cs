/*
 * Shows one meta field as a text box with its label, description and required-field validator.
 * DataBind fills these from the field definition and its current value through BindData, then runs
 * the base binding.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Manager.Core.MetaData.MetaControls;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.MetaData.Controls
{
	/// <summary>
	/// Summary description for URLControl.
	/// </summary>
	public class URLControl : TextUserControlBase
	{
		protected Label MetaLabelCtrl;
		protected TextBox MetaValueCtrl;
		protected Label MetaDescriptionCtrl;
		protected RequiredFieldValidator RequiredFieldValidator1;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Binds the data to controls.
		/// </summary>
		public override void DataBind()
		{
			// Child controls are filled before the base binding runs.
			BindData();
			base.DataBind();
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

			// Multi-language fields show the language, e.g. FriendlyName "Home Page" with
			// LanguageCode "en" gives "Home Page (en)".
			if (MetaField.MultiLanguageValue)
				MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
			else
				MetaLabelCtrl.Text = MetaField.FriendlyName;

			object fieldValue = GetMetaFieldValue();
			// A missing value shows as an empty box.
			MetaValueCtrl.Text = fieldValue?.ToString() ?? string.Empty;
			
			MetaDescriptionCtrl.Text = MetaField.Description;
			RequiredFieldValidator1.ErrorMessage = string.Format("the {0} field is required", MetaField.FriendlyName);
		}
	}
}
