/*
 * Lists the signed-in user's purchase orders and lets one be reordered. On the first request
 * BindTable loads the orders, converts each creation time to the user's time, reverses the order
 * and binds them to OrderListView; postbacks do not bind again. The reorder command copies a
 * chosen order into the default cart and sends the user to the shopping basket. A helper formats
 * each order's billing name for display.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;


using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Catalog;
using EPiServer.Editor;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Marketing.Objects;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Inventory;
using Mediachase.Search;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyOrders
{
    public class OrdersHistory : ControlBase
    {
        /// <summary>
        /// Set only by BindTable, so it stays 0 on postbacks and when no user is signed in.
        /// </summary>
        private int _TotalOrdersCount;
        private CustomerContact _contact;
        protected ListView OrderListView;

        public int TotalOrdersCount
        {
            get
            {
                return _TotalOrdersCount;
            }
        }

        /// <summary>
        /// Loaded once per control instance; a null contact is requested again on each access.
        /// </summary>
        protected CustomerContact Contact
        {
            get
            {
                if (_contact == null)
                {
                    _contact = CustomerContext.Current.CurrentContact;
                }

                return _contact;
            }
        }

        protected void ReoderLink_Command(object sender, CommandEventArgs e)
        {
            // The command argument must be the order ID as an integer, or Int32.Parse throws. The
            // lookup is scoped to the current user's ID.
            PurchaseOrder purchaseOrder = OrderContext.Current.GetPurchaseOrder(SecurityContext.Current.CurrentUserId, Int32.Parse(e.CommandArgument.ToString()));

            if (purchaseOrder != null)
            {
                // The cart is opened for the market that MarketStorage reports as current.
                CartHelper cartHelper = new CartHelper(Cart.DefaultName, SecurityContext.Current.CurrentUserId,
                    new EPiServer.Business.Commerce.Welvoria.Helpers.MarketStorage().GetCurrentMarket());
                // The order's currency is copied onto the cart before the order's contents are
                // added.
                cartHelper.Cart.BillingCurrency = purchaseOrder.BillingCurrency;
                cartHelper.Cart.Add(purchaseOrder, true);

                // The cart is saved before the redirect ends the request. An order that is not
                // found leaves the user on the page with nothing changed.
                cartHelper.Cart.AcceptChanges();

                Response.Redirect(GetPageLinkValueFromStartPage("ShoppingBasketPage"));
            }
        }

        protected string GetBillingAddressFullNameHtmlEncoded(PurchaseOrder purchaseOrder)
        {
            // Returns empty when there is no order, no order form, or no address whose Name equals
            // the first form's BillingAddressId. Only the first form is consulted.
            if (purchaseOrder == null || purchaseOrder.OrderForms.Count == 0)
            {
                return string.Empty;
            }

            var orderAddress =
                purchaseOrder.OrderAddresses.ToArray()
                    .FirstOrDefault(a => a.Name.Equals(purchaseOrder.OrderForms[0].BillingAddressId));

            if (orderAddress == null)
            {
                return string.Empty;
            }

            // Both names are HTML-encoded and passed to the translated format as {0} (first name)
            // and {1} (last name).
            return string.Format(Translate("/Welvoria/MyProfile/OrderHistory/FullNameFormat"),
                orderAddress.FirstName.ToHtmlEncoded(),
                orderAddress.LastName.ToHtmlEncoded());
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                BindTable();
            }
        }

        private void BindTable()
        {
            if (SecurityContext.Current.CurrentUser == null)
                return;

            var purchaseOrders = OrderContext.Current.GetPurchaseOrders(SecurityContext.Current.CurrentUserId);
            _TotalOrdersCount = purchaseOrders.Length;
            if (purchaseOrders != null)
            {
                foreach (PurchaseOrder purchaseOrder in purchaseOrders)
                {
                    // Created is rewritten on the in-memory orders for display only; nothing here
                    // saves them.
                    purchaseOrder.Created = CommonHelper.GetUserDateTime(purchaseOrder.Created);
                }
                // Reverses the order returned by GetPurchaseOrders, so [A, B, C] is shown as C, B,
                // A.
                Array.Reverse(purchaseOrders);
                OrderListView.DataSource = purchaseOrders;
                OrderListView.DataBind();
            }
        }
    }
}
