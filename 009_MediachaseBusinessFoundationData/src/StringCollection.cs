/*
 * A string list that implements IChangeTracking: every insert, replace, remove or clear sets
 * IsChanged, and AcceptChanges resets it.
 */
namespace Mediachase.BusinessFoundation.Data
{
    using System;
    using System.Collections.ObjectModel;

    [Serializable()]
    public class StringCollection : Collection<String>, IChangeTracking
    {
        public StringCollection() { }

        private bool _isChanged;

        /// <summary>Gets whether strings were added, replaced or removed since the last <see cref="AcceptChanges"/>.</summary>
        public bool IsChanged { get { return _isChanged; } }

        public void AcceptChanges() { _isChanged = false; }

        protected override void InsertItem(int index, string item) { base.InsertItem(index, item); _isChanged = true; }

        protected override void SetItem(int index, string item) { base.SetItem(index, item); _isChanged = true; }

        protected override void RemoveItem(int index) { base.RemoveItem(index); _isChanged = true; }

        /// <summary>
        /// Sets the flag even when the collection was already empty, just as SetItem does when the
        /// new string equals the old one.
        /// </summary>
        protected override void ClearItems() { base.ClearItems(); _isChanged = true; }
    }
}
