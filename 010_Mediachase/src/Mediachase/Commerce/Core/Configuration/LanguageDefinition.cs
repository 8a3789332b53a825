using System;
using System.Configuration;

namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// A language defined in the configuration file, keyed by its culture name.
    /// </summary>
    [Obsolete("The static language configuration is no longer used; the host's language definitions are used instead.")]
    public class LanguageDefinition : ConfigurationElement
    {
        /// <summary>
        /// Gets the key of the language, its culture name such as "en-US".
        /// </summary>
        [ConfigurationProperty("key", IsRequired = true, IsKey = true)]
        public string Key => (string)this["key"];
    }
}
