// Stands in for the CMS host framework: the framework's section of the config file.
using System.Configuration;

namespace EPiServer.Framework.Configuration
{
    /// <summary>
    /// Read from the config file's section named <see cref="SectionName"/>; when the file has none,
    /// every setting keeps its default.
    /// </summary>
    public class EPiServerFrameworkSection : ConfigurationSection
    {
        /// <summary>The name the section is declared under in the config file.</summary>
        public const string SectionName = "framework";

        /// <summary>Gets the section of the running program's config file.</summary>
        public static EPiServerFrameworkSection Instance
        {
            get { return ConfigurationManager.GetSection(SectionName) as EPiServerFrameworkSection ?? new EPiServerFrameworkSection(); }
        }

        /// <summary>Gets whether the database schema is updated on start-up (attribute "updateDatabaseSchema"; false when not set).</summary>
        [ConfigurationProperty("updateDatabaseSchema", DefaultValue = false)]
        public bool UpdateDatabaseSchema
        {
            get { return (bool)this["updateDatabaseSchema"]; }
        }

        /// <summary>Gets the host names of each site (element "siteHostMapping").</summary>
        [ConfigurationProperty("siteHostMapping")]
        public SiteHostMappingCollection SiteHostMapping
        {
            get { return (SiteHostMappingCollection)this["siteHostMapping"]; }
        }
    }
}
