/*
 * Describes one Providers entry by two required, read-only string attributes: a provider name and
 * a type string.
 */
using System;
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
    public class SecurityProviderElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (string)this["type"]; }
        } 
    }
}
