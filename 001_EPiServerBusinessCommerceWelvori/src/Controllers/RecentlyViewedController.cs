/*
 * Keeps a visitor's recently viewed catalog codes in a cookie per market and turns them back into
 * catalog entries. Cookie reads and writes, entry lookup and the current market all go through the
 * delegates given to the constructor, so the class holds no other state. Adding reads the cookie
 * and hands its value and a limit to HistoryManager. It then adds the code and writes
 * HistoryManager's History back under the same cookie name. Reading builds the same manager and
 * resolves its StringList through GetListEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class RecentlyViewedController
    {
        private const int DefaultAddLimit = 4;
        private const int DefaultGetLimit = 3;
        private const string CookieKeyFormat = "BrowseHistory_{0}";

        private readonly Func<string, string> _getCookie;
        private readonly Func<string, CatalogEntryResponseGroup, IMarket, Entry> _getCatalogEntry;
        private readonly Action<string, string> _setCookie;
        private readonly Func<IMarket> _getCurrentMarket;

        /// <summary>
        /// The controller as the pages use it: the site's cookies, entries from the catalog context
        /// and the visitor's market.
        /// </summary>
        public RecentlyViewedController()
            : this(Mediachase.Commerce.Website.Helpers.CookieHelper.Get,
            (code, responseGroup, market) => Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry(code, responseGroup),
            Mediachase.Commerce.Website.Helpers.CookieHelper.Set, new EPiServer.Business.Commerce.Welvoria.Helpers.MarketStorage().GetCurrentMarket)
        {
        }

        public RecentlyViewedController(Func<string, string> getCookie, Func<string, CatalogEntryResponseGroup, IMarket, Entry> getCatalogEntry, Action<string, string> setCookie, Func<IMarket> getCurrentMarket)
        {
            _getCookie = getCookie;
            _getCatalogEntry = getCatalogEntry;
            _setCookie = setCookie;
            _getCurrentMarket = getCurrentMarket;
        }

        private ICollection<string> GetCookies(string key, int limit)
        {
            // The cookie name is built from the current market's id, e.g. market DEFAULT gives
            // BrowseHistory_DEFAULT; a missing cookie is passed on as an empty string.
            var cookieValue = _getCookie(string.Format(CookieKeyFormat, _getCurrentMarket().MarketId.Value));
            var cookies = new HistoryManager(cookieValue ?? "", limit);
            return cookies.StringList;
        }

        public void AddBrowseHistory(string code)
        {
            AddBrowseHistory("BrowseHistory", code, DefaultAddLimit);
        }


        public ICollection<Entry> GetBrowseHistory()
        {
            return GetBrowseHistory("BrowseHistory", DefaultGetLimit);
        }

        public ICollection<Entry> GetBrowseHistory(string ignoreCode)
        {
            // Reads the history with the add limit of 4. When the code to exclude is in that list,
            // it is removed; otherwise the list is read again with the get limit of 3.
            var stringList = GetCookies("BrowseHistory", DefaultAddLimit);
            if (stringList.Contains(ignoreCode))
            {
                stringList.Remove(ignoreCode);
            }
            else
            {
                stringList = GetCookies("BrowseHistory", DefaultGetLimit);
            }
            return GetListEntry(stringList, DefaultGetLimit);
        }

        public void AddBrowseHistory(string key, string code, int limit)
        {
            // A null or empty code throws before any cookie is read or written.
            if (string.IsNullOrEmpty(code))
            {
                throw new ArgumentNullException("code");
            }
            
            // Same cookie name as GetCookies builds, so reads and writes meet on one cookie per
            // market.
            var cookieKey = string.Format(CookieKeyFormat, _getCurrentMarket().MarketId.Value);

            var cookieValue = _getCookie(cookieKey);
            var cookies = new HistoryManager(cookieValue ?? "", limit);
            cookies.AddHistory(code);

            var cookie = cookies.History;

            // The whole updated history replaces the cookie's value.
            _setCookie(cookieKey, cookie);
        }

        public ICollection<Entry> GetBrowseHistory(string key, int limit)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            var stringList = GetCookies(key, limit);

            return GetListEntry(stringList, limit);
        }


        private ICollection<Entry> GetListEntry(ICollection<string> values, int limit)
        {
            // limit only sets the starting capacity. The count returned follows the codes passed
            // in, less empty codes and codes the catalog does not resolve.
            ICollection<Entry> listEntry = new List<Entry>(limit);
            
            foreach (var code in values.Where(code => !string.IsNullOrEmpty(code)))
            {
                // Each code is looked up with the Nodes response group and the current market, and
                // the entries keep the order of the codes.
                var entry = _getCatalogEntry(code, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Nodes), _getCurrentMarket());
                if (entry != null)
                {
                    listEntry.Add(entry);
                }
            }
            
            return listEntry;
        }
    }
}
