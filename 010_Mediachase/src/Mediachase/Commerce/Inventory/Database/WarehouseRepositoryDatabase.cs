using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Inventory.Database
{
    /// <summary>
    /// Implements the <see cref="IWarehouseRepository"/> functionality by delegating to the registered <see cref="IWarehouseRepository"/> implementation.
    /// </summary>
    [System.Obsolete("This class is no longer used. Use IWarehouseRepository instead. Will remain at least until February 2020.")]
    public class WarehouseRepositoryDatabase : IWarehouseRepository
    {
        private readonly IWarehouseRepository _innerImplementation;

        /// <summary>
        /// Initializes a new instance of the <see cref="WarehouseRepositoryDatabase" /> class.
        /// </summary>
        public WarehouseRepositoryDatabase()
        {
            // The implementation is resolved once, when this object is built, and every member
            // below passes its call on to that same instance.
            _innerImplementation = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WarehouseRepositoryDatabase" /> class.
        /// </summary>
        /// <param name="cache">The cache. It is not used.</param>
        public WarehouseRepositoryDatabase(ISynchronizedObjectInstanceCache cache)
        {
            // This resolves the implementation the same way as the parameterless constructor, and
            // the cache argument plays no part in it.
            _innerImplementation = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
        }

        #region IWarehouseRepository implementation

        /// <summary>
        /// Returns all warehouses.
        /// </summary>
        /// <returns>IEnumerable&lt;IWarehouse&gt;.</returns>
        public IEnumerable<IWarehouse> List()
        {
            // The filtering and ordering for the default warehouse run over this list, so they see
            // exactly what the resolved implementation returns.
            return _innerImplementation.List();
        }

        /// <summary>
        /// Returns the warehouse with the specified ID.
        /// </summary>
        /// <param name="warehouseId">The warehouse id.</param>
        /// <returns>IWarehouse.</returns>
        public IWarehouse Get(int warehouseId)
        {
            return _innerImplementation.Get(warehouseId);
        }

        /// <summary>
        /// Returns the warehouse with the specified code.
        /// </summary>
        /// <param name="warehouseCode">The warehouse code.</param>
        /// <returns>IWarehouse.</returns>
        public IWarehouse Get(string warehouseCode)
        {
            return _innerImplementation.Get(warehouseCode);
        }

        /// <summary>
        /// Gets the default warehouse, which is defined as the active warehouse that is primary, if any,
        /// and among those with the lowest fulfillment order priority.
        /// </summary>
        /// <returns>The first active warehouse, primary ones first, then by lowest fulfillment order priority, or null if there are no active warehouses</returns>
        public IWarehouse GetDefaultWarehouse()
        {
            // Inactive warehouses are dropped first. Primary ones map to 1 and others to 2, so any
            // primary one wins over any non-primary one whatever its priority. Ties are broken by
            // the lowest FulfillmentPriorityOrder. For example, non-primary A with priority 1 and
            // primary B with priority 5 gives B. With no active warehouses the result is null.
            return List().Where(w => w.IsActive).OrderBy(w => w.IsPrimary ? 1 : 2).ThenBy(w => w.FulfillmentPriorityOrder).FirstOrDefault();
        }

        /// <summary>
        /// Saves changes to a warehouse.
        /// </summary>
        /// <param name="warehouse">warehouse to save.</param>
        public void Save(IWarehouse warehouse)
        {
            _innerImplementation.Save(warehouse);
        }

        /// <summary>
        /// Removes a warehouse with the specified ID.
        /// </summary>
        /// <param name="warehouseId">The ID.</param>
        public void Delete(int warehouseId)
        {
            _innerImplementation.Delete(warehouseId);
        }

        #endregion
    }
}
