// Stands in for the CMS host framework: a provider of request values to REST store actions.
namespace EPiServer.Shell.Services.Rest
{
    public interface IRestControllerValueProvider
    {
    }
}
