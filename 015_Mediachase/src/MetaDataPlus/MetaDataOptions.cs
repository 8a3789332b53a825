using System;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus
{
    /// <summary>
    /// Class containing additional options for MetaDataContext.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class MetaDataOptions
    {
        /// <summary>
        /// Disables version syncronization on server startup.
        /// </summary>
        public bool DisableVersionSync { get; set; }
        
        /// <summary>
        /// Amount of time a specific MetaKey will stay in cache. Default 10 minutes.
        /// </summary>
        public TimeSpan CacheExpiration { get; set; } = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Number of rows to be processed in each batch while deleting orphaned MetaKeys.
        /// </summary>
        public int RemoveOrphanedMetaKeysBatchSize { get; set; } = 10000;

        /// <summary>
        /// Makes untyped catalog entries possible.
        /// </summary>
        public bool AllowUntypedCatalogContent { get; set; }
    }
}
