/*
 * Drop-down editor for a contact's preferred currency, listing every currency row the current
 * catalog context returns, with the name as text and the currency code as value. BindData fills
 * the list only when the meta field is named PreferredCurrency, and the refresh button refills it
 * the same way. A refill keeps the earlier selection only if that currency code is still listed.
 * Null permission, field name and field type are kept in view state so they persist across
 * postbacks, while label, row count and label width are fixed.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customer.Primitives
{
    public class Text_Edit_Contact_PreferredCurrency : System.Web.UI.UserControl, IEditControl
    {
        protected DropDownList ddlValue;
        protected Button btnRefresh;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region IEditControl Members

        public object Value
        {
            get
            {
                // Returns the selected currency code, or null when the list is empty or the
                // selected item has an empty value, as the no-value entry does.
                if (this.ddlValue.Items.Count > 0 && !string.IsNullOrEmpty(ddlValue.SelectedValue))
                {
                    return ddlValue.SelectedValue;
                }
                return null;
            }
            set
            {
                // A null value leaves the current selection as it is, so assigning null never
                // clears it.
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
            // An unset view state entry reads as false, so nulls are refused until AllowNulls is
            // set.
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

        public void BindData(MetaField field)
        {
            String type = field.TypeName;

            //Check if this field is supported
            if (field.Name != "PreferredCurrency")                
                return; //not our business

            ViewState["FieldType"] = type;
            BindAvailableCurrency();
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
        #endregion

        private void BindAvailableCurrency()
        {
            //preserve value
            bool bAvailableItem = false;
            // Read before Items.Clear, which discards the selection along with the items.
            object objSelectedValue = this.Value;

            ddlValue.Items.Clear();

            if (AllowNulls)
            {
                // The no-value entry carries an empty value, which the Value getter turns back
                // into null.
                ddlValue.Items.Add(new ListItem(CHelper.GetResFileString("{GlobalFieldManageControls:NoValue}"), string.Empty));
            }

            foreach (var registeredCurrency in RegisteredInSystemCurrency)
            {
                ListItem item = new ListItem(registeredCurrency.Name, registeredCurrency.CurrencyCode);

                this.ddlValue.Items.Add(item);
                if (objSelectedValue != null && !bAvailableItem)
                {
                    // Once a match is found, later rows skip the check. For example, with "USD"
                    // selected and rows EUR then USD, the flag stays false at EUR and becomes true
                    // at USD.
                    bAvailableItem = (registeredCurrency.CurrencyCode == (string)objSelectedValue);
                }
            }
            // When the old code is no longer listed, null is passed, the setter ignores it, and
            // the list keeps its default selection.
            this.Value = bAvailableItem ? objSelectedValue : null;
        }

        private static IEnumerable<CurrencyDto.CurrencyRow> RegisteredInSystemCurrency
        {
            get
            {
                // The rows are fetched from the catalog context again each time the sequence is
                // enumerated, so each refill sees the current set.
                foreach (var item in CatalogContext.Current.GetCurrencyDto().Currency)
                {
                    yield return item;
                }
            }
        }
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            BindAvailableCurrency();
        }  

    }
}
