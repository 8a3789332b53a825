using System;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.Commerce
{
    /// <summary>
    /// Value type representing Commerce Manager markets.
    /// </summary>
    [Serializable]
    public struct MarketId : IEquatable<MarketId>, IComparable<MarketId>, IComparable
    {
        private const string _argMustBeMarketId = "Object must be of type MarketId.";
        private readonly string _marketId;

        /// <summary>
        /// The default market.
        /// </summary>
        public static readonly MarketId Default = new MarketId("DEFAULT");

        /// <summary>
        /// An empty identifier.
        /// </summary>
        public static readonly MarketId Empty = new MarketId(String.Empty);

        /// <summary>
        /// Gets <c>MarketId</c> value as string.
        /// </summary>
        public string Value
        {
            // A default-constructed struct has a null backing field, so Value maps it to an empty
            // string. Because of this, default(MarketId) equals MarketId.Empty and never yields
            // null.
            get { return _marketId ?? string.Empty; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketId"/> struct.
        /// </summary>
        public MarketId(string marketId)
        {
            // No normalization is done here: casing is kept as given, and null is stored and only
            // hidden later by Value.
            _marketId = marketId;
        }

        ///<summary>
        ///Compare this instance to a specified object and returns an indication of their relative values.
        ///</summary>
        ///<param name="other">A <see cref="MarketId"/> object to compare.</param>
        ///<returns>
        ///Return Condition 
        ///--------------------------------
        ///Less than zero                  This instance is less than <see cref="MarketId"/>. 
        ///Zero                            This instance is the same as <see cref="MarketId"/>. 
        ///Greater than zero               This instance is greater than <see cref="MarketId"/>. 
        ///</returns>
        public int CompareTo(MarketId other)
        {
            // Ordering and equality ignore case, so "us" and "US" compare as equal and sort to the
            // same position.
            return String.Compare(Value, other.Value, StringComparison.OrdinalIgnoreCase);
        }

        int IComparable.CompareTo(object obj)
        {
            // A boxed MarketId passes this check, but a null or a plain string does not and
            // throws, even though a string converts implicitly.
            if (!(obj is MarketId))
                throw new ArgumentException(_argMustBeMarketId);
            return CompareTo((MarketId)obj);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified
        /// <see cref="MarketId"/> value.
        /// </summary>
        /// <param name="other">A <see cref="MarketId"/> value to compare to
        /// this instance.
        /// </param>
        /// <returns><c>true</c> if other has the same value as this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(MarketId other)
        {
            // Equality rests on the case-insensitive comparison, so it stays consistent with
            // CompareTo returning zero.
            return (CompareTo(other) == 0);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance or a null reference</param>
        /// <returns><c>true</c> if <paramref name="obj"/> has the same value as this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return (obj is MarketId && Equals((MarketId)obj));
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Upper-casing before hashing keeps the hash code in step with case-insensitive
            // equality, so "us" and "US" land in the same bucket of a dictionary or hash set.
            return Value.ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        /// <returns>The string representation of this instance.</returns>
        [return: NotNull]
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Returns a new instance of the <see cref="MarketId" /> type.
        /// </summary>
        /// <param name="value">The value of the new instance.</param>
        /// <returns>A <see cref="MarketId" /> value.</returns>
        public static implicit operator MarketId(string value)
        {
            // This lets a string be used wherever a MarketId is expected. A null string gives a
            // value equal to Empty.
            return new MarketId(value);
        }

        /// <summary>
        /// Compares two instances of the <see cref="MarketId"/> type.
        /// </summary>
        /// <param name="left">An object on the left of the operator.</param>
        /// <param name="right">An object on the right of the operator.</param>
        /// <returns><c>true</c> if the values are equal; otherwise, <c>false</c>.</returns>
        public static bool operator ==(MarketId left, MarketId right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compares two instances of the <see cref="MarketId"/> type.
        /// </summary>
        /// <param name="left">An object on the left of the operator.</param>
        /// <param name="right">An object on the right of the operator.</param>
        /// <returns><c>true</c> if the values are not equal; otherwise, <c>false</c>.</returns>
        public static bool operator !=(MarketId left, MarketId right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Returns the value of the market id as a string.
        /// </summary>
        /// <param name="value">The market id.</param>
        public static explicit operator string(MarketId value)
        {
            return value.Value;
        }
    }
}
