using EPiServer.Framework;
using EPiServer.Logging;
using Mediachase.Commerce.BackgroundTasks;
using Mediachase.Commerce.Catalog.ImportExport;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Background task for importing a catalog from a given file.
    /// </summary>
    public class ImportJob : IBackgroundTask
    {
        /// <summary>
        /// The default name of the xml file inside the zip file.
        /// </summary>
        public static readonly string DefaultXmlFileInZip = "Catalog.xml";
        /// <summary>
        /// With no archive the first stage is skipped, so stage indexes differ between the two
        /// paths.
        /// </summary>
        private static readonly string[] _stages = new[] { "Extract", "Import" };
        private static ILogger log = LogManager.GetLogger(typeof(ImportJob));

        private string _sourceFile;
        private string _sourceInArchive;
        private bool _overwriteDuplicates;
        private bool _isModelsAvailable;
        private Action<IBackgroundTaskMessage> _addMessage;
        private CancellationToken _cancellationToken;

        /// <summary>
        /// Gets the type of the job to execute.
        /// </summary>
        /// <value>The type of the job to execute.</value>
        public Type BackgroundTaskType
        {
            get { return typeof(ImportJob); }
        }

        /// <summary>
        /// Gets the arguments for running the job.
        /// </summary>
        /// <value>The arguments, can be null.</value>
        /// <remarks>The arguments must be serializable to string, and reproducable into a list of arguments in the constructor.</remarks>
        public IDictionary<string, string> TaskArguments
        {
            get
            {
                // Keys must match the dictionary constructor so the job can be rebuilt from these
                // arguments; the comparer makes the keys case-insensitive.
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    {"SourceFile", _sourceFile},
                    {"SourceInArchive", _sourceInArchive},
                    {"OverwriteDuplicates", _overwriteDuplicates.ToString()},
                    {"IsModelsAvailable", _isModelsAvailable.ToString()}
                };
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportJob"/> class.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        public ImportJob(IDictionary<string, string> arguments)
        {
            Validator.ThrowIfNull("arguments", arguments);

            string sourceFile;
            if (!arguments.TryGetValue("SourceFile", out sourceFile))
            {
                throw new ArgumentException("SourceFile not found in arguments.", "arguments");
            }

            string sourceInZip;
            if (!arguments.TryGetValue("SourceInArchive", out sourceInZip))
            {
                throw new ArgumentException("SourceInArchive not found in arguments.", "arguments");
            }

            string overwriteDuplicatesStr;
            if (!arguments.TryGetValue("OverwriteDuplicates", out overwriteDuplicatesStr))
            {
                throw new ArgumentException("OverwriteDuplicates not found in arguments.", "arguments");
            }
            bool overwriteDuplicates;
            // bool.TryParse accepts "True" and "False" in any case, which matches what
            // bool.ToString writes in TaskArguments.
            if (!bool.TryParse(overwriteDuplicatesStr, out overwriteDuplicates))
            {
                throw new ArgumentException("overwriteDuplicates is not a valid bool.", "arguments");
            }

            // Arguments written before IsModelsAvailable was added, or holding no valid bool, get
            // the default of true.
            string isModelsAvailableStr;
            bool isModelsAvailable;
            if (!arguments.TryGetValue("IsModelsAvailable", out isModelsAvailableStr) || !bool.TryParse(isModelsAvailableStr, out isModelsAvailable))
            {
                isModelsAvailable = true;
            }

            this.Initialize(sourceFile, sourceInZip, overwriteDuplicates, isModelsAvailable);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportJob"/> class.
        /// </summary>
        /// <param name="sourceZipFile">The source file in a zip file.</param>
        /// <param name="overwriteDuplicates">if set to <c>true</c> overwrites duplicates.</param>
        public ImportJob(string sourceZipFile, bool overwriteDuplicates)
        {
            Validator.ThrowIfNullOrEmpty("sourceZipFile", sourceZipFile);
            // A null archive entry makes Execute treat the source as a plain file and skip the
            // extract stage.
            this.Initialize(sourceZipFile, null, overwriteDuplicates);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportJob"/> class.
        /// </summary>
        /// <param name="sourceZipFile">The source file in a zip file.</param>
        /// <param name="sourceXmlInZip">The name of the xml file inside the zip.</param>
        /// <param name="overwriteDuplicates">if set to <c>true</c> overwrites duplicates.</param>
        public ImportJob(string sourceZipFile, string sourceXmlInZip, bool overwriteDuplicates)
        {
            Validator.ThrowIfNullOrEmpty("sourceZipFile", sourceZipFile);
            Validator.ThrowIfNullOrEmpty("sourceXmlInZip", sourceXmlInZip);
            this.Initialize(sourceZipFile, sourceXmlInZip, overwriteDuplicates);
        }

        public ImportJob(string sourceZipFile, string sourceXmlInZip, bool overwriteDuplicates, bool isModelsAvailable)
        {
            Validator.ThrowIfNullOrEmpty("sourceZipFile", sourceZipFile);
            Validator.ThrowIfNullOrEmpty("sourceXmlInZip", sourceXmlInZip);
            this.Initialize(sourceZipFile, sourceXmlInZip, overwriteDuplicates, isModelsAvailable);
        }

        private void Initialize(string sourceFile, string sourceInArchive, bool overwriteDuplicates, bool isModelsAvailable = true)
        {
            _sourceFile = sourceFile;
            _sourceInArchive = sourceInArchive;
            _overwriteDuplicates = overwriteDuplicates;
            _isModelsAvailable = isModelsAvailable;
        }

        /// <summary>
        /// Executes the import.
        /// </summary>
        /// <returns><c>true</c> when the import has finished.</returns>
        public bool Execute(Action<IBackgroundTaskMessage> addMessage, CancellationToken cancellationToken)
        {
            string sourceFile;
            // the directory to delete after import is done.
            string tempDirectory = null;
            // the directory the import reads from.
            string importDirectory;

            try
            {
                _addMessage = addMessage;
                _cancellationToken = cancellationToken;

                string[] stages;
                int stageIndex = 0;

                // A null archive entry means the source is a plain file, not a zip.
                if (_sourceInArchive != null)
                {
                    stages = _stages;
                    DoExtractArchive(stages, stageIndex, out sourceFile, out tempDirectory);
                    importDirectory = tempDirectory;
                    ++stageIndex;
                }
                else
                {
                    stages = _stages.Skip(1).ToArray();
                    sourceFile = Path.GetFullPath(_sourceFile);
                    // The source file's own directory is read, and is not deleted in finally.
                    importDirectory = Path.GetDirectoryName(sourceFile);
                }

                // The import reads from the directory, not from the file name chosen above.
                DoImport(stages, stageIndex, importDirectory);

                return true;
            }
            catch (Exception e)
            {
                log.Log(Level.Error, "Import failed with exception: ", e);
                // The exception is logged and then rethrown so the caller still sees the failure.
                throw;
            }
            finally
            {
                if (tempDirectory != null)
                {
                    // This runs on success, failure and cancellation alike.
                    TryDeleteDirectory(tempDirectory);
                }

                // Drops the callback so later progress events from a finished job cannot report to
                // it.
                _addMessage = null;
            }
        }

        private void DoExtractArchive(string[] stages, int stageIndex, out string sourceFile, out string sourceDirectory)
        {
            var tempDirectory = CreateTempDirectory();

            var packageFile = new FileInfo(_sourceFile);
            // Progress is counted in compressed bytes against the size of the archive file, and is
            // cast to int for messages.
            var totalProgress = packageFile.Length;
            long completedProgress = 0;

            _addMessage(new TaskInfoMessage("Preparing to unpack zip file.", stages[stageIndex], stageIndex, stages.Length, 0, (int)totalProgress));

            int lastReportedProgress = 0;
            // report progress every 1mb
            int reportProgressFrequency = 1 * 1024 * 1024;

            using (var archive = ZipFile.OpenRead(_sourceFile))
            {
                foreach (var entry in archive.Entries)
                {
                    _cancellationToken.ThrowIfCancellationRequested();

                    // Reports at least every 1 MB of compressed data, so a small archive may show
                    // only the start and end messages.
                    if (completedProgress - lastReportedProgress >= reportProgressFrequency || completedProgress == totalProgress)
                    {
                        var progressMessage = new TaskInfoMessage($"Extracting zip archive ({completedProgress}/{totalProgress} bytes)...", stages[stageIndex], stageIndex, stages.Length, (int)completedProgress, (int)totalProgress);
                        _addMessage(progressMessage);
                        lastReportedProgress = (int)completedProgress;
                    }

                    // Only the entry name is used, so folders inside the archive are flattened and
                    // entries with the same name overwrite each other; a folder entry has no name.
                    if (entry.Name.Length > 0)
                    {
                        entry.ExtractToFile(Path.Combine(tempDirectory, entry.Name), true);
                    }
                    completedProgress += entry.CompressedLength;
                }
            }
            _addMessage(new TaskInfoMessage("Unpacked zip file.", stages[stageIndex], stageIndex, stages.Length, (int)totalProgress, (int)totalProgress));

            sourceFile = Path.Combine(tempDirectory, _sourceInArchive);
            sourceDirectory = tempDirectory;
        }

        private void DoImport(string[] stages, int stageIndex, string sourceDirectory)
        {
            var saver = new CatalogImportExport
            {
                IsModelsAvailable = _isModelsAvailable
            };
            saver.ImportExportProgressMessage += delegate (object s, ImportExportEventArgs e)
            {
                // A percentage of 37.5 becomes step 3750 out of 10000, giving two decimal places.
                var currentStep = (int)Math.Round(e.CompletedPercentage * 100);
                var msg = new TaskInfoMessage(e.Message, stages[stageIndex], stageIndex, stages.Length, currentStep, 10000);
                _addMessage(msg);
            };
            saver.Import(sourceDirectory, _overwriteDuplicates);
        }

        /// <summary>
        /// Path.GetTempFileName creates a unique file; deleting it and making a folder with the
        /// same name gives a unique temp folder.
        /// </summary>
        private static string CreateTempDirectory()
        {
            int retryCount = 3;
            string result = null;

            do
            {
                try
                {
                    result = Path.GetTempFileName();
                    File.Delete(result);
                    Directory.CreateDirectory(result);
                }
                catch
                {
                    result = null;
                    // Tries three times, then rethrows the last error.
                    if (--retryCount <= 0)
                    {
                        throw;
                    }
                }
            }
            while (result == null);

            return result;
        }

        private static void TryDeleteDirectory(string directory)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }

            try
            {
                Directory.Delete(directory, true);
            }
            catch
            {
                // just swallow, so we still have a chance to finish reporting the result to the user.
            }
        }
    }
}
