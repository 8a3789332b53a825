// Stands in for the CMS host framework: the kind of a security entity.
namespace EPiServer.Security
{
    public enum SecurityEntityType
    {
        User = 0,
        Role = 1
    }
}
