/*
 * Groups filter items under one facet name for display.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects.FacetedBrowsing
{
    public class FilterGroup
    {
        public string GroupName { get; set; }
        public IEnumerable<FilterItem> Items { get; set; }
    }
}
