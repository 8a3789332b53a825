using System.Collections.ObjectModel;

namespace EPiServer.Business.Commerce.Tags
{
    /// <summary>
    /// A list of tags.
    /// </summary>
    public class TagCollection : Collection<Tag>
    {
    }
}
