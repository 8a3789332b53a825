/*
 * Carries a faceted browsing reply: a success flag, a message, the filters already applied and the
 * facet groups on offer.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects.FacetedBrowsing
{
    public class FacetedBrowsingServiceResult : IMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public IEnumerable<FilterItem> SelectedFilters { get; set; }
        public IEnumerable<FilterGroup> Facets { get; set; }       
    }
}
