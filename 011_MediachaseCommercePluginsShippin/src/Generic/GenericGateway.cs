/*
 * Returns a shipping method's base price and display name as the rate, looked up by id through the
 * market's languages or, without a market, the current site language. The second overload casts an
 * order shipment to the interface and delegates.
 */
using System;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Plugins.Shipping.Generic
{
	[ServiceConfiguration(typeof(IShippingPlugin))]
	[ServiceConfiguration(typeof(IShippingGateway))]
	public class GenericGateway : IShippingPlugin, IShippingGateway
	{

		#region IShippingGateway

		/// <summary>
		/// Gets the rate using the default currency
		/// </summary>
		/// <param name="market">Resolved shipping market</param>
		/// <param name="shippingMethodId">The custom shipping method</param>
		/// <param name="shipment">The shipment</param>
		/// <param name="message">An error message</param>
		/// <returns>The shipping rate</returns>
		public ShippingRate GetRate(IMarket market, Guid shippingMethodId, IShipment shipment, ref string message)
		{
			// A null shipment returns null without setting message.
			if (shipment == null)
			{
				return null;
			}

			if (market != null)
			{
				// Languages are tried in order and the first one whose method list holds the id
				// wins.
				foreach (var culture in market.Languages)
				{
					var methods = ShippingManager.GetShippingMethods(culture.Name);
					var row = methods.ShippingMethod.FindByShippingMethodId(shippingMethodId);

					if (row != null)
					{
						return new ShippingRate(
							shippingMethodId,
							row.DisplayName,
							new Money(
								row.BasePrice,
								new Currency(row.Currency)));
					}
				}
			}
			else
			{
				var methods = ShippingManager.GetShippingMethods(SiteContext.Current.LanguageName);
				var row = methods.ShippingMethod.FindByShippingMethodId(shippingMethodId);
				if (row != null)
				{
					return new ShippingRate(
						shippingMethodId,
						row.DisplayName,
						new Money(
							row.BasePrice,
							new Currency(row.Currency)));
				}
			}

			// Reached when no lookup finds the row, including a market with no languages.
			message = "The shipping method could not be loaded.";
			return null;
		}


		#endregion

		public ShippingRate GetRate(IMarket market, Guid methodId, Orders.Shipment shipment, ref string message)
		{
			// The cast selects the IShipment overload instead of calling this method again.
			return GetRate(market, methodId, (IShipment)shipment, ref message);
		}
	}
}
