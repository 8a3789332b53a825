using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// Shows a collection of stored objects as a collection of one of their interfaces: items added or removed
    /// through <see cref="Items"/> are added to or removed from the collection underneath.
    /// </summary>
    /// <typeparam name="TInterface">The interface the items are shown as.</typeparam>
    /// <typeparam name="TImplementation">The stored item type.</typeparam>
    [Serializable]
    public class MetaStorageObservableCollection<TInterface, TImplementation> : ICollection<TInterface>
        where TImplementation : MetaStorageBase, TInterface
    {
        private readonly MetaStorageCollectionBase<TImplementation> _collection;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaStorageObservableCollection{TInterface, TImplementation}"/> class.
        /// </summary>
        /// <param name="collection">The collection underneath.</param>
        public MetaStorageObservableCollection(MetaStorageCollectionBase<TImplementation> collection)
        {
            _collection = collection;
        }

        /// <summary>
        /// Gets the items as the interface.
        /// </summary>
        public ICollection<TInterface> Items
        {
            get { return this; }
        }

        /// <summary>
        /// Called after the collection underneath was loaded or saved; there is nothing to take again, since the view
        /// reads that collection at each read: it tells of no change, and items are added to it directly too (as a split
        /// purchase order's new shipment, which the order's recalculation must count before the order is saved).
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { return _collection.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds an item, which must be of the stored type, to the collection underneath.
        /// </summary>
        public void Add(TInterface item)
        {
            if (!(item is TImplementation implementation))
            {
                throw new ArgumentException("The item must be of type " + typeof(TImplementation).FullName, nameof(item));
            }
            _collection.Add(implementation);
        }

        /// <summary>
        /// Removes all items from the collection underneath.
        /// </summary>
        public void Clear()
        {
            _collection.Clear();
        }

        /// <summary>
        /// Determines whether the collection holds the item.
        /// </summary>
        public bool Contains(TInterface item)
        {
            return item is TImplementation implementation && _collection.Contains(implementation);
        }

        /// <summary>
        /// Copies the items to an array.
        /// </summary>
        public void CopyTo(TInterface[] array, int arrayIndex)
        {
            _collection.ToArray().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes an item from the collection underneath.
        /// </summary>
        public bool Remove(TInterface item)
        {
            if (!Contains(item))
            {
                return false;
            }
            _collection.Remove((TImplementation)item);
            return true;
        }

        /// <summary>
        /// Returns an enumerator over the items.
        /// </summary>
        public IEnumerator<TInterface> GetEnumerator()
        {
            return _collection.ToArray().Cast<TInterface>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
