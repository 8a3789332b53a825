using Mediachase.Commerce.Assets.Configuration;

namespace Mediachase.Commerce.Assets
{
    /// <summary>
    /// Adds the data of one kind of file (image size, document card) to the folder elements that
    /// hold such files.
    /// </summary>
    public interface IFolderElementExtension
    {
        /// <summary>
        /// Sets the extension up from its configuration.
        /// </summary>
        void Initialize(FolderElementExtensionElement param);

        /// <summary>
        /// Fills in the data of the element's file.
        /// </summary>
        void Process(FolderElementEntity element);
    }
}
