using System;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// A list of meta classes with a lazily built name-to-position index. The Add and Remove
    /// methods declared here, and the inherited Clear and RemoveAt, clear that index. Any other change to the underlying list leaves stale
    /// positions behind.
    /// </summary>
    [Serializable]
    public class MetaClassCollection : CollectionBase
    {
        private Dictionary<string, int> _PropertyNameIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaClassCollection"/> class.
        /// </summary>
        public MetaClassCollection()
        {
        }
        /// <summary>
        /// Adds the specified meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        public void Add(MetaClass metaClass)
        {
            this.List.Add(metaClass);
            // Clearing the index makes the next name lookup rebuild it from the list.
            this._PropertyNameIndex = null;

        }

        /// <summary>
        /// Removes the specified meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        public void Remove(MetaClass metaClass)
        {
            this.List.Remove(metaClass);
            this._PropertyNameIndex = null;
        }

        /// <summary>
        /// Removes the specified meta class by name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void Remove(string name)
        {
            int idx = this.IndexOf(name);
            if (idx != -1)
            {
                this.List.RemoveAt(idx);
                this._PropertyNameIndex = null;
            }
        }

        /// <summary>
        /// Clears the name index after the list has been cleared.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this._PropertyNameIndex = null;
        }

        /// <summary>
        /// Clears the name index after an element has been removed.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this._PropertyNameIndex = null;
        }



        /// <summary>
        /// Gets the <see cref="MetaClass"/> at the specified index.
        /// </summary>  
        public MetaClass this[int index]
        {
            get { return (MetaClass)this.List[index]; }
        }

        /// <summary>
        /// Gets the <see cref="MetaClass"/> with the specified name.
        /// </summary>   
        public MetaClass this[string name]
        {
            get
            {
                int idx = this.IndexOf(name);
                if (idx != -1)
                {
                    return this[idx];
                }
                // A missing name returns null rather than throwing.
                return null;
            }
        }

        /// <summary>
        /// Indexes of the specified meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <returns></returns>
        public int IndexOf(MetaClass metaClass)
        {
            return this.List.IndexOf(metaClass);
        }

        /// <summary>
        /// Indexes the of the specified meta class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public int IndexOf(string name)
        {
            // The rebuild costs O(n) and runs once after each change. Dictionary.Add throws if two
            // classes share a name, so names must be unique within the list. Lookups are
            // case-sensitive.
            if (this._PropertyNameIndex == null)
            {
                this._PropertyNameIndex = new Dictionary<string, int>(this.Count);
                for (int i = 0; i < this.Count; i++)
                {
                    this._PropertyNameIndex.Add(this[i].Name, i);
                }
            }
            if (this._PropertyNameIndex.ContainsKey(name))
            {
                return this._PropertyNameIndex[name];
            }
            return -1;
        }

        /// <summary>
        /// Determines whether a specified meta class name is a member of the <see cref="MetaClassCollection"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains name; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string name)
        {
            return this.IndexOf(name) != -1;
        }

        /// <summary>
        /// Determines whether a specified meta class is a member of the <see cref="MetaClassCollection"/>.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        /// <returns>
        /// 	<c>true</c> if [contains] [the specified meta class]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(MetaClass metaClass)
        {
            return this.List.Contains(metaClass);
        }
    }
}
