using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// Represents the base class for a strongly typed collection of stored objects.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    [Serializable]
    public abstract class SimpleObjectCollectionBase<T> : StorageCollectionBase, IEnumerable<T>
    {
        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        public new T this[int index]
        {
            get { return (T)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Adds an item to the end of the collection.
        /// </summary>
        /// <param name="value">The item.</param>
        /// <returns>The index of the item.</returns>
        public virtual int Add(T value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // An item deleted earlier and added back is no longer deleted.
            RemoveDeletedItem(value);
            return InnerList.Add(value);
        }

        /// <summary>
        /// Removes the first occurrence of the item; it is kept as deleted.
        /// </summary>
        /// <param name="value">The item.</param>
        public virtual void Remove(T value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Gets the index of the item, or -1.
        /// </summary>
        public int IndexOf(T value)
        {
            return InnerList.IndexOf(value);
        }

        /// <summary>
        /// Determines whether the collection contains the item.
        /// </summary>
        public bool Contains(T value)
        {
            return InnerList.Contains(value);
        }

        /// <summary>
        /// Copies the items to an array.
        /// </summary>
        public T[] ToArray()
        {
            return InnerList.Cast<T>().ToArray();
        }

        /// <summary>
        /// Returns an enumerator over a snapshot of the items.
        /// </summary>
        public new IEnumerator<T> GetEnumerator()
        {
            return InnerList.Cast<T>().ToList().GetEnumerator();
        }
    }
}
