using System;
using System.Data;
using System.Runtime.Serialization;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A shopping cart: an order group of a customer, kept under a name, that becomes a purchase order.
    /// </summary>
    [Serializable]
    public partial class Cart : OrderGroup, ICart
    {
        /// <summary>
        /// The name of a customer's default cart.
        /// </summary>
        public const string DefaultName = "Default";

        /// <summary>
        /// The name of a customer's wish list.
        /// </summary>
        public const string WishListName = "WishList";

        /// <summary>
        /// The name of the cart an exchange order is made from.
        /// </summary>
        public const string ExchangeName = "Exchange";

        /// <summary>
        /// The kinds of carts, one for each of the cart names above.
        /// </summary>
        public enum CartTypes
        {
            /// <summary>The default cart.</summary>
            Default,
            /// <summary>The wish list.</summary>
            WishList,
            /// <summary>The cart of an exchange order.</summary>
            Exchange
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cart"/> class for the customer.
        /// </summary>
        /// <param name="name">The cart name.</param>
        /// <param name="customerId">The customer id.</param>
        public Cart(string name, Guid customerId) : base(customerId, OrderContext.Current.ShoppingCartMetaClass)
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cart"/> class, to be loaded or filled in.
        /// </summary>
        protected Cart() : base(OrderContext.Current.ShoppingCartMetaClass, (Func<string, object>)null)
        {
        }

        /// <summary>
        /// Loads a cart from a data reader row.
        /// </summary>
        public Cart(IDataReader reader) : base(OrderContext.Current.ShoppingCartMetaClass, reader)
        {
        }

        protected Cart(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
