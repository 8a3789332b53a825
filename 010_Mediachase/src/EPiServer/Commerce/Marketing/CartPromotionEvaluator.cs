using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Marketing.Objects;

#pragma warning disable 618 // the legacy promotion system that the storefront's product page runs on
namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Works out a cart's campaign promotions as the storefront's product page works out an entry's discount price
    /// (<see cref="MarketingContext.EvaluatePromotions"/> in the cart's market, here with the coupon codes entered) and
    /// records them on each form as line-item promotions, which the discount step then applies.
    /// </summary>
    public static class CartPromotionEvaluator
    {
        /// <summary>
        /// Replaces the promotions that an earlier evaluation recorded on the cart's forms with those that apply now:
        /// one for each promotion that applies to a line, with the saving on each of its lines' entries (the line's
        /// placed price at its quantity, rounded to the cart's currency) and its coupon code. A manual discount stays; a placed order, which is no
        /// cart, keeps the promotions it was placed with.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        public static void Evaluate(IOrderGroup orderGroup)
        {
            if (!(orderGroup is ICart))
            {
                return;
            }

            foreach (IOrderForm form in orderGroup.Forms)
            {
                foreach (PromotionInformation evaluated in form.Promotions.Where(p => p.DiscountType != DiscountType.Manual).ToList())
                {
                    form.Promotions.Remove(evaluated);
                }

                var contexts = new List<KeyValuePair<string, PromotionContext>>();
                foreach (ILineItem lineItem in form.GetAllLineItems().Distinct())
                {
                    // The entry as the product page gives it: no catalog or node names, its price and quantity.
                    var entries = new PromotionEntriesSet();
                    entries.Entries.Add(new PromotionEntry(string.Empty, string.Empty, lineItem.Code, lineItem.PlacedPrice) { Quantity = lineItem.Quantity });
                    contexts.Add(new KeyValuePair<string, PromotionContext>(lineItem.Code, new PromotionContext(orderGroup.MarketId)
                    {
                        TargetGroup = PromotionGroup.GetPromotionGroup(PromotionGroup.PromotionGroupKey.Entry).Key,
                        SourceEntriesSet = entries,
                        TargetEntriesSet = entries
                    }));
                }
                // One evaluation for all lines, so the market's campaigns and the promotions are read once.
                MarketingContext.Current.EvaluatePromotions(orderGroup.MarketId, contexts.Select(c => c.Value), new PromotionFilter { IncludeCoupons = true });
                var savings = contexts.SelectMany(c => c.Value.PromotionResult.PromotionRecords.Select(r => new KeyValuePair<string, PromotionItemRecord>(c.Key, r)));

                foreach (var promotion in savings.GroupBy(s => s.Value.PromotionItem.DataRow.PromotionId))
                {
                    var row = promotion.First().Value.PromotionItem.DataRow;
                    form.Promotions.Add(new PromotionInformation
                    {
                        // The legacy promotion rows have no Guid: the promotion's id makes its first four bytes.
                        PromotionGuid = new Guid(row.PromotionId, 0, 0, new byte[8]),
                        Name = row.Name,
                        Description = row.Name,
                        DiscountType = DiscountType.LineItem,
                        CouponCode = row.CouponCode,
                        Entries = promotion.Select(s => new PromotionInformationEntry { EntryCode = s.Key, SavedAmount = orderGroup.Currency.Round(s.Value.Amount) }).ToList()
                    });
                }
            }
        }
    }
}
