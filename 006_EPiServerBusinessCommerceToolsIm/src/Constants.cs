/*
 * Holds names shared by the importer: the "Images" folder under the asset root, the size folders,
 * and the record count per package folder.
 */
namespace EPiServer.Business.Commerce.Tools.ImportAsset
{
    public class Constants
    {
        public const string IMAGES = "Images";
        /// <summary>
        /// Each size name serves as the source image subdirectory, the product's asset folder name
        /// and the asset group name on the catalog entry.
        /// </summary>
        public const string SMALL = "Small";
        public const string MEDIUM = "Medium";
        public const string VIDEO = "Video";
        public const string CSV_EXTENSION = "*.csv";

        /// <summary>
        /// Number of products per package folder
        /// </summary>
        public const int MAX_ITEM_PER_PACKAGE = 500;
    }
}
