/*
 * Extends the shell module view model with a commerce root id, a page size and a fixed provider
 * name; the constructor only passes its arguments to the base.
 */
using EPiServer.Framework.Web.Resources;
using EPiServer.Shell.Modules;

namespace EPiServer.Business.Commerce.UI.Edit
{
    public class CommerceModuleViewModel : ModuleViewModel
    {
        public CommerceModuleViewModel(ShellModule module, ModuleTable moduleTable, IClientResourceService clientResourceService)
            : base(module, moduleTable, clientResourceService)
        {
        }

        public int commerceRoot { get; set; }

        public int itemPerPage { get; set; }

        /// <summary>
        /// Read-only, with no setter, so every instance reports the same provider name.
        /// </summary>
        public string contentProviderName
        {
            get { return "CommerceContentProvider"; }
        }
    }
}
