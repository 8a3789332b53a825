using System;
using System.Xml.Serialization;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Summary description for PKID
	/// </summary>
	[XmlRootAttribute("Response", Namespace = "http://Mediachase/Ibn/Data")]
	[Serializable()]
	public struct PrimaryKeyId : IConvertible, IComparable, IComparable<PrimaryKeyId>, IEquatable<PrimaryKeyId>
	{
		#region Static

		/// <summary>
		/// Exactly one of these is set by the constructors; the default struct has both null and
		/// reports InnerType Unknown.
		/// </summary>
		private int? _id;
		private Guid? _uid;

		/// <summary>
		/// Empty is a Guid key, so it differs from the default value and from integer 0.
		/// </summary>
		public static readonly PrimaryKeyId Empty = new PrimaryKeyId(Guid.Empty);

		/// <summary>
		/// Initializes a new instance of the <see cref="PrimaryKeyId"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		public PrimaryKeyId(int id)
		{
			_id = id;
			_uid = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrimaryKeyId"/> class.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public PrimaryKeyId(Guid uid)
		{
			_uid = uid;
			_id = null;
		}
		#endregion

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj != null)
			{
				if (obj is PrimaryKeyId)
				{
					PrimaryKeyId pkid = (PrimaryKeyId)obj;

					// Integer 5 and Guid keys never match, since both fields must agree including
					// which one is null.
					if (pkid._id == _id && pkid._uid == _uid)
					{
						return true;
					}

					return false;
				}
				else
					return base.Equals(obj);
			}
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// An integer key and a Guid key can share a hash code; equality still separates them.
			if (_id != null)
				return _id.Value.GetHashCode();

			if (_uid != null)
				return _uid.Value.GetHashCode();

			return base.GetHashCode();
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(PrimaryKeyId left, PrimaryKeyId right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=(PrimaryKeyId left, PrimaryKeyId right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Implements the operator int.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The result of the operator.</returns>
		public static implicit operator int(PrimaryKeyId value)
		{
			// Throws InvalidOperationException when the key holds a Guid or nothing.
			return (int)value._id;
		}

		/// <summary>
		/// Implements the operator Guid.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The result of the operator.</returns>
		public static implicit operator Guid(PrimaryKeyId value)
		{
			// Throws InvalidOperationException when the key holds an integer or nothing.
			return (Guid)value._uid;
		}

		/// <summary>
		/// Implements the operator PrimaryKeyId.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The result of the operator.</returns>
		public static implicit operator PrimaryKeyId(int value)
		{
			return new PrimaryKeyId(value);
		}

		/// <summary>
		/// Implements the operator PrimaryKeyId.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The result of the operator.</returns>
		public static explicit operator PrimaryKeyId(Guid value)
		{
			return new PrimaryKeyId(value);
		}

		/// <summary>
		/// Attempts to convert a string to a PrimaryKeyId. A return value indicates whether the conversion succeeded.
		/// </summary>
		/// <param name="s">The string to be converted.</param>
		/// <param name="result">When this method returns, if the conversion was successful, contains a PrimaryKeyId value equivalent to the value contained in s. If the conversion failed, the content of the result parameter is undefined. This parameter is passed uninitialized.</param>
		/// <returns>true if s was converted successfully; otherwise, false.</returns>
		public static bool TryParse(string s, out PrimaryKeyId result)
		{
			if (s == null)
			{
				throw new ArgumentNullException("s");
			}
			// An empty string parses as Empty, the Guid key, not as a failure.
			if (s == string.Empty)
			{
				result = PrimaryKeyId.Empty;
				return true;
			}

			int i;
			// Integers are tried first, so "42" becomes an integer key even where a Guid column is
			// meant.
			if (int.TryParse(s, out i))
			{
				result = new PrimaryKeyId(i);
				return true;
			}

			try
			{
				// Any string the Guid constructor rejects falls through to a false result instead
				// of an exception.
				Guid g = new Guid(s);
				// An all-zero Guid is mapped to the shared Empty value.
				if (g == Guid.Empty)
					result = PrimaryKeyId.Empty;
				else
					result = new PrimaryKeyId(g);
				return true;
			}
			catch
			{ }

			// On failure the result is the default key with InnerType Unknown.
			result = new PrimaryKeyId();
			return false;
		}

		/// <summary>
		/// Compares the string representation of PrimaryKeyId to its equivalent PrimaryKeyId.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <returns>The result of conversion.</returns>
		public static PrimaryKeyId Parse(string s)
		{
			if (s == null)
				throw new ArgumentNullException("s");

			PrimaryKeyId result;
			if (TryParse(s, out result))
				return result;

			// Reached only for a non-empty string that is neither an Int32 nor a Guid.
			throw new ArgumentException(String.Format("The string '{0}' should be Integer or Guid.", s), "s");
		}

		/// <summary>
		/// Gets the type of the value.
		/// </summary>
		/// <value>The type of the value.</value>
		public PrimaryKeyIdValueType InnerType
		{
			get
			{
				if (_id != null)
					return PrimaryKeyIdValueType.Integer;
				else if (_uid != null)
					return PrimaryKeyIdValueType.Guid;
				else
					return PrimaryKeyIdValueType.Unknown;
			}
		}

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			// Integer keys are formatted with the invariant culture so the text round-trips
			// through TryParse.
			if (_id != null)
				return _id.Value.ToString(CultureInfo.InvariantCulture);
			else if (_uid != null)
				return _uid.Value.ToString();
			else
				return String.Empty;
		}

		#region IConvertible Members

		TypeCode IConvertible.GetTypeCode()
		{
			TypeCode result = TypeCode.Empty;
			// Guid keys report Object, since TypeCode has no Guid member; an unset key reports
			// Empty.
			if (InnerType == PrimaryKeyIdValueType.Integer)
				result = TypeCode.Int32;
			else if (InnerType == PrimaryKeyIdValueType.Guid)
				result = TypeCode.Object;
			return result;
		}

		bool IConvertible.ToBoolean(IFormatProvider provider)
		{
			// Every key except Empty converts to true, including integer 0 and the unset default.
			if (this != PrimaryKeyId.Empty)
				return true;
			return false;
		}

		byte IConvertible.ToByte(IFormatProvider provider)
		{
			// Narrowing casts run unchecked unless the project enables overflow checking: 300
			// becomes 44 as a byte.
			if (_id != null)
				return (byte)_id.Value;
			throw new InvalidCastException();
		}

		char IConvertible.ToChar(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		DateTime IConvertible.ToDateTime(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		decimal IConvertible.ToDecimal(IFormatProvider provider)
		{
			if (_id != null)
				return _id.Value;
			throw new InvalidCastException();
		}

		double IConvertible.ToDouble(IFormatProvider provider)
		{
			if (_id != null)
				return _id.Value;
			throw new InvalidCastException();
		}

		short IConvertible.ToInt16(IFormatProvider provider)
		{
			if (_id != null)
				return (short)_id.Value;
			throw new InvalidCastException();
		}

		ushort IConvertible.ToUInt16(IFormatProvider provider)
		{
			if (_id != null)
				return (ushort)_id.Value;
			throw new InvalidCastException();
		}

		uint IConvertible.ToUInt32(IFormatProvider provider)
		{
			if (_id != null)
				return (uint)_id.Value;
			throw new InvalidCastException();
		}

		ulong IConvertible.ToUInt64(IFormatProvider provider)
		{
			if (_id != null)
				return (ulong)_id.Value;
			throw new InvalidCastException();
		}

		sbyte IConvertible.ToSByte(IFormatProvider provider)
		{
			if (_id != null)
				return (sbyte)_id.Value;
			throw new InvalidCastException();
		}


		float IConvertible.ToSingle(IFormatProvider provider)
		{
			if (_id != null)
				return _id.Value;
			throw new InvalidCastException();
		}

		int IConvertible.ToInt32(IFormatProvider provider)
		{
			if (_id != null)
				return _id.Value;
			throw new InvalidCastException();
		}

		long IConvertible.ToInt64(IFormatProvider provider)
		{
			if (_id != null)
				return _id.Value;
			throw new InvalidCastException();
		}

		string IConvertible.ToString(IFormatProvider provider)
		{
			if (_id != null)
				return _id.Value.ToString(provider);
			else if (_uid != null)
				return _uid.Value.ToString(null, provider);
			throw new InvalidCastException();
		}

		object IConvertible.ToType(Type conversionType, IFormatProvider provider)
		{
			// Only the exact stored type is supported; requesting long for an integer key throws.
			if (conversionType == typeof(Guid) && _uid != null)
				return _uid.Value;
			else if (conversionType == typeof(int) && _id != null)
				return _id.Value;
			throw new InvalidCastException();
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Compares to.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			// Anything that is not a PrimaryKeyId, including null, sorts before this key.
			PrimaryKeyId? pkid = obj as PrimaryKeyId?;
			if (pkid == null)
				return 1;

			if (InnerType == pkid.Value.InnerType)
			{
				if (InnerType == PrimaryKeyIdValueType.Integer)
				{
					return ((IComparable)_id).CompareTo(pkid.Value._id);
				}
				else if (InnerType == PrimaryKeyIdValueType.Guid)
				{
					return ((IComparable)_uid).CompareTo(pkid.Value._uid);
				}

				// Two unset keys compare equal.
				return 0;
			}
			else
			{
				// Mixed kinds order by InnerType: a Guid key sorts after any other kind and
				// anything else before it, so integer keys precede Guid keys.
				if (InnerType == PrimaryKeyIdValueType.Guid)
					return 1;
				return -1;
			}
		}

		/// <summary>
		/// Compares to.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns></returns>
		public int CompareTo(PrimaryKeyId other)
		{
			if (InnerType == other.InnerType)
			{
				if (InnerType == PrimaryKeyIdValueType.Integer)
				{
					return ((IComparable)_id).CompareTo(other._id);
				}
				else if (InnerType == PrimaryKeyIdValueType.Guid)
				{
					return ((IComparable)_uid).CompareTo(other._uid);
				}

				return 0;
			}
			else
			{
				if (InnerType == PrimaryKeyIdValueType.Guid)
					return 1;
				return -1;
			}
		}

		public bool Equals(PrimaryKeyId other)
		{
			// Agrees with Equals(object): same kind and same value, and two unset keys are equal.
			return this.CompareTo(other) == 0;
		}
		#endregion
	}
}
