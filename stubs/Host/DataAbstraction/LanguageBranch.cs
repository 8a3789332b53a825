// Stands in for the CMS host framework: a language that content can be written in.
using System.Globalization;

namespace EPiServer.DataAbstraction
{
    public class LanguageBranch
    {
        public LanguageBranch(string languageID)
        {
            Culture = CultureInfo.GetCultureInfo(languageID);
        }

        public CultureInfo Culture { get; }

        public string LanguageID => Culture.Name;

        public string Name => Culture.NativeName;

        public bool Enabled { get; set; } = true;

        public LanguageBranch CreateWritableClone() => (LanguageBranch)MemberwiseClone();
    }
}
