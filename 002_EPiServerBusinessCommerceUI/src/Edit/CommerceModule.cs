/*
 * Registers a shell module whose client view model carries two extra values: the commerce content
 * root id, read from the shared setting factory, and a fixed page size of 40 items.
 */
using EPiServer.Framework.Web.Resources;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Modules;


namespace EPiServer.Business.Commerce.UI.Edit
{
    public class CommerceModule : ShellModule
    {
        public CommerceModule(string name, string routeBasePath, string resourceBasePath) 
            : base(name, routeBasePath, resourceBasePath)
        {

        }

        public override ModuleViewModel CreateViewModel(ModuleTable moduleTable, IClientResourceService clientResourceService)
        {
            var moduleViewModel = new CommerceModuleViewModel(this, moduleTable, clientResourceService);
            moduleViewModel.commerceRoot = (SettingFactory.Instance.Setting.ContentRootId);
            moduleViewModel.itemPerPage = (40);
            return moduleViewModel;
        }
    }
}
