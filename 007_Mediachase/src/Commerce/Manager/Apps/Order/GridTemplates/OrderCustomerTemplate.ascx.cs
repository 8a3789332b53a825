/*
 * Shows the customer name for an order in a grid cell. OnLoad first tries the HTML-encoded
 * customer name stored on a concrete OrderGroup. If that is empty, or the item implements
 * IOrderGroup without being an OrderGroup, it loads the contact for CustomerId and shows the
 * contact's encoded full name. With no contact, or when DataItem is not an order group, the
 * localized anonymous text is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EPiServer.Commerce.Order;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
	/// <summary>
	/// Summary description for OrderCustomerTemplate
	/// </summary>
	public partial class OrderCustomerTemplate : BaseUserControl, ICalretecListViewTemplate
	{
		#region ICalretecListViewTemplate Members

        /// <summary>
        /// Must be set before OnLoad runs, because the label is filled during load.
        /// </summary>
        public object DataItem { get; set; }

		#endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DataItem is IOrderGroup orderGroup)
            {
                if (orderGroup is OrderGroup og)
                {
                    var name = og.GetHtmlEncodedCustomerName();
                    if (!string.IsNullOrEmpty(name))
                    {
                        NameLabel.Text = name;
                        // Returning here skips the contact lookup once a stored name is found.
                        return;
                    }
                }

                // Runs for any IOrderGroup whose stored name was empty, so CustomerId decides the
                // name.
                CustomerContact contact = CustomerContext.Current.GetContactById(orderGroup.CustomerId);
                if (contact != null)
                {
                    NameLabel.Text = contact.GetHtmlEncodedFullName();
                }
                else
                {
                    NameLabel.Text = Resources.CommerceManager.DEFAULT_ANONYMOUS;
                }
            }
            else
            {
                NameLabel.Text = Resources.CommerceManager.DEFAULT_ANONYMOUS;
            }
        }
    }
}
