// Stands in for the CMS host framework: finds the MIME type of a file by its name.
namespace EPiServer.Web
{
    public interface IMimeTypeResolver
    {
        string GetMimeMapping(string fileName);
    }
}
