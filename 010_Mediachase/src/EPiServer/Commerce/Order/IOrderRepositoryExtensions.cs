using System;
using System.Linq;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    public static class IOrderRepositoryExtensions
    {
        /// <summary>
        /// Loads the customer's cart with the given name, or creates one (not saved yet) in the
        /// current market's default currency.
        /// </summary>
        public static TCart LoadOrCreateCart<TCart>(this IOrderRepository orderRepository, Guid customerId, string name, ICurrentMarket currentMarket)
            where TCart : class, ICart
        {
            var cart = orderRepository.Load<TCart>(customerId, name).FirstOrDefault();
            if (cart != null)
            {
                return cart;
            }

            cart = orderRepository.Create<TCart>(customerId, name);
            var market = currentMarket.GetCurrentMarket();
            cart.MarketId = market.MarketId;
            cart.MarketName = market.MarketName;
            cart.PricesIncludeTax = market.PricesIncludeTax;
            cart.Currency = market.DefaultCurrency;
            return cart;
        }
    }
}
