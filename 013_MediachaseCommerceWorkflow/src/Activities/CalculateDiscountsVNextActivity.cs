using System.Collections.Generic;
using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// Calculates the discounts of each form from the promotions applied to it: an entry promotion's saved amounts
    /// are spread over the line items of its entries by their quantities, an order promotion's saving over the lines
    /// by their price, and a shipping promotion's saving goes to the shipments of its shipping method.
    /// </summary>
    public class CalculateDiscountsVNextActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            CartPromotionEvaluator.Evaluate(OrderGroup);
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                IOrderForm orderForm = form;
                List<ILineItem> lineItems = form.LineItems.Cast<ILineItem>().ToList();
                foreach (PromotionInformation promotion in orderForm.Promotions)
                {
                    switch (promotion.DiscountType)
                    {
                        case DiscountType.Manual:
                        case DiscountType.LineItem:
                            foreach (PromotionInformationEntry entry in promotion.Entries ?? new List<PromotionInformationEntry>())
                            {
                                List<ILineItem> entryLineItems = lineItems.Where(item => item.Code == entry.EntryCode).ToList();
                                if (entryLineItems.Count == 0)
                                {
                                    AddWarning("PromotionNotApplied-" + promotion.PromotionGuid + "-" + entry.EntryCode,
                                        string.Format("The promotion {0} no longer applies: {1} is not in the order.", promotion.Name, entry.EntryCode));
                                    continue;
                                }

                                SpreadEntryDiscount(entryLineItems, entry.SavedAmount);
                            }

                            break;
                        case DiscountType.Order:
                            SpreadOrderDiscount(lineItems, promotion.OrderForm != null ? promotion.OrderForm.SavedAmount : promotion.SavedAmount);
                            break;
                        case DiscountType.Shipping:
                            foreach (PromotionInformationShipment shipmentSaving in promotion.Shipments ?? new List<PromotionInformationShipment>())
                            {
                                foreach (IShipment shipment in orderForm.Shipments.Where(s => s.ShippingMethodId == shipmentSaving.ShippingMethodId))
                                {
                                    shipment.SetShipmentDiscount(shipment.GetShipmentDiscount() + shipmentSaving.SavedAmount);
                                }
                            }

                            break;
                    }
                }
            }

            return ActivityExecutionStatus.Closed;
        }

        /// <summary>Spreads an entry's saving over the lines of its code (one in each shipment of a split order) by their quantities; the last line takes the rounding rest.</summary>
        private static void SpreadEntryDiscount(List<ILineItem> lineItems, decimal savedAmount)
        {
            decimal quantity = lineItems.Sum(item => item.Quantity);
            decimal rest = savedAmount;
            for (int i = 0; i < lineItems.Count; i++)
            {
                ILineItem lineItem = lineItems[i];
                decimal share = i == lineItems.Count - 1 || quantity == 0m ? rest : decimal.Round(savedAmount * lineItem.Quantity / quantity, 2);
                rest -= share;
                lineItem.SetEntryDiscountValue(lineItem.GetEntryDiscountValue() + share);
            }
        }

        /// <summary>Spreads an order saving over the lines in proportion to their price after entry discounts; the last line takes the rounding rest.</summary>
        private static void SpreadOrderDiscount(List<ILineItem> lineItems, decimal savedAmount)
        {
            decimal total = lineItems.Sum(item => item.PlacedPrice * item.Quantity - item.GetEntryDiscountValue());
            if (total <= 0m || savedAmount == 0m)
            {
                return;
            }

            decimal rest = savedAmount;
            for (int i = 0; i < lineItems.Count; i++)
            {
                ILineItem lineItem = lineItems[i];
                decimal share = i == lineItems.Count - 1
                    ? rest
                    : decimal.Round(savedAmount * (lineItem.PlacedPrice * lineItem.Quantity - lineItem.GetEntryDiscountValue()) / total, 2);
                rest -= share;
                lineItem.SetOrderDiscountValue(lineItem.GetOrderDiscountValue() + share);
            }
        }
    }
}
