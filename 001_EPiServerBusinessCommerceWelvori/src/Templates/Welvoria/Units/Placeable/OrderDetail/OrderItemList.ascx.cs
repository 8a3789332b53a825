/*
 * Binds an order's line items to a repeater and formats each item's quantity, price, discount,
 * total and name in the billing currency. In multi-shipment mode, quantity and total are scaled to
 * the part of the item that belongs to the given shipment.
 */
using System;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class OrderItemList : ControlBase
    {

        #region Fields

        private Shipment _shipment;

        #endregion

        protected Repeater OrderShipment;

        #region Properties

        public LineItem[] LineItems { get; set; }

        public Shipment SplitShipment { get; set; }

        public Currency BillingCurrency { get; set; }

        public bool IsMultiShipment { get; set; }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only when both the shipment and the items are set, and _shipment is
            // stored first because the per-item formatting helpers read it.
            if (SplitShipment != null && LineItems != null)
            {
                _shipment = SplitShipment;                
                OrderShipment.DataSource = LineItems;
                DataBind();
            }

        }

        /// <summary>
        /// The share of an item's quantity in this shipment. Example: 2 of 4 units gives 0.5.
        /// </summary>
        private decimal LineItemQuantityRatio(LineItem item)
        {
            return Shipment.GetLineItemQuantity(_shipment, item.LineItemId) / item.Quantity;
        }

        protected string GetFormattedQuantity(LineItem item)
        {
            if (IsMultiShipment)
                return string.Format("{0:0}", Shipment.GetLineItemQuantity(_shipment, item.LineItemId));
            return string.Format("{0:0}", item.Quantity);
        }

        protected string GetFormattedPrice(LineItem item)
        {
            return new Money(item.ListPrice, BillingCurrency).ToString();
        }

        protected string GetFormattedDiscount(LineItem item)
        {
            // The order-level and line-level discounts are added together and shown as one amount.
            return new Money((item.OrderLevelDiscountAmount + item.LineItemDiscountAmount), BillingCurrency).ToString();
        }

        protected string GetFormattedTotal(LineItem item)
        {
            if (IsMultiShipment)
                return new Money((item.ExtendedPrice * LineItemQuantityRatio(item)), BillingCurrency).ToString();
            return new Money(item.ExtendedPrice, BillingCurrency).ToString();
        }

        protected string GetLineItemDisplayName(LineItem item)
        {
            // The display name is encoded for HTML; the argument of 100 is passed through to the
            // extension method.
            return item.GetDisplayNameOfCurrentLanguage(100).ToHtmlEncoded();
        }
    }
}
