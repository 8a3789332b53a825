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
        private List<TInterface> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaStorageObservableCollection{TInterface, TImplementation}"/> class.
        /// </summary>
        /// <param name="collection">The collection underneath.</param>
        public MetaStorageObservableCollection(MetaStorageCollectionBase<TImplementation> collection)
        {
            _collection = collection;
            Reset();
        }

        /// <summary>
        /// Gets the items as the interface.
        /// </summary>
        public ICollection<TInterface> Items
        {
            get { return this; }
        }

        /// <summary>
        /// Takes the items again from the collection underneath, after it was loaded or saved, and at each read: that
        /// collection tells of no change, and items are added to it directly too (as a split purchase order's new
        /// shipment, which the order's recalculation must count before the order is saved).
        /// </summary>
        public void Reset()
        {
            _items = _collection.Cast<TInterface>().ToList();
        }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { Reset(); return _items.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds an item, which must be of the stored type, to both collections.
        /// </summary>
        public void Add(TInterface item)
        {
            if (!(item is TImplementation implementation))
            {
                throw new ArgumentException("The item must be of type " + typeof(TImplementation).FullName, nameof(item));
            }
            _collection.Add(implementation);
            _items.Add(item);
        }

        /// <summary>
        /// Removes all items from both collections.
        /// </summary>
        public void Clear()
        {
            _collection.Clear();
            _items.Clear();
        }

        /// <summary>
        /// Determines whether the collection holds the item.
        /// </summary>
        public bool Contains(TInterface item)
        {
            Reset();
            return _items.Contains(item);
        }

        /// <summary>
        /// Copies the items to an array.
        /// </summary>
        public void CopyTo(TInterface[] array, int arrayIndex)
        {
            Reset();
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes an item from both collections.
        /// </summary>
        public bool Remove(TInterface item)
        {
            Reset();
            if (!_items.Remove(item))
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
            Reset();
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
