// Stands in for the CMS host framework: one option for loading content.
namespace EPiServer.Core
{
    public abstract class LoaderOption
    {
    }
}
