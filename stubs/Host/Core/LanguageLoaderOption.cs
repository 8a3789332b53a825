// Stands in for the CMS host framework: the language option for loading content.
namespace EPiServer.Core
{
    public class LanguageLoaderOption : LoaderOption
    {
        /// <summary>Loads content in its master language.</summary>
        public static LanguageLoaderOption MasterLanguage() => new LanguageLoaderOption();
    }
}
