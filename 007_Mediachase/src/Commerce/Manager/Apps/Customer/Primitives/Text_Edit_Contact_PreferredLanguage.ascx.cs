/*
 * Drop-down editor for a contact's preferred language, listing the enabled language branches from
 * the service-located ILanguageBranchRepository, with each language's name as text and its culture
 * name as value. BindData fills the list only for the meta field named PreferredLanguage, and the
 * refresh button refills it. A refill keeps the earlier culture only if it is still listed. Null
 * permission and field name live in view state.
 */
using System;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
	public class Text_Edit_Contact_PreferredLanguage : System.Web.UI.UserControl, IEditControl
	{
		protected System.Web.UI.WebControls.DropDownList ddlValue;
		protected System.Web.UI.WebControls.Button btnRefresh;

		protected void Page_Load(object sender, EventArgs e)
		{
		}
		private void BindAvailableLanguages()
        {
            //preserve value
            bool bAvailableItem = false;
            // Captured before the list is cleared, because clearing also drops the selection.
            object objSelectedValue = this.Value;

            ddlValue.Items.Clear();

            if (AllowNulls)
            {
                ddlValue.Items.Add(new System.Web.UI.WebControls.ListItem(CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), string.Empty));
            }

            // Only enabled branches are listed, so a contact whose stored culture has been
            // disabled loses that selection on refill.
            var currentlyRegisteredLanguages = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled();
            foreach (var registeredLanguage in currentlyRegisteredLanguages)
            {
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(registeredLanguage.Name, registeredLanguage.Culture.Name);

                ddlValue.Items.Add(item);
                if (objSelectedValue != null && !bAvailableItem)
                {
                    // Compares culture names as plain strings. For example, "en-US" matches only
                    // "en-US" and not "en".
                    bAvailableItem = (registeredLanguage.Culture.Name == (string)objSelectedValue);
                }
            }
            // If there is no match, null is passed, which the setter ignores, so the default item
            // stays selected.
            this.Value = bAvailableItem ? objSelectedValue : null;
        }

		#region IEditControl Members

		public object Value
		{
			get
			{
				// The no-value entry has an empty value, so selecting it yields null.
				if (ddlValue.Items.Count > 0 && !string.IsNullOrEmpty(ddlValue.SelectedValue))
				{
					return ddlValue.SelectedValue;
				}
				return null;

			}
			set
			{
				if (value != null)
				{
					CHelper.SafeSelect(this.ddlValue, value.ToString());
				}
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
            // Missing view state counts as false, so nulls are not allowed by default.
            get { return ViewState["AllowNulls"] != null && (bool)ViewState["AllowNulls"]; }
            set { ViewState["AllowNulls"] = value; }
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
				return !ddlValue.Enabled;
			}
			set
			{
				ddlValue.Enabled = (!value);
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
				ddlValue.TabIndex = value;
			}
		}

		public void BindData(MetaField field)
		{
			String type = field.TypeName;

			//Check if this field is supported
            if (field.Name != "PreferredLanguage")  
				return; //not our business

			ViewState["FieldType"] = type;

            BindAvailableLanguages();
		}		

		#endregion    		

		protected void btnRefresh_Click(object sender, EventArgs e)
		{
			BindAvailableLanguages();
		}		
	}
}
