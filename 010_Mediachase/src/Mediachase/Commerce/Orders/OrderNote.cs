using System;
using System.Xml.Serialization;

using EPiServer.Commerce.Order;

using Mediachase.Commerce.Orders.Managers;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A user entered note that is an attribute of an <see cref="EPiServer.Commerce.Order.OrderForm" />.
    /// There is one OrderNote type, but there are two main usages of OrderNotes. One is on an OrderForm
    /// via the OrderNoteCollection. The other usage is a note associated with a particular line item.
    /// For an OrderNote associated with a line item, the OrderNoteId is null and the LineItemId contains
    /// the line item the note is associated with.
    /// </summary>
    [Serializable()]
    public class OrderNote : IOrderNote
    {
        private int? _orderNoteId;
        private int? _orderGroupId;
        private DateTime _created;
        private Guid _customerId;
        private string _detail;
        private string _title;
        private string _type;
        private int? _lineItemId;
        /// <summary>
        /// Set by every setter except OrderNoteId and OrderGroupId, and by the constructor, so a
        /// fresh note always counts as changed until the collection resets it.
        /// </summary>
        internal bool IsModified { get; set; }

        /// <summary>
        /// Excluded from XML serialization, and its setter is internal, so the owning collection
        /// assigns it when changes are accepted.
        /// </summary>
        [XmlIgnore]
        public int? OrderGroupId
        {
            get { return _orderGroupId; }
            internal set { _orderGroupId = value; }
        }

        /// <summary>
        /// Gets or sets the order note id.
        /// </summary>
        /// <value>The order note id.</value>
        public int? OrderNoteId
        {
            get
            {
                return _orderNoteId;
            }
            set
            {
                _orderNoteId = value;
            }
        }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        /// <value>The created.</value>
        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                IsModified = true;
                _created = value;
            }
        }

        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        /// <value>The customer id.</value>
        public Guid CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                IsModified = true;
                _customerId = value;
            }
        }

        /// <summary>
        /// Gets or sets the detail.
        /// </summary>
        /// <value>The detail.</value>
        public string Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                IsModified = true;
                _detail = value;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                IsModified = true;
                _title = value;
            }
        }

        /// <summary>
        /// Gets or sets the note type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get
            {
                // A null type reads back as the Custom note type, so callers never see null here
                // even when nothing was set.
                return _type ?? OrderNoteTypes.Custom.ToString();
            }
            set
            {
                IsModified = true;
                _type = value;
            }
        }

        /// <summary>
        /// Gets or sets the line item id.
        /// </summary>
        /// <value>The id of the line item the note is assocaited with or null.</value>
        public int? LineItemId
        {
            get
            {
                return _lineItemId;
            }
            set
            {
                IsModified = true;
                _lineItemId = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderNote"/> class.
        /// </summary>
        public OrderNote()
        {
            // Defaults to UTC now; assigning Created afterwards marks the note as modified.
            _created = DateTime.UtcNow;
            // A new note is flagged so that the next save of its collection includes it.
            IsModified = true;
        }

        internal OrderNote DeepClone()
        {
            // A shallow copy: all fields, including IsModified, are copied, and the clone shares
            // string references with the source.
            return (OrderNote)MemberwiseClone();
        }
    }
}
