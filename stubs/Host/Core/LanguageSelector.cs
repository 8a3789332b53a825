// Stands in for the CMS host framework: chooses the language branch content is loaded in.
namespace EPiServer.Core
{
    public class LanguageSelector
    {
        public LanguageSelector(string languageBranch)
        {
            LanguageBranch = languageBranch;
        }

        /// <summary>The branch to load; null for the master language.</summary>
        public string LanguageBranch { get; }

        public static LanguageSelector MasterLanguage() => new LanguageSelector(null);
    }
}
