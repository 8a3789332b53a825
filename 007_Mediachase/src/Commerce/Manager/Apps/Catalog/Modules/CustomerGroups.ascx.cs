using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Catalog.Modules
{
    public partial class CustomerGroups : System.Web.UI.UserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
    {
        NameValueCollection parameters = new NameValueCollection();
        private const string _SaleCodeString = "SaleCode";

        protected void Page_Load(object sender, EventArgs e)
        {
            EnsureData();
        }

        #region IAdminTabControl Members

        /// <summary/>
        /// <param name="context">Dictionary that is passed to UserControl from calling PlugInControl.</param>
        public void LoadContext(IDictionary context)
        {
            EnsureData();
            // A missing key gives null and leaves the current selection unchanged.
            string saleCode = (string)context[_SaleCodeString];
            if (!String.IsNullOrEmpty(saleCode))
            {
                ManagementHelper.SelectListItem(CustomerGroupList, saleCode, StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Saves changes from controls into incoming context parameter. The calling PlugInControl will perform a save.
        /// </summary>
        /// <param name="context">Context.</param>
        public void SaveChanges(IDictionary context)
        {
            context[_SaleCodeString] = CustomerGroupList.SelectedValue;
        }

        #endregion

        #region IDynamicParamControl Members

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public NameValueCollection Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }
        #endregion

        #region Methods


        private void EnsureData()
        {
            // Fills the list only once; Page_Load and LoadContext both call this, and filling
            // twice would duplicate the entries.
            if (CustomerGroupList.Items.Count == 0)
            {
                foreach (MetaEnumItem enumItem in MetaDataWrapper.GetEnumByName("ContactGroup").EnumItems)
                {
                    // Text and value are both the enum item's name, so selecting by sale code
                    // matches the name, ignoring case.
                    CustomerGroupList.Items.Add(new ListItem(enumItem.Name));
                }
            }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the name of the sale.
        /// </summary>
        /// <value>The name of the sale.</value>
        public string SaleCode
        {
            get
            {
                // Throws if the list has no items, because SelectedItem is then null.
                return CustomerGroupList.SelectedItem.Text;
            }
        }
        #endregion
    }
}
