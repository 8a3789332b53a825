using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Marketing.Internal
{
    /// <summary>
    /// Applies the promotions each order form records to its lines in the form's order, as the workflow's discount step does (each once, whatever shipments share it): clears the line and shipment discounts, then spreads each
    /// line-item saving over its entry's lines by their quantities in their shipments' order, spreads an order saving over the lines by their
    /// discounted totals (in both the last line takes the rounding rest) and adds each shipping saving to the
    /// shipments of its method.
    /// </summary>
    [ServiceConfiguration(typeof(IPromotionEngine), Lifecycle = ServiceInstanceScope.Singleton)]
    public class PromotionEngine : IPromotionEngine
    {
        /// <inheritdoc />
        public void Run(IOrderGroup orderGroup, PromotionEngineSettings settings)
        {
            CartPromotionEvaluator.Evaluate(orderGroup);
            foreach (var orderForm in orderGroup.Forms)
            {
                var lineItems = (orderForm as Mediachase.Commerce.Orders.OrderForm)?.LineItems.Cast<ILineItem>().ToList() ?? orderForm.GetAllLineItems().Distinct().ToList();
                lineItems.ForEach(l => { l.SetEntryDiscountValue(0m); l.SetOrderDiscountValue(0m); });
                foreach (var shipment in orderForm.Shipments)
                {
                    shipment.SetShipmentDiscount(0m);
                }

                foreach (var promotion in orderForm.Promotions)
                {
                    switch (promotion.DiscountType)
                    {
                        case DiscountType.Manual:
                        case DiscountType.LineItem:
                            foreach (var entry in promotion.Entries ?? new List<PromotionInformationEntry>())
                            {
                                SpreadEntryDiscount(orderForm, lineItems.Where(l => l.Code == entry.EntryCode).ToList(), entry.SavedAmount);
                            }
                            break;
                        case DiscountType.Order:
                            SpreadOrderDiscount(lineItems, promotion.OrderForm != null ? promotion.OrderForm.SavedAmount : promotion.SavedAmount);
                            break;
                        case DiscountType.Shipping:
                            foreach (var saving in promotion.Shipments ?? new List<PromotionInformationShipment>())
                            {
                                foreach (var shipment in orderForm.Shipments.Where(s => s.ShippingMethodId == saving.ShippingMethodId))
                                {
                                    shipment.SetShipmentDiscount(shipment.GetShipmentDiscount() + saving.SavedAmount);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Spreads an entry's saving over the lines of its code (one in each shipment of a split order) by their quantities,
        /// in the order of the form's shipments that ship them: the lines up to each one cost the part by quantity of the
        /// lines' price less the saving, rounded to the cent as a currency rounds (half away from zero), so that each line
        /// costs the part that the basket's shipments counted of the line they shared
        /// (<see cref="DefaultShippingCalculator.GetShippedPart"/>); the last line takes the rounding rest.
        /// </summary>
        public static void SpreadEntryDiscount(IOrderForm orderForm, List<ILineItem> lineItems, decimal savedAmount)
        {
            lineItems = lineItems.OrderBy(l => orderForm.Shipments.TakeWhile(s => !s.LineItems.Contains(l)).Count()).ToList();
            var quantity = lineItems.Sum(l => l.Quantity);
            decimal rest = savedAmount, shipped = 0m, price = 0m;
            for (var i = 0; i < lineItems.Count; i++)
            {
                var lineItem = lineItems[i];
                shipped += lineItem.Quantity;
                price += lineItem.PlacedPrice * lineItem.Quantity - lineItem.GetEntryDiscountValue();
                var share = i == lineItems.Count - 1 || quantity == 0m ? rest
                    : price - decimal.Round(price - savedAmount * shipped / quantity, 2, System.MidpointRounding.AwayFromZero) - (savedAmount - rest);
                rest -= share;
                lineItem.SetEntryDiscountValue(lineItem.GetEntryDiscountValue() + share);
            }
        }

        /// <summary>Spreads an order saving over the lines in proportion to their price after entry discounts, rounded as an entry's saving; the last line takes the rounding rest.</summary>
        public static void SpreadOrderDiscount(List<ILineItem> lineItems, decimal savedAmount)
        {
            var total = lineItems.Sum(l => l.PlacedPrice * l.Quantity - l.GetEntryDiscountValue());
            if (total <= 0m || savedAmount == 0m)
            {
                return;
            }

            var rest = savedAmount;
            for (var i = 0; i < lineItems.Count; i++)
            {
                var lineItem = lineItems[i];
                var share = i == lineItems.Count - 1
                    ? rest
                    : decimal.Round(savedAmount * (lineItem.PlacedPrice * lineItem.Quantity - lineItem.GetEntryDiscountValue()) / total, 2, System.MidpointRounding.AwayFromZero);
                rest -= share;
                lineItem.SetOrderDiscountValue(lineItem.GetOrderDiscountValue() + share);
            }
        }
    }
}
