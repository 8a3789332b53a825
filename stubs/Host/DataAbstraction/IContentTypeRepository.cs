// Stands in for the CMS host framework: finds content types.
namespace EPiServer.DataAbstraction
{
    public interface IContentTypeRepository
    {
        /// <summary>The content type of this name; null when there is none.</summary>
        ContentType Load(string name);
    }
}
