// Stands in for the CMS host framework: a module of the editing shell.
using EPiServer.Framework.Web.Resources;

namespace EPiServer.Shell.Modules
{
    public class ShellModule
    {
        public ShellModule(string name, string routeBasePath, string resourceBasePath)
        {
            Name = name;
            RouteBasePath = routeBasePath;
            ResourceBasePath = resourceBasePath;
        }

        public string Name { get; private set; }

        public string RouteBasePath { get; private set; }

        public string ResourceBasePath { get; private set; }

        /// <summary>
        /// The model the client gets for the module.
        /// </summary>
        public virtual ModuleViewModel CreateViewModel(ModuleTable moduleTable, IClientResourceService clientResourceService)
        {
            return new ModuleViewModel(this, moduleTable, clientResourceService);
        }
    }
}
