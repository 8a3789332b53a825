namespace Mediachase.Commerce.Engine.Events;

using System;
using System.Collections.Generic;

using Mediachase.Commerce.Catalog;
/// <summary>
/// Event is sent when inventory for a code should be updated.
/// </summary>
[Serializable]
public class InventoryAdjustEventArgs : CatalogKeyEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InventoryAdjustEventArgs"/> class.
    /// </summary>
    /// <param name="catalogKeys">The catalog keys.</param>
    public InventoryAdjustEventArgs(IEnumerable<CatalogKey> catalogKeys)
        : base("inventoryadjust", catalogKeys)
    {
    }
}
