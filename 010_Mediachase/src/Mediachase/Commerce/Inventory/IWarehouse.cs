using System;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// A warehouse that holds stock, and may fulfill orders or serve as a pickup or delivery location.
    /// </summary>
    public interface IWarehouse
    {
        /// <summary>
        /// Gets the database id, or null for a warehouse not saved yet.
        /// </summary>
        int? WarehouseId { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id of the user who created the warehouse.
        /// </summary>
        string CreatorId { get; }

        /// <summary>
        /// Gets when the warehouse was created.
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// Gets the id of the user who last changed the warehouse.
        /// </summary>
        string ModifierId { get; }

        /// <summary>
        /// Gets when the warehouse was last changed.
        /// </summary>
        DateTime Modified { get; }

        /// <summary>
        /// Gets whether the warehouse is in use.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets whether this is the default warehouse.
        /// </summary>
        bool IsPrimary { get; }

        /// <summary>
        /// Gets the sort order.
        /// </summary>
        int SortOrder { get; }

        /// <summary>
        /// Gets the unique code.
        /// </summary>
        string Code { get; }

        /// <summary>
        /// Gets the address and contact details.
        /// </summary>
        IWarehouseContactInformation ContactInformation { get; }

        /// <summary>
        /// Gets the order in which warehouses are chosen to fulfill orders.
        /// </summary>
        int FulfillmentPriorityOrder { get; }

        /// <summary>
        /// Gets whether orders are shipped from the warehouse.
        /// </summary>
        bool IsFulfillmentCenter { get; }

        /// <summary>
        /// Gets whether customers may pick up orders at the warehouse.
        /// </summary>
        bool IsPickupLocation { get; }

        /// <summary>
        /// Gets whether goods may be delivered to the warehouse.
        /// </summary>
        bool IsDeliveryLocation { get; }
    }
}
