/*
 * Builds language-specific links for a page and lists the languages the page exists in. It relies
 * on three injected delegates: one turns a link into an absolute URL, one converts the builder to
 * an external URL for a page, and one loads a page's language branches. GetLink does the shared
 * work for both public link methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using EPiServer;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class LanguagePickerController
    {
        private Func<string, string> _absoluteUrlBySettings;
        private Func<UrlBuilder, object, Encoding, bool> _convertToExternal;
        private Func<PageReference, PageDataCollection> _getLanguageBranches;

        public LanguagePickerController(Func<string, string> absoluteUrlBySettings, Func<UrlBuilder, object, Encoding, bool> convertToExternal, Func<PageReference, PageDataCollection> getLanguageBranches)
        {
            _absoluteUrlBySettings = absoluteUrlBySettings;
            _convertToExternal = convertToExternal;
            _getLanguageBranches = getLanguageBranches;
        }

        public static string GetDisplayName(string languageCode)
        {
            // The CultureInfo constructor throws CultureNotFoundException for a code it does not
            // recognize.
            return string.IsNullOrEmpty(languageCode) ? string.Empty : new CultureInfo(languageCode).DisplayName;
        }

        public IEnumerable<string> GetAllLanguageCodes(PageReference pageReference)
        {
            if (PageReference.IsNullOrEmpty(pageReference)) return new List<string>();

            // Codes that differ only in case count once, so "en" and "EN" yield a single entry.
            return _getLanguageBranches(pageReference).Select(p => p.LanguageID).Distinct(StringComparer.CurrentCultureIgnoreCase);
        }

        private UrlBuilder GetLink(PageReference pageReference, NameValueCollection queryString, string languageCode, string link)
        {
            if (PageReference.IsNullOrEmpty(pageReference)) throw new ArgumentNullException("pageReference");
            if (string.IsNullOrEmpty(languageCode)) throw new ArgumentNullException("languageCode");

            // The delegate's result must be an absolute URI, because the Uri constructor used here
            // rejects relative strings.
            var builder = new UrlBuilder(new Uri(_absoluteUrlBySettings(link)));

            if (queryString != null) builder.MergeQueryCollection(queryString);

            // The language is set after the incoming query is merged and before the external
            // conversion, so the conversion delegate receives the builder with the language
            // already in place.
            builder.QueryLanguage = languageCode;
            _convertToExternal(builder, pageReference, Encoding.UTF8);
            return builder;
        }

        public string GetAbsoluteLink(PageReference pageReference, NameValueCollection queryString, string languageCode, string link)
        {
            return GetLink(pageReference, queryString, languageCode, link).Uri.AbsoluteUri;
        }

        public string GetPathAndQuery(PageReference pageReference, NameValueCollection queryString, string languageCode, string link)
        {
            return GetLink(pageReference, queryString, languageCode, link).Uri.PathAndQuery;
        }
    }
}
