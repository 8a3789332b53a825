using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Catalog
{
	/// <summary>
	/// Class that represents a "lookup" key for a catalog entry. An instance of this class could be used
	/// as a lookup in cache like elements.
	/// </summary>
	[Serializable]
	[DataContract]
	public class CatalogKey : IEquatable<CatalogKey>, IComparable, IComparable<CatalogKey>, ISerializable
	{
		private static readonly string _Arg_MustBeCatalogKey = "Object must be of type CatalogKey.";
		/// <summary>
		/// Only set when the key is built from an entry row; keys built from a code or by
		/// deserialization leave it null.
		/// </summary>
		private readonly int? _catalogEntryId;

		/// <summary>
		/// Gets the catalog entry code.
		/// </summary>
		/// <value>The catalog entry code.</value>
		[DataMember]
		public string CatalogEntryCode { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogKey" /> class.
		/// </summary>
		/// <param name="info">The serialized information.</param>
		/// <param name="context">The serialization context.</param>
		protected CatalogKey(SerializationInfo info, StreamingContext context)
		{
			// Only the code is read back, so a deserialized key never carries an entry id.
			this.CatalogEntryCode = (string)info.GetValue("CatalogEntryCode", typeof(string));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogKey" /> class.
		/// </summary>
		/// <param name="catalogEntryCode">The catalog entry code.</param>
		public CatalogKey(string catalogEntryCode)
		{
			this.CatalogEntryCode = catalogEntryCode;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogKey" /> class.
		/// </summary>
		/// <param name="catalogEntryRow">The catalog entry row.</param>
		public CatalogKey(Dto.CatalogEntryDto.CatalogEntryRow catalogEntryRow)
		{
			this.CatalogEntryCode = catalogEntryRow.Code;
			this._catalogEntryId = catalogEntryRow.CatalogEntryId;
		}

		/// <summary>
		/// Null unless this key was created from a catalog entry row.
		/// </summary>
		internal int? GetCatalogEntryId()
		{
			return _catalogEntryId;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// Codes match ignoring case, so "ABC" and "abc" are the same key; the entry id plays
			// no part in equality.
			return obj is CatalogKey key &&
				string.Equals(CatalogEntryCode, key.CatalogEntryCode, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
		public override int GetHashCode()
		{
			// Upper-casing before hashing keeps the hash consistent with the case-insensitive
			// Equals, so "abc" and "ABC" land in the same bucket. A null code throws here.
			return CatalogEntryCode.ToUpperInvariant().GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified <see cref="CatalogKey" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="CatalogKey" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="CatalogKey" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals(CatalogKey other)
		{
			// Unlike Equals(object), a null argument throws through CompareTo instead of returning
			// false.
			return CompareTo(other) == 0;
		}

		/// <summary>
		/// Compares the current instance with another object of the same type and returns an integer that indicates
		/// whether the current instance precedes, follows, or occurs in the same position in the sort order as the
		/// other object.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>A value that indicates the relative order of the objects being compared.</returns>
		public int CompareTo(CatalogKey other)
		{
			// A null key is rejected rather than sorted first or last.
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
			// Ordinal, case-insensitive order, matching Equals, so sorting never depends on
			// culture.
			return string.Compare(this.CatalogEntryCode, other.CatalogEntryCode, StringComparison.OrdinalIgnoreCase);
		}

		#region IComparable Members

		/// <summary>
		/// Compares the current instance with another object of the same type and returns an integer that indicates
		/// whether the current instance precedes, follows, or occurs in the same position in the sort order as the
		/// other object.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>A value that indicates the relative order of the objects being compared.</returns>
		int IComparable.CompareTo(object obj)
		{
			// Any null or non-key argument becomes an ArgumentException, not an
			// InvalidCastException.
			CatalogKey catalogKey = obj as CatalogKey;
			if (catalogKey == null)
			{
				throw new ArgumentException(_Arg_MustBeCatalogKey);
			}
			return CompareTo(catalogKey);
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
		/// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="info" /> parameter is null.</exception>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			// The name "CatalogEntryCode" must match the one read in the serialization
			// constructor, or deserialization loses the code.
			info.AddValue("CatalogEntryCode", this.CatalogEntryCode, typeof(string));
		}
		#endregion
	}
}
