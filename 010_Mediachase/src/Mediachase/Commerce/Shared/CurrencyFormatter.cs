using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Shared
{
	/// <summary>
	/// Summary description for CurrencyFormatter
	/// </summary>
	public static class CurrencyFormatter
	{
		/// <summary>
		/// The field is volatile so that other threads see the fully assigned array after the
		/// double-checked lock.
		/// </summary>
		private static volatile CultureInfo[] _Cultures = null;
		private static readonly object _lockObject = new object();

		/// <summary>
		/// Gets the cultures.
		/// </summary>
		/// <value>The cultures.</value>
		public static CultureInfo[] Cultures
		{
			get
			{
				if (_Cultures == null)
				{
					lock (_lockObject)
					{
						// The check is repeated inside the lock so that only the first thread to
						// get the lock loads the cultures.
						if (_Cultures == null)
						{
							_Cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
						}
					}
				}
				return _Cultures;
			}
		}

		/// <summary>
		/// Gets the currency of the region of the current culture.
		/// </summary>
		/// <returns>
		/// The <see cref="Currency"/>.
		/// </returns>
		public static Currency CurrentCurrency()
		{
			// This throws when the current culture is neutral or invariant and no RegionInfo can
			// be made from its LCID.
			return new Currency(new RegionInfo(CultureInfo.CurrentCulture.LCID).ISOCurrencySymbol);
		}

		/// <summary>
		/// Converts a <see cref="Money"/> amount into a another currency.
		/// </summary>
		/// <param name="moneyFrom">
		/// The money to convert from.
		/// </param>
		/// <param name="currencyTo">
		/// The currency to convert to.
		/// </param>
		/// <returns>
		/// <see cref="Money"/> amount in the new currency, or the original amount if no rate is available.
		/// </returns>
		public static Money ConvertCurrency(Money moneyFrom, Currency currencyTo)
		{
			return ConvertCurrency(moneyFrom, currencyTo, true);
		}

		/// <summary>
		/// Converts a <see cref="Money"/> amount into a another currency.  But it will not round the resulting amount (full precision).
		/// </summary>
		/// <param name="moneyFrom">The money from.</param>
		/// <param name="currencyTo">The currency to.</param>
		/// <returns><see cref="Money"/> amount in the new currency. No rounding.</returns>
		public static Money ConvertCurrencyWithFullPrecision(Money moneyFrom, Currency currencyTo)
		{
			return ConvertCurrency(moneyFrom, currencyTo, false);
		}

		private static Money ConvertCurrency(Money moneyFrom, Currency currencyTo, bool useRounding)
		{
			// Money with no currency, or money already in the target currency, is returned
			// unchanged, with no rate lookup and no rounding.
			if (moneyFrom.Currency.IsEmpty || (moneyFrom.Currency.Equals(currencyTo)))
			{
				return moneyFrom;
			}

			// The newest rate wins because GetRates orders by date descending. FirstOrDefault
			// gives 0 when there is no rate.
			var rate = GetRates(moneyFrom.Currency, currencyTo).FirstOrDefault();

			// A missing, zero or negative rate gives back the original amount in its original
			// currency, not a failure. Callers can check CanBeConverted first.
			if (rate <= 0)
			{
				return moneyFrom;
			}

			// The rate is multiplied, not divided. For example, 10.00 at a rate of 1.25 gives
			// 12.50. Casting the double rate to decimal can throw OverflowException if the rate is
			// out of decimal's range.
			var amount = moneyFrom.Amount * (decimal)rate;

			if (useRounding)
				amount = currencyTo.Round(amount);

			return new Money(amount, currencyTo);
		}

		/// <summary>
		/// Determines whether this instance [can be converted] the specified money to.
		/// </summary>
		/// <param name="moneyFrom">The money from.</param>
		/// <param name="currencyTo">The currency to.</param>
		/// <returns>
		/// 	<c>true</c> if this instance [can be converted] the specified money to; otherwise, <c>false</c>.
		/// </returns>
		public static bool CanBeConverted(Money moneyFrom, Currency currencyTo)
		{
			return CanBeConverted(moneyFrom.Currency, currencyTo);
		}

		/// <summary>
		/// Determines whether this instance [can be converted] the specified currency from.
		/// </summary>
		/// <param name="currencyFrom">The currency from.</param>
		/// <param name="currencyTo">The currency to.</param>
		/// <returns>
		/// 	<c>true</c> if this instance [can be converted] the specified currency from; otherwise, <c>false</c>.
		/// </returns>
		public static bool CanBeConverted(Currency currencyFrom, Currency currencyTo)
		{
			if (currencyFrom.Equals(currencyTo))
			{
				return true;
			}

			// This only checks that a rate exists. A stored rate of 0 still counts, even though
			// ConvertCurrency would then return the original money.
			return GetRates(currencyFrom, currencyTo).Any();
		}

		private static IEnumerable<double> GetRates(Currency from, Currency to)
		{
			var currencyDtoFrom = CurrencyManager.GetCurrencyByCurrency(from);
			var currencyDtoTo = CurrencyManager.GetCurrencyByCurrency(to);
			// If the target currency is not found, toId stays 0 and the lookup looks for rates to
			// currency id 0.
			var toId = 0;

			if (currencyDtoTo.Currency.Any())
			{
				toId = currencyDtoTo.Currency[0].CurrencyId;
			}

			// Only rates stored on the source currency are used. A rate held only in the reverse
			// direction is not inverted.
			return currencyDtoFrom.CurrencyRate.Where(r => r.Field<int>("ToCurrencyId") == toId)
				   .OrderByDescending(r => r.Field<DateTime>("CurrencyRateDate"))
				   .Select(r => r.AverageRate);
		}
	}
}
