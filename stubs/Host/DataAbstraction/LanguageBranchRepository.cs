// Stands in for the CMS host framework: the languages content can be written in, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;

namespace EPiServer.DataAbstraction
{
    /// <summary>
    /// Holds the language branches of the site, shared by every instance. Like a new site it starts
    /// with English as its one enabled language. Loaded and saved branches are copies, so a loaded
    /// branch changes only when it is saved.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(ILanguageBranchRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    public class LanguageBranchRepository : ILanguageBranchRepository
    {
        private static readonly List<LanguageBranch> Branches = new List<LanguageBranch> { new LanguageBranch("en") };

        public IList<LanguageBranch> ListEnabled()
        {
            lock (Branches)
            {
                return Branches.Where(b => b.Enabled).Select(b => b.CreateWritableClone()).ToList();
            }
        }

        public LanguageBranch Load(string languageID)
        {
            lock (Branches)
            {
                return Branches.FirstOrDefault(b => string.Equals(b.LanguageID, languageID, StringComparison.OrdinalIgnoreCase))?.CreateWritableClone();
            }
        }

        public void Save(LanguageBranch languageBranch)
        {
            lock (Branches)
            {
                Branches.RemoveAll(b => string.Equals(b.LanguageID, languageBranch.LanguageID, StringComparison.OrdinalIgnoreCase));
                Branches.Add(languageBranch.CreateWritableClone());
            }
        }
    }
}
