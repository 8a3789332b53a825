/*
 * Declares two operations that turn a path string into a URL string.
 */
namespace EPiServer.Business.Commerce.Welvoria.Services
{
    public interface IUriSupport
    {
        string ResolveUrlBySettings(string path);

        string AbsoluteUrlBySettings(string path);
    }
}
