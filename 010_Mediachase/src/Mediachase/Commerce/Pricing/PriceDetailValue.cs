/*
 * A price row that also carries an identifier; two instances are equal only when the identifiers
 * and every base price field match.
 */
using System;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    [Serializable]
    public class PriceDetailValue : PriceValue, IPriceDetailValue
    {
        public long PriceValueId { get; set; }

        public PriceDetailValue()
        { }

        public PriceDetailValue(IPriceDetailValue copyFrom)
            : base(copyFrom)
        {
            PriceValueId = copyFrom.PriceValueId;
        }

        public override bool Equals(object obj)
        {
            var priceDetail = obj as PriceDetailValue;
            // Any argument that is not a PriceDetailValue becomes null here, which the typed
            // overload turns into false.
            return Equals(priceDetail);
        }

        public bool Equals(PriceDetailValue other)
        {
            return other != null &&
                PriceValueId == other.PriceValueId &&
                base.Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash uses the identifier, entry, pricing and market, all of which Equals also
            // compares, so rows differing only in dates, quantity or amount share a hash.
            return (int)PriceValueId + (7 * CatalogKey.GetHashCode()) + (31 * CustomerPricing.GetHashCode()) + (127 * MarketId.GetHashCode());
        }
    }
}
