namespace EPiServer.Business.Commerce.UI.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Web.Caching;
    using System.Web.Mvc;

    using EPiServer.Business.Commerce.Extensions;
    using EPiServer.Framework.Localization;

    using global::Mediachase.Commerce.Catalog;
    using global::Mediachase.Commerce.Website;

    [Authorize(Roles = "CmsEditors")]//This controller should be protected since it is used in CMS/VisitorMode.
    public class ProductInCartOrWishListController : Controller
    {
          /// <summary>
          /// Shared by all instances and removed by the catalog event handlers below, so the node
          /// list is rebuilt after the catalog changes.
          /// </summary>
          private const string CacheKey = "ProductInCartOrWishListController::CatalogNodes";

        public ProductInCartOrWishListController()
        {
        }
        
        /// <summary>
        /// Runs once per AppDomain, so each handler is subscribed only once however many controller
        /// instances are created.
        /// </summary>
        static ProductInCartOrWishListController()
        {
            ProductEventManager.AssociationUpdated += CatalogsChanged;

            ProductEventManager.CatalogNodeUpdated += CatalogsChanged;

            ProductEventManager.CatalogUpdated += CatalogsChanged;
            ProductEventManager.RelationUpdated += CatalogsChanged;
            // Entry changes leave the catalog and node list unchanged, so this handler drops only
            // the entry caches and keeps CacheKey.
            ProductEventManager.CatalogEntryUpdated += ProductEventManager_CatalogEntryUpdated;
        }

        private static void ProductEventManager_CatalogEntryUpdated(object sender, ProductUpdatedEventArgs e)
        {
            // Clear the cache of any entries as we are working with the catalog only
            CatalogCache.RemoveByPattern("^" + CatalogCache.CreateCacheKey(new[] { "catalogentry" }));
            CatalogCache.RemoveByPattern("^" + CatalogCache.CreateCacheKey(new[] { "catalogentries" }));
            CatalogCache.RemoveByPattern("^" + CatalogCache.CreateCacheKey(new[] { "catalogitems" }));
        }

        private static void CatalogsChanged(object sender, ProductUpdatedEventArgs e)
        {
            EPiServer.CacheManager.RuntimeCacheRemove(CacheKey);
        }

        public const string Product = "Product";
        public const string FromCategory = "FromCategory";
        public const string HasPropertyAndValue = "HasPropertyAndValue";

        /// <summary>
        /// Edits the specified namingContainer.
        /// </summary>
        /// <param name="namingContainer">The namingContainer.</param>
        /// <param name="comparisonType">Type of the comparison.</param>
        /// <param name="category">The category.</param>
        /// <param name="productName">Name of the product.</param>
        /// <param name="property">The property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <returns></returns>
        public ActionResult Edit(string namingContainer, string comparisonType, string category, string productName, string property, string propertyValue)
        {
            //we always start with restore the old state
            ViewData[namingContainer + "ComparisonType"] = GetComparisionTypes(comparisonType);
            ViewData["NamingContainer"] = namingContainer;
            var catalogNodes = GetCatalogNodes();
            
            // Any other value, including null, is handled as a category comparison.
            if (comparisonType == Product)
            {
                ViewData[namingContainer + "ProductName"] = productName;
            }
            else if (comparisonType == HasPropertyAndValue)
            {
                ViewData[namingContainer + "Property"] = property;
                ViewData[namingContainer + "PropertyValue"] = propertyValue;
            }
            else//category
            {
                // The list is the cached instance shared across requests, so Selected flags from
                // an earlier request persist; clearing them first keeps at most one node selected.
                catalogNodes.ForEach(i => i.Selected = false);//Ensure that all previous selection is cleared
                var item = catalogNodes.Find(i => i.Value == category);
                if (item != null) item.Selected = true;
            }

            ViewData[namingContainer + "Category"] = catalogNodes;
            return View();
        }

        private List<SelectListItem> GetCatalogNodes()
        {
            //Return cached result if it exist
            var cachedResult = CacheManager.RuntimeCacheGet(CacheKey) as List<SelectListItem>;
            if (cachedResult != null)
            {
                return cachedResult;               
            }

            //Cache has expired, get catalog from database
            var result = new List<SelectListItem>();
            // Reached only on a cache miss. The result is cached with a 10-minute sliding
            // expiration, even when it is empty.
            var catalogDto = CatalogContext.Current.GetCatalogDto(SiteContext.Current.SiteId);
            if (catalogDto.Catalog.Count > 0)
            {
                catalogDto.Catalog.ToList().ForEach(row =>
                {
                    // Only available catalogs, and below only available nodes, are listed.
                    if (row.IsAvailable())
                    {
                        var catalog = CatalogContext.Current.GetCatalogNodes(row.CatalogId);
                        var nodes = catalog.CatalogNode != null ? catalog.CatalogNode.ToList() : new List<global::Mediachase.Commerce.Catalog.Objects.CatalogNode>();
                        nodes = nodes.Where(n => n.IsAvailable()).ToList();
                        // Text is "Catalog/Node" with slashes stripped from both names so the only
                        // "/" is the separator, e.g. "Men/Women" and "Shoes" give
                        // "MenWomen/Shoes". Value is "catalogId;nodeId", e.g. "3;17", and the
                        // category argument must match it exactly to be preselected.
                        nodes.ForEach(n => result.Add(new SelectListItem { Text = row.Name.Replace("/", "") + "/" + n.Name.Replace("/", ""), Value = row.CatalogId + ";" + n.CatalogNodeId }));
                    }
                });
            }

            //Arbitrary add to cache for 10 mintues. If admin user change the catalog, cache 
            // will be refreshed on the next call since we subscribe to those events
            CacheManager.RuntimeCacheInsert(CacheKey, result, null, System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan(0, 10, 0));
            return result;
        }

        /// <summary>
        /// Gets the comparision types.
        /// </summary>
        /// <param name="comparisonType">The string.</param>
        /// <returns></returns>
        private List<SelectListItem> GetComparisionTypes(string comparisonType)
        {
            // One item is selected when comparisonType equals one of the constants; otherwise none
            // is.
            var list = new List<SelectListItem>();
            list.Add(new SelectListItem { Text = LocalizationService.Current.GetString("/Commerce/visitorgroups/productincartorwishlist/producttext", "Specified product code"), Value = Product, Selected = comparisonType == Product });
            list.Add(new SelectListItem { Text = LocalizationService.Current.GetString("/Commerce/visitorgroups/productincartorwishlist/fromcategorytext", "Product from a specifed category"), Value = FromCategory, Selected = comparisonType == FromCategory });
            list.Add(new SelectListItem { Text = LocalizationService.Current.GetString("/Commerce/visitorgroups/productincartorwishlist/haspropertyandvalue", "Product has a specified property and value"), Value = HasPropertyAndValue, Selected = comparisonType == HasPropertyAndValue });
            return list;
        }
    }
}
