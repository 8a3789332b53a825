using System;
using Mediachase.Commerce.Storage;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Represents a collect of <see cref="OrderAddress"/> objects.
	/// </summary> 
	[Serializable()]
	public class OrderAddressCollection : MetaStorageCollectionBase<OrderAddress>
	{
		OrderGroup _Parent = null;

		/// <summary>
		/// Gets the parent group for this instance.
		/// </summary>
		/// <value>The parent group.</value>
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public OrderGroup Parent
		{
			get { return _Parent; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrderAddressCollection"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		public OrderAddressCollection(OrderGroup parent)
		{
			_Parent = parent;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="OrderAddressCollection"/> class.
		/// </summary>
		public OrderAddressCollection() { }

		/// <summary>
		/// Adds the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public override int Add(OrderAddress value)
		{
			// Every added address, including those from AddNew, is pointed at this collection's
			// current parent, which may be null.
			value.SetParent(_Parent);
			return base.Add (value);
		}

		/// <summary>
		/// Sets the parent for all items in the collection.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		internal void SetParent(OrderGroup orderGroup)
		{
			_Parent = orderGroup;
			// Keeps existing items in step when the collection is moved to another order group.
			foreach (OrderAddress addr in this)
			{
				addr.SetParent(orderGroup);
			}
		}

		/// <summary>
		/// Adds the new.
		/// </summary>
		/// <returns></returns>
		public OrderAddress AddNew()
		{
			OrderAddress retVal = new OrderAddress();
			// Without a parent the id is 0. It is set before Add so the address is complete when
			// it joins the collection.
			retVal.OrderGroupId = Parent == null ? 0 : Parent.OrderGroupId;
			Add(retVal);
			return retVal;
		}
	}
}
