/*
 * Immutable reference to an order group by id, name, customer and order type.
 */
using System;
using System.Globalization;

namespace EPiServer.Commerce.Order
{
    public class OrderReference
    {
        public OrderReference(int orderGroupId, string name, Guid customerId, Type orderGroupType)
        {
            OrderGroupId = orderGroupId;
            Name = name;
            CustomerId = customerId;
            OrderType = orderGroupType;
        }

        public int OrderGroupId { get; }
        public string Name { get; }
        public Guid CustomerId { get; }
        public Type OrderType { get; }

        public override string ToString()
        {
            // Only the id and type make up the text. For example, id 42 gives "42_" followed by
            // the type's full name; Name and CustomerId are left out.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", OrderGroupId, OrderType);
        }
    }
}
