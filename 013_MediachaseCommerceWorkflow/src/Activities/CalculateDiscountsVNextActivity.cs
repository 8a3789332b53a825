using System.Collections.Generic;
using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Marketing.Internal;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// Calculates the discounts of each form from the promotions applied to it: an entry promotion's saved amounts
    /// are spread over the line items of its entries by their quantities in their shipments' order, an order promotion's saving over the lines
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

                                PromotionEngine.SpreadEntryDiscount(orderForm, entryLineItems, entry.SavedAmount);
                            }

                            break;
                        case DiscountType.Order:
                            PromotionEngine.SpreadOrderDiscount(lineItems, promotion.OrderForm != null ? promotion.OrderForm.SavedAmount : promotion.SavedAmount);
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
    }
}
