// Stands in for the CMS host framework: something that shows a current content item.
namespace EPiServer.Core
{
    public interface IContentSource
    {
        IContent CurrentContent { get; }
    }

    public interface IContentSource<out TContent> where TContent : IContent
    {
        TContent CurrentContent { get; }
    }
}
