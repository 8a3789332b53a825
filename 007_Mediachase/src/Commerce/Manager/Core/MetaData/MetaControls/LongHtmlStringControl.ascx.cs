/*
 * Edits one long HTML string meta field through an HtmlEditControl: DataBind passes the field's
 * required flag and friendly name to the editor and fills the label, description and current text,
 * while Update and GetControlValue read the editor back. The designer declares no
 * RequiredFieldValidator1, so the inherited ValidationGroup property returns an empty string here
 * and ignores assignments.
 */
#region

using System;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus.Configurator;

#endregion

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{

	/// <summary>
	///		Summary description for LongHtmlStringControl.
	/// </summary>
	public partial class LongHtmlStringControl : MetaControlBase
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
            MetaValueCtrl.IsRequired = !MetaField.AllowNulls;
            MetaValueCtrl.FieldName = MetaField.FriendlyName;
            
            if (MetaField.MultiLanguageValue)
                MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
            else
                MetaLabelCtrl.Text = MetaField.FriendlyName;

			object value = GetMetaFieldValue();
            MetaValueCtrl.Text = value != null ? value.ToString() : String.Empty;

			MetaDescriptionCtrl.Text = MetaField.Description;
		}

		public override void Update()
		{
            // The editor is looked up by ID; if it is not found, Update returns without writing
            // anything.
            HtmlEditControl htmlControl = FindControl("MetaValueCtrl") as HtmlEditControl;
            if (htmlControl == null)
                return;

            // Empty editor text is written as it is, whereas GetControlValue turns it into null.
            MetaHelper.SetMetaFieldValue(MDContext, this.MetaObject, this.MetaField.Name,
                new object[] { htmlControl.Text });
		}

		protected override object GetControlValue()
		{
            HtmlEditControl htmlControl = FindControl("MetaValueCtrl") as HtmlEditControl;
            if (htmlControl == null || string.IsNullOrEmpty(htmlControl.Text))
				return null;
			else
				return htmlControl.Text;
		}
	}

}
