// Stands in for the CMS host framework: a criterion of a community query.
namespace EPiServer.Common.Queries
{
    public interface ICriterion
    {
        /// <summary>
        /// The property path the criterion is assigned to in its query, such as "Author.Email";
        /// null while it is not assigned.
        /// </summary>
        string AssignedPropertyPath { get; }
    }
}
