namespace Mediachase.Search
{
    /// <summary>
    /// Turns search criteria into the query object of a provider.
    /// </summary>
    public interface ISearchQueryBuilder
    {
        /// <summary>
        /// Builds the provider's query for the criteria.
        /// </summary>
        object BuildQuery(ISearchCriteria criteria);
    }
}
