using System;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Mediachase.Commerce.Plugins.Shipping
{
	/// <summary>
	/// Registered under both the plugin and gateway interfaces, so one class answers through either
	/// contract.
	/// </summary>
	[ServiceConfiguration(typeof(IShippingPlugin))]
	[ServiceConfiguration(typeof(IShippingGateway))]
	public class WeightJurisdictionGateway : IShippingPlugin, IShippingGateway
	{
		#region IShippingGateway

		/// <summary>
		/// Gets the rate based on the total weight and the shipping address
		/// </summary>
		/// <param name="market">Resolved shipping market</param>
		/// <param name="shippingMethodId">CustomShippingMethod</param>
		/// <param name="shipment">Shipment</param>
		/// <param name="message">Error message</param>
		/// <returns>Shipping rate</returns>
		public ShippingRate GetRate(IMarket market, Guid shippingMethodId, IShipment shipment, ref string message)
		{
			if (shipment == null)
			{
				// A null shipment gives no rate and leaves the message unset, unlike a method that
				// fails to load.
				return null;
			}

			ShippingMethodDto shippingMethod = ShippingManager.GetShippingMethod(shippingMethodId);
			if (shippingMethod == null || shippingMethod.ShippingMethod.Count <= 0)
			{
				message = "The shipping method could not be loaded.";
				return null;
			}

			// Only the first row is used for the name, base price and currency.
			var shippingMethodRow = shippingMethod.ShippingMethod[0];

			var shippingCost = 0.0;
			var lineItems = shipment.LineItems;
			var shippingAddress = shipment.ShippingAddress;

			// With no items or no address the rate falls back to the base price alone.
			if (lineItems.Any() && shippingAddress != null)
			{
				var totalWeight = 0.0M;
				foreach (var lineItem in lineItems)
				{
					// Items with no code, no catalog entry or no variation add nothing to the
					// weight.
					if (!string.IsNullOrEmpty(lineItem.Code))
					{
						var catalogDto = CatalogContext.Current.GetCatalogEntryDto(lineItem.Code, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Variations));
						if (catalogDto.CatalogEntry.Count > 0)
						{
							var variations = catalogDto.CatalogEntry[0].GetVariationRows();
							if (variations != null && variations.Length > 0)
							{
								// Only the first variation's weight counts. Example: weight 1.5 at
								// quantity 4 adds 6.
								totalWeight += (decimal)variations[0].Weight * lineItem.Quantity;
							}
						}
					}
				}

				// The region code fills two slots of this lookup, and one slot is passed as null.
				var shippingCases = ShippingManager.GetShippingMethodCases(
					shippingMethodId,
					shippingAddress.CountryCode,
					shippingAddress.RegionCode,
					shippingAddress.PostalCode,
					shippingAddress.RegionCode,
					null,
					shippingAddress.City,
					totalWeight
				);

				double? highestTotalCharge = null;
				// No case is taken yet, so the first case with a total is taken whatever its total,
				// a case from 0 up included.
				double? highestConvertedTotalValue = null;

				foreach (System.Data.DataRow dr in shippingCases.Rows)
				{
					var totalObject = dr["Total"];
					if (totalObject == null || totalObject == DBNull.Value)
					{
						continue;
					}

					// The Total column holds the database's money or decimal value.
					var convertedTotalValue = Convert.ToDouble(totalObject);

					// find the case with the highest total this order falls into
					if (!highestConvertedTotalValue.HasValue || highestConvertedTotalValue < convertedTotalValue)
					{
						// new highest case
						highestConvertedTotalValue = convertedTotalValue;
						// A case with a higher total replaces the charge only when its own charge
						// is not null. Otherwise the earlier charge stays.
						var chargeObject = dr["Charge"];
						if (chargeObject != null && chargeObject != DBNull.Value)
						{
							highestTotalCharge = Convert.ToDouble(chargeObject);
                        }
					}
					else if (highestConvertedTotalValue == convertedTotalValue)
					{
						// same total as a case already processed
						// take the minimum charge in case of a tie
						var chargeObject = dr["Charge"];
						if (chargeObject != null && chargeObject != DBNull.Value)
						{
							var rowCharge = Convert.ToDouble(chargeObject);
							if (!highestTotalCharge.HasValue || rowCharge < highestTotalCharge.GetValueOrDefault())
							{
								highestTotalCharge = rowCharge;
                            }
						}
					}
				}

				if (!highestTotalCharge.HasValue)
				{
					// No matching case with a charge means no extra cost on top of the base price.
					highestTotalCharge = 0d;
				}

				shippingCost = highestTotalCharge.Value;
			}

			// The charge is added to the base price in the method's own currency. Example: base 10
			// plus charge 2.5 gives 12.5.
			return new ShippingRate(shippingMethodId, shippingMethodRow.DisplayName, new Money(shippingMethodRow.BasePrice + (decimal)shippingCost, new Currency(shippingMethodRow.Currency)));
		}

		#endregion

		public ShippingRate GetRate(IMarket market, Guid methodId, Orders.Shipment shipment, ref string message)
		{
			return GetRate(market, methodId, (IShipment)shipment, ref message);
		}
	}
}
