/*
 * Base user control for the Welvoria templates that resolves site navigation from settings stored
 * on the start page. Every StartPageData access loads the start page again through DataFactory,
 * and its properties are read by string name, so those names must match the HomePage properties.
 * LoginPath hands its result to AddReturnLink, which appends a ReturnUrl so the login link leads
 * back to the requesting page. Further helpers expose the authentication state and a country-name
 * lookup.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using System.Web;
    using System.Web.Security;

    using EPiServer.Business.Commerce.Welvoria.Extensions;
    using EPiServer.Business.Commerce.Welvoria.Helpers;
    using EPiServer.Core;
    using EPiServer.Web;

    using Mediachase.Commerce.Orders.Managers;

    public class ControlBase : UserControlBase
    {
        public string CssClass { get; set; }

        protected string MyWishListPagePath
        {
            get
            {
                // The as-cast yields null when the property is unset or not a page reference, and
                // that null selects the start-page fallback.
                var wishListPageLink = StartPageData["MyWishListPageLink"] as PageReference;

                if (wishListPageLink == null)
                {
                    return ContentReference.StartPage.GetFriendlyPageLink();
                }

                return wishListPageLink.GetFriendlyPageLink();
            }
        }

        protected PageData StartPageData
        {
            get
            {
                return DataFactory.Instance.GetPage(ContentReference.StartPage);
            }
        }

        protected virtual string GetPageLinkValueFromStartPage(string propertyName)
        {
            return PageHelper.GetPageLinkValueFromStartPage(propertyName);
        }

        protected string LoginPath
        {
            get
            {
                // StartPageData is checked for null before it is indexed. Each of the two accesses
                // here issues its own GetPage call.
                var loginPageLink = StartPageData == null ? PageReference.EmptyReference : StartPageData["LoginPageLink"] as PageReference;
                string loginPath;

                // IsNullOrEmpty covers both a null cast result and an empty reference, and either
                // one falls back to the login URL configured for forms authentication.
                if (PageReference.IsNullOrEmpty(loginPageLink))
                {
                    loginPath = FormsAuthentication.LoginUrl;
                }
                else
                {
                    var page = DataFactory.Instance.GetPage(loginPageLink);
                    // A null page gives an empty base URL, to which AddReturnLink still appends
                    // the ReturnUrl query.
                    loginPath = page == null ? string.Empty : page.LinkURL;
                }

                return AddReturnLink(loginPath);
            }
        }

        protected string AddReturnLink(string loginUrl)
        {
            // An incoming ReturnUrl is kept, so chained redirects still lead back to the first
            // page requested. Only when there is none is the current raw URL used; for example, on
            // /shop/basket?x=1 the login link carries ReturnUrl set to /shop/basket?x=1.
            var returnUrl = Request["ReturnUrl"];

            if (string.IsNullOrEmpty(returnUrl))
            {
                returnUrl = Request.RawUrl;
            }

            var uriBuilder = new UrlBuilder(loginUrl);
            uriBuilder.QueryCollection.Add("ReturnUrl", returnUrl);

            // With friendly URLs enabled, the built URL is rewritten in place into its external
            // form using UTF-8 before it is returned.
            if (UrlRewriteProvider.IsFurlEnabled)
            {
                Global.UrlRewriteProvider.ConvertToExternal(uriBuilder, null, System.Text.Encoding.UTF8);
            }

            return uriBuilder.ToString();
        }

        protected bool IsAuthenticated
        {
            get
            {
                // This relies on HttpContext.Current, so it only works while a request is being
                // handled.
                return HttpContext.Current.User.Identity.IsAuthenticated;
            }
        }

        /// <summary>
        /// Returns an empty string for a null code. Any other code is looked up, and the first
        /// row's Name is HTML-encoded for direct output; a code with no row gives an empty string.
        /// </summary>
        protected string GetCountryName(object countryCode)
        {
            if (countryCode == null)
            {
                return string.Empty; 
            }

            var countryTable = CountryManager.GetCountry(countryCode.ToString(), false).Country;

            // Checking the row count first keeps the [0] index below from throwing.
            if (countryTable.Rows.Count == 0)
            {
                return string.Empty;
            }

            return countryTable[0]["Name"]
                .ToString()
                .ToHtmlEncoded();
        }
    }
}
