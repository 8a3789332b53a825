// Stands in for the CMS host framework: makes URL segments from names.
namespace EPiServer.Web
{
    public interface IUrlSegmentGenerator
    {
        string Create(string name);
    }
}
