namespace Mediachase.Commerce.Engine.Events;

using System;
using System.Collections.Generic;

using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.InventoryService;
/// <summary>
/// Event is sent when inventory for a code has been updated.
/// </summary>
[Serializable]
public class InventoryUpdateEventArgs : CatalogKeyEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InventoryUpdateEventArgs"/> class.
    /// </summary>
    /// <param name="catalogKeys">The catalog keys.</param>
    /// <param name="inventoryChanges">The inventory changes.</param>
    public InventoryUpdateEventArgs(IEnumerable<CatalogKey> catalogKeys,
        IEnumerable<InventoryChange> inventoryChanges)
        : base("inventoryupdate", catalogKeys)
    {
        // Kept as given and not copied, unlike the catalog keys, which the base class turns into
        // an array.
        InventoryChanges = inventoryChanges;
    }

    /// <summary>
    /// Gets or sets the inventory changes.
    /// </summary>
    /// <value>The inventory changes.</value>
    public IEnumerable<InventoryChange> InventoryChanges { get; set; }
}
