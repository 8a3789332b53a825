// Stands in for the CMS host framework: the tags on one entity.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace EPiServer.Common.Tags
{
    public class EntityTagCollection : Collection<EntityTag>
    {
        /// <summary>
        /// Whether a tag of this name is on the entity; names compare without regard to case.
        /// </summary>
        public bool ContainsTag(string tagName)
        {
            return this.Any(t => t.Tag != null && string.Equals(t.Tag.Name, tagName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
