// Stands in for the CMS host framework: what saving a content item does with it.
namespace EPiServer.DataAccess
{
    public enum SaveAction
    {
        /// <summary>Saves the item and makes it the published version.</summary>
        Publish = 3
    }
}
