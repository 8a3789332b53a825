/*
 * Base Web Forms page that resolves the content item addressed by the current request's route. It
 * loads the item through the service-located IContentLoader, in the request's language or, when
 * the route has none, in the master language. The typed CurrentContent keeps the first loaded item
 * for the page's lifetime, and the untyped IContentSource view returns that same object.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Web.Routing;

namespace EPiServer.Business.Commerce.UI.Edit
{
    public class ContentSourcePageBase<TContent> : Page, IContentSource<TContent>, IContentSource where TContent : IContent
    {
        private TContent _currentContent;
        public TContent CurrentContent
        {
            get
            {
                var reqContext = HttpContext.Current.Request.RequestContext;
                var contentLink = reqContext.GetContentLink();
                // The route link is read on every access, but a loaded item is returned as it is,
                // so later reads never reload even if the link has changed.
                if (_currentContent == null && !ContentReference.IsNullOrEmpty(contentLink))
                    _currentContent = this.Get<TContent>(contentLink);

                return _currentContent;
            }
        }

        IContent IContentSource.CurrentContent
        {
            get
            {
                return CurrentContent;
            }
        }

        public T Get<T>(ContentReference contentLink) where T : IContentData
        {
            var reqContext = HttpContext.Current.Request.RequestContext;
            // A route without a language segment loads the master language branch; otherwise the
            // named language branch is requested.
            var langSelector = string.IsNullOrEmpty(reqContext.GetLanguage()) ? LanguageSelector.MasterLanguage() : new LanguageSelector(reqContext.GetLanguage());
            return 
                ServiceLocator.Current.GetInstance<IContentLoader>()
                .Get<T>(contentLink, langSelector);   
        }

        public IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContentData
        {
            // Children are loaded without a language selector, unlike Get.
            return ServiceLocator.Current.GetInstance<IContentLoader>().GetChildren<T>(contentLink);
				
        }
    }
}
