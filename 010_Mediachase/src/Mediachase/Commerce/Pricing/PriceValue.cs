/*
 * A serializable price row with value equality over all seven fields; the copy constructor builds
 * a new CatalogKey from the entry code and takes the other fields as they are.
 */
using System;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    [Serializable]
    public class PriceValue : IPriceValue
    {
        public PriceValue()
        { }

        public PriceValue(IPriceValue copyFrom)
        {
            // The new key is built from the entry code alone.
            CatalogKey = new CatalogKey(copyFrom.CatalogKey.CatalogEntryCode);
            MarketId = copyFrom.MarketId;
            CustomerPricing = copyFrom.CustomerPricing;
            ValidFrom = copyFrom.ValidFrom;
            ValidUntil = copyFrom.ValidUntil;
            MinQuantity = copyFrom.MinQuantity;
            UnitPrice = copyFrom.UnitPrice;
        }
        
        public CatalogKey CatalogKey { get; set; }
        public MarketId MarketId { get; set; }
        public CustomerPricing CustomerPricing { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime? ValidUntil { get; set; }
        public decimal MinQuantity { get; set; }
        public Money UnitPrice { get; set; }

        public override bool Equals(object obj)
        {
            var price = obj as PriceValue;
            // Null and any object that is not a PriceValue compare unequal.
            if (price == null)
                return false;
            else
                return Equals(price);
        }

        public bool Equals(PriceValue price)
        {
            // The argument must not be null; for ValidUntil, two nulls are equal and null against
            // a date is unequal.
            return CatalogKey.Equals(price.CatalogKey) &&
                (this.MarketId == price.MarketId) &&
                (this.CustomerPricing == price.CustomerPricing) &&
                (this.ValidFrom == price.ValidFrom) &&
                (this.ValidUntil == price.ValidUntil) &&
                (this.MinQuantity == price.MinQuantity) &&
                (this.UnitPrice == price.UnitPrice);
        }

        public override int GetHashCode()
        {
            // ValidFrom, ValidUntil and MinQuantity are left out, so rows differing only in those
            // share a hash while still comparing unequal.
            return CatalogKey.GetHashCode() ^
                   CustomerPricing.GetHashCode() ^
                   UnitPrice.GetHashCode() ^
                   MarketId.GetHashCode();
        }
    }
}
