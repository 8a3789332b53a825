// Stands in for the CMS host framework: the host names of one site in the config file.
using System.Configuration;

namespace EPiServer.Framework.Configuration
{
    [ConfigurationCollection(typeof(HostNameElement))]
    public class HostNameCollection : ConfigurationElementCollection
    {
        /// <summary>Gets the site the host names belong to (attribute "siteId").</summary>
        [ConfigurationProperty("siteId", IsKey = true, IsRequired = true)]
        public string SiteId
        {
            get { return (string)this["siteId"]; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new HostNameElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((HostNameElement)element).Name;
        }
    }
}
