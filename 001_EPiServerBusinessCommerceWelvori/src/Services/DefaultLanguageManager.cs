/*
 * Translates a key through the LocalizationService fetched from the service locator on each call.
 */
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    internal class DefaultLanguageManager : ILanguageManager
    {
        public string Translate(string key)
        {
            return ServiceLocator.Current.GetInstance<LocalizationService>().GetString(key);
        }
    }
}
