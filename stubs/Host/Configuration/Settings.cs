// Stands in for the CMS host framework: the site settings of the config file.
using System.Configuration;

namespace EPiServer.Configuration
{
    /// <summary>
    /// Reads the settings from the appSettings of the config file, by the name of the property.
    /// </summary>
    public class Settings
    {
        /// <summary>Gets the settings of the running site.</summary>
        public static Settings Instance { get; } = new Settings();

        /// <summary>Gets the site's name as shown to visitors (appSettings "SiteDisplayName").</summary>
        public string SiteDisplayName => ConfigurationManager.AppSettings["SiteDisplayName"];

        /// <summary>Gets whether editors see the language user interface (appSettings "UIShowGlobalizationUserInterface"; false when not set).</summary>
        public bool UIShowGlobalizationUserInterface
        {
            get
            {
                bool value;
                return bool.TryParse(ConfigurationManager.AppSettings["UIShowGlobalizationUserInterface"], out value) && value;
            }
        }
    }
}
