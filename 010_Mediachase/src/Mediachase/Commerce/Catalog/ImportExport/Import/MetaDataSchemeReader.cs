namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    using System.Xml;
    using Mediachase.MetaDataPlus.Configurator;

    /// <summary>
    /// Defines the <see cref="MetaDataSchemeReader" />.
    /// </summary>
    internal class MetaDataSchemeReader
    {
        private readonly CatalogImportContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataSchemeReader"/> class.
        /// </summary>
        /// <param name="context">The context<see cref="CatalogImportContext"/>.</param>
        public MetaDataSchemeReader(CatalogImportContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The Read.
        /// </summary>
        /// <param name="reader">The reader<see cref="XmlReader"/>.</param>
        public void Read(XmlReader reader)
        {
            _context.ProgressManager.OnEvent("Start importing MetaData scheme", ImportSteps.StartImportMetaDataSchema);
            // ReadInnerXml advances the reader past the element, so the caller continues after the
            // scheme section.
            var xml = reader.ReadInnerXml();
            var installer = new MetaInstaller();
            installer.ImportExportProgressMessage += (source, msg) => _context.ProgressManager.OnEvent(msg, ImportSteps.StartImportMetaDataSchema);
            // Installer progress messages are reported under the start step until restore
            // finishes.
            installer.Restore(CatalogContext.MetaDataContext, xml);

            _context.ProgressManager.OnEvent("Finished importing MetaData scheme", ImportSteps.EndImportMetaDataSchema);
        }
    }
}
