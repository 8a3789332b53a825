// Stands in for the CMS host framework: lets content say whether it is indexed for search.
namespace EPiServer.Search
{
    public interface ISearchable
    {
        bool IsSearchable { get; }

        bool AllowReIndexChildren { get; }
    }
}
