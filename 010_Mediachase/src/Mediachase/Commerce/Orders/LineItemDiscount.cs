using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A discount given on a lineItem.
    /// </summary>
    [Serializable]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class LineItemDiscount : Discount
    {
        private LineItem _parent;

        /// <summary>
        /// Gets the lineItem.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public LineItem Parent => _parent;

        internal void SetParent(LineItem lineItem)
        {
            _parent = lineItem;
        }
    }

    /// <summary>
    /// Contains the discounts of a lineItem.
    /// </summary>
    [Serializable]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class LineItemDiscountCollection : Storage.SimpleObjectCollectionBase<LineItemDiscount>
    {
        private readonly LineItem _parent;

        public LineItemDiscountCollection(LineItem parent)
        {
            _parent = parent;
        }

        public LineItemDiscountCollection()
        {
        }

        public override int Add(LineItemDiscount value)
        {
            value.SetParent(_parent);
            return base.Add(value);
        }
    }
}
