using System;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// Represents the base class for a collection of <see cref="MetaStorageBase"/> objects that saves the items
    /// it holds and deletes the items taken out of it.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    [Serializable]
    public abstract class MetaStorageCollectionBase<T> : SimpleObjectCollectionBase<T> where T : MetaStorageBase
    {
        /// <summary>
        /// Saves the deleted items as deleted, then saves the items held.
        /// </summary>
        public virtual void AcceptChanges()
        {
            foreach (T item in DeletedList.ToArray())
            {
                // An item never saved has nothing to delete.
                if (item.ObjectState != MetaObjectState.Added)
                {
                    item.Delete();
                    item.AcceptChanges();
                }
            }
            DeletedList.Clear();

            foreach (T item in this)
            {
                item.AcceptChanges();
            }
        }
    }
}
