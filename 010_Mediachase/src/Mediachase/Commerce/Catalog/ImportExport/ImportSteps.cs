namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Describes import steps
    /// </summary>
    enum ImportSteps
    {
        /// <summary>
        /// Initiation step
        /// </summary>
        Init,

        /// <summary>
        /// In progress import meta data schema
        /// </summary>
        StartImportMetaDataSchema,

        /// <summary>
        /// Complete import meta data schema
        /// </summary>
        EndImportMetaDataSchema,

        /// <summary>
        /// In progress import dictonaries
        /// </summary>
        StartImportDictionaries,

        /// <summary>
        /// Complete import dictionaries
        /// </summary>
        EndImportDictionaries,

        /// <summary>
        /// In progress import catalog properties
        /// </summary>
        StartImportCatalogProperties,

        /// <summary>
        /// Complete import catalog properties
        /// </summary>
        EndImportCatalogProperties,

        /// <summary>
        /// In progress import catalog nodes
        /// </summary>
        StartImportNodes,

        /// <summary>
        /// Complete import catalog nodes
        /// </summary>
        EndImportNodes,

        /// <summary>
        /// In progress import catalog entries
        /// </summary>
        StartImportEntries,

        /// <summary>
        /// Complete import catalog entries
        /// </summary>
        EndImportEntries,

        /// <summary>
        /// In progress import catalog node relations
        /// </summary>
        StartImportNodeRelations,

        /// <summary>
        /// Complete import catalog node relations
        /// </summary>
        EndImportNodeRelations,

        /// <summary>
        /// In progress import node entry relations
        /// </summary>
        StartImportNodeEntryRelations,

        /// <summary>
        /// Complete import node entry relations
        /// </summary>
        EndImportNodeEntryRelations,

        /// <summary>
        /// In progress import entry relations
        /// </summary>
        StartImportEntryRelations,

        /// <summary>
        /// Complete import entry relations
        /// </summary>
        EndImportEntryRelations,

        /// <summary>
        /// In progress import associations
        /// </summary>
        StartImportAssociations,

        /// <summary>
        /// Complete import associations
        /// </summary>
        EndImportAssociations,

        /// <summary>
        /// In progress import catalog item assets
        /// </summary>
        StartImportCatalogItemAssets,

        /// <summary>
        /// Complete import catalog item assets
        /// </summary>
        EndImportCatalogItemAssets,

        /// <summary>
        /// Import completed
        /// </summary>
        Finish
    }
}
