/*
 * Holds one price entry as get-only properties, set once in a constructor. The values are given
 * either field by field or copied from another IPriceValue.
 */
using System;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing.Database;

internal class ReadOnlyPriceValue : IPriceValue
{
    public CatalogKey CatalogKey { get; }
    public MarketId MarketId { get; }
    public CustomerPricing CustomerPricing { get; }
    public DateTime ValidFrom { get; }
    public DateTime? ValidUntil { get; }
    public decimal MinQuantity { get; }
    public Money UnitPrice { get; }

    public ReadOnlyPriceValue(CatalogKey catalogKey, MarketId marketId, CustomerPricing customerPricing,
        DateTime validFrom, DateTime? validUntil,
        decimal minQuantity, Money unitPrice)
    {
        CatalogKey = catalogKey;
        MarketId = marketId;
        CustomerPricing = customerPricing;
        ValidFrom = validFrom;
        ValidUntil = validUntil;
        MinQuantity = minQuantity;
        UnitPrice = unitPrice;
    }

    /// <summary>
    /// Reads each property of copyFrom once, so copyFrom must not be null; the first access would
    /// throw a NullReferenceException.
    /// </summary>
    public ReadOnlyPriceValue(IPriceValue copyFrom)
    {
        // The key is rebuilt from the source's entry code instead of reusing the source's key
        // object.
        CatalogKey = new CatalogKey(copyFrom.CatalogKey.CatalogEntryCode);
        MarketId = copyFrom.MarketId;
        CustomerPricing = copyFrom.CustomerPricing;
        ValidFrom = copyFrom.ValidFrom;
        ValidUntil = copyFrom.ValidUntil;
        MinQuantity = copyFrom.MinQuantity;
        UnitPrice = copyFrom.UnitPrice;
    }
}
