// Stands in for the CMS host framework: the direction of a query sort order.
namespace EPiServer.Common.Sorting
{
    public enum SortingDirection
    {
        Ascending,
        Descending
    }
}
