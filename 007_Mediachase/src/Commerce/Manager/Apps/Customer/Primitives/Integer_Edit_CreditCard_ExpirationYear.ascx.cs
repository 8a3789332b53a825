/*
 * Presents a credit card expiration year as a drop-down of ten consecutive years starting with the
 * current one, and exposes the choice through IEditControl. BindData fills the list only for a
 * field named ExpirationYear and reads AllowNulls to decide on a leading no-value item. Because
 * binding clears the list, AllowNulls has to be set before it and Value after it. Assigning a year
 * outside the generated range appends that year, so a stored value can still be shown. Reading
 * Value turns the selected item's value into an int, or null for the no-value item.
 */
using System;
using Mediachase.BusinessFoundation; 
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
    /// <summary>
    /// Select control for Credit Card Expiration Year (10 values now and forward)
    /// </summary>
	public class Integer_Edit_CreditCard_ExpirationYear : System.Web.UI.UserControl, IEditControl
    {
        /// <summary>
        /// Maximum expiration year count
        /// </summary>
        public const int MaxExpirationYearCount = 10;

        protected System.Web.UI.WebControls.DropDownList ddlValue;
        protected System.Web.UI.WebControls.RequiredFieldValidator ExpireYearRequired;
        protected System.Web.UI.WebControls.Button btnRefresh;
       
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region IEditControl Members
        /// <summary>
        /// The no-value entry reads as null.
        /// </summary>
        public object Value
        {
            get
            {
                string val = ddlValue.SelectedValue;

                if (string.IsNullOrEmpty(val))
                    return null;

                // Item text and value are the same year string, so a selected "N" returns N as an
                // int.
                return Convert.ToInt32(val);
            }
            set
            {
                if (value != null)
                {
                    string expirationYearValue = value.ToString();
                    // A year not among the generated items, such as one before the current year,
                    // is appended to the end of the list so it can still be selected.
                    if (ddlValue.Items.FindByValue(expirationYearValue) == null)
                        AddNewListItem(expirationYearValue);

                    // The appended or existing item is found by the same string form that was used
                    // as its value.
                    CHelper.SafeSelect(ddlValue, expirationYearValue);
                }
            }
        }

        public bool ShowLabel
        {
            get { return true; }
            set { }
        }

        public string Label
        {
            get { return ""; }
            set { }
        }

        public bool AllowNulls
        {
            get
            {
                // An unset ViewState entry reads as false, so no no-value item is added unless
                // this was set to true.
                return (ViewState["AllowNulls"] != null && (bool)ViewState["AllowNulls"]);
            }
            set
            {
                ViewState["AllowNulls"] = value;
            }
        }

        public int RowCount
        {
            get { return 1; }
            set { }
        }

        public bool ReadOnly
        {
            get
            {
                return !ddlValue.Enabled;
            }
            set
            {
                // Setting this only toggles the drop-down's Enabled flag.
                ddlValue.Enabled = !value;
            }
        }

        public string LabelWidth
        {
            get
            {
                return "";
            }
            set { }
        }

        public void BindData(MetaField field)
        {
            string fieldType = field.TypeName;
            // Other field names leave the list untouched.
            if (field.Name == "ExpirationYear")
            {
                ViewState["FieldType"] = fieldType; //save the original type
                BindAvailableYears();
            }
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

        public short TabIndex
        {
            set { ddlValue.TabIndex = value; }
        }
        #endregion

        private void BindAvailableYears()
        {
            // Clearing also drops any year the Value setter appended earlier, which is why Value
            // must be assigned after binding.
            ddlValue.Items.Clear();
            if (AllowNulls)
                AddNewListItem(CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), string.Empty);

            // The range starts at the server's local year when binding runs; with a current year
            // of N the loop adds N through N+9, each with the year as both text and value.
            int currentYear = DateTime.Now.Year;

            //Add MaxExpirationYearCount records, starting from current year
            for (int i = 0; i < MaxExpirationYearCount; i++)
                AddNewListItem(currentYear + i);
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
        }

        private void AddNewListItem(int year)
        {
            // The year number becomes both the text and the value through the string overload.
            this.AddNewListItem(year.ToString());
        }

        private void AddNewListItem(string year)
        {
            // Text and value are the same string, which lets the Value setter find the item with
            // FindByValue and the getter parse it back.
            this.AddNewListItem(year, year);
        }

        //Adds list item with specified properties
        private void AddNewListItem(string text, string val)
        {
            var li = new System.Web.UI.WebControls.ListItem(text, val);
            ddlValue.Items.Add(li);
        }
    }
}
