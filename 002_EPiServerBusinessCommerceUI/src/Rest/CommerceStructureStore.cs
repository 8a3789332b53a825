/*
 * REST store registered as "commercestructure" that returns commerce catalog structure and entries
 * as CommerceStoreModel items. Get picks one path per request. A query goes to ProcessQuery, which
 * only answers GETALLMARKETS. A parent link with the catalog entry type lists a range of entries
 * for a market, and a parent link with catalog or node types lists child nodes. An id alone
 * returns that single CommerceRootContent. Every item passes through CreateStoreModel, which
 * copies identity fields and the ProductName, DisplayName and Code properties. Content comes from
 * ICommerceContentLoader, either injected or taken from the service locator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.ContentProviders;
using EPiServer.Cms.Shell;
using EPiServer.Core;
using EPiServer.Framework.Serialization;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Services.Rest;
using EPiServer.Web;
using EPiServer.Business.Commerce.UI.Rest.Models;

namespace EPiServer.Business.Commerce.UI.Rest
{
    [RestStore("commercestructure")]
    public class CommerceStructureStore : RestControllerBase
    {
        private readonly ICommerceContentLoader _contentLoader;

        public CommerceStructureStore(IEnumerable<IRestControllerValueProvider> valueProviders, IObjectSerializerFactory serializerFactory, ICommerceContentLoader contentLoader)
            : base(valueProviders, serializerFactory)
        {
            this._contentLoader = contentLoader;
        }

        /// <summary>
        /// Marked as the constructor StructureMap uses, so in that case the loader comes from the
        /// service locator rather than injection.
        /// </summary>
        [StructureMap.DefaultConstructor]
        public CommerceStructureStore(IEnumerable<IRestControllerValueProvider> valueProviders, IObjectSerializerFactory serializerFactory)
            : base(valueProviders, serializerFactory)
        {
            this._contentLoader = ServiceLocator.Current.GetInstance<ICommerceContentLoader>();
        }

        [System.Web.Mvc.HttpGet]
        public RestResult Get(ContentReference id, ContentReference parentLink, ContentReference activeSearchResultEntryContentLink, string query, ItemRange range, string marketId, string[] typeIdentifiers)
        {
            // A non-blank query takes priority over every other argument.
            if (!string.IsNullOrWhiteSpace(query))
            {
                return this.ProcessQuery(query, typeIdentifiers);
            }

            
            if (!ContentReference.IsNullOrEmpty(parentLink))
            {
                // The entry type is checked before the node types, so a request naming both gets
                // entries.
                if (typeIdentifiers != null && typeIdentifiers.Contains("epi.cms.commerce.catalogentry"))
                {                    
                    return GetCatalogEntryList(marketId, parentLink, activeSearchResultEntryContentLink, range);
                }

                if (typeIdentifiers != null && (typeIdentifiers.Contains("epi.cms.commerce.catalog") || typeIdentifiers.Contains("epi.cms.commerce.catalognode")))
                {
                    return this.GetCatalogStructure(marketId, parentLink);
                }
            }

            // Load and get child items for a spesific commerce tree node
            if (!ContentReference.IsNullOrEmpty(id))
            {
                var content = DataFactory.Instance.Get<CommerceRootContent>(id);
                return base.Rest(CreateStoreModel(content));
            }

            // Reached when there is no query, no parent link with a matching type, and no id.
            return null;
        }

        private RestResult GetCatalogEntryList(string marketId, ContentReference parentLink, ContentReference activeSearchResultEntryContentLink, ItemRange range)
        {
            var totalCount = 0;

            // The market is built straight from the marketId string with no check here.
            var market = new Mediachase.Commerce.Markets.MarketImpl(marketId);

            // Loads only the window from range.Start to range.End and reports the full child count
            // through totalCount.
            var children = _contentLoader.GetCatalogEntries<CatalogEntryContent>(parentLink, range.Start, range.End, market, out totalCount).ToList();

            if (!ContentReference.IsNullOrEmpty(activeSearchResultEntryContentLink))
            {
                // If search result entry is not not included in returned children. It should be added in beginning of the list.
                if (children.Any(entry => entry.ContentLink.Equals(activeSearchResultEntryContentLink)) == false)
                {
                    var searchResultEntry = _contentLoader.GetContent<CatalogEntryContent>(activeSearchResultEntryContentLink, market);
                    if (searchResultEntry != null)
                    {
                        children.Insert(0, searchResultEntry);
                        totalCount = totalCount + 1;
                    }
                }
            }

            var items = children.Select(entry => CreateStoreModel(entry));

            var list = base.Rest(items);
            // Only Total is set on the returned range.
            list.Range = new ItemRange { Total = totalCount };

            return list;
        }

        private RestResult GetCatalogStructure(string marketId, ContentReference parentLink)
        {
            IEnumerable<IContent> children;
            // Children of the content root are loaded as CatalogContent; below that they are
            // loaded as CatalogNodeContent.
            if (parentLink.ID == SettingFactory.Instance.Setting.ContentRootId)
            {
                children = _contentLoader.GetCatalogNodes<CatalogContent>(parentLink, new Mediachase.Commerce.Markets.MarketImpl(marketId));
            }
            else
            {
                children = _contentLoader.GetCatalogNodes<CatalogNodeContent>(parentLink, new Mediachase.Commerce.Markets.MarketImpl(marketId));
            }

            var items = children.Select(child => CreateStoreModel(child)).ToList();
            return base.Rest(items);
        }

        private CommerceStoreModel CreateStoreModel(IContent content)
        {
            // Uri comes from the GetUri extension, and PublicUrl, IsNull and ContentClasses are
            // left unset here.
            return new CommerceStoreModel
                       {
               Name = content.Name,
               ContentLink = content.ContentLink,
               ContentGuid = content.ContentGuid,
               ContentTypeID = content.ContentTypeID,
               ParentLink = content.ParentLink,
               Properties = LoadProperties(content, new List<string> { "ProductName", "DisplayName", "Code" }),
               Uri = content.GetUri()
           };
        }

        private IDictionary<string, object> LoadProperties(IContent content, IEnumerable<string> propertyNames)
        {
            var dictionary = new Dictionary<string, object>();
            foreach (var propertyName in propertyNames)
            {
                // Properties missing from the content are skipped, so their keys are absent rather
                // than mapped to null.
                var property = content.Property[propertyName];
                if (property != null)
                {
                    dictionary.Add(propertyName, property.Value);
                }
            }
            return dictionary;
        }

        private RestResult ProcessQuery(string query, string[] contentClasses)
        {
            // Matching is case-insensitive through ToUpperInvariant; any other query throws
            // ArgumentException.
            switch (query.ToUpperInvariant())
            {
                case "GETALLMARKETS":
                    return this.GetAllMarkets();
            }

            throw new ArgumentException("Invalid query", "query");
        }

        /// <summary>
        /// Return all Markets.
        /// </summary>       
        /// <returns>Returns results as <see cref="RestResult"/>.</returns>
        private RestResult GetAllMarkets()
        {
            // A null market list throws; otherwise only enabled markets are kept.
            var result = ServiceLocator.Current.GetInstance<Mediachase.Commerce.Markets.IMarketService>().GetAllMarkets();
            if (result == null)
            {
                throw new System.NullReferenceException("Markets is null");
            }
            else
            {
                result = result.Where(m => m.IsEnabled);
            }

            var markets = result.Select(market => new MarketViewModel(market));
            // The first enabled market is reported as default; with none enabled the list is empty
            // and the default is null.
            var defaultMarket = result.FirstOrDefault();
            var defaultMarketViewModel = defaultMarket == null ? null : new MarketViewModel(defaultMarket);
            var listingViewModel = new MarketListingViewModel(markets, defaultMarketViewModel);
            return this.Rest(listingViewModel);
        }
    }
}
