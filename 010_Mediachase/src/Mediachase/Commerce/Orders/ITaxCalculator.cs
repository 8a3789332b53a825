using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Provides tax calculation machinism
	/// </summary>
	public interface ITaxCalculator
	{
		/// <summary>
		/// Gets the tax total for the shipping on the specified shipment.
		/// </summary>
		/// <param name="shipment">The shipment.</param>
		/// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetShippingTaxTotal(IShipment shipment, IMarket market, Currency currency);

		/// <summary>
		/// Gets the tax total.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetTaxTotal(IOrderGroup orderGroup, IMarket market, Currency currency);

		/// <summary>
		/// Gets the tax total.
		/// </summary>
		/// <param name="orderForm">The order form.</param>
		/// <param name="market">The market.</param>
		/// <param name="currency">The currency to convert the amount to.</param>
		Money GetTaxTotal(IOrderForm orderForm, IMarket market, Currency currency);
	}
}
