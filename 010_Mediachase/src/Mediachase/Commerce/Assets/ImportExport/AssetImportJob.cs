/*
 * Runs an asset XML import as a background task. The job can be built from a string argument map,
 * which is parsed and validated and whose importer dependencies come from the service locator, or
 * directly from a file path, an option and an importer. TaskArguments turns the settings back into
 * the same two keys, with the option written by name, so the first constructor can rebuild the
 * job. Execute hands the caller's message callback to the importer for one import and returns the
 * importer's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using EPiServer.Framework;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.BackgroundTasks;

namespace Mediachase.Commerce.Assets.ImportExport
{
    public class AssetImportJob : IBackgroundTask
    {
        private string _sourceFile;
        private OverwriteOptionsEnum _overwriteOptions;
        private Action<IBackgroundTaskMessage> _addMessage;
        private CatalogItemAssetImportExport _assetImporter;

        public Type BackgroundTaskType => typeof(AssetImportJob);

        /// <summary>
        /// A new case-insensitive dictionary is built on each read; ToString("G") writes the enum
        /// name, which Enum.TryParse in the constructor accepts.
        /// </summary>
        public IDictionary<string, string> TaskArguments => new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
                { "SourceXmlFile", _sourceFile },
                { "OverwriteOptions", _overwriteOptions.ToString("G")}
            };


        public AssetImportJob(IDictionary<string, string> arguments)
        {
            Validator.ThrowIfNull(nameof(arguments), arguments);

            string sourceXmlFile;
            // Lookups use the comparer of the dictionary passed in, so key casing matters unless
            // that dictionary ignores it.
            if (!arguments.TryGetValue("SourceXmlFile", out sourceXmlFile))
            {
                throw new ArgumentException("SourceXmlFile not found in arguments.", nameof(arguments));
            }

            string strOverwriteOption;
            if (!arguments.TryGetValue("OverwriteOptions", out strOverwriteOption))
            {
                throw new ArgumentException("OverwriteOptions not found in arguments.", nameof(arguments));
            }

            OverwriteOptionsEnum overwriteOptions;
            // This overload of Enum.TryParse is case-sensitive and also accepts numeric text, so a
            // number such as "7" parses even if no named option has that value.
            if (!Enum.TryParse(strOverwriteOption, out overwriteOptions))
            {
                throw new ArgumentException("overwriteOptions is not a valid OverwriteOptionsEnum option.", nameof(arguments));
            }

            Initialize(
                sourceXmlFile,
                overwriteOptions,
                new CatalogItemAssetImportExport(
                    ServiceLocator.Current.GetInstance<Catalog.ICatalogSystem>(),
                    ServiceLocator.Current.GetInstance<EPiServer.IContentLoader>(),
                    ServiceLocator.Current.GetInstance<Catalog.NodeIdentityResolver>(),
                    ServiceLocator.Current.GetInstance<Catalog.EntryIdentityResolver>(),
                    ServiceLocator.Current.GetInstance<EPiServer.Web.IMimeTypeResolver>())
                );
        }

        public AssetImportJob(string sourceXmlFile, OverwriteOptionsEnum overwriteOptions, CatalogItemAssetImportExport importer)
        {
            Validator.ThrowIfNull(nameof(sourceXmlFile), sourceXmlFile);

            Initialize(sourceXmlFile, overwriteOptions, importer);
        }

        private void Initialize(string sourceXmlFile, OverwriteOptionsEnum overwriteOptions, CatalogItemAssetImportExport importer)
        {
            _sourceFile = sourceXmlFile;
            _overwriteOptions = overwriteOptions;
            _assetImporter = importer;
        }

        public bool Execute(Action<IBackgroundTaskMessage> addMessage, CancellationToken cancellationToken)
        {
            bool taskSuccessfullyRun = false;
            try
            {
                string sourceXmlFile = null;
                _addMessage = addMessage;
                // A relative path is resolved against the process's current directory.
                sourceXmlFile = Path.GetFullPath(_sourceFile);

                taskSuccessfullyRun = DoImport(sourceXmlFile);
            }
            finally
            {
                // The callback is cleared even when the import throws, so the job holds no
                // reference to it between runs; the exception still reaches the caller.
                _addMessage = null;
            }

            return taskSuccessfullyRun;
        }

        private bool DoImport(string sourceXmlFile)
        {
            // The importer receives the callback before ImportXml runs, so its messages reach the
            // task runner.
            _assetImporter.AddMessage = _addMessage;
            return _assetImporter.ImportXml(sourceXmlFile, _overwriteOptions);
        }
    }
}
