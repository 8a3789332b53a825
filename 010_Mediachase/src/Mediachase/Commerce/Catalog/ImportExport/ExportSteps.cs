namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Describes export steps
    /// </summary>
    enum ExportSteps
    {
        /// <summary>
        /// Initiation step
        /// </summary>
        Init,

        /// <summary>
        /// In progress export dictionaries
        /// </summary>
        StartExportDictionaries,

        /// <summary>
        /// Complete export dictionaries
        /// </summary>
        EndExportDictionaries,

        /// <summary>
        /// In progress export catalog nodes
        /// </summary>
        StartExportCatalogNodes,

        /// <summary>
        /// CompleteExport catalog nodes
        /// </summary>
        EndExportCatalogNodes,

        /// <summary>
        /// In progress export catalog entries
        /// </summary>
        StartExportCatalogEntries,

        /// <summary>
        /// Complete export catalog entries
        /// </summary>
        EndExportCatalogEntres,

        /// <summary>
        /// In progress export catalog relations
        /// </summary>
        StartExportCatalogRelations,

        /// <summary>
        /// Complete export catalog relations
        /// </summary>
        EndExportCatalogRelations,

        /// <summary>
        /// In progress export assets
        /// </summary>
        StartExportCatalogItemAssets,

        /// <summary>
        /// Complete export assets
        /// </summary>
        EndExportCatalogItemAssets,

        /// <summary>
        /// Exporting is done
        /// </summary>
        Finish
    }
}
