/*
 * Lets a contact's preferred billing address be chosen from a drop-down of that contact's own
 * addresses, and exposes the choice through IEditControl. The contact id comes from the ObjectId
 * query string parameter on every access, so it always reflects the current request. BindData
 * rebuilds the list with a leading no-value item and one item per address, labelled by
 * CustomerAddressHelper and valued by the address id. Without an ObjectId, BindData adds no
 * address items and disables the list, and ReadOnly reports true. Value parses the selected item's
 * value into a PrimaryKeyId, or returns null for the no-value item.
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
    public class Reference_Edit_Contact_PreferredBillingAddressId : System.Web.UI.UserControl, IEditControl
	{
        protected DropDownList ddlAddress;

        /// <summary>
        /// Parsed from the query string on each read rather than stored; with no ObjectId it is
        /// PrimaryKeyId.Empty.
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
                // Kept in ViewState for the interface; BindData adds the no-value item whether or
                // not this is set.
                return (ViewState["AllowNulls"] != null && (bool)ViewState["AllowNulls"]);
            }
            set
            {
                ViewState["AllowNulls"] = value;
            }
        }

        public void BindData(MetaField field)
        {
            // Clearing first keeps repeated binding from duplicating items.
            ddlAddress.Items.Clear();
            bool isSelected = false;

            object fieldValue = this.Value;

            // find current options
            ListItem def = new ListItem(CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), String.Empty);
            // The no-value item sits first with an empty value, which the Value getter reports as
            // null.
            ddlAddress.Items.Add(def);

            CustomerContact customer = CustomerContext.Current.GetContactById((Guid)CustomerContactId);

            if (CustomerContactId != PrimaryKeyId.Empty)
            {
                foreach (CustomerAddress item in customer.ContactAddresses)
                {
                    // The item value is the address id's string form, which the Value getter
                    // parses back with PrimaryKeyId.Parse.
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
                // With no contact id there are no addresses to offer, so the list stays at the
                // single no-value item and cannot be changed.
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
            // Read-only follows only from the request, true when ObjectId is absent; the setter is
            // ignored.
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
                // The Count check covers a list that was never bound, and an empty SelectedValue
                // comes from the no-value item.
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
                    // Selection matches item values by the string form of the assigned id; null
                    // leaves the current selection unchanged.
                    CHelper.SafeSelect(ddlAddress, value.ToString());
                }
            }
        }
        #endregion
	}
}
