using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;

namespace EPiServer.Business.Commerce
{
    /// <summary>
    /// The settings of the commerce content in the edit UI.
    /// </summary>
    public class SettingFactory
    {
        private static readonly SettingFactory _instance = new SettingFactory();

        /// <summary>
        /// Gets the one instance.
        /// </summary>
        public static SettingFactory Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the current settings.
        /// </summary>
        public CommerceContentSetting Setting
        {
            get { return new CommerceContentSetting { ContentRootId = ServiceLocator.Current.GetInstance<ReferenceConverter>().GetRootLink().ID }; }
        }
    }

    /// <summary>
    /// Settings of the commerce content.
    /// </summary>
    public class CommerceContentSetting
    {
        /// <summary>
        /// Gets or sets the content id of the commerce root, the parent of the catalogs.
        /// </summary>
        public int ContentRootId { get; set; }
    }
}
