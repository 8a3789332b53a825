using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// Removes the discount amounts from the line items and shipments, so that they are calculated afresh; the
    /// promotions recorded on the forms stay.
    /// </summary>
    public class RemoveDiscountsVNextActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                foreach (IShipment shipment in ((IOrderForm)form).Shipments)
                {
                    shipment.SetShipmentDiscount(0m);
                }

                foreach (LineItem lineItem in form.LineItems.Cast<LineItem>())
                {
                    lineItem.SetEntryDiscountValue(0m);
                    lineItem.SetOrderDiscountValue(0m);
                }
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
