using System;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    public partial class Cart
    {
        /// <summary>
        /// Adds copies of another order group's line items to the cart's first form, such as an earlier order's
        /// items being ordered again; a line of the same code adds to the quantity of the cart's line, and a new line
        /// is shipped in the form's first shipment.
        /// </summary>
        /// <param name="orderGroup">The order group whose items are added.</param>
        /// <param name="lineItemsOnly">true to add the line items alone; false to add copies of its addresses too.</param>
        public void Add(OrderGroup orderGroup, bool lineItemsOnly)
        {
            if (orderGroup == null)
            {
                throw new ArgumentNullException("orderGroup");
            }

            OrderForm form = OrderForms.Count > 0 ? OrderForms[0] : OrderForms.AddNew();
            foreach (OrderForm source in orderGroup.OrderForms)
            {
                foreach (LineItem item in source.LineItems)
                {
                    var copy = (LineItem)item.DeepClone();
                    copy.MarkAsNew();
                    // A new line is shipped in the form's first shipment, made when there is none, as the product
                    // pages add a line: the checkout rates, prices and ships the cart by its shipments.
                    if (form.LineItems[form.LineItems.Add(copy, true)] == copy)
                    {
                        this.AddLineItem(form, copy);
                    }
                }
            }

            if (!lineItemsOnly)
            {
                foreach (OrderAddress address in orderGroup.OrderAddresses)
                {
                    var copy = (OrderAddress)address.DeepClone();
                    copy.MarkAsNew();
                    OrderAddresses.Add(copy);
                }
            }
        }
    }
}
