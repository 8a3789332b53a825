using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Extensions;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A shipment of an order form. It holds no line items of its own: it names the indexes of the form's line
    /// items it ships, with the quantity shipped of each, kept in the "LineItemIds" field as "index:quantity;...".
    /// </summary>
    [Serializable]
    public class Shipment : OrderStorageBase, IShipment, IShipmentDiscountAmount, IShipmentCalculatedAmount, IShipmentInventory
    {
        #region Field names
        internal const string ShipmentIdField = "ShipmentId";
        internal const string OrderFormIdField = "OrderFormId";
        internal const string OrderGroupIdField = "OrderGroupId";
        internal const string ShippingMethodIdField = "ShippingMethodId";
        internal const string ShippingMethodNameField = "ShippingMethodName";
        internal const string ShippingAddressIdField = "ShippingAddressId";
        internal const string ShipmentTrackingNumberField = "ShipmentTrackingNumber";
        internal const string ShippingSubTotalField = "ShippingSubTotal";
        internal const string ShippingDiscountAmountField = "ShippingDiscountAmount";
        internal const string ShippingTaxField = "ShippingTax";
        internal const string SubTotalField = "SubTotal";
        internal const string StatusField = "Status";
        internal const string PickListIdField = "PickListId";
        internal const string WarehouseCodeField = "WarehouseCode";
        internal const string LineItemIdsField = "LineItemIds";
        internal const string OperationKeysField = "OperationKeys";
        #endregion

        private OrderForm _parent;
        private OrderGroup _parentOrderGroup;
        private IOrderAddress _shippingAddress;
        private ShipmentDiscountCollection _discounts;
        private bool _isShippingCostUpToDate;
        private bool _isShippingTaxUpToDate;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Shipment"/> class of the configured meta class.
        /// </summary>
        public Shipment() : this(OrderContext.Current.ShipmentMetaClass)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shipment"/> class of the given meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        protected Shipment(MetaClass metaClass) : base(metaClass)
        {
        }

        /// <summary>
        /// Loads a shipment from a data reader row.
        /// </summary>
        protected Shipment(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
        }

        protected Shipment(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the shipment id, 0 until it is saved.
        /// </summary>
        public int ShipmentId
        {
            get { return GetInt(ShipmentIdField); }
        }

        /// <summary>
        /// Gets or sets the id of the order form.
        /// </summary>
        public int OrderFormId
        {
            get { return GetInt(OrderFormIdField); }
            set { this[OrderFormIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the order group.
        /// </summary>
        public int OrderGroupId
        {
            get { return GetInt(OrderGroupIdField); }
            set { this[OrderGroupIdField] = value; }
        }

        /// <summary>
        /// Gets the order form the shipment belongs to.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public OrderForm Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets or sets the shipping method id. Setting it makes the shipment's cost and tax and its lines' tax, worked
        /// out for the method it had, be worked out again.
        /// </summary>
        public Guid ShippingMethodId
        {
            get { return GetGuid(ShippingMethodIdField); }
            set
            {
                this[ShippingMethodIdField] = value;
                this.ResetUpToDateFlags();
            }
        }

        /// <summary>
        /// Gets or sets the shipping method name.
        /// </summary>
        public string ShippingMethodName
        {
            get { return GetString(ShippingMethodNameField); }
            set { this[ShippingMethodNameField] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the shipping address among the order group's addresses. Setting it makes the
        /// shipment's cost and tax and its lines' tax, worked out for the address it had, be worked out again.
        /// </summary>
        public string ShippingAddressId
        {
            get { return GetString(ShippingAddressIdField); }
            set
            {
                this[ShippingAddressIdField] = value;
                this.ResetUpToDateFlags();
            }
        }

        /// <summary>
        /// Gets or sets the tracking number.
        /// </summary>
        public string ShipmentTrackingNumber
        {
            get { return GetString(ShipmentTrackingNumberField); }
            set { this[ShipmentTrackingNumberField] = value; }
        }

        /// <summary>
        /// Gets or sets the shipping cost before discount.
        /// </summary>
        public decimal ShippingSubTotal
        {
            get { return GetDecimal(ShippingSubTotalField); }
            set { this[ShippingSubTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the shipping discount.
        /// </summary>
        public decimal ShippingDiscountAmount
        {
            get { return GetDecimal(ShippingDiscountAmountField); }
            set { this[ShippingDiscountAmountField] = value; }
        }

        /// <summary>
        /// Gets or sets the sub total of the items shipped.
        /// </summary>
        public decimal SubTotal
        {
            get { return GetDecimal(SubTotalField); }
            set { this[SubTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the status, the name of an <see cref="Orders.OrderShipmentStatus"/>.
        /// </summary>
        public string Status
        {
            get { return GetString(StatusField); }
            set { this[StatusField] = value; }
        }

        /// <summary>
        /// Gets or sets the pick list id.
        /// </summary>
        public int? PickListId
        {
            get { return GetNullableInt(PickListIdField); }
            set { this[PickListIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the warehouse code.
        /// </summary>
        public string WarehouseCode
        {
            get { return GetString(WarehouseCodeField); }
            set { this[WarehouseCodeField] = value; }
        }

        /// <summary>
        /// Gets the indexes, in the form's line items, of the items shipped.
        /// </summary>
        public string[] LineItemIndexes
        {
            get { return GetIndexQuantities().Select(pair => pair.Key.ToString(CultureInfo.InvariantCulture)).ToArray(); }
        }

        /// <summary>
        /// Gets the line items shipped; items added are added to the form, items removed leave the form once no
        /// shipment ships them.
        /// </summary>
        public ICollection<ILineItem> LineItems
        {
            get { return new ShipmentLineItems(this); }
        }

        /// <summary>
        /// Gets the order group, through the form or as set by a builder.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public IOrderGroup ParentOrderGroup
        {
            get { return (IOrderGroup)_parent?.Parent ?? _parentOrderGroup; }
        }
        #endregion

        #region Line item indexes
        /// <summary>
        /// Adds a quantity of the line item at the index to the shipment.
        /// </summary>
        public void AddLineItemIndex(int index, decimal quantity)
        {
            var pairs = GetIndexQuantities();
            decimal current;
            pairs.TryGetValue(index, out current);
            pairs[index] = current + quantity;
            SetIndexQuantities(pairs);
        }

        /// <summary>
        /// Adds the line item at the index with its own quantity.
        /// </summary>
        public void AddLineItemIndex(int index)
        {
            AddLineItemIndex(index, _parent.LineItems[index].Quantity);
        }

        /// <summary>
        /// Takes a quantity of the line item at the index off the shipment; the index goes once nothing, or a
        /// negative quantity, is left.
        /// </summary>
        public void RemoveLineItemIndex(int index, decimal quantity)
        {
            var pairs = GetIndexQuantities();
            decimal current;
            if (!pairs.TryGetValue(index, out current))
            {
                return;
            }
            if (quantity < 0 || current <= quantity)
            {
                pairs.Remove(index);
                // A line item that leaves the shipment takes its stock-request keys with it.
                var keys = GetOperationKeyMap();
                IEnumerable<string> removed;
                if (keys.TryRemove(index, out removed))
                {
                    SetOperationKeyMap(keys);
                }
            }
            else
            {
                pairs[index] = current - quantity;
            }
            SetIndexQuantities(pairs);
        }

        /// <summary>
        /// Takes the line item at the index off the shipment.
        /// </summary>
        public void RemoveLineItemIndex(int index)
        {
            RemoveLineItemIndex(index, -1);
        }

        /// <summary>
        /// Moves the quantity kept under one index to another, as when the items before it move up.
        /// </summary>
        public void SwapLineItemIndex(int oldIndex, int newIndex)
        {
            var pairs = GetIndexQuantities();
            decimal quantity;
            if (!pairs.TryGetValue(oldIndex, out quantity))
            {
                return;
            }
            pairs.Remove(oldIndex);
            pairs[newIndex] = quantity;
            SetIndexQuantities(pairs);
            // The stock-request keys are kept under the same index, so they move with it.
            var keys = GetOperationKeyMap();
            IEnumerable<string> moved;
            if (keys.TryRemove(oldIndex, out moved))
            {
                keys[newIndex] = moved;
                SetOperationKeyMap(keys);
            }
        }

        /// <summary>
        /// Sets the quantity shipped of the line item at the index.
        /// </summary>
        public void SetLineItemQuantity(int index, decimal quantity)
        {
            var pairs = GetIndexQuantities();
            pairs[index] = quantity;
            SetIndexQuantities(pairs);
        }

        /// <summary>
        /// Drops the indexes that no longer point at a line item of the form.
        /// </summary>
        public void ResetLineItems()
        {
            if (_parent == null)
            {
                return;
            }
            var pairs = GetIndexQuantities();
            foreach (var index in pairs.Keys.Where(i => i < 0 || i >= _parent.LineItems.Count).ToList())
            {
                pairs.Remove(index);
            }
            SetIndexQuantities(pairs);
        }

        /// <summary>
        /// Gets the quantity the shipment ships of a line item, or 0. The line item is looked for among the shipment's own:
        /// until the order is saved, the line item that a move makes in the shipment moved to holds the id of the line moved
        /// (the move copies its properties, the id too), so the form holds two line items of that id.
        /// </summary>
        public static decimal GetLineItemQuantity(Shipment shipment, int lineItemId)
        {
            if (shipment == null)
            {
                throw new ArgumentNullException("shipment");
            }
            return shipment.GetLineItems().FirstOrDefault(pair => pair.Key.LineItemId == lineItemId).Value;
        }

        /// <summary>
        /// Gets the line items the shipment ships.
        /// </summary>
        public static IEnumerable<LineItem> GetShipmentLineItems(Shipment shipment)
        {
            if (shipment == null)
            {
                throw new ArgumentNullException("shipment");
            }
            return shipment.GetLineItems().Select(pair => pair.Key).ToList();
        }

        /// <summary>
        /// Gets copies of the line items the shipment ships, each with the quantity the shipment ships of it.
        /// </summary>
        public static IEnumerable<LineItem> GetClonedLineItemsForShipment(Shipment shipment)
        {
            if (shipment == null)
            {
                throw new ArgumentNullException("shipment");
            }
            var result = new List<LineItem>();
            foreach (var pair in shipment.GetLineItems())
            {
                var copy = (LineItem)pair.Key.DeepClone();
                copy.Quantity = pair.Value;
                copy.SetParent(shipment._parent);
                result.Add(copy);
            }
            return result;
        }

        private IEnumerable<KeyValuePair<LineItem, decimal>> GetLineItems()
        {
            if (_parent == null)
            {
                yield break;
            }
            foreach (var pair in GetIndexQuantities())
            {
                if (pair.Key >= 0 && pair.Key < _parent.LineItems.Count)
                {
                    yield return new KeyValuePair<LineItem, decimal>(_parent.LineItems[pair.Key], GetShippedQuantity(pair.Key, pair.Value));
                }
            }
        }

        /// <summary>
        /// Gets the quantity the shipment ships of the form's line item at the index: the line item's own quantity where no
        /// other shipment of the form ships it (the order API changes that quantity alone, as the back office's line-item
        /// move does), else the quantity kept for this shipment (as a line split over several addresses).
        /// </summary>
        private decimal GetShippedQuantity(int index, decimal kept)
        {
            return _parent.Shipments.Any(other => other != this && other.GetIndexQuantities().ContainsKey(index)) ? kept : _parent.LineItems[index].Quantity;
        }

        private SortedDictionary<int, decimal> GetIndexQuantities()
        {
            var result = new SortedDictionary<int, decimal>();
            var text = GetString(LineItemIdsField);
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            foreach (var part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pieces = part.Split(':');
                var quantity = pieces.Length > 1 ? decimal.Parse(pieces[1], CultureInfo.InvariantCulture) : 0m;
                result[int.Parse(pieces[0], CultureInfo.InvariantCulture)] = quantity;
            }
            return result;
        }

        private void SetIndexQuantities(SortedDictionary<int, decimal> pairs)
        {
            this[LineItemIdsField] = string.Join(";", pairs.Select(pair => string.Format(CultureInfo.InvariantCulture, "{0}:{1}", pair.Key, pair.Value)));
        }
        /// <summary>
        /// Gets or sets when the shipment was created.
        /// </summary>
        public DateTime Created
        {
            get { return GetDateTime("Created"); }
            set { this["Created"] = value; }
        }

        /// <summary>
        /// Gets or sets who created the shipment.
        /// </summary>
        public string CreatorId
        {
            get { return GetString("CreatorId"); }
            set { this["CreatorId"] = value; }
        }

        /// <summary>
        /// Gets or sets when the shipment was last changed.
        /// </summary>
        public DateTime Modified
        {
            get { return GetDateTime("Modified"); }
            set { this["Modified"] = value; }
        }

        /// <summary>
        /// Gets or sets who last changed the shipment.
        /// </summary>
        public string ModifierId
        {
            get { return GetString("ModifierId"); }
            set { this["ModifierId"] = value; }
        }

        /// <summary>
        /// Gets the discounts.
        /// </summary>
        [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
        public ShipmentDiscountCollection Discounts
        {
            get { return _discounts ?? (_discounts = new ShipmentDiscountCollection(this)); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the table the shipment is stored in.
        /// </summary>
        protected override string StorageTableName
        {
            get { return "Shipment"; }
        }

        /// <summary>
        /// Gets the identity field of the storage table.
        /// </summary>
        protected override string StorageIdField
        {
            get { return ShipmentIdField; }
        }

        /// <summary>
        /// Points the shipment at its order form.
        /// </summary>
        internal void SetParent(OrderForm form)
        {
            _parent = form;
            if (form != null && _shippingAddress != null)
            {
                IShipment shipment = this;
                shipment.ShippingAddress = _shippingAddress;
            }
        }

        /// <summary>
        /// Sets the order group of a shipment not yet in a form.
        /// </summary>
        internal void SetParentOrderGroup(OrderGroup orderGroup)
        {
            _parentOrderGroup = orderGroup;
        }

        /// <summary>
        /// Copies the shipment with its own copies of the discounts.
        /// </summary>
        protected override object DeepCloneImplementation()
        {
            var copy = (Shipment)base.DeepCloneImplementation();
            copy._discounts = null;
            if (_discounts != null)
            {
                foreach (var discount in _discounts)
                {
                    copy.Discounts.Add((ShipmentDiscount)discount.Copy());
                }
            }
            return copy;
        }

        /// <summary>
        /// Marks the shipment as not saved yet, so that saving inserts a copy of it.
        /// </summary>
        internal override void MarkAsNew()
        {
            base.MarkAsNew();
            this[ShipmentIdField] = 0;
        }

        /// <summary>
        /// Saves the shipment under its form.
        /// </summary>
        public override void AcceptChanges()
        {
            if (_parent != null)
            {
                OrderFormId = _parent.OrderFormId;
                OrderGroupId = _parent.OrderGroupId;
            }
            base.AcceptChanges();
        }
        #endregion

        #region IShipment Members
        IOrderAddress IShipment.ShippingAddress
        {
            get
            {
                var orderGroup = _parent?.Parent;
                if (orderGroup == null)
                {
                    return _shippingAddress;
                }
                return orderGroup.OrderAddresses.FirstOrDefault(address => address.Name == ShippingAddressId);
            }
            set
            {
                _shippingAddress = value;
                if (value is IShippingOrderAddress shippingAddress)
                {
                    shippingAddress.Shipment = this;
                }
                ShippingAddressId = value?.Id;
                // An address that holds nothing but the name of one of the order's addresses (as the back office's
                // line-item move gives it) points the shipment at that address; any other is saved onto it or added.
                if (value != null && _parent?.Parent != null && !(HoldsOnlyName(value) && _parent.Parent.OrderAddresses.Any(a => a.Name == value.Id)))
                {
                    _parent.SaveOrderAddress(value);
                    _shippingAddress = null;
                }
            }
        }

        private static bool HoldsOnlyName(IOrderAddress address)
        {
            return new[] { address.FirstName, address.LastName, address.Organization, address.Line1, address.Line2, address.City,
                address.CountryCode, address.CountryName, address.PostalCode, address.RegionCode, address.RegionName,
                address.DaytimePhoneNumber, address.EveningPhoneNumber, address.FaxNumber, address.Email }.All(string.IsNullOrEmpty);
        }

        OrderShipmentStatus IShipment.OrderShipmentStatus
        {
            get
            {
                OrderShipmentStatus status;
                return OrderShipmentStatus.TryParse(Status, out status) ? status : null;
            }
            set { Status = value?.ToString(); }
        }
        #endregion

        #region IShipmentInventory Members
        // The operation keys of the stock requests made for the line items are kept like the quantities: under the
        // index of the line item in the form, in the "OperationKeys" field as "index:key.key,index:key".
        private static OperationKeyMapper KeyMapper
        {
            get { return ServiceLocator.Current.GetInstance<OperationKeyMapper>(); }
        }

        private ConcurrentDictionary<int, IEnumerable<string>> GetOperationKeyMap()
        {
            var map = new ConcurrentDictionary<int, IEnumerable<string>>();
            var text = GetString(OperationKeysField);
            if (!string.IsNullOrEmpty(text))
            {
                KeyMapper.Parse(text, map);
            }
            return map;
        }

        private void SetOperationKeyMap(IDictionary<int, IEnumerable<string>> map)
        {
            var kept = map.Where(pair => pair.Value != null && pair.Value.Any())
                .ToDictionary(pair => pair.Key, pair => (IEnumerable<string>)pair.Value.ToList());
            this[OperationKeysField] = kept.Count == 0 ? null : KeyMapper.GetString(kept);
        }

        private int IndexOf(ILineItem lineItem)
        {
            var item = lineItem as LineItem;
            return _parent == null || item == null ? -1 : _parent.LineItems.IndexOf(item);
        }

        /// <summary>
        /// Gets a copy of the operation keys, by the index of their line item in the form.
        /// </summary>
        IDictionary<int, IEnumerable<string>> IShipmentInventory.OperationKeys
        {
            get { return GetOperationKeyMap(); }
        }

        bool IShipmentInventory.ContainsOperationKeyFor(ILineItem lineItem)
        {
            return ((IShipmentInventory)this).GetOperationKeys(lineItem).Any();
        }

        IEnumerable<string> IShipmentInventory.GetOperationKeys(ILineItem lineItem)
        {
            IEnumerable<string> keys;
            return GetOperationKeyMap().TryGetValue(IndexOf(lineItem), out keys) ? keys.Where(key => key.Length > 0).ToList() : new List<string>();
        }

        void IShipmentInventory.AddOperationKeys(ILineItem lineItem, IEnumerable<string> operationKeys)
        {
            var index = IndexOf(lineItem);
            if (index < 0)
            {
                throw new ArgumentException("The line item is not in the shipment's order form.", nameof(lineItem));
            }
            var map = GetOperationKeyMap();
            map.AddOrUpdate(index, operationKeys.ToList(), (key, current) => current.Union(operationKeys).ToList());
            SetOperationKeyMap(map);
        }

        bool IShipmentInventory.InsertOperationKeys(ILineItem lineItem, IEnumerable<string> operationKeys)
        {
            var map = GetOperationKeyMap();
            var index = IndexOf(lineItem);
            if (index < 0 || !KeyMapper.InsertOperationKeys(index, operationKeys, map))
            {
                return false;
            }
            SetOperationKeyMap(map);
            return true;
        }

        bool IShipmentInventory.RemoveOperationKey(ILineItem lineItem, string operationKey)
        {
            var map = GetOperationKeyMap();
            var index = IndexOf(lineItem);
            if (index < 0 || !KeyMapper.RemoveOperationKey(index, operationKey, map))
            {
                return false;
            }
            SetOperationKeyMap(map);
            return true;
        }

        void IShipmentInventory.ClearOperationKeys()
        {
            this[OperationKeysField] = null;
        }
        #endregion

        #region IShipmentDiscountAmount Members
        decimal IShipmentDiscountAmount.ShipmentDiscount
        {
            get { return ShippingDiscountAmount; }
            set { ShippingDiscountAmount = value; }
        }
        #endregion

        #region IShipmentCalculatedAmount Members
        bool IShipmentCalculatedAmount.IsShippingCostUpToDate
        {
            get { return _isShippingCostUpToDate; }
            set { _isShippingCostUpToDate = value; }
        }

        bool IShipmentCalculatedAmount.IsShippingTaxUpToDate
        {
            get { return _isShippingTaxUpToDate; }
            set { _isShippingTaxUpToDate = value; }
        }

        decimal IShipmentCalculatedAmount.ShippingCost
        {
            get { return ShippingSubTotal; }
            set { ShippingSubTotal = value; }
        }

        decimal IShipmentCalculatedAmount.ShippingTax
        {
            get { return GetDecimal(ShippingTaxField); }
            set { this[ShippingTaxField] = value; }
        }
        #endregion

        /// <summary>
        /// The line items of a shipment, seen through its form.
        /// </summary>
        private class ShipmentLineItems : ICollection<ILineItem>
        {
            private readonly Shipment _shipment;

            public ShipmentLineItems(Shipment shipment)
            {
                _shipment = shipment;
            }

            public int Count => _shipment.GetLineItems().Count();

            public bool IsReadOnly => false;

            public void Add(ILineItem item)
            {
                if (!(item is LineItem lineItem))
                {
                    throw new ArgumentException("The line item must be of type " + typeof(LineItem).FullName, nameof(item));
                }
                if (_shipment._parent == null)
                {
                    throw new InvalidOperationException("The shipment must belong to an order form.");
                }
                var lineItems = _shipment._parent.LineItems;
                var index = lineItems.IndexOf(lineItem);
                if (index < 0)
                {
                    index = lineItems.Add(lineItem);
                }
                _shipment.SetLineItemQuantity(index, lineItem.Quantity);
            }

            public void Clear()
            {
                foreach (var pair in _shipment.GetLineItems().ToList())
                {
                    Remove(pair.Key);
                }
            }

            public bool Contains(ILineItem item) => _shipment.GetLineItems().Any(pair => pair.Key == item);

            public void CopyTo(ILineItem[] array, int arrayIndex) => _shipment.GetLineItems().Select(pair => (ILineItem)pair.Key).ToList().CopyTo(array, arrayIndex);

            public bool Remove(ILineItem item)
            {
                var lineItems = _shipment._parent?.LineItems;
                var lineItem = item as LineItem;
                if (lineItems == null || lineItem == null || !Contains(item))
                {
                    return false;
                }
                var index = lineItems.IndexOf(lineItem);
                _shipment.RemoveLineItemIndex(index);

                // Once no shipment of the form ships the item, it leaves the form and the items after it move up.
                var shipments = _shipment._parent.Shipments.ToArray();
                var indexText = index.ToString(CultureInfo.InvariantCulture);
                if (!shipments.Any(s => s.LineItemIndexes.Contains(indexText)))
                {
                    lineItems.Remove(lineItem);
                    foreach (var shipment in shipments)
                    {
                        foreach (var later in shipment.GetIndexQuantities().Keys.Where(i => i > index).ToList())
                        {
                            shipment.SwapLineItemIndex(later, later - 1);
                        }
                    }
                }
                return true;
            }

            public IEnumerator<ILineItem> GetEnumerator() => _shipment.GetLineItems().Select(pair => (ILineItem)pair.Key).ToList().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
