/*
 * Presents a credit card expiration month as a drop-down of localized month names whose item
 * values are the month numbers, and exposes the choice through IEditControl. BindData fills the
 * list only for a field named ExpirationMonth and reads AllowNulls to decide whether a leading
 * no-value item is added. Because binding clears the list, AllowNulls has to be set before
 * BindData and Value after it. Reading Value turns the selected item's value into an int, or null
 * for the no-value item.
 */
using System;
using System.Globalization;
using System.Linq;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
    /// <summary>
    /// Select control for Credit Card Expiration Month (1-12)
    /// </summary>
    public class Integer_Edit_CreditCard_ExpirationMonth : System.Web.UI.UserControl, IEditControl
    {
        protected System.Web.UI.WebControls.DropDownList ddlValue;
        protected System.Web.UI.WebControls.RequiredFieldValidator ExpireMonthRequired;
        protected System.Web.UI.WebControls.Button btnRefresh;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region IEditControl Members
        /// <summary>
        /// The no-value entry reads as null. Any other selection reads as 1 to 12.
        /// </summary>
        public object Value
        {
            get
            {
                string val = ddlValue.SelectedValue;

                // An empty selection comes from the no-value item, whose value is string.Empty, or
                // from a list with nothing selected.
                if (string.IsNullOrEmpty(val))
                    return null;

                // Item values are month numbers written by BindAvailableMonths, so a selected "3"
                // returns the int 3.
                return Convert.ToInt32(val);
            }
            set
            {
                if (value != null)
                {
                    // The item is looked up by the value's string form, so an int 3 matches the
                    // item whose value is "3"; null leaves the current selection as it is.
                    CHelper.SafeSelect(ddlValue, value.ToString());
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
                // An unset ViewState entry reads as false, so no no-value item is offered unless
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
                // Read-only is held only as the inverse of the drop-down's Enabled flag.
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
            // Any other field name leaves the list as it was.
            if (field.Name == "ExpirationMonth")
            {
                ViewState["FieldType"] = fieldType; //save the original type
                BindAvailableMonths();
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

        private void BindAvailableMonths()
        {
            // Clearing first keeps repeated binding from duplicating months, and also discards any
            // earlier selection.
            ddlValue.Items.Clear();
            if (AllowNulls)
                ddlValue.Items.Add(new System.Web.UI.WebControls.ListItem(CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), string.Empty));

            // MonthNames has a thirteenth entry that is empty for twelve-month calendars; the
            // filter drops it so only named months become items.
            foreach (var currMonth in DateTimeFormatInfo.CurrentInfo.MonthNames.Where(x => !string.IsNullOrEmpty(x)))
            {
                // Parsing the name back with the "MMMM" format gives its month number in the
                // current culture, e.g. "March" under en-US yields 3, which becomes the item value
                // while the name stays the visible text.
                int monthIntValue = DateTime.ParseExact(currMonth, "MMMM", CultureInfo.CurrentCulture).Month;
                AddNewListItem(currMonth, monthIntValue.ToString());
            }
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
        }

        //Adds list item with specified properties
        private void AddNewListItem(string text, string val)
        {
            var li = new System.Web.UI.WebControls.ListItem(text, val);
            ddlValue.Items.Add(li);
        }
    }
}
