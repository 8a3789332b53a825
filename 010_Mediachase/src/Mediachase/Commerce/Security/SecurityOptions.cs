/*
 * Holds the security caching settings: caching is on by default, and both the user and the
 * user-collection entries expire after ten minutes.
 */
using System;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Security
{
    [Options]
    public class SecurityOptions
    {
        public bool UseCache { get; set; } = true;
        public TimeSpan UserCollectionCacheExpiration { get; set; } = TimeSpan.FromMinutes(10);
        public TimeSpan UserCacheExpiration { get; set; } = TimeSpan.FromMinutes(10);
    }
}
