/*
 * Runs a keyword search over site pages and returns one window of results as display items.
 * SearchPagesByKeyword checks the paging arguments and the keyword, then asks the search delegate
 * for the full match collection. GetCmsPageDetailInformation cuts the requested window from that
 * collection and maps each page through GetPreviewText and the link delegate. By default the two
 * delegates point at GetSearchDataSource and GetFriendlyPageLink. GetSearchDataSource builds a
 * SearchDataSource over every registered virtual path provider, starting from the start page and
 * using the preferred culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Core;
using EPiServer.Globalization;
using EPiServer.Web.Hosting;
using EPiServer.Web.WebControls;
using EPiServer.Core.Html;
using System.Web.UI;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class SearchPagesController
    {
        private const int PREVIEW_TEXT_LENGTH = 150;
        /// <summary>
        /// Set only by the constructors. SearchPagesByKeyword calls it once per search and uses the
        /// result both for the window and for TotalCount.
        /// </summary>
        private Func<string, PageDataCollection> _getSearchDataSource;
        private Func<PageData, string> _getFriendlyPageLink;

        public SearchPagesController()
        {
            _getSearchDataSource = GetSearchDataSource;
            this._getFriendlyPageLink = GetFriendlyPageLink;
        }

        /// <summary>
        /// Lets a caller replace both the search and the link building, so the paging and mapping
        /// run on any PageDataCollection it supplies.
        /// </summary>
        public SearchPagesController(Func<string, PageDataCollection> getSearchDataSource,
                                     Func<PageData, string> getFriendlyPageLink)
        {
            _getSearchDataSource = getSearchDataSource;
            this._getFriendlyPageLink = getFriendlyPageLink;
        }

        public virtual CmsPageSearchResult SearchPagesByKeyword(string keyword, int startingRecord, int recordsToRetrieve)
        {
            var result = new CmsPageSearchResult { IsSuccess = false, Items = new List<CmsPageItem>() };
            // Bad paging arguments give IsSuccess false with no items, and TotalCount stays at 0.
            if (recordsToRetrieve <= 0 || startingRecord < 0)
            {
                return result;
            }

            // A null or empty keyword counts as a successful search with no hits, and the search
            // delegate is not called.
            if (String.IsNullOrEmpty(keyword))
            {
                result.IsSuccess = true;
                return result;
            }

            var dataSource = _getSearchDataSource.Invoke(keyword);
            result.Items = GetCmsPageDetailInformation(startingRecord, recordsToRetrieve, dataSource);
            // TotalCount is the number of all matches, not the size of the returned window.
            result.TotalCount = dataSource.Count;
            result.IsSuccess = true;
            return result;
        }

        protected IEnumerable<CmsPageItem> GetCmsPageDetailInformation(int startingRecord, int recordsToRetrieve, PageDataCollection dataSource)
        {
            var result = new List<CmsPageItem>();
            // A start at or past the end yields an empty array rather than letting GetRange throw.
            if (dataSource == null || dataSource.Count() == 0 || startingRecord >= dataSource.Count)
            {
                return result.ToArray();
            }

            // The count is clipped to what remains. Example: 25 matches, start 20 and 10 wanted
            // gives GetRange(20, Min(5, 10)), which is items 20 to 24.
            var searchResultList = dataSource.ToList().GetRange(startingRecord, Math.Min(dataSource.Count - startingRecord, recordsToRetrieve));
            foreach (var page in searchResultList)
            {
                var item = new CmsPageItem();
                item.ShortDescription = GetPreviewText(page);
                item.Title = page.PageName;
                item.Editor = page.ChangedBy;
                item.LastUpdateDay = page.Changed.Day;
                // The month is the invariant short name, such as Mar, whatever the current
                // culture.
                item.LastUpdateMonth = page.Changed.ToString("MMM", CultureInfo.InvariantCulture);
                item.LastUpdateYear = page.Changed.Year;
                item.PageLink = _getFriendlyPageLink.Invoke(page);
                result.Add(item);
            }

            return result.ToArray();
        }

        protected string GetFriendlyPageLink(PageData item)
        {
            if (item == null)
            {
                return string.Empty;
            }

            return item.PageLink.GetFriendlyPageLink();
        }

        protected static string GetPreviewText(object dataItem)
        {
            string returnValue = string.Empty;

            if (dataItem == null) return returnValue;

            PageData searchPage = dataItem as PageData;

            // MainIntro wins when it has text, otherwise MainBody is used, and with neither the
            // preview is empty. In every case the text goes through TextIndexer.StripHtml with the
            // 150-character limit.
            if (searchPage.Property["MainIntro"] != null && searchPage.Property["MainIntro"].ToString().Length > 0)
            {
                returnValue = searchPage.Property["MainIntro"].ToString();
            }
            else if (searchPage.Property["MainBody"] != null)
            {
                returnValue = searchPage.Property["MainBody"].ToString();
            }
            return TextIndexer.StripHtml(returnValue, PREVIEW_TEXT_LENGTH);
        }

        protected PageDataCollection GetSearchDataSource(string keyword)
        {
            string searchLocationStr = string.Empty;

            // Each provider name is added after a comma, and TrimStart removes the leading one.
            // For providers A and B the string goes from ",A,B" to "A,B".
            foreach (var provider in VirtualPathHandler.Instance.VirtualPathProviders)
            {
                searchLocationStr = string.Concat(searchLocationStr, ",", provider.Value.Name);
            }
            var ds = new SearchDataSource();
            searchLocationStr = searchLocationStr.TrimStart(new[] { ',' });
            ds.SearchLocations = searchLocationStr;
            // Runs of whitespace collapse to one space before the ten-word limit is applied. For
            // example, "red   wine" becomes "red wine".
            ds.SearchQuery = Regex.Replace(keyword, @"\s+", " "); //removes all whitespaces
            ds.PageLink = PageReference.StartPage;
            ds.LanguageBranches = ContentLanguage.PreferredCulture.Name;
            ds.SearchQuery = GetFirstTenWords(ds.SearchQuery);

            PageDataCollection returnValue;

            try
            {
                // Only InvalidOperationException turns into an empty collection; other exceptions
                // reach the caller.
                returnValue = ds.Select(DataSourceSelectArguments.Empty) as EPiServer.Core.PageDataCollection;
            }
            catch (InvalidOperationException)
            {
                returnValue = new PageDataCollection();
            }

            return returnValue;
        }

        private static string GetFirstTenWords(string str)
        {
            // Matches up to nine word-plus-whitespace pairs and then a final word. A keyword made
            // only of whitespace gives no match and leaves no words to search for.
            MatchCollection mc = Regex.Matches(str, @"^\s*([\S]+[\s]+){0,9}[\S]+");
            // Example: "a b c d e f g h i j k" gives "a b c d e f g h i j".
            return mc.Count > 0 ? mc[0].ToString() : string.Empty;
        }
    }
}
