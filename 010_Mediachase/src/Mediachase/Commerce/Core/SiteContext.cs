/*
 * Holds per-request site settings: app path, site id, language and currency, with currency kept in
 * a cookie. On first get, currency comes from the cookie if present, otherwise from
 * CurrencyFormatter, and is then cached; a set caches the value and writes the cookie for 30 days.
 * The HTTP context is captured once at construction, so the instance stays tied to the request
 * current at that moment; with no context, cookie reads return null and writes are skipped.
 * Current resolves an instance from the service locator on each call.
 */
using System;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Core
{
    public class SiteContext
    {
        public const string CURRENCYCOOKIE = "currencyCode";
        private Currency? _currency;
        private string _languageName;
        private readonly HttpContext _httpContext;

        [Obsolete("Use other constructor. Will remain at least until Dec 2021.")]
        public SiteContext() :
            this(ServiceLocator.Current.GetInstance<IHttpContextAccessor>()) { }

        public SiteContext(IHttpContextAccessor httpContextAccessor)
        {
            _httpContext = httpContextAccessor.HttpContext;
        }

        public static SiteContext Current =>
            ServiceLocator.Current.GetInstance<SiteContext>();

        public virtual string AppPath { get; set; }

        public virtual Currency Currency
        {
            get
            {
                // A nullable field separates "not yet read" from any real Currency, so the cookie
                // and formatter are consulted only once per instance.
                if (!_currency.HasValue)
                    _currency = GetCurrencyFromCookie() ?? CurrencyFormatter.CurrentCurrency();

                return _currency.Value;
            }
            set
            {
                _currency = value;
                TrySetCurrencyCookie(value);
            }
        }

        [Obsolete("Use the Currency member instead.")]
        public string CurrencyCode
        {
            get { return Currency.CurrencyCode; }
            // Setting the code goes through Currency, so it also writes the cookie.
            set { Currency = new Currency(value); }
        }

        public virtual Guid SiteId { get; set; }

        public virtual string LanguageName
        {
            // Null or empty is stored as null, so the getter falls back to "en": setting "" and
            // then reading gives "en".
            get { return _languageName ?? "en"; }
            set { _languageName = string.IsNullOrEmpty(value) ? null : value; }
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", AppPath, LanguageName);
        }

        private Currency? GetCurrencyFromCookie()
        {
            string cookieCurrencyCode = TryGetCookie(CURRENCYCOOKIE);
            if (cookieCurrencyCode != null)
            {
                return new Currency(cookieCurrencyCode);
            }
            return null;
        }

        private void TrySetCurrencyCookie(Currency value)
        {
            // The cookie is written only by the setter, never when the value came from the cookie
            // or the formatter; expiry is 30 days from local time now.
            _httpContext?.Response.Cookies.Append(CURRENCYCOOKIE, value.CurrencyCode, new CookieOptions() { Expires = DateTime.Now.AddDays(30) });
        }

        private string TryGetCookie(string cookieName)
        {
            if (_httpContext == null) return null;

            if (_httpContext.Request.Cookies.TryGetValue(cookieName, out var cookieCurrencyCode))
            {
                return cookieCurrencyCode;
            }
            return null;
        }
    }
}
