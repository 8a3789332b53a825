/*
 * Base master page for MVC pages that exposes the MVC helpers Html, Ajax, Url, ViewData, TempData,
 * ViewContext and Writer to master page markup. Every one of these goes through the lazily
 * resolved ViewPage property: when the hosting page is itself a ViewPage it is reused, otherwise
 * CreateViewPage builds one wired to the current request.
 */
namespace EPiServer.Business.Commerce.UI.MasterPages
{
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using EPiServer.Framework.Web;
    using EPiServer.Framework.Web.Resources;
    using EPiServer.Security;
    using EPiServer.Shell.Web;
    using EPiServer.Shell.Navigation;

    /// <summary>
    /// This is the base master page for all MVC pages in the Commerce UI.
    /// </summary>
    public partial class CommerceSite : MasterPage
    {
        /// <summary>
        /// Cached once resolved, so all helper properties share one ViewPage for the rest of the
        /// request.
        /// </summary>
        ViewPage _viewPage;

        /// <summary>
        /// Builds a ViewPage from the current request context with empty ViewData and TempData, so
        /// the Url, Html and Ajax helpers work on a page not rendered by MVC.
        /// </summary>
        private ViewPage CreateViewPage()
        {
            var viewPage = new ViewPage();

            // requestcontext is required when using page helpers.
            RequestContext context = Context.GetRequestContext();
            viewPage.Url = new UrlHelper(context);

            // viewcontexts - required for using Html.RenderPartial
            ViewContext viewContext = new ViewContext();
            viewContext.HttpContext = context.HttpContext;
            viewContext.TempData = new TempDataDictionary();
            viewContext.ViewData = new ViewDataDictionary();
            viewPage.ViewContext = viewContext;
            viewPage.Html = new HtmlHelper<object>(viewContext, viewPage);
            viewPage.Ajax = new AjaxHelper<object>(viewContext, viewPage);
            return viewPage;
        }

        public AjaxHelper Ajax
        {
            get { return ViewPage.Ajax; }
        }

        public HtmlHelper Html
        {
            get { return ViewPage.Html; }
        }

        public object Model
        {
            // Read from ViewData, so with a built ViewPage it is null unless something sets the
            // model.
            get { return ViewData.Model; }
        }

        public TempDataDictionary TempData
        {
            get { return ViewPage.TempData; }
        }

        public UrlHelper Url
        {
            get { return ViewPage.Url; }
        }

        public ViewContext ViewContext
        {
            get { return ViewPage.ViewContext; }
        }

        public ViewDataDictionary ViewData
        {
            get { return ViewPage.ViewData; }
        }

        private ViewPage ViewPage
        {
            get
            {
                if (_viewPage == null)
                {
                    // Reusing the real page keeps its view data and model; a page is built only
                    // when the host is not a ViewPage.
                    _viewPage = this.Page as ViewPage;
                    if (_viewPage == null)
                    {
                        _viewPage = CreateViewPage();
                    }
                }
                return _viewPage;
            }
        }

        public HtmlTextWriter Writer
        {
            get { return ViewPage.Writer; }
        }
    }
}
