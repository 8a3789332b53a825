using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Mediachase.Commerce
{
    /// <summary>
    /// Value type representing a currency by its ISO 4217 code.
    /// </summary>
    [Serializable]
    public struct Currency : IEquatable<Currency>
    {
        private const int DefaultDecimalDigits = 2;
        private static readonly object _lock = new object();
        private static Dictionary<string, CultureInfo> _cultures;
        private readonly string _currencyCode;

        /// <summary>
        /// The empty currency.
        /// </summary>
        public static readonly Currency Empty = new Currency(String.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="Currency"/> struct.
        /// </summary>
        /// <param name="currencyCode">The currency code, e.g. USD.</param>
        public Currency(string currencyCode)
        {
            _currencyCode = currencyCode;
        }

        /// <summary>
        /// Gets the currency code; never null.
        /// </summary>
        public string CurrencyCode
        {
            get { return _currencyCode ?? String.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has no currency code.
        /// </summary>
        public bool IsEmpty
        {
            get { return CurrencyCode.Length == 0; }
        }

        /// <summary>
        /// Rounds an amount to the number of decimals the currency uses (two when the code is unknown),
        /// with midpoints rounded away from zero.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <returns>The rounded amount.</returns>
        public decimal Round(decimal amount)
        {
            var culture = GetCulture();
            var digits = culture != null ? culture.NumberFormat.CurrencyDecimalDigits : DefaultDecimalDigits;
            return Math.Round(amount, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Gets the number format for amounts in this currency: the format of <paramref name="provider"/>
        /// (or of a culture that uses the currency, when null) with the currency's symbol and decimals.
        /// </summary>
        internal NumberFormatInfo GetNumberFormat(IFormatProvider provider)
        {
            var culture = GetCulture();
            var format = (NumberFormatInfo)NumberFormatInfo.GetInstance(provider ?? culture ?? CultureInfo.CurrentCulture).Clone();
            if (culture != null)
            {
                format.CurrencySymbol = culture.NumberFormat.CurrencySymbol;
                format.CurrencyDecimalDigits = culture.NumberFormat.CurrencyDecimalDigits;
            }
            else
            {
                format.CurrencySymbol = CurrencyCode;
                format.CurrencyDecimalDigits = DefaultDecimalDigits;
            }
            return format;
        }

        private CultureInfo GetCulture()
        {
            if (IsEmpty)
            {
                return null;
            }

            // The current culture is taken when its region uses this currency, else the first
            // specific culture (by name) that does, preferring one whose region starts the code.
            var current = CultureInfo.CurrentCulture;
            if (!current.IsNeutralCulture && !String.IsNullOrEmpty(current.Name) && String.Equals(GetRegionCurrency(current), CurrencyCode, StringComparison.OrdinalIgnoreCase))
            {
                return current;
            }

            CultureInfo culture;
            return GetCultures().TryGetValue(CurrencyCode, out culture) ? culture : null;
        }

        private static Dictionary<string, CultureInfo> GetCultures()
        {
            lock (_lock)
            {
                if (_cultures == null)
                {
                    var cultures = new Dictionary<string, CultureInfo>(StringComparer.OrdinalIgnoreCase);
                    var ordered = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                        .Select(c => new { Culture = c, Code = GetRegionCurrency(c) })
                        .Where(c => !String.IsNullOrEmpty(c.Code))
                        .OrderBy(c => c.Culture.Name.EndsWith("-" + c.Code.Substring(0, Math.Min(2, c.Code.Length)), StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                        .ThenBy(c => c.Culture.Name, StringComparer.Ordinal);
                    foreach (var c in ordered)
                    {
                        if (!cultures.ContainsKey(c.Code))
                        {
                            cultures.Add(c.Code, c.Culture);
                        }
                    }
                    _cultures = cultures;
                }
                return _cultures;
            }
        }

        private static string GetRegionCurrency(CultureInfo culture)
        {
            try
            {
                return new RegionInfo(culture.Name).ISOCurrencySymbol;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a value indicating whether this instance has the same code as <paramref name="other"/>, ignoring case.
        /// </summary>
        public bool Equals(Currency other)
        {
            return String.Equals(CurrencyCode, other.CurrencyCode, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Currency && Equals((Currency)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return CurrencyCode.ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// Returns the currency code.
        /// </summary>
        public override string ToString()
        {
            return CurrencyCode;
        }

        /// <summary>
        /// Makes a currency from its code; null gives <see cref="Empty"/>.
        /// </summary>
        public static implicit operator Currency(string currencyCode)
        {
            return new Currency(currencyCode);
        }

        /// <summary>
        /// Gives the currency code.
        /// </summary>
        public static implicit operator string(Currency currency)
        {
            return currency.CurrencyCode;
        }

        /// <summary>
        /// Compares two currencies by code.
        /// </summary>
        public static bool operator ==(Currency left, Currency right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compares two currencies by code.
        /// </summary>
        public static bool operator !=(Currency left, Currency right)
        {
            return !left.Equals(right);
        }
    }
}
