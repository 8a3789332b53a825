/*
 * Backs a dialog for editing a product link. On first load it reads the "url" query value and
 * removes any configured site host name from it. It then looks up the catalog product that the
 * link points to, pre-fills the product picker, and fills the frame and language drop-downs. On
 * postback it builds the product view page URL from the chosen code and language, sets it as the
 * dialog's return href, and closes the dialog. ErrorMessage gives the markup an escaped warning
 * when an existing link no longer resolves to an active product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.HttpModules;
using EPiServer.Configuration;
using EPiServer.DataAbstraction;
using EPiServer.ClientScript;
using EPiServer.ClientScript.Events;
using EPiServer.Framework.Configuration;
using EPiServer.ServiceLocation;
using EPiServer.UI;
using EPiServer.UI.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using log4net;
using EPiServer.DataAccess;
using EPiServer.Framework.Localization;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker.ProductLink
{
    public class ProductLinkProperties : SystemPageBase
    {
        /// <summary>
        /// Only written to when the incoming link cannot be parsed as a URI.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof (ProductLinkProperties));

        protected System.Web.UI.WebControls.DropDownList linklanguages;
        protected SelectProductControl selectProductControl;
        protected System.Web.UI.WebControls.DropDownList linkframe;
        protected EPiServer.UI.WebControls.TabStrip actionTab;
        protected EPiServer.UI.WebControls.Tab WebPageTab;
        protected System.Web.UI.WebControls.Panel tabView;
        protected System.Web.UI.WebControls.Panel WebPagePanel;
        protected EPiServer.UI.WebControls.ToolButton OkButton;
        protected EPiServer.UI.WebControls.ToolButton DeleteButton;

        protected string ErrorMessage
        {
            get
            {
                // Non-empty only when a link was passed in and did not resolve to an active
                // product. Both strings are escaped for script, and the verbatim "\n\n" stays a
                // JavaScript escape, so the joined message shows a blank line between them.
                if(this.IsProductLink && this.ProductNotFound)
                {
                    return ScriptResourceHelper.EscapeForScript(this.LocalizationService.GetString("/Commerce/productlinkmceplugin/productlinkproperties/pagenotfoundmessage")) + @"\n\n"
                        + ScriptResourceHelper.EscapeForScript(this.LocalizationService.GetString("/Commerce/productlinkmceplugin/productlinkproperties/selectnewpagemessage"));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the frame.
        /// </summary>
        protected string Frame
        {
            // Kept in ViewState so it survives postbacks; PopulateFrameList compares frame names
            // against it to preselect one.
            get { return ViewState["_frame"] as string; }
            set { ViewState["_frame"] = value; }
        }

        /// <summary>
        /// Gets the hostnames for the entire enterprise.
        /// </summary>
        /// <value>The hostnames.</value>
        private static Dictionary<string, string> Hostnames
        {
            get
            {
                // Keys ignore case, so host matching in StripEnterpriseHostnames ignores case. The
                // dictionary is rebuilt on every access, and a host name listed twice makes Add
                // throw ArgumentException.
                var mapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (HostNameCollection hostNameCollection in EPiServerFrameworkSection.Instance.SiteHostMapping)
                {
                    foreach (HostNameElement hostNameElement in hostNameCollection)
                    {
                        mapping.Add(hostNameElement.Name, hostNameElement.Name);
                    }
                }

                return mapping;
            }
        }

        protected string Language { get; set; }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            // Set in PreInit because ASP.NET only accepts a master page change before Init.
            Page.MasterPageFile = UriSupport.ResolveUrlFromUIBySettings("MasterPages/EPiServerUI.Master");
        }

        protected string ProductNameFieldId
        {
            get
            {
                // Client ID for page script; empty when the picker exposes no display control.
                return this.selectProductControl.DisplayControl != null ? this.selectProductControl.DisplayControl.ClientID : string.Empty;
            }
        }

        protected bool IsProductLink
        {
            get;
            set;
        }

        protected bool ProductNotFound
        {
            get;
            set;
        }

        protected string ProductCodeFieldId
        {
            get
            {
                // Client ID of the hidden field that holds the product code; empty when the picker
                // has no value control.
                return this.selectProductControl.ValueControl != null ? this.selectProductControl.ValueControl.ClientID : string.Empty;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // On postback the page only builds the result URL and closes the dialog; the early
            // return skips the first-load setup below.
            if (Page.IsPostBack)
            {
                string script = "function CloseAfterPostback(e) {";
                string productUrl = string.Empty;
                var productCode = this.selectProductControl.ValueControl.Value;

                var language = this.Request.QueryString["language"];

                // Index 0 is the "automatically" entry with an empty value, so only an explicit
                // choice overrides the query-string language.
                if (this.linklanguages.SelectedIndex > 0)
                {
                    //language from right drop down list
                    language = this.linklanguages.SelectedValue;
                }

                productUrl = GetProductUrl(productCode, language);

                //Add language in link in case of multiple languages.
                if (this.linklanguages.SelectedIndex > 0)
                {
                    // The language parameter is added only for an explicit choice, so
                    // "automatically" links carry no fixed language.
                    productUrl = UriSupport.AddQueryString(productUrl, "epslanguage", language);
                }

                // JavaScriptStringEncode keeps the URL safe inside the single-quoted script
                // literal.
                script += "if(EPi.GetDialog().returnValue != undefined) EPi.GetDialog().returnValue.href = '" + HttpUtility.JavaScriptStringEncode(ResolveUrl(productUrl)) + "';";
                script += "EPi.GetDialog().Close(EPi.GetDialog().returnValue);}";
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "closeafterpostback", script, true);
                ScriptManager.AddEventListener(Page, new CustomEvent(EventType.DialogClose, "CloseAfterPostback"));
                return;
            }

            // On first load the client function Initialize runs when the dialog closes.
            ScriptManager.AddEventListener(Page, new CustomEvent(EventType.DialogClose, "Initialize"));

            // A missing "url" parameter becomes an empty string, which leaves IsProductLink false.
            string url = Server.UrlDecode(Request.QueryString["url"]) ?? string.Empty;
            string uri = url;

            // If parsing fails, the error is logged and the raw url is still used for the lookup.
            try
            {
                uri = StripEnterpriseHostnames(url);
            }
            catch (UriFormatException ex)
            {
                _log.ErrorFormat("Unable to parse url {0}: {1}", url, ex);
            }

            if (!string.IsNullOrEmpty(url))
            {
                this.IsProductLink = true;
            }

            
            var product = ProductUrlRewriteModule.GetProductByLink(new UrlBuilder(uri));
            if (product != null)
            {
                // Only the first key of the returned dictionary is used.
                var code = product.Keys.First();
                var productInfo = product[code];
                // The product counts as found only if its first entry row is active and the
                // current local time falls within StartDate and EndDate, both inclusive.
                if (productInfo != null && productInfo.CatalogEntry != null && productInfo.CatalogEntry.Rows.Count > 0 && productInfo.CatalogEntry[0].IsActive && productInfo.CatalogEntry[0].StartDate <= DateTime.Now && productInfo.CatalogEntry[0].EndDate >= DateTime.Now)
                {
                    this.selectProductControl.DisplayControl.Text = productInfo.CatalogEntry[0].Name;
                    this.selectProductControl.ValueControl.Value = productInfo.CatalogEntry[0].Code;
                }
                else
                {
                    this.ProductNotFound = true;
                }
            }
            else
            {
                this.ProductNotFound = true;
            }

            var builder = new UrlBuilder(uri);
            // Read from the stripped link, not from the request's own query string.
            this.Language = builder.QueryCollection["epslanguage"];

            //Populate list of frames
            this.PopulateFrameList(this.linkframe);

            //Populate Language list with Language names
            this.PopulateLanguageList(this.linklanguages);

            // Evaluates the page's binding expressions after the properties above have been set.
            this.DataBind();
        }

        private static string GetProductUrl(string entryCode, string language)
        {

            CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntryDto(entryCode);

            // Returns an empty string when the code matches no catalog entry.
            if (dto == null || dto.CatalogEntry == null || dto.CatalogEntry.Count == 0)
            {
                return string.Empty;
            }

            var catalogEntry = dto.CatalogEntry[0];

            var page = catalogEntry.GetProductViewPage(language);

            // A missing view page gives an empty URL, which the postback script still returns as
            // the href.
            var productUrl = page == null ? string.Empty : page.LinkURL;

            // Cuts from the first "&epslanguage=en-US" to the end, dropping any parameters after
            // it. For example, "/p.aspx?id=5&epslanguage=en-US&x=1" becomes "/p.aspx?id=5". No
            // other culture is matched, and neither is a leading "?".
            if (productUrl.Contains("&epslanguage=en-US"))
            {
                productUrl = productUrl.Substring(0, productUrl.IndexOf("&epslanguage=en-US", StringComparison.Ordinal));
            }
            return productUrl;
        }

        /// <summary>
        /// Populates the frame list.
        /// </summary>
        /// <param name="control">The control.</param>
        private void PopulateFrameList(DropDownList control)
        {
            if (control == null) return;

            // Starts at 1 because the blank item added next takes index 0.
            var selectedFrameIndex = 1;
            var frameCollection = EPiServer.DataAbstraction.Frame.List();
            control.Items.Add(new ListItem(null, null));

            foreach(EPiServer.DataAbstraction.Frame frame in frameCollection)
            {
                //Show Friendly frame name in Left drop down list and internal frame name in right drop down list
                control.Items.Add(new ListItem(frame.LocalizedDescription, frame.Name));

                //Get selected frame index in case of page being selected is from page tree
                if (string.Compare(this.Frame, frame.Name, true) == 0)
                {
                    control.SelectedIndex = selectedFrameIndex;
                }

                selectedFrameIndex++;
            }           
        }

        /// <summary>
        /// Populates the language list.
        /// </summary>
        /// <param name="control">The control.</param>
        private void PopulateLanguageList(DropDownList control)
        {
            var languages = this.Locate.LanguageBranchRepository().ListEnabled().ToList();
            // Always added first with an empty value. The postback code relies on this item being
            // at index 0.
            control.Items.Add(new ListItem(this.LocalizationService.GetString("/Commerce/productlinkmceplugin/productlinkproperties/automatically"), string.Empty));
            if (!Settings.Instance.UIShowGlobalizationUserInterface)
            {
                // With the globalization UI turned off, the list holds only the automatic entry.
                return;
            }
            foreach (var item in languages)
            {
                ListItem li = new ListItem(item.Name, item.LanguageID)
                                  {
                                      Selected =
                                          Request.QueryString["epslanguage"] == item.LanguageID
                                  };
                control.Items.Add(li);
            }
        }

        /// <summary>
        /// Strips the enterprise hostnames from the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        internal static string StripEnterpriseHostnames(string url)
        {
            // A malformed string makes this constructor throw UriFormatException, which OnLoad
            // catches.
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);
            // Only absolute links whose host is configured are shortened to path plus query; a
            // fragment is dropped. For example, an absolute link to "/shop/item?id=3" on a mapped
            // host becomes "/shop/item?id=3". Relative or foreign-host links are returned
            // unchanged.
            if(uri.IsAbsoluteUri && !string.IsNullOrEmpty(uri.AbsolutePath) && Hostnames.ContainsKey(uri.Host))
            {
                return uri.PathAndQuery;
            }

            return url;
        }
    }
}
