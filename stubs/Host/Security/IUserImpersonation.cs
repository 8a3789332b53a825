// Stands in for the CMS host framework: impersonation of users by name.
namespace EPiServer.Security
{
    public interface IUserImpersonation
    {
    }
}
