// Stands in for the CMS host framework: when a cached value expires or is evicted with other keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Framework.Cache
{
    public class CacheEvictionPolicy
    {
        private static readonly string[] None = new string[0];

        /// <summary>
        /// The value expires after <paramref name="expiration"/>, and is evicted when any of
        /// <paramref name="cacheKeys"/> (which must be cached) or <paramref name="masterKeys"/>
        /// (which need not be) is removed.
        /// </summary>
        public CacheEvictionPolicy(TimeSpan expiration, CacheTimeoutType timeoutType, IEnumerable<string> cacheKeys = null, IEnumerable<string> masterKeys = null)
        {
            Expiration = expiration;
            TimeoutType = timeoutType;
            CacheKeys = cacheKeys?.ToArray() ?? None;
            MasterKeys = masterKeys?.ToArray() ?? None;
        }

        /// <summary>The value is evicted when any of <paramref name="cacheKeys"/> is removed.</summary>
        public CacheEvictionPolicy(IEnumerable<string> cacheKeys)
            : this(null, cacheKeys, null)
        {
        }

        /// <summary>
        /// The value is evicted when any of <paramref name="fileDependencies"/> changes or any of
        /// the keys is removed; it has no timeout.
        /// </summary>
        public CacheEvictionPolicy(IEnumerable<string> fileDependencies, IEnumerable<string> cacheKeys, IEnumerable<string> masterKeys)
            : this(TimeSpan.Zero, CacheTimeoutType.Undefined, cacheKeys, masterKeys)
        {
            FileDependencies = fileDependencies?.ToArray() ?? None;
        }

        /// <summary>Gets the timeout; zero means none.</summary>
        public TimeSpan Expiration { get; }

        /// <summary>Gets how the timeout is counted.</summary>
        public CacheTimeoutType TimeoutType { get; }

        /// <summary>Gets the files whose change evicts the value.</summary>
        public IReadOnlyList<string> FileDependencies { get; } = None;

        /// <summary>Gets the cached keys whose removal evicts the value.</summary>
        public IReadOnlyList<string> CacheKeys { get; }

        /// <summary>Gets the master keys whose removal evicts the value.</summary>
        public IReadOnlyList<string> MasterKeys { get; }
    }
}
