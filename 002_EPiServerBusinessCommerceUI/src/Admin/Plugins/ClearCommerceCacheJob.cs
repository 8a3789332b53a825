/*
 * Clears the catalog page provider's cached data as a scheduled job and returns a localized
 * message describing the outcome. Failures are caught, logged with the exception, and returned as
 * a localized failure message instead of being rethrown.
 */
using System;
using System.Text;
using EPiServer.Framework.Localization;
using EPiServer.PlugIn;
using EPiServer.ServiceLocation;
using log4net;

namespace EPiServer.Business.Commerce.UI.Admin.Plugins
{
    [ScheduledPlugIn(DisplayName = "Clear Commerce Cache", Description = "A scheduled job for clearing Commece cache data.", LanguagePath = "/Commerce/admin/plugins/removecachejob")]
    public class ClearCommerceCacheJob
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ClearCommerceCacheJob));

        /// <summary>
        /// The returned string is the job's result text, and both outcomes read their wording from
        /// the /Commerce/admin/plugins/removecachejob resource path.
        /// </summary>
        public static string Execute()
        {
            try
            {
                Business.Commerce.Providers.CatalogPageProvider.ClearCacheData();
                return LocalizationService.GetString("/Commerce/admin/plugins/removecachejob/successmessage");
            }
            catch(Exception ex)
            {
                Logger.Error(GetFailedMessage(), ex);
                return GetFailedMessage();
            }
        }

        private static string GetFailedMessage()
        {
            return LocalizationService.GetString("/Commerce/admin/plugins/removecachejob/failedmessage");
        }

        private static LocalizationService LocalizationService
        {
            // The service is resolved from the service locator on every access, so these static
            // members need no injected instance.
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }
    }
}
