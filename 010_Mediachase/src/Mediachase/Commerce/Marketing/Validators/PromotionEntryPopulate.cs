using System;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Marketing.Objects;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Marketing.Validators
{
    /// <summary>
    /// The marketing configuration's default entry populate: fills in what a promotion entry takes from the catalog
    /// entry or line item it stands for, the quantity being bought (a catalog entry's least quantity, at least one).
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionEntryPopulate : IPromotionEntryPopulate
    {
        public void Populate(PromotionEntry promotionEntry, Entry catalogEntry, MarketId marketId, Currency currency)
        {
            promotionEntry.Quantity = catalogEntry.ItemAttributes == null ? 1m : Math.Max(1m, catalogEntry.ItemAttributes.MinQuantity);
        }

        public void Populate(PromotionEntry promotionEntry, LineItem lineItem)
        {
            promotionEntry.Quantity = lineItem.Quantity;
        }

        public void PopulateCustom(PromotionEntry promotionEntry, object obj)
        {
            if (obj is Entry entry)
                Populate(promotionEntry, entry, MarketId.Default, Currency.Empty);
            else if (obj is LineItem lineItem)
                Populate(promotionEntry, lineItem);
        }
    }
}
