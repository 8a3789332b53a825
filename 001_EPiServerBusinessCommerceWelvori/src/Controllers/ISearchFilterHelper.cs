using System;
using System.Collections.Specialized;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Mediachase.Commerce.Catalog.Managers;


namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Suply methods for aggregating AND/OR filters
    /// </summary>
    public interface ISearchFilterHelper
    {
        /// <summary>
        /// Obtains a list of the filters selected by the user in the GUI of the website
        /// </summary>
        SelectedFilter[] GetSelectedFilters();
        /// <summary>
        /// Create a CatalogEntrySearchCriteria according to the selected filters
        /// </summary>
        /// <param name="keywords">keyword for the search, can be empty or null</param>
        /// <param name="sort">type of sorting for the search result</param>
        /// <returns>The result of the search</returns>
        CatalogEntrySearchCriteria CreateSearchCriteria(string keywords, SearchSort sort);
        /// <summary>
        /// Obtain a collection of Outlines (separated by comma) according to a nodeCode
        /// </summary>
        /// <param name="nodeCode">the node code to search outlines for</param>
        /// <returns>Collection of outlines for the given node code</returns>
        StringCollection GetOutlinesForNode(string nodeCode);
        /// <summary>
        /// Obtain the result of the Lucene search
        /// </summary>
        ISearchResults Results { get;}
        /// <summary>
        /// Search entries according to the given search criteria
        /// </summary>
        /// <param name="criteria">Search criteria</param>
        /// <returns>Search result</returns>
        ISearchResults SearchEntries(CatalogEntrySearchCriteria criteria);
        /// <summary>
        /// Search entries according to the given search criteria
        /// </summary>
        /// <param name="criteria">Search criteria</param>
        /// <param name="responseGroup">Types of fields to retrieve from Lucene</param>
        /// <param name="cacheResults">If the results will be cache or not</param>
        /// <param name="cacheTimeout">A timespan object for stablish how long the search could be cached</param>
        /// <returns>Set of entries</returns>
        Entries SearchEntries(CatalogEntrySearchCriteria criteria, CatalogEntryResponseGroup responseGroup, bool cacheResults, TimeSpan cacheTimeout);

    }
}
