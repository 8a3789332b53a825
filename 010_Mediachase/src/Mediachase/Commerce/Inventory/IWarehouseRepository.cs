using System.Collections.Generic;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// Reads and keeps the warehouses.
    /// </summary>
    public interface IWarehouseRepository
    {
        /// <summary>
        /// Lists all warehouses.
        /// </summary>
        IEnumerable<IWarehouse> List();

        /// <summary>
        /// Gets the warehouse with the given id, or null.
        /// </summary>
        IWarehouse Get(int warehouseId);

        /// <summary>
        /// Gets the warehouse with the given code, or null.
        /// </summary>
        IWarehouse Get(string warehouseCode);

        /// <summary>
        /// Gets the primary warehouse.
        /// </summary>
        IWarehouse GetDefaultWarehouse();

        /// <summary>
        /// Saves a new or changed warehouse.
        /// </summary>
        void Save(IWarehouse warehouse);

        /// <summary>
        /// Deletes the warehouse with the given id.
        /// </summary>
        void Delete(int warehouseId);
    }
}
