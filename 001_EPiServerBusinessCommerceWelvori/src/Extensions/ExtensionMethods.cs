/*
 * Holds extension helpers for the storefront pages. Some turn CMS pages, line items, shipments and
 * catalog entries into links, display names and images. Others format ratings, dates and times,
 * and one flips a read-only query string to writable so search filters can be written into it.
 * Most helpers return an empty string or false for null input instead of throwing. Several read
 * shared state directly, such as the CMS start page, CatalogContext.Current, SiteContext.Current
 * and the thread's UI culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Threading;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
// (using EPiServer.Business.Commerce.Welvoria.Models.Comments: no such namespace in the tree and nothing here used it)
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Common;
using EPiServer.Common.Comments;
using EPiServer.Common.Security;
using EPiServer.Core;
using EPiServer.Data.Entity;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Search.Extensions;
using Mediachase.Web.Console.BaseClasses;

namespace EPiServer.Business.Commerce.Welvoria.Extensions
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Resolved from the service locator on every access; FormatDateTimeSince uses it for the
        /// localized "today", "yesterday" and "at" words.
        /// </summary>
        private static LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }

        /// <summary>
        /// Loads the page, wraps its LinkURL in a UrlBuilder that accepts relative or absolute
        /// URLs, and lets the URL rewrite provider turn it into the external friendly form in place
        /// before returning it.
        /// </summary>
        public static string GetFriendlyPageLink(this PageReference pageReference)
        {
            if (pageReference == null)
            {
                return string.Empty;
            }

            PageData page = DataFactory.Instance.GetPage(pageReference);
            UrlBuilder url = new UrlBuilder(new Uri(page.LinkURL, UriKind.RelativeOrAbsolute));

            // Friendly URL
            Global.UrlRewriteProvider.ConvertToExternal(url, page.PageLink, Encoding.UTF8);

            return url.ToString();
        }

        /// <summary>
        /// An Entries counts as empty only when it has no Entry array and its total is zero.
        /// </summary>
        public static bool IsEmpty(this Entries entries)
        {
            return entries.Entry == null && entries.TotalResults == 0;
        }

        /// <summary>
        /// The collection is changed in place. "nc" always receives the node code, and each mapped
        /// filter with an empty value removes its key while any other value overwrites it. Example:
        /// {"color":"red","size":""} sets color=red and removes size.
        /// </summary>
        public static void UpdateQueryString(this NameValueCollection queryString, string catalogNodeCode, string mappedFilters)
        {
            if (queryString == null)
            {
                return;
            }

            // Request query strings are read-only, so the non-public IsReadOnly flag is found by
            // reflection and cleared here, then set again once the writes are done.
            var isReadOnlyProperty = typeof(NameValueCollection).GetProperty("IsReadOnly",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // Make collection writable
            isReadOnlyProperty.SetValue(queryString, false, null);

            // The indexer replaces any "nc" value the query string already holds.
            queryString["nc"] = catalogNodeCode;
            // Null or empty mappedFilters parse to null, and in that case only "nc" is written.
            Dictionary<string, string> maps = mappedFilters.ParseJsonToDictionary();
            if (maps != null)
            {
                foreach (string key in maps.Keys)
                {
                    if (string.IsNullOrEmpty(maps[key]))
                    {
                        queryString.Remove(key);
                    }
                    else
                    {
                        queryString[key] = maps[key];
                    }
                }
            }

            // Make collection readonly again
            isReadOnlyProperty.SetValue(queryString, true, null);
        }

        /// <summary>
        /// The key and the page type identify the registration, so a second call with the same key
        /// does not add the script again. The tag is built here, which is why false is passed for
        /// adding script tags.
        /// </summary>
        public static void RegisterStartupClientScriptFile(this System.Web.UI.Page page, string key, string rootRelativePath)
        {
            if (page == null)
            {
                return;
            }

            string script = string.Format(CultureInfo.InvariantCulture, "<script src='{0}' type='text/javascript'></script>", rootRelativePath);
            page.ClientScript.RegisterStartupScript(page.GetType(), key, script, false);
        }

        /// <summary>
        /// A comment counts as available only when its commented entity resolves to a product
        /// entity whose catalog entry id still loads a catalog entry.
        /// </summary>
        public static bool IsAvailable(this IComment comment)
        {
            if (comment == null || comment.CommentedEntity == null ||
                comment.CommentedEntity.GetEntity() == null)
            {
                return false;
            }

            var entity = ProductEntityHandler.Instance.GetEntity(comment.CommentedEntity.GetEntity().UniqueID, comment.CommentedEntity.ID);
            if (entity == null)
            {
                return false;
            }

            var entry = CatalogContext.Current.GetCatalogEntry(entity.CatalogEntryId);
            return entry != null;
        }

        /// <summary>
        /// Gets the round0.5 average rated.
        /// </summary>
        /// <param name="value">The value.</param>
        public static double GetRound05AverageRated(this double value)
        {
            // Rounds to the nearest half. Example: 3.7 becomes 7.4, rounds to 7, and 7 * 5 / 10
            // gives 3.5; 3.75 becomes 7.5, rounds up to 8, giving 4.0.
            return ((value * 2).Round()) * 5 / 10;
        }

        /// <summary>
        /// Rounds the specified double value
        /// </summary>
        /// <param name="value">
        /// The value to be rounded
        /// </param>
        /// <returns>
        /// The rounded double value
        /// </returns>
        public static double Round(this double value)
        {
            // Halves always round toward positive infinity because the floor comes first: 2.5
            // gives 3, and -2.5 has floor -3 and remainder 0.5, giving -2.
            double valueAfterFloor = Math.Floor(value);
            double remainer = value - valueAfterFloor;
            return remainer < (double)0.5 ? valueAfterFloor : valueAfterFloor + 1;
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <param name="item">The line item.</param>
        public static string GetDisplayNameOfCurrentLanguage(this LineItem item, int maxSize)
        {
            if (item == null)
            {
                return string.Empty;
            }

            // The UI culture is switched to the site language for the catalog lookup so the
            // display name is read in that language, and the caller's culture is put back before
            // returning.
            var originalCurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(SiteContext.Current.LanguageName);
            var entry = CatalogContext.Current.GetCatalogEntry(item.CatalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull));
            // Prefers the catalog entry's display name and falls back to the name stored on the
            // line item when the entry no longer loads; a maxSize of zero or less means 100.
            var displayName = entry != null
                                  ? StoreHelper.GetEntryDisplayName(entry).StripPreviewText(maxSize <= 0 ? 100 : maxSize)
                                  : item.DisplayName.StripPreviewText(maxSize <= 0 ? 100 : maxSize);
            Thread.CurrentThread.CurrentUICulture = originalCurrentUICulture;
            return displayName;
        }

        public static string GetXhtmlProperty(this PageData currentPage, string propertyName)
        {
            if (currentPage == null)
            {
                return string.Empty;
            }

            PageData rootPage = DataFactory.Instance.GetPage(ContentReference.StartPage);
            // A property missing on the current page is looked up on the start page; the result is
            // returned only when that property's value type is XhtmlString.
            PropertyData property = currentPage.Property[propertyName] ?? rootPage.Property[propertyName];
            if (property != null && property.PropertyValueType == typeof(XhtmlString))
            {
                XhtmlString str = property.Value as XhtmlString;
                if (str != null)
                {
                    return str.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Determines whether [is bundle or package] [the specified entry].
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns><c>true</c> if [is bundle or package] [the specified entry]; otherwise, <c>false</c>.</returns>
        public static bool IsBundleOrPackage(this Entry entry)
        {
            if (entry == null)
            {
                return false;
            }

            // The type comparison ignores case, so "bundle" and "PACKAGE" also match.
            return entry.EntryType.Equals("Bundle", StringComparison.OrdinalIgnoreCase) ||
                   entry.EntryType.Equals("Package", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the entry link.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        public static string GetEntryLink(this LineItem lineItem)
        {
            if (lineItem == null)
            {
                return string.Empty;
            }

            var entry = CatalogContext.Current.GetCatalogEntry(lineItem.CatalogEntryId);
            // An entry that no longer exists in the catalog gives an empty link instead of an
            // error.
            return entry == null ? string.Empty : UriSupport.ResolveUrlBySettings(StoreHelper.GetEntryUrl(entry));
        }


        /// <summary>
        /// Gets the thumbnail image link.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public static string GetThumbnailImageLink(this Entry entry)
        {
            return GetImageLink(entry, AssetGroup.SmallAssetGroup);
        }

        private static string GetImageLink(Entry entry, AssetGroup assetGroup)
        {
            // The path comes from the entry's assets in the requested group and is resolved
            // through the site's URL settings.
            var assetController = new AssetController(entry);
            return UriSupport.ResolveUrlBySettings(assetController.GetFullPath(assetGroup, true));
        }

        public static string GetDisplayName(this Shipment shipment)
        {
            if (shipment == null)
            {
                return string.Empty;
            }

            ShippingMethodDto shippingMethodDto = ShippingManager.GetShippingMethod(shipment.ShippingMethodId, true);
            // Only the first shipping method row is used; a missing method gives an empty string.
            if (shippingMethodDto != null && shippingMethodDto.ShippingMethod.Count > 0)
            {
                return shippingMethodDto.ShippingMethod[0].DisplayName;
            }

            return string.Empty;
        }

        public static string GetShippingAddressName(this Guid addressId)
        {
            // Example: the result is "Shipping_" followed by the GUID in its default hyphenated
            // form, such as "Shipping_" plus a 36-character id.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", "Shipping_", addressId);
        }

        //get format of time 24 hours || 12 hours
        public static bool IsFormat24H
        {
            get
            {
                // Loads the start page on every read. A missing property, or a value that
                // bool.TryParse rejects, gives the 12-hour format.
                var root = DataFactory.Instance.GetPage(ContentReference.StartPage);
                if (root["IsFormat24H"] != null)
                {
                    var value = false;
                    var checkResult = bool.TryParse(root["IsFormat24H"].ToString(), out value);
                    if (checkResult)
                    {
                        return value;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Format Date Time
        /// </summary>
        /// <param name="date">The date time need format</param>
        /// <param name="pattern">The pattern (ex: "dd/MM/yyyy" )</param>
        /// <returns></returns>
        public static string FormatDate(this DateTime date, string pattern)
        {
            
            return date.ToString(pattern, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format Date Time
        /// </summary>
        /// <param name="dateTime">The date time need format</param>
        /// <returns></returns>
        public static string FormatDateTimeSince(this DateTime dateTime)
        {
            string strResult = null;
            
            // Dates from the last six days up to now get the relative form; future dates, where
            // TotalDays is negative, and older dates fall through to the month-and-day form. Every
            // branch ends with the localized "at" and the time, either as "HH:mm" or as "h:mm tt"
            // in upper case.
            TimeSpan timeSpanSince = DateTime.Now - dateTime;
            if (timeSpanSince.TotalDays >= 0 && dateTime >= DateTime.Today.AddDays(-6))
            {
                // Only the day-of-month numbers are compared. Example: 09:05 today in 24-hour mode
                // gives the "today" text, the "at" text and "09:05".
                if (dateTime.Day == DateTime.Today.Day)
                {
                    strResult += string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", LocalizationService.GetString("/general/time/today"), LocalizationService.GetString("/general/time/at"), IsFormat24H ? dateTime.ToString("HH:mm", CultureInfo.InvariantCulture) : dateTime.ToString("h:mm tt", CultureInfo.InvariantCulture).ToUpperInvariant());
                }
                else if (dateTime.Day == DateTime.Today.AddDays(-1).Day)
                {
                    strResult += string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", LocalizationService.GetString("/general/time/yesterday"), LocalizationService.GetString("/general/time/at"), IsFormat24H ? dateTime.ToString("HH:mm", CultureInfo.InvariantCulture) : dateTime.ToString("h:mm tt", CultureInfo.InvariantCulture).ToUpperInvariant());
                }
                else
                {
                    // Uses the invariant English weekday name, such as "Monday", followed by a
                    // comma.
                    strResult += string.Format(CultureInfo.InvariantCulture, "{0}, {1} {2}", dateTime.ToString("dddd", CultureInfo.InvariantCulture), LocalizationService.GetString("/general/time/at"), IsFormat24H ? dateTime.ToString("HH:mm", CultureInfo.InvariantCulture) : dateTime.ToString("h:mm tt", CultureInfo.InvariantCulture).ToUpperInvariant());
                }

            }
            else
            {
                // Example: 3 March at 14:30 in 12-hour mode gives "March 3", the "at" text and
                // "2:30 PM".
                strResult += string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", dateTime.ToString("MMMM d", CultureInfo.InvariantCulture), LocalizationService.GetString("/general/time/at"), IsFormat24H ? dateTime.ToString("HH:mm", CultureInfo.InvariantCulture) : dateTime.ToString("h:mm tt", CultureInfo.InvariantCulture).ToUpperInvariant());
            }

            return strResult;
        }

        /// <summary>
        /// Decides from the referrer alone: true when its path and query contain
        /// "/CMS/edit/EditPanel.aspx?" in any letter case.
        /// </summary>
        public static bool IsInOldEditMode(this System.Web.HttpRequest Request)
        {
            return Request != null && Request.UrlReferrer != null && Request.UrlReferrer.PathAndQuery.ContainsIgnoreCase("/CMS/edit/EditPanel.aspx?");
        }
    }
}
