// Stands in for the CMS host framework: an entity that users can report to the moderators.
namespace EPiServer.Common.Reporting
{
    public interface IReportableEntity : ICommunityEntity
    {
    }
}
