using System.Collections.Generic;
using EPiServer.ServiceLocation;

namespace Mediachase.Search
{
    /// <summary>
    /// The search configuration, bound from the "Commerce:SearchOptions" settings: the providers
    /// by name with their type and settings, the one searches go to, and where index builders
    /// keep their build state.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class SearchOptions
    {
        /// <summary>
        /// Gets or sets the name of the provider that searches go to.
        /// </summary>
        public string DefaultSearchProvider { get; set; }

        /// <summary>
        /// Gets or sets the providers by name: each holds the provider's "type" (assembly-qualified)
        /// and the settings handed to its Initialize.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> SearchProviders { get; set; } = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Gets or sets the folder (or, for a blob store, the container) index builders keep their
        /// build state in.
        /// </summary>
        public string IndexerBasePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the connection string of the store the build state is kept in.
        /// </summary>
        public string IndexerConnectionString { get; set; }
    }
}
