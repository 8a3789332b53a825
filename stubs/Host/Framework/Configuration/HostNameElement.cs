// Stands in for the CMS host framework: one host name of a site in the config file.
using System.Configuration;

namespace EPiServer.Framework.Configuration
{
    public class HostNameElement : ConfigurationElement
    {
        /// <summary>Gets the host name (attribute "name").</summary>
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }
    }
}
