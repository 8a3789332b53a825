/*
 * Holds a collection of order groups of type T together with a total record count, both set by the
 * constructor and changeable afterward.
 */
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Orders
{
    public class OrderSearchResults<T> where T : OrderGroup
    {
        public OrderSearchResults(MetaStorageCollectionBase<T> records, int totalRecords)
        {
            Records = records;
            TotalRecords = totalRecords;
        }

        #region Properties

        public MetaStorageCollectionBase<T> Records { get; set; }
        public int TotalRecords { get; set; }

        #endregion
    }
}
