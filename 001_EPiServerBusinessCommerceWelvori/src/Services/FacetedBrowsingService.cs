using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Objects.FacetedBrowsing;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Search;
using Mediachase.Search.Extensions;
// (using Mediachase.Search.Extensions.Facets: no such namespace in the tree and nothing here used it)

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Compatibility is only Allowed here, so the operations must not rely on the ASP.NET request
    /// context.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class FacetedBrowsingService : ServiceBase, IFacetedBrowsingService
    {
        /// <summary>
        /// This operation will list all possible faceted filters (refinements) under a specified catalog node.
        /// </summary>
        /// <param name="catalogNodeCode">Code of the specified catalog node.</param>
        public FacetedBrowsingServiceResult ListAll(string catalogNodeCode, int cacheTimeout)
        {
            // A new controller is created on every call, so no state is shared between requests.
            return new FacetedBrowsingController().ListAll(catalogNodeCode, cacheTimeout);
        }

        /// <summary>
        /// This operation will list all possible faceted filters (refinements) under a specified catalog node, which are not selected by the current filters.
        /// </summary>
        /// <param name="mappedFilters">Mapped filter values returned from the mapFilters operation</param>
        /// <param name="catalogNodeCode">Code of the specified catalog node.</param>
        public FacetedBrowsingServiceResult List(string mappedFilters, string catalogNodeCode, int cacheTimeout)
        {
            return new FacetedBrowsingController().List(mappedFilters, catalogNodeCode, cacheTimeout);
        }
    }
}
