namespace Mediachase.Commerce.Engine.Events;

using System;
using System.Collections.Generic;

using Mediachase.Commerce.Catalog;
/// <summary>
/// Event is sent when a price for a code is updated in the Catalog.
/// </summary>
[Serializable]
public class PriceUpdateEventArgs : CatalogKeyEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PriceUpdateEventArgs"/> class.
    /// </summary>
    /// <param name="catalogKeys">The catalog keys.</param>
    public PriceUpdateEventArgs(IEnumerable<CatalogKey> catalogKeys)
        : base("priceupdate", catalogKeys)
    {
    }
}
