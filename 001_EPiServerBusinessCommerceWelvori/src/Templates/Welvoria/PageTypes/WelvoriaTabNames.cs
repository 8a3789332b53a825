namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Contains names of tabs on the EPiServer CMS edit view for Welvoria page type.
    /// </summary>
    public  static class WelvoriaTabNames
    {
        /// <summary>
        /// These strings are the tab captions shown to editors, so changing one moves properties
        /// onto a differently named tab.
        /// </summary>
        public const string Content = "Content";
        public const string SiteConfiguration = "Site Configuration";
        public const string FavouriteProducts = "Favourite Products";
        public const string Carousel = "Carousel";
        public const string ExternalLinks = "External Links";
        public const string Settings = "Settings";
    }
}
