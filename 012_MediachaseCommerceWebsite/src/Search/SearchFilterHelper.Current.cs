using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Xml.Serialization;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Core;
using Mediachase.Search;
using Mediachase.Search.Extensions;

namespace Mediachase.Commerce.Website.Search
{
	/// <summary>
	/// The store's search over the catalog index for the current request: the filters of the search configuration,
	/// the values of them that the query string selects, and the last results.
	/// </summary>
	public partial class SearchFilterHelper
	{
		/// <summary>
		/// The search configuration of the site, which lists the filters shown beside search results.
		/// </summary>
		public const string SearchConfigPath = "~/App_Data/SearchFilters.config";

		/// <summary>
		/// The query string key of the catalog node whose entries are searched.
		/// </summary>
		public const string NodeQueryKey = "nc";

		private const string ItemsKey = "Mediachase.Commerce.Website.Search.SearchFilterHelper";

		private readonly SearchConfig _config;
		private readonly NameValueCollection _queryString;
		private readonly string _url;

		private SearchFilterHelper(SearchConfig config, NameValueCollection queryString, string url)
		{
			_config = config ?? new SearchConfig { SearchFilters = new SearchFilter[0] };
			_queryString = queryString ?? new NameValueCollection();
			_url = url ?? string.Empty;
		}

		/// <summary>
		/// Gets the helper of the current request, made on first use from the site's search configuration and the
		/// request's query string.
		/// </summary>
		public static SearchFilterHelper Current
		{
			get
			{
				HttpContext context = HttpContext.Current;
				if (context == null)
					return new SearchFilterHelper(LoadConfig(), null, null);

				SearchFilterHelper helper = context.Items[ItemsKey] as SearchFilterHelper;
				if (helper == null)
				{
					helper = new SearchFilterHelper(LoadConfig(), context.Request.QueryString, context.Request.RawUrl);
					context.Items[ItemsKey] = helper;
				}
				return helper;
			}
		}

		private static SearchConfig LoadConfig()
		{
			string path = HostingEnvironment.MapPath(SearchConfigPath);
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;

			using (FileStream stream = File.OpenRead(path))
			{
				return (SearchConfig)new XmlSerializer(typeof(SearchConfig)).Deserialize(stream);
			}
		}

		/// <summary>
		/// Gets the results of the last search made through this helper, or null.
		/// </summary>
		public ISearchResults Results { get; private set; }

		/// <summary>
		/// Gets the filter values that the query string selects: a configured filter's field as key, one of its
		/// value keys as value.
		/// </summary>
		public SelectedFilter[] SelectedFilters
		{
			get
			{
				List<SelectedFilter> selected = new List<SelectedFilter>();
				string locale = SiteContext.Current.LanguageName;
				foreach (SearchFilter filter in _config.SearchFilters ?? new SearchFilter[0])
				{
					string key = _queryString[filter.field];
					if (string.IsNullOrEmpty(key) || filter.Values == null)
						continue;

					SelectedFilter item = new SelectedFilter
					{
						Name = Describe(filter.Descriptions, locale, filter.field),
						Filter = filter,
						RemoveUrl = RemoveFromUrl(filter.field)
					};
					item.SimpleValue = (filter.Values.SimpleValue ?? new SimpleValue[0]).FirstOrDefault(v => v.key == key);
					item.RangeValue = (filter.Values.RangeValue ?? new RangeValue[0]).FirstOrDefault(v => v.key == key);
					item.PriceRangeValue = (filter.Values.PriceRangeValue ?? new PriceRangeValue[0]).FirstOrDefault(v => v.key == key);
					if (item.SimpleValue != null)
						item.ValueName = Describe(item.SimpleValue.Descriptions, locale, key);
					else if (item.RangeValue != null)
						item.ValueName = Describe(item.RangeValue.Descriptions, locale, key);
					else if (item.PriceRangeValue != null)
						item.ValueName = Describe(item.PriceRangeValue.Descriptions, locale, key);
					else
						continue;

					selected.Add(item);
				}
				return selected.ToArray();
			}
		}

		private static string Describe(Descriptions descriptions, string locale, string fallback)
		{
			if (descriptions == null || descriptions.Description == null)
				return fallback;

			Description description = descriptions.Description.FirstOrDefault(d => string.Equals(d.locale, locale, StringComparison.OrdinalIgnoreCase))
				?? descriptions.Description.FirstOrDefault(d => string.Equals(d.locale, descriptions.defaultLocale, StringComparison.OrdinalIgnoreCase))
				?? descriptions.Description.FirstOrDefault();
			return description == null || string.IsNullOrEmpty(description.Value) ? fallback : description.Value;
		}

		private string RemoveFromUrl(string field)
		{
			int query = _url.IndexOf('?');
			string path = query < 0 ? _url : _url.Substring(0, query);
			NameValueCollection rest = HttpUtility.ParseQueryString(query < 0 ? string.Empty : _url.Substring(query + 1));
			rest.Remove(field);
			return rest.Count == 0 ? path : path + "?" + rest;
		}

		/// <summary>
		/// Creates the criteria of a catalog search in the site's language, currency and market: the keywords, the
		/// sort, the configured filters with the values the query string selects, and the outlines of the catalog
		/// node that the query string names.
		/// </summary>
		/// <param name="keywords">The search phrase, or null.</param>
		/// <param name="sort">The sort, or null.</param>
		public CatalogEntrySearchCriteria CreateSearchCriteria(string keywords, SearchSort sort)
		{
			CatalogEntrySearchCriteria criteria = new CatalogEntrySearchCriteria();
			criteria.SearchPhrase = keywords;
			criteria.Locale = SiteContext.Current.LanguageName;
			criteria.Currency = SiteContext.Current.Currency;
			criteria.MarketId = ServiceLocator.Current.GetInstance<ICurrentMarket>().GetCurrentMarket().MarketId;
			if (sort != null)
				criteria.Sort = sort;

			foreach (SearchFilter filter in _config.SearchFilters ?? new SearchFilter[0])
			{
				criteria.Add(filter);
			}
			foreach (SelectedFilter selected in SelectedFilters)
			{
				criteria.Add(selected.Filter.field, (ISearchFilterValue)selected.SimpleValue ?? (ISearchFilterValue)selected.RangeValue ?? selected.PriceRangeValue);
			}

			string nodeCode = _queryString[NodeQueryKey];
			if (!string.IsNullOrEmpty(nodeCode))
			{
				foreach (string outline in GetOutlinesForNode(nodeCode))
				{
					criteria.Outlines.Add(outline);
				}
			}
			return criteria;
		}

		/// <summary>
		/// Searches the catalog index of the application through the configured search provider; the results are
		/// kept in <see cref="Results"/>.
		/// </summary>
		/// <param name="criteria">The criteria.</param>
		public ISearchResults SearchEntries(CatalogEntrySearchCriteria criteria)
		{
			Results = new SearchManager(AppContext.Current.ApplicationName).Search(criteria);
			return Results;
		}

		/// <summary>
		/// Searches the catalog index in the market and loads the entries found, in the order found; with
		/// <paramref name="cacheResults"/>, the entries of the same criteria are kept for the timeout.
		/// </summary>
		/// <param name="criteria">The criteria.</param>
		/// <param name="totalRows">The number of entries that match, of which a page is loaded.</param>
		/// <param name="responseGroup">What to load of each entry.</param>
		/// <param name="cacheResults">Whether to keep the entries in the cache.</param>
		/// <param name="cacheTimeout">How long to keep them.</param>
		/// <param name="market">The market.</param>
		public Entries SearchEntries(CatalogEntrySearchCriteria criteria, out int totalRows, CatalogEntryResponseGroup responseGroup, bool cacheResults, TimeSpan cacheTimeout, IMarket market)
		{
			criteria.MarketId = market.MarketId;
			IObjectInstanceCache cache = cacheResults ? ServiceLocator.Current.GetInstance<ISynchronizedObjectInstanceCache>() : null;
			string cacheKey = CatalogCache.CreateCacheKey("search-entries", criteria.CacheKey, responseGroup.ResponseGroups.ToString());
			if (cache != null && cache.Get(cacheKey) is Entries)
			{
				Entries cached = (Entries)cache.Get(cacheKey);
				totalRows = cached.TotalResults;
				return cached;
			}

			ISearchResults results = SearchEntries(criteria);
			Entries entries = new Entries();
			entries.Entry = results.GetKeyFieldValues<int>()
				.Select(id => CatalogContext.Current.GetCatalogEntry(id, responseGroup))
				.Where(entry => entry != null)
				.ToArray();
			entries.TotalResults = totalRows = results.TotalCount;
			if (cache != null)
				cache.Insert(cacheKey, entries, new CacheEvictionPolicy(cacheTimeout, CacheTimeoutType.Absolute));

			return entries;
		}
	}
}
