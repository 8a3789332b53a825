/*
 * Holds a cache expiration time, bound to the Commerce configuration section.
 */
using System;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Markets
{
	[Options(ConfigurationSection = "Commerce")]
	public class MarketOptions
	{
		/// <summary>
		/// Five minutes unless configuration sets another value.
		/// </summary>
		public TimeSpan CacheExpiration { get; set; } = TimeSpan.FromMinutes(5);
	}
}
