// Stands in for the CMS host framework: how the URL of content is to be made.
namespace EPiServer.Web.Routing
{
    public class VirtualPathArguments
    {
        public ContextMode ContextMode { get; set; }

        public bool ForceAbsolute { get; set; }
    }
}
