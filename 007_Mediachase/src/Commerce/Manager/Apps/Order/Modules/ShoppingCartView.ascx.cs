/*
 * Shows a cart's status, billing currency and HTML-encoded customer name. DataBind takes the cart
 * from DataItem or, when nothing is bound, from the session entry under _OrderGroupDtoSessionKey.
 * With neither available, the labels keep their current text.
 */
using System;
using System.Web.UI;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ShoppingCartView : MCDataBoundControl
	{
        /// <summary>
        /// Session key under which an order group being edited is kept. DataBind casts the stored
        /// value to Cart, so it must hold a Cart.
        /// </summary>
        const string _OrderGroupDtoSessionKey = "CALRETEC.OrderGroup.Edit";
		
		#region data members
        #endregion

		#region Event Handlers
		protected void Page_Load(object sender, EventArgs e)
		{			
		}
		#endregion
        #region Public Methods
        public override void DataBind()
        {
            Cart cart = null;

            // Get shipment
            if (DataItem != null)
            {
                // DataItem takes precedence over the session. A bound item that is not a Cart
                // makes the direct cast throw InvalidCastException.
                cart = (Cart)DataItem;
            }
            else if (Session[_OrderGroupDtoSessionKey] != null)
            {
                cart = (Cart)Session[_OrderGroupDtoSessionKey];
            }

            // Fill fields
            if (cart != null)
            {
                lblStatus.Text = cart.Status;
                lblCurrency.Text = cart.BillingCurrency;
                lblCustomer.Text = cart.GetHtmlEncodedCustomerName();
            }
        }
        #endregion
    }
}
