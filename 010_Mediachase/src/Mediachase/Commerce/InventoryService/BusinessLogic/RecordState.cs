namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Holds a record as it was loaded and a copy with the changes of the request applied.
    /// </summary>
    public class RecordState
    {
        /// <summary>
        /// Gets the record as it was loaded.
        /// </summary>
        public InventoryRecord OriginalRecord { get; private set; }

        /// <summary>
        /// Gets the record with all changes applied so far.
        /// </summary>
        public InventoryRecord ChangedRecord { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordState" /> class.
        /// </summary>
        /// <param name="record">The loaded record.</param>
        public RecordState(InventoryRecord record)
        {
            OriginalRecord = record;
            ChangedRecord = new InventoryRecord(record);
        }

        /// <summary>
        /// Adds the quantities of a change to the changed record.
        /// </summary>
        public void AddChange(InventoryChange change)
        {
            Apply(change, 1);
        }

        /// <summary>
        /// Takes the quantities of a change back out of the changed record.
        /// </summary>
        public void RemoveChange(InventoryChange change)
        {
            Apply(change, -1);
        }

        /// <summary>
        /// Gets the difference between the changed and the original record, or null when they hold
        /// the same quantities.
        /// </summary>
        public InventoryChange GetNetChange()
        {
            var change = new InventoryChange(
                OriginalRecord.CatalogEntryCode,
                OriginalRecord.WarehouseCode,
                ChangedRecord.PurchaseAvailableQuantity - OriginalRecord.PurchaseAvailableQuantity,
                ChangedRecord.PreorderAvailableQuantity - OriginalRecord.PreorderAvailableQuantity,
                ChangedRecord.BackorderAvailableQuantity - OriginalRecord.BackorderAvailableQuantity,
                ChangedRecord.PurchaseRequestedQuantity - OriginalRecord.PurchaseRequestedQuantity,
                ChangedRecord.PreorderRequestedQuantity - OriginalRecord.PreorderRequestedQuantity,
                ChangedRecord.BackorderRequestedQuantity - OriginalRecord.BackorderRequestedQuantity);

            var isEmpty = change.PurchaseAvailableChange == 0 && change.PreorderAvailableChange == 0 && change.BackorderAvailableChange == 0 &&
                change.PurchaseRequestedChange == 0 && change.PreorderRequestedChange == 0 && change.BackorderRequestedChange == 0;
            return isEmpty ? null : change;
        }

        private void Apply(InventoryChange change, int sign)
        {
            ChangedRecord.PurchaseAvailableQuantity += sign * change.PurchaseAvailableChange;
            ChangedRecord.PreorderAvailableQuantity += sign * change.PreorderAvailableChange;
            ChangedRecord.BackorderAvailableQuantity += sign * change.BackorderAvailableChange;
            ChangedRecord.PurchaseRequestedQuantity += sign * change.PurchaseRequestedChange;
            ChangedRecord.PreorderRequestedQuantity += sign * change.PreorderRequestedChange;
            ChangedRecord.BackorderRequestedQuantity += sign * change.BackorderRequestedChange;
        }
    }
}
