/*
 * Site context whose currency, language and web root path are looked up only on first read, each
 * through a Lazy wrapper built in the constructor. Currency comes from the current market's
 * default currency, language from the preferred content culture, and app path from the host
 * environment's web root. A setter swaps in a wrapper returning the given value, so a set value
 * wins over any later lookup. Because Currency is overridden, the base class's cookie read and
 * write are not used here.
 */
using System;
using EPiServer.Globalization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace Mediachase.Commerce.Core
{
    public class DefaultSiteContext : SiteContext
    {
        private Lazy<Currency> _lazyCurrency;
        private Lazy<string> _lazyLanguageName;
        private Lazy<string> _lazyAppPath;

        [Obsolete("Use other constructor.")]
        public DefaultSiteContext(ICurrentMarket currentMarket, IWebHostEnvironment hostEnvironment): base() 
        {
            // Lazy computes its value once, on first read, so a market change after that read is
            // not seen by this instance.
            _lazyCurrency = new Lazy<Currency>(() => currentMarket.GetCurrentMarket().DefaultCurrency);
            _lazyLanguageName = new Lazy<string>(() => ContentLanguage.PreferredCulture.Name);
            _lazyAppPath = new Lazy<string>(() => hostEnvironment.WebRootPath);
        }
        
        /// <summary>
        /// The accessor is handed to the base constructor, but the overridden Currency and
        /// LanguageName here never touch the HTTP context.
        /// </summary>
        public DefaultSiteContext(ICurrentMarket currentMarket, IWebHostEnvironment hostEnvironment, IHttpContextAccessor httpContextAccessor) : base(httpContextAccessor) 
        {
            _lazyCurrency = new Lazy<Currency>(() => currentMarket.GetCurrentMarket().DefaultCurrency);
            _lazyLanguageName = new Lazy<string>(() => ContentLanguage.PreferredCulture.Name);
            _lazyAppPath = new Lazy<string>(() => hostEnvironment.WebRootPath);
        }
        
        public override string AppPath {
            get { return _lazyAppPath.Value; }
            // The lambda captures the set value, so reads return it directly without calling the
            // market, culture or host environment again.
            set { _lazyAppPath = new Lazy<string>(() => value); }
        }

        public override Currency Currency {
            get { return _lazyCurrency.Value; }
            set { _lazyCurrency = new Lazy<Currency>(() => value); }
        }
        
        public override string LanguageName {
            get { return _lazyLanguageName.Value; }
            set { _lazyLanguageName = new Lazy<string>(() => value); }
        }
    }
}
