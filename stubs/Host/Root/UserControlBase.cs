// Stands in for the CMS host framework: the base of user controls placed on page templates.
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;

namespace EPiServer
{
    /// <summary>A user control whose current page is that of the page template it sits on.</summary>
    public class UserControlBase : UserControl
    {
        public virtual PageData CurrentPage => (Page as PageBase)?.CurrentPage;

        public ServiceLocationHelper Locate => new ServiceLocationHelper(ServiceLocator.Current);

        /// <summary>The service that translates the user interface texts.</summary>
        public LocalizationService LocalizationService => LocalizationService.Current;

        /// <summary>The translated string for the key of the user interface texts.</summary>
        public virtual string Translate(string key) => LocalizationService.Current.GetString(key);

        public virtual PageData GetPage(PageReference pageLink) => DataFactory.Instance.GetPage(pageLink);

        public virtual PageDataCollection GetChildren(PageReference pageLink) => DataFactory.Instance.GetChildren(pageLink);
    }
}
