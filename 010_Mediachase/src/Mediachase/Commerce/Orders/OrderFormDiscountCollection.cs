/*
 * Holds one order form's discounts and gives each added discount that form as its parent.
 */
using System;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Orders
{
	[Serializable]
	[Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class OrderFormDiscountCollection : SimpleObjectCollectionBase<OrderFormDiscount>
    {
		private readonly OrderForm _Parent;
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public OrderForm Parent
		{
			get { return _Parent; }
		}

		public OrderFormDiscountCollection(OrderForm parent)
		{
			_Parent = parent;
		}
        public OrderFormDiscountCollection(){}

        public override int Add(OrderFormDiscount value)
		{
            // The parent is assigned before the base add, so a collection built without a parent
            // passes null here.
            value.SetParent(_Parent);
			return base.Add(value);
        }

		/// <summary>
		/// Only re-points the discounts already held; the readonly Parent keeps its constructor
		/// value.
		/// </summary>
		internal void SetParent(OrderForm orderForm)
		{
			foreach (OrderFormDiscount item in this)
				item.SetParent(orderForm);
		}
    }
}
