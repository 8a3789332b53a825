// Stands in for the CMS host framework: the sites the program serves.
using System.Collections.Generic;

namespace EPiServer.Web
{
    public interface ISiteDefinitionRepository
    {
        IEnumerable<SiteDefinition> List();
    }
}
