// Stands in for the CMS host framework: the tags that pick the template content is rendered with.
namespace EPiServer.Web
{
    public static class RenderingTags
    {
        public const string Preview = "Preview";
    }
}
