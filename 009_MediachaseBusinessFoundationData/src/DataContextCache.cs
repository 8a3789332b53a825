using System;
using System.Runtime.Caching;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// The object cache of a <see cref="DataContext"/>: entries by key with an absolute expiration.
	/// </summary>
	public class DataContextCache
	{
		private MemoryCache _cache = new MemoryCache("Mediachase.BusinessFoundation.Data.DataContext");

		/// <summary>
		/// Gets the entry with the key, or null.
		/// </summary>
		public object this[string key]
		{
			get { return _cache.Get(key); }
		}

		/// <summary>
		/// Adds the entry unless the key is present; returns the entry that was present, or null.
		/// </summary>
		public object Add(string key, object value, DateTime absoluteExpiration)
		{
			return _cache.AddOrGetExisting(key, value, new DateTimeOffset(absoluteExpiration));
		}

		/// <summary>
		/// Adds or replaces the entry.
		/// </summary>
		public void Insert(string key, object value, DateTime absoluteExpiration)
		{
			_cache.Set(key, value, new DateTimeOffset(absoluteExpiration));
		}

		/// <summary>
		/// Removes the entry; returns it, or null.
		/// </summary>
		public object Remove(string key)
		{
			return _cache.Remove(key);
		}
	}
}
