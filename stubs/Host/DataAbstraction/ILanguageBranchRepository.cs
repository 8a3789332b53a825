// Stands in for the CMS host framework: the languages content can be written in.
using System.Collections.Generic;

namespace EPiServer.DataAbstraction
{
    public interface ILanguageBranchRepository
    {
        IList<LanguageBranch> ListEnabled();

        /// <summary>The branch of the language; null when there is none.</summary>
        LanguageBranch Load(string languageID);

        void Save(LanguageBranch languageBranch);
    }
}
