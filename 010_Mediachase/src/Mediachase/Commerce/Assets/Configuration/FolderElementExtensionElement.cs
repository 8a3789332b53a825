using System.Configuration;

namespace Mediachase.Commerce.Assets.Configuration
{
    /// <summary>
    /// The configuration of one folder element extension, handed to
    /// <see cref="IFolderElementExtension.Initialize"/>.
    /// </summary>
    public class FolderElementExtensionElement : ConfigurationElement
    {
    }
}
