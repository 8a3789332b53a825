using System;
using System.Configuration;
using System.IO;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Assets;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Core;
using AppContext = Mediachase.Commerce.Core.AppContext;

namespace EPiServer.Business.Commerce.Tools.ImportAsset
{
    /// <summary>
    /// To import new package of images to replace old\broken images.
    /// </summary>
    public class AssetImporter
    {
        /// <summary>
        /// Reports progress to callers as a percentage plus a record count.
        /// </summary>
        public delegate void UpdateProgressDelegate(int percentage, int recordCount);

        public delegate string WriteHandler(object o);

        public delegate string WriteFormatHandler(string format, params object[] args);

        /// <summary>
        /// Private backing delegates for the Write and WriteFormat events. They are invoked without
        /// a null check, so at least one handler must be attached before Run is called.
        /// </summary>
        private WriteHandler OnWrite;
        private WriteFormatHandler OnWriteFormat;

        /// <summary>
        /// Turn verbose output on\off
        /// </summary>
        public bool Verbose { get; set; }

        /// <summary>
        /// Occures when program is about to print some output.
        /// </summary>
        public event WriteHandler Write
        {
            add { OnWrite += value; }
            remove { OnWrite -= value; }
        }

        /// <summary>
        /// Occures when program is about to print some output.
        /// This handler will be called for each import row
        /// </summary>
        public event WriteFormatHandler WriteFormat
        {
            add { OnWriteFormat += value; }
            remove { OnWriteFormat -= value; }
        }

        /// <summary>
        /// Cached after the first lookup, so the Images folder is found or created only once per
        /// importer instance.
        /// </summary>
        private FolderEntity _assetImagesFolder;
        /// <summary>
        /// Return a folder for "Images"
        /// </summary>
        public FolderEntity AssetImagesFolder
        {
            get
            {
                // This resolves RootId first. If RootId came back Empty, the Images folder is
                // looked up or created under an Empty parent.
                if (_assetImagesFolder == null)
                {
                    _assetImagesFolder = ExtensionMethods.GetOrCreateFolderEntity(RootId, Constants.IMAGES);
                }
                return _assetImagesFolder;
            }
        }

        /// <summary>
        /// Empty means the root has not been resolved yet. A failed lookup leaves it Empty, so the
        /// lookup runs again on the next access.
        /// </summary>
        private PrimaryKeyId _rootId = PrimaryKeyId.Empty;
        /// <summary>
        /// Return the root directory of EPiServer commerce assets.
        /// Only 1 root is allowed
        /// </summary>
        public PrimaryKeyId RootId
        {
            get
            {
                try
                {
                    // A null folder list or more than one root folder returns Empty without
                    // caching. An empty array passes this check and fails on the index below,
                    // which lands in the catch.
                    if (_rootId == PrimaryKeyId.Empty)
                    {
                        var rootFolders = FolderEntity.ListRootFolders();
                        if (rootFolders == null || rootFolders.Length > 1)
                        {
                            return PrimaryKeyId.Empty;
                        }
                        _rootId = rootFolders[0].PrimaryKeyId.Value;
                    }

                    return _rootId;
                }
                catch (Exception ex)
                {
                    // OnWrite is only called when Verbose is on. The exception is rethrown either
                    // way, so the caller must handle it.
                    if (Verbose)
                    {
                        OnWrite("Stop program!. Cannot get RootId: " + ex.StackTrace);
                    }
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AssetImporter()
        {
        }

        /// <summary>
        /// Run Asset Importer job.
        /// </summary>
        /// <param name="sourceMappingFile">File path that has asset mappings</param>
        /// <param name="sourceImageDirectory">File path that has image files to be imported</param>
        /// <returns>True if import succeeded</returns>
        public bool Run(string sourceMappingFile, string sourceImageDirectory)
        {
            // Both paths are validated before any Commerce context is touched, so bad arguments
            // fail without side effects.
            if (string.IsNullOrEmpty(sourceMappingFile) || string.IsNullOrEmpty(sourceImageDirectory))
            {
                throw new NullReferenceException("Parameters sourceMappingFile and sourceImageDirectory cannot be null");
            }

            if (!File.Exists(sourceMappingFile))
            {
                throw new FileNotFoundException(sourceMappingFile);
            }

            if (!Directory.Exists(sourceImageDirectory))
            {
                throw new FileNotFoundException(sourceImageDirectory);
            }

            // The application context must be set before DoWork, because the catalog calls in
            // ProcessMapping depend on it.
            InitCALRETECAppContext();

            DoWork(sourceMappingFile, sourceImageDirectory);

            // The ResultMessage passed here is not read. RunCompleted only prints the final 100%.
            RunCompleted(new ResultMessage());

            return true;
        }

        /// <summary>
        /// Name of the CALRETEC SQL connection string
        /// </summary>
        private const string CALRETEC_SQL_CONNECTION = "CalretecSqlConnection";

        /// <summary>
        /// Init AppContext. It is required for Commerce framework internal
        /// Assumption: each website has only 1 application only.
        /// </summary>
        private void InitCALRETECAppContext()
        {
            var appContext = AppContext.Current.GetApplicationDto();
            // With no application, or an inactive first one, the context is left unchanged and the
            // import still runs against whatever it already holds.
            if (appContext == null || appContext.Application.Count == 0 || !appContext.Application[0].IsActive)
            {
                return;
            }

            // Sometime ApplicationId was 0000-0000-0000-0000, need to assign again
            AppContext.Current.ApplicationId = appContext.Application[0].ApplicationId;
            // Only the first application row is used, matching the one-application assumption
            // above.
            AppContext.Current.ApplicationName = appContext.Application[0].Name;

            // These calls need a WriteFormat handler attached, even when Verbose is off.
            OnWriteFormat("AppContext.Current.ApplicationId = {0}", AppContext.Current.ApplicationId);
            OnWriteFormat("AppContext.Current.ApplicationName = {0}", AppContext.Current.ApplicationName);
            OnWriteFormat("-----------------------------------------------------------------------------");
        }

        /// <summary>
        /// Read a CSV file as the mapping between productCode and images.
        /// Importing process will read each row, and import image assets into each product based on the mapping.
        /// </summary>
        /// <param name="sourceMappingFile">File path that has asset mappings</param>
        /// <param name="sourceImageDirectory">File path that has image files to be imported</param>
        private void DoWork(string sourceMappingFile, string sourceImageDirectory)
        {
            var result = new ResultMessage();

            // Every BusinessFoundation folder and element call that follows uses this data
            // context. A missing "CalretecSqlConnection" entry throws a NullReferenceException before
            // any row is read.
            DataContext.Current = new Mediachase.BusinessFoundation.Data.DataContext(ConfigurationManager.ConnectionStrings[CALRETEC_SQL_CONNECTION].ConnectionString);

            // Starts at -1 so the first increment gives 0 for the header row. Later indexes match
            // the file line number, counted from zero.
            int lineIndex = -1;
            var assetLine = new string[3];
            var allAsset = File.ReadAllLines(sourceMappingFile);
            int allAssetLength = allAsset.Length;

            MappingEntry currentMap;
            int percentageComplete;
            foreach (var line in allAsset)
            {
                // Blank lines still advance the index, so record numbers and package assignment
                // follow file position rather than the count of valid rows.
                lineIndex++;

                #region Skip check
                if (lineIndex == 0 // ignore header line
                    || string.IsNullOrEmpty(line) // ignore empty line
                    )
                {
                    continue;
                }
                #endregion

                try
                {
                    // Splitting on a plain comma means quoted fields that contain commas are not
                    // supported. Columns beyond the second are ignored.
                    assetLine = line.Split(',');
                    currentMap = new MappingEntry();

                    if (assetLine.Length > 1)
                    {
                        currentMap.ProductCode = assetLine[0].Trim();
                        currentMap.ImageName = assetLine[1].Trim();
                        // Row failures are captured in result rather than thrown, so one bad row
                        // never stops the remaining rows.
                        result = ProcessMapping(lineIndex, currentMap, sourceImageDirectory);
                    }
                    else
                    {
                        result = new ResultMessage {Message = string.Format("Record <{0}>: is incorrect format, nothing to do with <{1}>", lineIndex, line)};
                    }
                }
                catch (Exception ex)
                {
                    result = new ResultMessage {Error = ex, Message = string.Format("Record <{0}>: has an error. Ignored.", lineIndex)};
                }

                if (Verbose)
                {
                    // Percentage is based on the count of all lines, the header included, so it
                    // stays below 100. For example, index 250 of 501 lines gives floor(49.9) = 49.
                    percentageComplete = Convert.ToInt32((Math.Floor(((decimal)lineIndex / allAssetLength) * 100)));
                    OnWriteFormat("{0}%", percentageComplete);
                    OnWriteFormat(result.Message);
                    if (result.Error != null)
                    {
                        OnWriteFormat(result.Error.StackTrace);
                    }
                }
            }

            // This final result is not reported anywhere.
            result = new ResultMessage { Message = string.Format("Done processing the whole import file <{0}>.", sourceMappingFile) };
        }

        /// <summary>
        /// Import image assets for a single product
        /// </summary>
        /// <param name="recordIndex">Record number for the purpose of verbose logging</param>
        /// <param name="mapping">Mapping between productCode with imageName</param>
        /// <param name="sourceImageDirectory">File path that has image files to be imported</param>
        private ResultMessage ProcessMapping(int recordIndex, MappingEntry mapping, string sourceImageDirectory)
        {
            var result = new ResultMessage();
            if (string.IsNullOrEmpty(mapping.ProductCode) || string.IsNullOrEmpty(mapping.ImageName))
            {
                result.Message = string.Format("Record <{0}>: has a wrong data. productCode=<{1}>, imageName=<{2}>", recordIndex, mapping.ProductCode, mapping.ImageName);
                return result;
            }

            // find Commerce Product dto object first
            var productDto = CatalogContext.Current.GetCatalogEntryDto(
                        mapping.ProductCode,
                        new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets)
                    );

            // validation
            if (productDto == null || productDto.CatalogEntry.Count <= 0)
            {
                // Unknown product codes are reported and skipped, and no folders are created for
                // them.
                result.Message = string.Format("Record <{0}>: has a wrong data. ProductDTO for productCode=<{1}> not exist", recordIndex, mapping.ProductCode);
                return result;
            }

            // passed validation
            try
            {
                #region create folder structure
                // assume that each package has 500 items ==> now support up to 99 package ==> 49,500 products limit
                var imagePackageName = string.Format("Package{0:00}", recordIndex / Constants.MAX_ITEM_PER_PACKAGE);
                // Folder lookups match names case-insensitively, so rerunning the import reuses
                // existing folders rather than duplicating them.
                var packageFolder = AssetImagesFolder.GetOrCreateFolderEntity(imagePackageName);

                // parent folder where create product package that contained all images for a product
                var targetProductFolder = packageFolder.GetOrCreateFolderEntity(mapping.ProductCode);

                // original images directory, joined with this platform's separator
                var sourceImagePathSmall = Path.Combine(sourceImageDirectory, Constants.SMALL, mapping.ImageName);
                var sourceImagePathMedium = Path.Combine(sourceImageDirectory, Constants.MEDIUM, mapping.ImageName);

                // parent asset folder
                var productFolderSmall = targetProductFolder.GetOrCreateFolderEntity(Constants.SMALL);
                var productFolderMedium = targetProductFolder.GetOrCreateFolderEntity(Constants.MEDIUM);

                // actual file
                var assetSmallElementEntity = productFolderSmall.GetOrCreateElementEntity(mapping.ImageName, sourceImagePathSmall);
                var assetMediumElementEntity = productFolderMedium.GetOrCreateElementEntity(mapping.ImageName, sourceImagePathMedium);
                #endregion

                #region add assets to the product
                // Each attach saves the DTO on its own, so a failure on the medium attach still
                // leaves the small attach saved.
                var resultSmall = productDto.AttachAssetIfNotExist(assetSmallElementEntity, Constants.SMALL);
                var resultMedium = productDto.AttachAssetIfNotExist(assetMediumElementEntity, Constants.MEDIUM);
                result.Message = string.Format("SMALL: {0} ---- MEDIUM: {1}", resultSmall.Message, resultMedium.Message);
                #endregion
            }
            catch (Exception ex)
            {
                result.Error = ex;
                result.Message = "Error processing.";
            }

            // The record prefix is added on both the success and the error path.
            result.Message = string.Format("Record<{0}>: ", recordIndex) + result.Message;

            return result;
        }

        /// <summary>
        /// Finish up the process and write a message out 
        /// </summary>
        /// <param name="message">Message</param>
        private void RunCompleted(ResultMessage message)
        {
            OnWrite(string.Format("{0}%", 100));
        }

    }
}
