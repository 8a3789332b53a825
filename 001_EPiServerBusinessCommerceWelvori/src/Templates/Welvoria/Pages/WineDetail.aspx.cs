/*
 * Renders a catalog entry's detail page from data the route supplies. The entry code and the
 * entry's catalog data come from route data tokens and are cached in fields after the first read.
 * On load, the page adds a template control chosen by the entry's template name to a placeholder
 * and records the entry in browse history. It then writes description and keywords meta tags and
 * counts a view on the first request only. The meta tags fall back to the site name, page title
 * and code when the entry has no SEO text for the page's language.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using Mediachase.Commerce.Catalog.Dto;
using System.IO;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Configuration;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages
{
    public partial class WineDetail : PageBase<WineDetailPage>
    {
        private string _code;

        public string Code
        {
            get
            {
                // A null or empty cached code makes every read look up the route token again,
                // until the token gives a non-empty value.
                if (string.IsNullOrEmpty(_code))
                {
                    _code = (string)RouteData.DataTokens["ec"];
                }
                return _code;
            }
            set { _code = value; }
        }

        protected string FooterAdvertise
        {
            get { return CurrentPage.GetXhtmlProperty("BottomAdvertise"); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadProductDetailControl();
            if (CurrentCatalogEntry != null && BreadcrumbsFactory.HavePageProvider())
            {
                var searchItem = CurrentCatalogEntry.CatalogItemSeo.FirstOrDefault(s => string.Equals(s.LanguageCode, CurrentPage.LanguageBranch, StringComparison.OrdinalIgnoreCase));
                string seoTitle = searchItem == null || string.IsNullOrEmpty(searchItem.Title) ? CurrentCatalogEntry.CatalogEntry[0].Name : searchItem.Title;
            }
            AddMetaContent();
            // Views are not counted on postbacks, so form submissions on this page do not add
            // views.
            if (!IsPostBack)
                CmoGadgetController.IncreaseView(this.Code);

        }

        private void AddMetaContent()
        {
            CatalogEntryDto.CatalogItemSeoRow searchItem = DetailPageRenderController.GetSearchItemByCurrentLanguage(CurrentCatalogEntry, CurrentPage.LanguageBranch);

            var metaDesc = new HtmlMeta { Name = "description" };
            var metaKey = new HtmlMeta { Name = "keywords" };
            Page.Header.Controls.Add(metaDesc);
            Page.Header.Controls.Add(metaKey);

            // With no SEO row or a blank description, the content joins the site name, page title
            // and code, for example "Welvoria, Red Wine, W100".
            if (searchItem == null || string.IsNullOrEmpty(searchItem.Description.Trim()))
            {
                metaDesc.Content = string.Join(", ", Settings.Instance.SiteDisplayName, Page.Title, Code);
            }
            else
            {
                metaDesc.Content = searchItem.Description;
            }
            if (searchItem == null || string.IsNullOrEmpty(searchItem.Keywords.Trim()))
            {
                metaKey.Content = string.Format("{0}, {1}", this.Translate("/Welvoria/BundleDetail/ViewDetails"), Code);
            }
            else
            {
                metaKey.Content = searchItem.Keywords;
            }
        }
        private CatalogEntryDto _currentCatalogEntry;
        private CatalogEntryDto CurrentCatalogEntry
        {
            get
            {
                // The entry is cached once it is non-null; if the route has no entry, the field
                // stays null and is read again on the next access.
                if (_currentCatalogEntry == null)
                {
                    _currentCatalogEntry = (CatalogEntryDto)RouteData.DataTokens["EntryDto"];
                }
                return _currentCatalogEntry;
            }
        }

        private void LoadProductDetailControl()
        {
            // Without a code, no control is loaded and no browse history is written.
            if (string.IsNullOrEmpty(Code))
                return;

            var detailController = new DetailPageRenderController();
            string contentID = "Template" + this.ID;
            // If the placeholder already holds a control with this ID, loading and recording
            // history are both skipped.
            Control control = ProductInfoHolder.FindControl(contentID);
            if (control == null)
            {
                string path = detailController.GetTemplatePath(CurrentCatalogEntry.CatalogEntry[0].TemplateName);
                if (string.IsNullOrEmpty(path))
                {
                    // If the entry's template name maps to no path, the request stops with a
                    // translated message naming the template and the code.
                    throw new NullReferenceException(string.Format(this.Translate("/Welvoria/catalog/catalogEntry/templateNotFound"),
                        CurrentCatalogEntry.CatalogEntry[0].TemplateName, Code));
                }
                try
                {
                    control = LoadControl(path);
                    DetailPageRenderController.LoadContextToControl(control, Code);
                }
                catch (HttpException ex)
                {
                    // A 404 while loading the control is rethrown as a file-not-found error that
                    // wraps the original; other HTTP errors pass through unchanged.
                    if (ex.GetHttpCode() == 404)
                        throw new FileNotFoundException(this.Translate("/Welvoria/catalog/catalogEntry/templateNotFound404"), ex);
                    else
                        throw;
                }
                
                ProductInfoHolder.Controls.Add(control);
                new RecentlyViewedController().AddBrowseHistory(Code);
            }
        }
    }
}
