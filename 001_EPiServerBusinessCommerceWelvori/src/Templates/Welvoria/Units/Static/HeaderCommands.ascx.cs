/*
 * Backs the header's account commands. It builds the create-account link from a start page
 * property and shows a shortened, HTML-encoded name for the signed-in user. On logout it redirects
 * to the current page in the default market's language. Each control instance builds its own
 * language controller from the site URL helpers and the language branch lookup.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    using System;
    using System.Web;
    using EPiServer.Business.Commerce.Welvoria.Controllers;
    using EPiServer.Business.Commerce.Welvoria.Extensions;
    using EPiServer.Business.Commerce.Welvoria.Helpers;
    using Mediachase.Commerce.Customers;

    public class HeaderCommands : ControlBase
    {
        protected System.Web.UI.WebControls.LoginView LoginViewControl;

        protected MarketPicker marketPicker;

        private LanguagePickerController _languageController = new LanguagePickerController(UriSupport.AbsoluteUrlBySettings, EPiServer.Global.UrlRewriteProvider.ConvertToExternal, DataFactory.Instance.GetLanguageBranches);

        protected string CreateAccountPath
        {
            get
            {
                // The cast gives null when the start page property is missing or is not a page
                // reference, and that value is passed on to GetFriendlyPageLink.
                var createAccountPageLink =
                  StartPageData["CreateAccountPageLink"] as EPiServer.Core.PageReference;
                return createAccountPageLink.GetFriendlyPageLink();
            }
        }

        public bool ShowLogin { get; set; }

        public string ContactName
        {
            get
            {
                string name = string.Empty;
                // The customer contact name is used first; when it is empty, the identity name is
                // used instead. Either one is shortened to a limit of 10 before encoding.
                string contactName = CustomerContext.Current.CurrentContactName;
                if (!string.IsNullOrEmpty(contactName))
                {
                    name = contactName.ToShorten(10, false);
                }
                else
                {
                    name = HttpContext.Current.User.Identity.Name.ToShorten(10, false);
                }

                return name.ToHtmlEncoded();
            }
        }

        protected void LoggedOut_Handler(object sender, EventArgs e)
        {
            // The query string is kept, and any hashtag request value is appended unchanged after
            // the link; for example, link /en/shop/ with hashtag #top gives /en/shop/#top before
            // ResolveUrlBySettings.
            var url = this._languageController.GetAbsoluteLink(this.CurrentPage.PageLink, Request.QueryString, new MarketStorage().GetDefaultMarket().DefaultLanguage.Name, CurrentPage.LinkURL);
            var hashTag = Request["hashtag"];

            Response.Redirect(EPiServer.UriSupport.ResolveUrlBySettings(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", url, hashTag)));
        }
    }
}
