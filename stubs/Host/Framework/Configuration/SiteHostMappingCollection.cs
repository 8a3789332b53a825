// Stands in for the CMS host framework: the host names of every site, one collection per site.
using System.Configuration;

namespace EPiServer.Framework.Configuration
{
    [ConfigurationCollection(typeof(HostNameCollection), AddItemName = "siteHosts")]
    public class SiteHostMappingCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new HostNameCollection();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((HostNameCollection)element).SiteId;
        }
    }
}
