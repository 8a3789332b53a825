using System;
using System.ComponentModel;
using Mediachase.Commerce.Manager.Core.MetaData.MetaControls;
using Mediachase.Commerce.Storage;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Manager.Core.MetaData.Controls
{
	/// <summary>
	/// Summary description for ShortStringControl.
	/// </summary>
    public class ShortStringControl : TextUserControlBase
    {
        protected Label MetaLabelCtrl;
        protected TextBox MetaValueCtrl;
        protected Label MetaDescriptionCtrl;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegExValidator;

        /// <summary>
        /// Handles the Load event of the ShortStringControl control.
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
        /// Gets or sets a value indicating whether this instance is created.
        /// </summary>
        /// <value><c>true</c> if this instance is create; otherwise, <c>false</c>.</value>
        public bool IsCreate { get; set; }

        /// <summary>
        /// Binds the data.
        /// </summary>
        private void BindData()
        {
            RequiredFieldValidator1.Enabled = !MetaField.AllowNulls;

            // The pattern check is switched on only for the TrackingNumber field and switched off
            // for every other field.
            if (MetaField.Name == "TrackingNumber")
            {
                RegExValidator.Enabled = true;
                // When creating, the description is shown and the required rule follows
                // AllowNulls. When editing, a value is always required and the description is
                // hidden.
                if (IsCreate)
                {
                    MetaDescriptionCtrl.Visible = true;
                }
                else
                {
                    RequiredFieldValidator1.Enabled = true;
                    MetaDescriptionCtrl.Visible = false;
                }
            }
            else
            {
                RegExValidator.Enabled = false;
            }

            if (MetaField.MultiLanguageValue)
                MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
            else
                MetaLabelCtrl.Text = MetaField.FriendlyName;

            object fieldValue = GetMetaFieldValue();
            MetaValueCtrl.Text = fieldValue?.ToString() ?? string.Empty;

            // The description text is set even when the control is hidden, so it is ready if it is
            // shown again.
            MetaDescriptionCtrl.Text = MetaField.Description;
            RequiredFieldValidator1.ErrorMessage = string.Format("The {0} field is required", MetaField.FriendlyName);
        }

        /// <summary>
        /// The value passes only when it is not the empty string. A value made only of spaces still
        /// passes.
        /// </summary>
        protected void TrackingNumber_CustomValidator(object sender, ServerValidateEventArgs args)
        {
            args.IsValid = false;
            if (args.Value.ToString() != "")
            {
                args.IsValid = true;
            }
        }
    }
}
