// Stands in for the CMS host framework: media content that is an image.
namespace EPiServer.Core
{
    public interface IContentImage : IContentMedia
    {
    }
}
