/*
 * A list of SortingElement rules for a query, with bulk adds, a lookup by source that ignores case
 * and sort direction, and an array copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
    [Serializable]
    [XmlInclude(typeof(SortingElement))]
    public class SortingElementCollection : Collection<SortingElement>
    {

        public SortingElementCollection() { }

        /// <summary>
        /// A call with no arguments passes an empty array and yields an empty collection; only an
        /// explicit null array throws.
        /// </summary>
        public SortingElementCollection(params SortingElement[] items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            AddRange(items);
        }

        public void AddRange(SortingElementCollection sorts)
        {
            if (sorts == null)
                throw new ArgumentNullException("sorts");

            foreach (SortingElement sort in sorts)
                this.Add(sort);
        }

        /// <summary>
        /// Matches on Source alone using OrdinalIgnoreCase and ignores Type, so a collection
        /// holding Ascending("Name") returns true for Descending("name").
        /// </summary>
        public bool ContainsAny(SortingElement sorting)
        {
            if (sorting == null)
                throw new ArgumentNullException("sorting");

            foreach (SortingElement s in this)
            {
                if (String.Compare(s.Source, sorting.Source, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the same case-insensitive Source test as the other overload, but takes the
        /// source name directly.
        /// </summary>
        public bool ContainsAny(string sortingSource)
        {
            if (sortingSource == null)
                throw new ArgumentNullException("sortingSource");

            foreach (SortingElement s in this)
            {
                if (String.Compare(s.Source, sortingSource, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }

            return false;
        }

        public void AddRange(SortingElement[] items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            foreach (SortingElement s in items)
                this.Add(s);
        }

        /// <summary>
        /// Copies the elements in index order into a new array; an empty collection gives a
        /// zero-length array.
        /// </summary>
        public SortingElement[] ToArray()
        {
            SortingElement[] arrayItems = new SortingElement[this.Count];
            for (int itemIndex = 0; itemIndex < this.Count; itemIndex++)
                arrayItems[itemIndex] = this[itemIndex];
            return arrayItems;
        }
    }
}
