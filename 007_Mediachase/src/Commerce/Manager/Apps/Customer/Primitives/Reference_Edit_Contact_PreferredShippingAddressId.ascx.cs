/*
 * Offers a contact's own addresses in a drop-down so one can be chosen as the preferred shipping
 * address, and exposes that choice through IEditControl. The contact is identified by the ObjectId
 * query string parameter, which is read again on every access. BindData rebuilds the list as a
 * no-value item followed by one item per address, each valued by its address id and labelled by
 * CustomerAddressHelper. When ObjectId is absent, BindData adds no address items and disables the
 * list, and ReadOnly is true. Value parses the selected item's value into a PrimaryKeyId, or gives
 * null for the no-value item.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Ibn.Web.UI;
using Mediachase.ConsoleManager;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
    public class Reference_Edit_Contact_PreferredShippingAddressId : System.Web.UI.UserControl, IEditControl
	{
		protected DropDownList ddlAddress;

		/// <summary>
		/// Parsed from the current request each time instead of being cached; a missing ObjectId
		/// yields PrimaryKeyId.Empty.
		/// </summary>
		private PrimaryKeyId CustomerContactId
		{
			get 
			{
				PrimaryKeyId retVal = PrimaryKeyId.Empty;

				string orgId = Request.QueryString["ObjectId"];
				if (!string.IsNullOrEmpty(orgId))
				{
					retVal = PrimaryKeyId.Parse(orgId);
				}

				return retVal;
			}
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
		#region IControl Members

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
        }

        #endregion


        #region IEditControl Members
        public bool AllowNulls
        {
            get
            {
                // Stored in ViewState only for the interface; the no-value item is added by
                // BindData regardless of this flag.
                return (ViewState["AllowNulls"] != null && (bool)ViewState["AllowNulls"]);
            }
            set
            {
                ViewState["AllowNulls"] = value;
            }
        }

        public void BindData(MetaField field)
        {
            // Clearing first keeps a second bind from listing addresses twice.
            ddlAddress.Items.Clear();
            bool isSelected = false;

            object fieldValue = this.Value;

            // find current options
            ListItem def = new ListItem(CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), String.Empty);
            // The empty-valued first item is what the Value getter turns into null.
            ddlAddress.Items.Add(def);

            CustomerContact customer = CustomerContext.Current.GetContactById((Guid)CustomerContactId);

            if (CustomerContactId != PrimaryKeyId.Empty)
            {
                foreach (CustomerAddress item in customer.ContactAddresses)
                {
                    // The item value is the address id as a string, matching what
                    // PrimaryKeyId.Parse reads back in the Value getter.
                    ListItem li = new ListItem(CustomerAddressHelper.GetAddressString(item), item.AddressId.ToString());
                    ddlAddress.Items.Add(li);

                    if (!isSelected && fieldValue != null)
                    {
                        if (item.PrimaryKeyId == (PrimaryKeyId?)fieldValue)
                        {
                            isSelected = true;
                        }
                    }
                }
            }
            else
            {
                // No contact id means no addresses to list, so the drop-down keeps only the
                // no-value item and is locked.
                ddlAddress.Enabled = false;
            }
            ddlAddress.DataBind();

            // there are no such options in the list
            this.Value = (isSelected) ? fieldValue : null;
        }

        public string FieldName
        {
            get
            {
                return ViewState["FieldName"] != null ? ViewState["FieldName"].ToString() : "";
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        public string Label
        {
            get { return ""; }
            set { }
        }

        public string LabelWidth
        {
            get
            {
                return "";
            }
            set { }
        }

        public bool ReadOnly
        {
            // True exactly when the request carries no ObjectId; assignments are ignored.
            get { return CustomerContactId == PrimaryKeyId.Empty; }
            set { }
        }

        public int RowCount
        {
            get { return 1; }
            set { }
        }

        public bool ShowLabel
        {
            get { return true; }
            set { }
        }

        public short TabIndex
        {
            set { ddlAddress.TabIndex = value; }
        }

        public object Value
        {
            get
            {
                PrimaryKeyId? retVal = null;
                // A list that has not been bound has no items, and the no-value item has an empty
                // SelectedValue; both read as null.
                if (ddlAddress.Items.Count > 0 && !String.IsNullOrEmpty(ddlAddress.SelectedValue))
                {
                    retVal = PrimaryKeyId.Parse(ddlAddress.SelectedValue);
                }
                return retVal;
            }
            set
            {
                if (value != null)
                {
                    // The assigned id is matched against item values by its string form; a null
                    // assignment keeps the existing selection.
                    CHelper.SafeSelect(ddlAddress, value.ToString());
                }
            }
        }
        #endregion
	  
	}
}
