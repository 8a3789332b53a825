using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The price a shipping method asks for a shipment.
    /// </summary>
    public class ShippingRate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShippingRate"/> class.
        /// </summary>
        /// <param name="id">The shipping method id.</param>
        /// <param name="name">The shipping method name.</param>
        /// <param name="money">The price.</param>
        public ShippingRate(Guid id, string name, Money money)
        {
            Id = id;
            Name = name;
            Money = money;
        }

        /// <summary>
        /// Gets the shipping method id.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the shipping method name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the price.
        /// </summary>
        public Money Money { get; }
    }
}
