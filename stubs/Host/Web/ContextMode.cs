// Stands in for the CMS host framework: the mode a request shows content in.
namespace EPiServer.Web
{
    public enum ContextMode
    {
        Undefined = 0,
        Default = 1
    }
}
