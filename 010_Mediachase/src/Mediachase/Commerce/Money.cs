using System;
using System.Globalization;

namespace Mediachase.Commerce
{
    /// <summary>
    /// Value type representing an amount in a <see cref="Currency"/>. Arithmetic and ordering need
    /// both values in the same currency.
    /// </summary>
    [Serializable]
    public struct Money : IEquatable<Money>, IComparable<Money>, IFormattable
    {
        private const string _currencyMismatch = "Money values must be in the same currency.";
        private static Func<Currency> _defaultCurrencyFunction = GetRegionCurrency;
        private readonly decimal _amount;
        private readonly Currency _currency;

        /// <summary>
        /// Initializes a new instance of the <see cref="Money"/> struct.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="currency">The currency.</param>
        public Money(decimal amount, Currency currency)
        {
            _amount = amount;
            _currency = currency;
        }

        /// <summary>
        /// Gets the amount.
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
        }

        /// <summary>
        /// Gets the currency.
        /// </summary>
        public Currency Currency
        {
            get { return _currency; }
        }

        /// <summary>
        /// Gets or sets the function giving the currency used when none is known; by default the
        /// currency of the current culture's region.
        /// </summary>
        public static Func<Currency> DefaultCurrencyFunction
        {
            get { return _defaultCurrencyFunction; }
            set { _defaultCurrencyFunction = value ?? GetRegionCurrency; }
        }

        /// <summary>
        /// Creates money in <paramref name="currency"/>, or in the default currency when it is empty.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="currency">The currency, possibly empty.</param>
        public static Money CreateMoneyWithDefaultCurrencyFallback(decimal amount, Currency currency)
        {
            return new Money(amount, currency.IsEmpty ? DefaultCurrencyFunction() : currency);
        }

        private static Currency GetRegionCurrency()
        {
            var culture = CultureInfo.CurrentCulture;
            if (culture.IsNeutralCulture || String.IsNullOrEmpty(culture.Name))
            {
                return Currency.Empty;
            }
            return new Currency(new RegionInfo(culture.Name).ISOCurrencySymbol);
        }

        /// <summary>
        /// Returns the amount rounded to the decimals of its currency.
        /// </summary>
        public Money Round()
        {
            return new Money(_currency.Round(_amount), _currency);
        }

        /// <summary>
        /// Compares this instance to another amount in the same currency.
        /// </summary>
        /// <exception cref="ArgumentException">The currencies differ.</exception>
        public int CompareTo(Money other)
        {
            CheckCurrency(this, other);
            return _amount.CompareTo(other._amount);
        }

        /// <summary>
        /// Returns a value indicating whether both amount and currency are equal.
        /// </summary>
        public bool Equals(Money other)
        {
            return _amount == other._amount && _currency.Equals(other._currency);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Money && Equals((Money)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return _amount.GetHashCode() ^ (_currency.GetHashCode() * 397);
        }

        /// <summary>
        /// Returns the amount in the currency format of its currency, e.g. $12.50.
        /// </summary>
        public override string ToString()
        {
            return ToString(null, null);
        }

        /// <summary>
        /// Formats the amount; the currency format ("C") is used when <paramref name="format"/> is null,
        /// with the currency's symbol and decimals.
        /// </summary>
        /// <param name="format">A numeric format string.</param>
        /// <param name="formatProvider">The culture to format with, or null for one that uses the currency.</param>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _amount.ToString(format ?? "C", _currency.GetNumberFormat(formatProvider));
        }

        private static void CheckCurrency(Money left, Money right)
        {
            if (!left._currency.Equals(right._currency))
            {
                throw new ArgumentException(_currencyMismatch);
            }
        }

        /// <summary>
        /// Gives the amount.
        /// </summary>
        public static explicit operator decimal(Money money)
        {
            return money._amount;
        }

        /// <summary>
        /// Adds two amounts in the same currency.
        /// </summary>
        /// <exception cref="ArgumentException">The currencies differ.</exception>
        public static Money operator +(Money left, Money right)
        {
            CheckCurrency(left, right);
            return new Money(left._amount + right._amount, left._currency);
        }

        /// <summary>
        /// Subtracts two amounts in the same currency.
        /// </summary>
        /// <exception cref="ArgumentException">The currencies differ.</exception>
        public static Money operator -(Money left, Money right)
        {
            CheckCurrency(left, right);
            return new Money(left._amount - right._amount, left._currency);
        }

        /// <summary>
        /// Compares amount and currency.
        /// </summary>
        public static bool operator ==(Money left, Money right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compares amount and currency.
        /// </summary>
        public static bool operator !=(Money left, Money right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares two amounts in the same currency.
        /// </summary>
        /// <exception cref="ArgumentException">The currencies differ.</exception>
        public static bool operator <(Money left, Money right)
        {
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Compares two amounts in the same currency.
        /// </summary>
        /// <exception cref="ArgumentException">The currencies differ.</exception>
        public static bool operator >(Money left, Money right)
        {
            return left.CompareTo(right) > 0;
        }

        /// <summary>
        /// The amount with its sign changed, in the same currency.
        /// </summary>
        public Money Negate()
        {
            return new Money(-Amount, Currency);
        }
    }
}
