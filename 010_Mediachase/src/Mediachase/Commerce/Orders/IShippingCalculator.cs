using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Provides shipping calculation machinism
	/// </summary>
    public interface IShippingCalculator
    {

        /// <summary>
        /// Get total shippping cost amount for specific group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetShipmentCost(IOrderGroup orderGroup, IMarket market, Currency currency);

        /// <summary>
        /// Gets the shipping cost.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetShipmentCost(IOrderForm orderForm, IMarket market, Currency currency);

        /// <summary>
        /// Gets the shipping cost.
        /// </summary>
        /// <param name="shipment">The shipment.</param>
        /// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetShipmentCost(IShipment shipment, IMarket market, Currency currency);

		/// <summary>
		/// Gets the discounted shippping cost.
		/// </summary>
		/// <param name="shipment">The shipment.</param>
		/// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetDiscountedShippingAmount(IShipment shipment, IMarket market, Currency currency);
		
		/// <summary>
		/// Gets the shipping items total.
		/// </summary>
		/// <param name="shipment">The shipment.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetShippingItemsTotal(IShipment shipment, Currency currency);
	}
}
