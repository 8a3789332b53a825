using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using Commerce.Tests.Part010;
using EPiServer.Security;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// A storefront request as the site's web.config sets it up, which the test process cannot read (Mono's web
    /// configuration outside a hosted application is the machine's): a session, the visitor's profile with its
    /// <c>MarketId</c> kept by the host's in-memory profile provider (set on the request as ASP.NET's profile module
    /// does), a guest's anonymous id and, for a signed-in member, the membership user the current user is read from.
    /// The visitor's market is a market of its own in the database stand-in, stored in the profile.
    /// </summary>
    internal sealed class StorefrontVisitor : IDisposable
    {
        private readonly IPrincipal _previous = PrincipalInfo.CurrentPrincipal;
        private readonly CultureInfo _culture = System.Threading.Thread.CurrentThread.CurrentCulture;

        public IMarket Market { get; }
        private readonly Guid _key = Guid.NewGuid();
        private readonly bool _member;

        /// <summary>The current user's id: a guest's anonymous id, a member's contact's id.</summary>
        public Guid UserId => _member ? PrincipalInfo.CurrentPrincipal.GetContactId() : _key;
        public ProfileBase Profile { get; }

        public StorefrontVisitor(CommerceDatabaseHost host, string memberName = null, string currency = "USD", string language = "en")
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            var marketId = new MarketId("V" + Guid.NewGuid().ToString("N").Substring(0, 7));
            var created = new MarketImpl(marketId) { MarketName = "Shop", MarketDescription = "Shop", DefaultCurrency = new Currency(currency), DefaultLanguage = new CultureInfo(language), IsEnabled = true };
            created.CurrenciesCollection.Add(new Currency(currency));
            created.LanguagesCollection.Add(new CultureInfo(language));
            host.Get<IMarketService>().CreateMarket(created);
            Market = host.Get<IMarketService>().GetMarket(marketId);

            Part012.WebsiteTests.SetApplicationPaths();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
                new HttpSessionStateContainer("visitor", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            _member = memberName != null;
            if (memberName == null)
            {
                // A guest's anonymous id, which the anonymous identification of the site's web.config gives the request.
                typeof(HttpRequest).GetProperty("AnonymousID").GetSetMethod(true).Invoke(HttpContext.Current.Request, new object[] { _key.ToString() });
            }
            var principal = new GenericPrincipal(memberName == null ? new GenericIdentity("") : new GenericIdentity(memberName, "Forms"), new string[0]);
            HttpContext.Current.User = principal;
            PrincipalInfo.CurrentPrincipal = principal;
            SecurityContext.Current = new SecurityContext(new Environment(memberName == null ? null : new Member(memberName, _key)), (ISecurityProvider)SecurityContext.Current.SecurityManagerInstance);
            Profile = new VisitorProfile(memberName ?? _key.ToString(), memberName != null);
            typeof(HttpContext).GetProperty("Profile").SetValue(HttpContext.Current, Profile);
            Profile["MarketId"] = (string)marketId;
            SiteContext.Current.LanguageName = language;
            EPiServer.Globalization.ContentLanguage.PreferredCulture = new CultureInfo(language);
        }

        /// <summary>
        /// Saves the visitor's basket in the visitor's market: red 2 x 10 and white 1 x 20 (codes with the suffix), both
        /// in the cart's one shipment, under the current user's id (a guest's is the request's anonymous id, a member's his contact's id).
        /// </summary>
        public CartHelper Basket(string suffix)
        {
            var cart = new CartHelper(Cart.DefaultName, UserId, Market);
            foreach (var wine in new[] { "red", "white" })
            {
                var entry = new Entry { ID = wine + suffix, Name = wine, IsActive = true, ItemAttributes = new ItemAttributes { MinQuantity = 1, MaxQuantity = 10 } };
                var line = cart.AddEntry(entry, wine == "red" ? 2 : 1, false);
                line.ListPrice = line.PlacedPrice = wine == "red" ? 10m : 20m;
                line.ExtendedPrice = line.ListPrice * line.Quantity;
            }
            cart.Cart.AcceptChanges();
            return cart;
        }

        public void Dispose()
        {
            SecurityContext.Current = null;
            PrincipalInfo.CurrentPrincipal = _previous;
            HttpContext.Current = null;
            System.Threading.Thread.CurrentThread.CurrentCulture = _culture;
        }

        /// <summary>The profile of the site's profile section: its one property, MarketId, in the host's provider.</summary>
        private sealed class VisitorProfile : ProfileBase
        {
            private readonly MemoryProfileProvider _provider = new MemoryProfileProvider();
            private readonly SettingsContext _context = new SettingsContext();
            private readonly SettingsPropertyCollection _properties = new SettingsPropertyCollection();

            public VisitorProfile(string userName, bool isAuthenticated)
            {
                _provider.Initialize("MemoryProfileProvider", new System.Collections.Specialized.NameValueCollection { { "applicationName", "ECApplication" } });
                _context["UserName"] = userName;
                _context["IsAuthenticated"] = isAuthenticated;
                var property = new SettingsProperty("MarketId") { PropertyType = typeof(string), Provider = _provider, SerializeAs = SettingsSerializeAs.String };
                property.Attributes["AllowAnonymous"] = true;
                _properties.Add(property);
            }

            public override object this[string propertyName]
            {
                get { return _provider.GetPropertyValues(_context, _properties)[propertyName].PropertyValue; }
                set
                {
                    var values = _provider.GetPropertyValues(_context, _properties);
                    values[propertyName].PropertyValue = value;
                    _provider.SetPropertyValues(_context, values);
                }
            }
        }

        private sealed class Member : MembershipUser
        {
            private readonly string _name;
            private readonly Guid _key;
            public Member(string name, Guid key) { _name = name; _key = key; }
            public override string UserName => _name;
            public override object ProviderUserKey => _key;
            public override string Email => _name + "@example.com";
        }

        /// <summary>The signed-in member that the site's membership provider gives for the request, or none.</summary>
        private sealed class Environment : SecurityContext.ISecurityContextEnvironment
        {
            private readonly MembershipUser _user;
            public Environment(MembershipUser user) { _user = user; }
            public bool HostingEnvironment_IsHosted => false;
            public bool HttpContext_Current_IsNull => HttpContext.Current == null;
            public IPrincipal HttpContext_Current_User => HttpContext.Current.User;
            public IPrincipal Thread_CurrentPrincipal => PrincipalInfo.CurrentPrincipal;
            public TimeSpan SecurityConfigurationSection_Instance_Cache_UserTimeout => TimeSpan.Zero;
            public bool SecurityConfigurationSection_Instance_EnableSecurityScope => false;
            public string AppRoles_AdminRole => "Admins";
            public MembershipUser Membership_GetUser() => _user;
            public string SecurityCache_CreateCacheKey(params string[] keys) => string.Join(":", keys);
            public T SecurityCache_ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class => load();
        }
    }
}
