// Stands in for the CMS host framework: a community user.
namespace EPiServer.Common.Security
{
    public interface IUser
    {
        int ID { get; }

        string UserName { get; }

        string EMail { get; }

        bool IsAdmin();

        /// <summary>
        /// Whether the user may remove the entity: administrators may remove any, other users what
        /// they wrote themselves.
        /// </summary>
        bool HasRemoveAccessRights(ICommunityEntity entity);
    }
}
