// Stands in for the CMS host framework: the sites the program serves, kept in memory.
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;

namespace EPiServer.Web
{
    [ServiceConfiguration(ServiceType = typeof(ISiteDefinitionRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    public class SiteDefinitionRepository : ISiteDefinitionRepository
    {
        internal static readonly List<SiteDefinition> Sites = new List<SiteDefinition>();

        public IEnumerable<SiteDefinition> List()
        {
            lock (Sites)
            {
                return Sites.ToList();
            }
        }

        public void Save(SiteDefinition site)
        {
            lock (Sites)
            {
                Sites.RemoveAll(s => s.Id == site.Id);
                Sites.Add(site);
            }
        }
    }
}
