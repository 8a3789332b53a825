using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Tracks inventory operation keys per warehouse for a shipment. The keys are grouped by
    /// warehouse Id, and each warehouse maps to the set of keys for its line items.
    /// </summary>
    public interface IShipmentInventory
    {
        /// <summary>
        /// Gets a <see cref="Dictionary{Int32,IEnumerable{String}}" /> that contains operation keys in the shipment
        /// for the target warehouses.
        /// </summary>
        /// <remarks>
        /// The key of returned <see cref="Dictionary{Int32,IEnumerable{String}}" /> is an warehouse Id,
        /// and the value is an <see cref="IEnumerable{String}" /> that contains corresponding operation keys of each
        /// warehouse.
        /// </remarks>
        IDictionary<int, IEnumerable<string>> OperationKeys { get; }

        /// <summary>
        /// Determines whether the collection contains an operation key for the specified <paramref name="lineItem" />.
        /// </summary>
        /// <param name="lineItem">The line item</param>
        /// <returns><c>true</c> if the collection contains an operation key for the specified <paramref name="lineItem" />, otherwise <c>false</c>.</returns>
        bool ContainsOperationKeyFor(ILineItem lineItem);

        /// <summary>
        /// Gets operation keys for the specified <paramref name="lineItem" />.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <returns>An <see cref="IEnumerable{String}" />.</returns>
        IEnumerable<string> GetOperationKeys(ILineItem lineItem);

        /// <summary>
        /// Adds operation keys for the specified <paramref name="lineItem" />.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="operationKeys">An <see cref="IEnumerable{String}" /> containing operation keys for the line item.</param>
        /// <remarks>
        /// If there is <see cref="InventoryConstants.PropertyKeys.DistributedKey" /> key in the <see cref="ILineItem.Properties" />,
        /// and the key exists in the <paramref name="operationKeys" />, the common operation keys will be added to the collection.
        /// </remarks>
        void AddOperationKeys(ILineItem lineItem, IEnumerable<string> operationKeys);

        /// <summary>
        /// Inserts operation keys for the specified <paramref name="lineItem" />.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="operationKeys">An <see cref="IEnumerable{String}" /> containing operation keys for the line item.</param>
        /// <returns><c>true</c> if the line item has one operation key, otherwise <c>false</c>.</returns>
        /// <remarks>
        /// If there is <see cref="InventoryConstants.PropertyKeys.DistributedKey" /> key in the <see cref="ILineItem.Properties" />,
        /// and the key exists in the <paramref name="operationKeys" />, the common operation keys will be inserted to the collection.
        /// </remarks>
        bool InsertOperationKeys(ILineItem lineItem, IEnumerable<string> operationKeys);

        /// <summary>
        /// Removes operation keys for the specified <paramref name="lineItem" />.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="operationKey">The operation key to be removed.</param>
        /// <returns><c>true</c> if the operation keys are removed, otherwise <c>false</c>.</returns>
        bool RemoveOperationKey(ILineItem lineItem, string operationKey);

        /// <summary>
        /// Clears the operation keys.
        /// </summary>
        void ClearOperationKeys();
    }
}
