/*
 * Wraps an IPriceValue as a read-only sale price, passing each value through on every read. Sale
 * type, code, validity dates, minimum quantity and unit price all come from the wrapped value.
 */
using System;
using System.Linq;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Commerce.Catalog.Objects
{
	[Obsolete( "Use Mediachase.Commerce.Pricing.PriceValue." )]
	public class SalePrice
	{
		private IPriceValue _priceValue;

		public String SaleType
		{
			get
			{
				// Looks first for a configured sale price type whose Value equals the numeric
				// price type id. The first match wins, and its Key is returned.
				var discountMap = CatalogConfiguration.Instance.SalePriceTypes.Cast<SalePriceTypeDefinition>().FirstOrDefault( sptd => sptd.Value == (Int32)_priceValue.CustomerPricing.PriceTypeId );
				if ( discountMap != null )
					return discountMap.Key;

				// With no configured match, falls back to the enum member name. Enum.GetName
				// returns null when the id has no named member.
				return Enum.GetName( typeof(CustomerPricing.PriceType) , _priceValue.CustomerPricing.PriceTypeId );
			}
		}

		public String SaleCode
		{
			get { return _priceValue.CustomerPricing.PriceCode; }
		}

		public DateTime StartDate
		{
			get { return _priceValue.ValidFrom; }
		}

		public DateTime EndDate
		{
			// An open-ended price, where ValidUntil is null, reports DateTime.MaxValue.
			get { return _priceValue.ValidUntil ?? DateTime.MaxValue; }
		}

		public Decimal MinQuantity
		{
			get { return _priceValue.MinQuantity; }
		}

		public Price UnitPrice
		{
			get { return new Price( _priceValue.UnitPrice ); }
		}

		public SalePrice( IPriceValue priceValue )
		{
			_priceValue = priceValue;
		}
	}
}
