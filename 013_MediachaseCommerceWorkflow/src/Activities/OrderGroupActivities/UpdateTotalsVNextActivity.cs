using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities.OrderGroupActivities
{
    /// <summary>
    /// Updates the stored totals of the order group, its forms, shipments and line items from the order calculators.
    /// </summary>
    public class UpdateTotalsVNextActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            var totals = ServiceLocator.Current.GetInstance<IOrderGroupCalculator>().GetOrderGroupTotals(OrderGroup);
            OrderGroup.SubTotal = totals.SubTotal.Amount;
            OrderGroup.ShippingTotal = totals.ShippingTotal.Amount;
            OrderGroup.HandlingTotal = totals.HandlingTotal.Amount;
            OrderGroup.TaxTotal = totals.TaxTotal.Amount;
            OrderGroup.Total = totals.Total.Amount;

            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                var formTotals = totals[form];
                form.SubTotal = formTotals.SubTotal.Amount;
                form.ShippingTotal = formTotals.ShippingTotal.Amount;
                form.HandlingTotal = formTotals.HandlingTotal.Amount;
                form.TaxTotal = formTotals.TaxTotal.Amount;
                form.Total = formTotals.Total.Amount;
                form.DiscountAmount = formTotals.DiscountTotal.Amount;

                foreach (Shipment shipment in ((IOrderForm)form).Shipments.Cast<Shipment>())
                {
                    var shippingTotals = formTotals[shipment];
                    shipment.SubTotal = shippingTotals.ItemsTotal.Amount;
                    shipment.ShippingDiscountAmount = shipment.GetShipmentDiscount();
                    foreach (LineItem lineItem in shipment.LineItems.Cast<LineItem>())
                    {
                        var prices = shippingTotals[lineItem];
                        lineItem.ExtendedPrice = prices.ExtendedPrice.Amount;
                        lineItem.LineItemDiscountAmount = lineItem.GetEntryDiscountValue();
                        lineItem.OrderLevelDiscountAmount = lineItem.GetOrderDiscountValue();
                    }
                }
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
