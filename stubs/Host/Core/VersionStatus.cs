// Stands in for the CMS host framework: the state of a content version.
namespace EPiServer.Core
{
    public enum VersionStatus
    {
        NotCreated = 0,
        CheckedOut = 2,
        Published = 4
    }
}
