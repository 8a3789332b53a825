// Stands in for the CMS host framework: anything that carries content properties.
namespace EPiServer.Core
{
    public interface IContentData
    {
        PropertyDataCollection Property { get; }
    }
}
