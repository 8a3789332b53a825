namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using System.Collections;

    using Mediachase.Commerce.Catalog;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using Mediachase.Commerce.Engine;

    /// <summary>
    /// Base of the units placed on an entry's detail template: the template hands on the entry code
    /// (<see cref="IContextUserControl.LoadContext"/>, "Code"), or a caller sets the entry.
    /// </summary>
    public class DisplayModuleControlBase : ControlBase, IContextUserControl
    {
        private Entry _entry;

        public string Code { get; set; }

        public Entry Entry
        {
            get
            {
                if (_entry == null && !string.IsNullOrEmpty(Code))
                {
                    _entry = CatalogContext.Current.GetCatalogEntry(Code, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull));
                }

                return _entry;
            }
            set
            {
                _entry = value;
            }
        }

        public void LoadContext(IDictionary context)
        {
            Code = (string)context["Code"];
        }
    }
}
