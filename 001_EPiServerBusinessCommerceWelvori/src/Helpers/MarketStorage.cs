/*
 * Tracks the visitor's current market by storing its ID as a string under "MarketId" in the
 * ASP.NET profile, and resolves IDs to markets through IMarketService. Reading an empty ID falls
 * back to the default market and stores it. Storing an ID also sets the site currency and the
 * preferred content culture from that market. The second constructor takes the getter, setter,
 * default provider and services directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Profile;
using EPiServer.Globalization;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Website;
using StructureMap;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public sealed class MarketStorage : ICurrentMarket
    {
        private const string MarketIdKey = "MarketId";

        private ProfileBase _profileStorage;
        /// <summary>
        /// Profile access goes through these delegates; GetCurrentMarket and SetCurrentMarket only
        /// call them.
        /// </summary>
        private readonly Func<MarketId> _getMarketId;
        private readonly Action<MarketId> _setMarketId;
        private readonly Func<MarketId> _getDefaultMarketId;
        private readonly LocalizationService _localizationService;        
        private readonly IMarketService _marketService;

        [DefaultConstructor]
        public MarketStorage()
        {
            // Uses the request's profile, or creates one for the current user name and
            // authentication state when none is attached.
            _profileStorage = HttpContext.Current.Profile;
            if (_profileStorage == null)
            {
                _profileStorage = ProfileBase.Create(HttpContext.Current.User.Identity.Name, HttpContext.Current.Request.IsAuthenticated);
            }

            // A missing profile value gives a null string, which GetCurrentMarket treats as unset.
            _getMarketId = () => (MarketId)(_profileStorage[MarketIdKey] as string);
            _setMarketId = value =>
            {
                _profileStorage[MarketIdKey] = (string)value;
                // The lambda reads _marketService when it is called, so the service being assigned
                // later in this constructor is in time.
                var market = _marketService.GetMarket(value);                
                SiteContext.Current.Currency = market.DefaultCurrency;
                ContentLanguage.PreferredCulture = new CultureInfo(market.DefaultLanguage.Name);
            };
            _getDefaultMarketId = () => MarketId.Default;

            _localizationService = ServiceLocator.Current.GetInstance<LocalizationService>();
            _marketService = ServiceLocator.Current.GetInstance<IMarketService>();
        }

        public MarketStorage(ProfileBase profileStorage, Func<MarketId> getMarketId, Action<MarketId> setMarketId, Func<MarketId> getDefaultMarketId, LocalizationService localizationService, IMarketService marketService)
        {
            _profileStorage = profileStorage;
            _getMarketId = getMarketId;
            _setMarketId = setMarketId;
            _getDefaultMarketId = getDefaultMarketId;
            _localizationService = localizationService;
            _marketService = marketService;
        }

        public IMarket GetCurrentMarket()
        {
            var marketId = _getMarketId();
            // A null, empty or whitespace ID, as on a first visit, is replaced by the default
            // market, which is then stored as current.
            if (string.IsNullOrWhiteSpace((string)marketId))
            {
                marketId = _getDefaultMarketId();
                SetCurrentMarket(marketId);
            }

            return _marketService.GetMarket(marketId);
        }

        public void SetCurrentMarket(MarketId marketId)
        {
            _setMarketId(marketId);
        }

        public IMarket GetDefaultMarket()
        {
            return _marketService.GetMarket(_getDefaultMarketId());
        }

        public IEnumerable<IMarket> GetAvailableMarkets()
        {
            // Leaves out disabled markets and the default market, comparing IDs as strings.
            return _marketService.GetAllMarkets().Where(m => m.IsEnabled && (string)m.MarketId != (string)MarketId.Default);
        }

        public IMarket GetMarket(MarketId marketId)
        {
            return _marketService.GetMarket(marketId);
        }
    }
}
