/*
 * A newsletter signup control that gives its markup the captcha image address, the service address
 * and the signup text, and registers the client script that uses them.
 */
using System;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Web;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public partial class Newsletter : ControlBase
    {
        public string BasePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Pages/Captcha.aspx");
            }
        }

        protected string ServicePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Services/NewsletterService.svc/");
            }
        }

        protected override void OnLoad (EventArgs e)
        {
            base.OnLoad(e);
            // Registers jquery.newsletter.js under a fixed key.
            Page.RegisterClientScriptFile("jquery.newsletter.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.newsletter.js"));
        }

        protected string NewsLetterContent
        {
            get
            {
                // The current page's own "NewsletterContent" is used first, and the start page's
                // when it is absent. A value that is present but not a string gives null.
                return CurrentPage["NewsletterContent"] != null
                        ? CurrentPage["NewsletterContent"] as string
                        : StartPageData["NewsletterContent"] as string;
            }
        }
    }
}
