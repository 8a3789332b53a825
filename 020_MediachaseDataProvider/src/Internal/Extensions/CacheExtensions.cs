using System;
using System.Collections.Generic;
using EPiServer.Framework.Cache;

namespace Mediachase.Data.Provider.Internal.Extensions
{
	/// <summary>
	/// Cache reads that follow a <see cref="ReadMode"/>.
	/// </summary>
	public static class CacheExtensions
	{
		/// <summary>
		/// Reads through the cache when <paramref name="readMode"/> is <see cref="ReadMode.FromCache"/>;
		/// otherwise loads without touching the cache.
		/// </summary>
		public static T ReadThrough<T>(this ISynchronizedObjectInstanceCache cache, ReadMode readMode, string key, Func<T> load, Func<T, CacheEvictionPolicy> evictionPolicy) where T : class
		{
			return readMode == ReadMode.FromCache ? cache.ReadThrough(key, load, evictionPolicy) : load();
		}

		/// <summary>
		/// Reads through the cache when <paramref name="readMode"/> is <see cref="ReadMode.FromCache"/>,
		/// caching a loaded value for the sliding timeout under the master keys; otherwise loads
		/// without touching the cache.
		/// </summary>
		public static T ReadThrough<T>(this ISynchronizedObjectInstanceCache cache, ReadMode readMode, string key, Func<T> load, IEnumerable<string> masterKeys, TimeSpan timeout) where T : class
		{
			return cache.ReadThrough(readMode, key, load, x => new CacheEvictionPolicy(timeout, CacheTimeoutType.Sliding, null, masterKeys));
		}

		/// <summary>
		/// Reads through the cache, caching a loaded value for the sliding timeout under the master keys.
		/// </summary>
		public static T ReadThrough<T>(this ISynchronizedObjectInstanceCache cache, string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class
		{
			return cache.ReadThrough(ReadMode.FromCache, key, load, masterKeys, timeout);
		}
	}
}
