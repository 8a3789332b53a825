/*
 * Exposes a PriceValues collection as an array of SalePrice wrappers, rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Commerce.Catalog.Objects
{
	[Obsolete( "Use Mediachase.Commerce.Catalog.Objects.PriceValues." )]
	public class SalePrices
	{
		private PriceValues _priceValues;

		public SalePrice[] SalePrice
		{
			get
			{
				// Passes a null inner array through as null instead of an empty array.
				if ( _priceValues.PriceValue == null )
					return null;

				var list = new List<SalePrice>();
				for ( Int32 num = 0 ; num < _priceValues.PriceValue.Length ; num++ )
				{
					list.Add( new SalePrice( _priceValues.PriceValue[num] ) );
				}
				return list.ToArray();
			}
		}

		public SalePrices( PriceValues priceValues )
		{
			_priceValues = priceValues;
		}
	}
}
