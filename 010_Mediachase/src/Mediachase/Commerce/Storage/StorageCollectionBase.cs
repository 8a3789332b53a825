using System;
using System.Collections;

namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// Represents the base class for a strongly typed collection.
    /// </summary>
    [Serializable]
    public abstract class StorageCollectionBase : IList
    {
        // Class Implementation

        private ArrayList list;
        /// <summary>
        /// Every item taken out through Clear, RemoveAt, Remove or DeleteItem is kept here so its
        /// deletion can be saved later. Items added or overwritten are not tracked.
        /// </summary>
        private ArrayList _deletedList;

        /// <summary>
        /// Initializes a new instance of the <see cref="Mediachase.Commerce.Storage.StorageCollectionBase"/> class.
        /// </summary>
        protected StorageCollectionBase()
        {
            list = new ArrayList();
            _deletedList = new ArrayList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mediachase.Commerce.Storage.StorageCollectionBase"/> class.
        /// </summary>
        /// <param name="capacity">capacity.</param>
        protected StorageCollectionBase(int capacity)
        {
            list = new ArrayList(capacity);
            _deletedList = new ArrayList();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // The items are copied into the deleted list before the clear, so nothing is lost.
            // Clearing an empty collection adds nothing.
            this._deletedList.AddRange(InnerList);
            InnerList.Clear();
        }

        /// <summary>
        /// Removes at.
        /// </summary>
        /// <param name="index">index.</param>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= InnerList.Count)
            {
                throw new ArgumentOutOfRangeException("index",
                "Index out of range");
            }

            // The item is read before the removal, because after RemoveAt the index points at the
            // next element.
            object removing = InnerList[index];
            this._deletedList.Add(removing);
            InnerList.RemoveAt(index);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">array.</param>
        /// <param name="index">index.</param>
        void ICollection.CopyTo(Array array, int index)
        {
            InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="value">value.</param>
        int IList.Add(object value)
        {
            return InnerList.Add(value);
        }

        /// <summary>
        /// Determines whether the specified value contains in this instance.
        /// </summary>
        /// <param name="value">value.</param>
        bool IList.Contains(object value)
        {
            return InnerList.Contains(value);
        }

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="value">value.</param>
        int IList.IndexOf(object value)
        {
            return InnerList.IndexOf(value);
        }

        /// <summary>
        /// Inserts the specified value.
        /// </summary>
        /// <param name="index">index.</param>
        /// <param name="value">value.</param>
        void IList.Insert(int index, object value)
        {
            // An index equal to Count is allowed, so a value can be appended at the end. RemoveAt
            // and the indexer reject that same index.
            if (index < 0 || index > InnerList.Count)
            {
                throw new ArgumentOutOfRangeException("index",
                "ArgumentOutOfRange");
            }

            // Inserted items are not checked against the deleted list. An item that was removed
            // and then put back stays in both lists until RemoveDeletedItem is called.
            InnerList.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">value.</param>
        void IList.Remove(object value)
        {
            // Only the first equal item is removed. The removal goes through RemoveAt so the item
            // is recorded as deleted.
            int index = InnerList.IndexOf(value);
            if (index < 0)
            {
                // Removing a value that is not present throws here, which is stricter than
                // ArrayList.Remove.
                throw new ArgumentException("Arg_RemoveArgNotFound");
            }

            RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return List[index];
            }
            set
            {
                // Overwriting does not record the replaced item as deleted.
                List[index] = value;
            }
        }


        [System.Runtime.InteropServices.ComVisible(false)]
        public int Capacity
        {
            get
            {
                return InnerList.Capacity;
            }
            set
            {
                InnerList.Capacity = value;
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in the <see cref="Mediachase.Commerce.Storage.StorageCollectionBase"/>.
        /// </summary>
        /// <returns>
        /// The number of elements actually contained in the
        /// <see cref="StorageCollectionBase"/>.
        /// </returns>
        public int Count
        {
            get
            {
                // This reads the field directly rather than InnerList, so asking for the count
                // never creates the list.
                return list == null ? 0 : list.Count;
            }
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        protected ArrayList InnerList
        {
            get
            {
                // The list is created lazily because it can be null, for example when it is
                // missing from serialized data.
                if (list == null)
                    list = new ArrayList();
                return list;
            }
        }

        /// <summary>
        /// Gets the deleted list.
        /// </summary>
        protected ArrayList DeletedList
        {
            get
            {
                if (_deletedList == null)
                    _deletedList = new ArrayList();
                return _deletedList;
            }
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        protected IList List
        {
            get
            {
                // This returns the collection itself, so calls made through List use the
                // range-checked explicit IList members.
                return this;
            }
        }

        #region IList Members

        bool ICollection.IsSynchronized
        {
            get
            {
                return InnerList.IsSynchronized;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return InnerList.SyncRoot;
            }
        }

        bool IList.IsFixedSize
        {
            get
            {
                return InnerList.IsFixedSize;
            }
        }

        bool IList.IsReadOnly
        {
            get
            {
                return InnerList.IsReadOnly;
            }
        }

        object IList.this[int index]
        {
            get
            {
                if (index < 0 || index >= InnerList.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange_Index");
                }

                // Get the value
                return InnerList[index];
            }
            set
            {
                if (index < 0 || index >= InnerList.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange_Index");
                }

                // Actually overwrite the value
                InnerList[index] = value;
            }
        }

        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">value.</param>
        public virtual void Remove(object value)
        {
            // Remove from the normal list
            List.Remove(value);
        }
        #endregion

        /// <summary>
        /// Unlike RemoveAt, this records the value even when it is not in the list, and it does not
        /// check for duplicates in the deleted list. Only the first equal item is removed from the
        /// inner list.
        /// </summary>
        internal void DeleteItem(object value)
        {
            this._deletedList.Add(value);
            this.InnerList.Remove(value);
        }

        /// <summary>
        /// This takes the value off the deleted list so that no deletion is saved for it. Only the
        /// first equal entry is removed.
        /// </summary>
        internal void RemoveDeletedItem(object value)
        {
            this._deletedList.Remove(value);
        }

        /// <summary>
        /// Returns an enumerator that can iterate through
        /// the <see cref="StorageCollectionBase"/>.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerator"/> for the
        /// <see cref="StorageCollectionBase"/>.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            // The enumerator works on a snapshot of the list. Items can therefore be removed
            // during a foreach without invalidating it.
            return new StorageCollectionEnumerator(InnerList);
        }
    }

    [Serializable]
    public sealed class StorageCollectionEnumerator : IDisposable, IEnumerator
    {
        private readonly ArrayList collection;
        private int index;

        internal StorageCollectionEnumerator(ArrayList list)
        {
            this.index = -1;
            // Later changes to the collection do not affect an enumeration that has already
            // started. Changes to the items themselves do show, because only references are
            // copied.
            this.collection = new ArrayList();

            // add shallow copy for the foreach enumeration
            foreach (object item in list)
            {
                this.collection.Add(item);
            }
        }

        #region IEnumerator Members

        /// <summary>
        /// Moves the next.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            index++;
            // Once the end is passed, the index keeps growing with each call. Current keeps
            // throwing until Reset is called.
            if (index >= collection.Count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void IEnumerator.Reset()
        {
            index = -1;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Gets the current.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                // Current throws before the first MoveNext and after the last one.
                if (index < 0 || index >= collection.Count)
                {
                    throw new InvalidOperationException("EnumeratorPositionBad");
                }

                return collection[index];
            }
        }
        #endregion
    }
}
