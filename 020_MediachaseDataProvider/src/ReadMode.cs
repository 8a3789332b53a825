namespace Mediachase.Data.Provider
{
	/// <summary>
	/// Whether a read may be answered from the cache.
	/// </summary>
	public enum ReadMode
	{
		/// <summary>Reads through the cache: a cached value is used, a loaded one is cached.</summary>
		FromCache,
		/// <summary>Same as <see cref="FromCache"/>.</summary>
		Original = FromCache,
		/// <summary>Reads from the database, neither using nor filling the cache.</summary>
		FromPrimary,
		/// <summary>Same as <see cref="FromPrimary"/>.</summary>
		DoNotReadThroughCache = FromPrimary,
		/// <summary>Caching is turned off: reads go to the database.</summary>
		SuppressCaching
	}
}
