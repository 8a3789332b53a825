// Stands in for the CMS host framework: the author of a community entity.
namespace EPiServer.Common
{
    public interface IAuthor
    {
        /// <summary>The ID of the user behind the author.</summary>
        int EntityID { get; }

        string Name { get; }

        string Email { get; }
    }
}
