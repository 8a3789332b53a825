// Stands in for the CMS host framework: the base of the pages of the editing and admin UI.
using System.Web.UI;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;

namespace EPiServer.UI
{
    public class SystemPageBase : Page
    {
        private EPiServer.ClientScript.ScriptManager _scriptManager;

        protected LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }

        /// <summary>
        /// Typed access to the registered services.
        /// </summary>
        protected ServiceLocationHelper Locate
        {
            get { return new ServiceLocationHelper(ServiceLocator.Current); }
        }

        /// <summary>
        /// Wires client event listeners into this page.
        /// </summary>
        public EPiServer.ClientScript.ScriptManager ScriptManager
        {
            get { return _scriptManager ?? (_scriptManager = new EPiServer.ClientScript.ScriptManager()); }
        }
    }
}
