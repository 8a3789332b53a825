using System;
using System.Collections.Generic;
using System.Linq;

using EPiServer.Commerce.Order;

using Mediachase.Commerce.Orders.Managers;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A collection of <see cref="OrderNote" />.  Used as the type for OrderForm.OrderNotes
    /// </summary>
    [Serializable]
    public class OrderNoteCollection : List<OrderNote>
    {
        private OrderGroup _parent;
        private IList<OrderNote> _original;
        /// <summary>
        /// Temporary ids count down from -1, e.g. three AddNew calls give -1, -2 and -3, so they
        /// never clash with stored positive ids.
        /// </summary>
        private int _newOrderNoteId;

        /// <summary>
        /// Gets the parent object that the collection is associated with.
        /// </summary>
        /// <value>The parent object.</value>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public OrderGroup Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderNoteCollection"/> class.
        /// </summary>
        /// <param name="parent">Parent object.</param>
        public OrderNoteCollection(OrderGroup parent)
        {
            _parent = parent;
            _newOrderNoteId = -1;
            if (parent != null && parent.OrderNotes != null)
            {
                // Takes a snapshot of the parent's notes so that a later change in Count can be
                // detected at save time.
                _original = new List<OrderNote>(parent.OrderNotes);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderNoteCollection"/> class with
        /// no parent associated.
        /// </summary>
        public OrderNoteCollection()
            : this(null)
        {
        }

        /// <summary>
        /// Adds a new OrderNote.  When an OrderNote is added via this method, the OrderNoteId
        /// is set to a negative number.  When saved, new OrderNoteId values are assigned.
        /// </summary>
        /// <returns>The new OrderNote.</returns>
        public OrderNote AddNew()
        {
            var newNote = new OrderNote { OrderNoteId = _newOrderNoteId-- };
            Add(newNote);
            return newNote;
        }

        internal void SetParent(OrderGroup parent)
        {
            _parent = parent;
        }

        internal void AcceptChanges()
        {
            // verify parent relationships and clean up new notes
            foreach (var note in this)
            {
                // make sure new notes have the correct parent
                if (note.OrderGroupId == null)
                {
                    // A note with no owner is adopted by the parent; this needs a parent, so
                    // AcceptChanges fails on a collection built without one.
                    note.OrderGroupId = _parent.OrderGroupId;
                }
                else if (note.OrderGroupId != _parent.OrderGroupId)
                {
                    // A note owned by a different order group aborts the whole save before
                    // anything is written.
                    throw new InvalidOperationException("A note attached to another order group has been added to the collection.");
                }
                // clean up id values for new notes
                if (note.OrderNoteId == null)
                {
                    // Notes added without AddNew still get a distinct negative id before saving.
                    note.OrderNoteId = _newOrderNoteId--;
                }
            }

            // if the collection hasn't been modified, skip the save
            if (this.Any(n => n.IsModified) || Count != _original?.Count)
            {
                using (TransactionScope tran = new TransactionScope())
                {
                    // All notes in the collection are passed together, so the save covers the
                    // whole set in one transaction.
                    OrderGroupNoteDatabase.Save(_parent.OrderGroupId, this);
                    tran.Complete();
                }
            }
            
            // Runs even when nothing was saved, making the current contents the new baseline and
            // restarting temporary ids at -1.
            ResetCollection(new List<OrderNote>(this));
        }

        internal void SetOriginalOrderNotes()
        {
            _original = new List<OrderNote>(this);
        }

        private void ResetCollection(IList<OrderNote> notes)
        {
            _original = notes;
            Clear();
            AddRange(_original);
            _newOrderNoteId = -1;
        }
    }
}
