using System.Web.Configuration;

namespace Mediachase.Commerce.Catalog.Internal
{
    /// <summary>
    /// Contains settings related to the legacy configuration that will be removed ASAP
    /// </summary>
    public static class LegacyConfiguration
    {
        private const string DisableLegacyConfigurationKey = "episerver:commerce.DisableLegacyConfiguration";

        private static bool? _disableLegacyConfig;

        /// <summary>
        /// Configuration that is using legacy configuration (web.config) should be disabled
        /// </summary>
        public static bool IsDisabled
        {
            get
            {
                // Read once, then cached for the process. Later changes to the setting are
                // ignored. There is no lock, so concurrent first calls may each parse.
                if (_disableLegacyConfig == null)
                {
                    bool value;
                    // A missing or unparseable value counts as false, which keeps legacy
                    // configuration enabled.
                    _disableLegacyConfig = bool.TryParse(WebConfigurationManager.AppSettings[DisableLegacyConfigurationKey], out value) ? value : false;
                }

                return _disableLegacyConfig.Value;
            }
        }
    }
}
