// Stands in for the CMS host framework: the model of a shell module that the client gets.
using System;
using EPiServer.Framework.Web.Resources;

namespace EPiServer.Shell.Modules
{
    public class ModuleViewModel
    {
        public ModuleViewModel(ShellModule module, ModuleTable moduleTable, IClientResourceService clientResourceService)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }
            ModuleName = module.Name;
        }

        public string ModuleName { get; private set; }
    }
}
