/*
 * A page base class that sends any request that is not authenticated to a login page before the
 * page initializes. It adds the current address as a ReturnUrl query value. The login page comes
 * from the start page's "LoginPageLink" property. It falls back to FormsAuthentication.LoginUrl
 * when that property is empty or the page it names cannot be loaded. Response.Redirect with one
 * argument ends the response, so base.OnInit runs only for authenticated requests.
 */
using System;
using System.Text;
using System.Web.Security;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Core;
using EPiServer.Web;
using System.Web;

namespace EPiServer.Business.Commerce.Welvoria
{
    public class AuthorizedPageBase : PageBase
    {
        private const string QueryStringKey = "ReturnUrl";
        private readonly DataFactory _dataFactory;

        public AuthorizedPageBase ()
            : this(DataFactory.Instance)
        {
        }

        public AuthorizedPageBase (DataFactory dataFactory)
        {
            _dataFactory = dataFactory;
        }

        protected PageData StartPageData
        {
            // Loads the start page again on every access, so OnInit can fetch it twice.
            get { return _dataFactory.GetPage(PageReference.StartPage); }
        }

        protected override void OnInit (EventArgs e)
        {
            if (HttpContext.Current == null || !HttpContext.Current.Request.IsAuthenticated)
            {
                // With no start page, the empty reference leads to the FormsAuthentication
                // fallback below.
                var loginPageReference = (StartPageData == null)
                    ? PageReference.EmptyReference
                    : StartPageData["LoginPageLink"] as PageReference;

                string loginPageLink;

                if (PageReference.IsNullOrEmpty(loginPageReference))
                {
                    loginPageLink = FormsAuthentication.LoginUrl;
                }
                else
                {
                    var loginPage = _dataFactory.GetPage(loginPageReference);
                    loginPageLink = loginPage == null ? FormsAuthentication.LoginUrl : loginPage.LinkURL;
                }

                Response.Redirect(AddReturnLink(loginPageLink));

            }
            base.OnInit(e);
        }

        protected string AddReturnLink (string link)
        {
            // Request's indexer searches the query string, the form, the cookies and the server
            // variables. An incoming ReturnUrl is kept so that chained redirects point back to the
            // first target. For example, /orders?ReturnUrl=/cart gives ReturnUrl=/cart and not the
            // whole /orders address.
            var currentUrl = Request[QueryStringKey];
            if (string.IsNullOrEmpty(currentUrl))
            {
                currentUrl = Request.RawUrl;
            }

            var urlBuilder = new UrlBuilder(new Uri(link, UriKind.RelativeOrAbsolute));
            urlBuilder.QueryCollection.Add(QueryStringKey, currentUrl);

            // With friendly URLs on, the built link is rewritten to its external form before it is
            // returned.
            if (UrlRewriteProvider.IsFurlEnabled)
            {
                Global.UrlRewriteProvider.ConvertToExternal(urlBuilder, null, Encoding.UTF8);
            }

            return urlBuilder.ToString();
        }

        /// <summary>
        /// Virtual so that derived pages can change how start page link properties are resolved, as
        /// CompanyAuthorizedPageBase uses it.
        /// </summary>
        protected virtual string GetPageLinkValueFromStartPage (string propertyName)
        {
            return PageHelper.GetPageLinkValueFromStartPage(propertyName);
        }
    }
}
