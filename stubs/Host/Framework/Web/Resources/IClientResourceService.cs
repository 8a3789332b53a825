// Stands in for the CMS host framework: the service that lists the client resources of the UI. The
// parts only hand it on to the shell, so it has no members here.
namespace EPiServer.Framework.Web.Resources
{
    public interface IClientResourceService
    {
    }
}
