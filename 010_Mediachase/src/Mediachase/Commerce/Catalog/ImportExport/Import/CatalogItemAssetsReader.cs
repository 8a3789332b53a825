/*
 * Imports a catalog's item assets from an XML reader and forwards the asset importer's progress
 * messages to the import's progress manager. Read reports the start step, hooks a callback onto
 * the asset importer, runs its XML import with overwrite turned on, and then reports the end step.
 * The callback has to be assigned before ImportXml runs, or the asset messages are not relayed.
 */
using System;
using System.Xml;
using Mediachase.Commerce.Assets.ImportExport;
using Mediachase.Commerce.BackgroundTasks;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class CatalogItemAssetsReader
    {
        private readonly CatalogImportContext _context;
        private readonly CatalogItemAssetImportExport _assetImportExport;

        public CatalogItemAssetsReader(CatalogImportContext context, CatalogItemAssetImportExport assetImportExport)
        {
            _context = context;
            _assetImportExport = assetImportExport;
        }

        public void Read(XmlReader reader)
        {
            _context.ProgressManager.OnEvent("Start importing catalog item assets", ImportSteps.StartImportCatalogItemAssets);

            // Warning messages are reported through OnWarning and every other message through
            // OnEvent, both with the same computed progress value.
            Action<IBackgroundTaskMessage> messageAction = msg =>
            {
                // Progress is computed from the StartImportCatalogItemAssets step plus this stage's
                // share, so asset messages report relative to that step of the import.
                var progress = _context.ProgressManager.GetProgressPercentForImport(
                    (int)ImportSteps.StartImportCatalogItemAssets + msg.StageProgress / msg.StageTotalProgress);

                if (msg is TaskWarningMessage)
                {
                    _context.ProgressManager.OnWarning(msg.Message, progress);
                }
                else
                {
                    _context.ProgressManager.OnEvent(msg.Message, progress);
                }
            };
            // The callback is assigned on the shared asset importer, so it replaces any callback
            // that was set on that instance before.
            _assetImportExport.AddMessage = messageAction;

            // Overwrite is always passed here, whatever the import context's own Overwrite setting
            // is.
            _assetImportExport.ImportXml(reader, OverwriteOptionsEnum.Overwrite);

            _context.ProgressManager.OnEvent("Finished importing catalog item assets", ImportSteps.EndImportCatalogItemAssets);
        }
    }
}
