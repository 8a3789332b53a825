// Stands in for the CMS host framework: the base of Web Forms pages that show a page of the content tree.
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Framework.Localization;

namespace EPiServer
{
    /// <summary>
    /// A page template. Its current page is the one named by the "id" query parameter
    /// (a content reference such as "12" or "12_5"), unless set.
    /// </summary>
    public class PageBase : Page
    {
        private PageData _currentPage;

        public virtual PageData CurrentPage
        {
            get
            {
                if (_currentPage == null && ContentReference.TryParse(Request.QueryString["id"], out var link))
                {
                    _currentPage = GetPage(new PageReference(link));
                }
                return _currentPage;
            }
            set => _currentPage = value;
        }

        /// <summary>The translated string for the key of the user interface texts.</summary>
        public virtual string Translate(string key) => LocalizationService.Current.GetString(key);

        public virtual PageData GetPage(PageReference pageLink) => DataFactory.Instance.GetPage(pageLink);
    }

    /// <summary>A page template whose current page is of type <typeparamref name="TPageData"/>.</summary>
    public class PageBase<TPageData> : PageBase where TPageData : PageData
    {
        public new TPageData CurrentPage
        {
            get => base.CurrentPage as TPageData;
            set => base.CurrentPage = value;
        }
    }
}
