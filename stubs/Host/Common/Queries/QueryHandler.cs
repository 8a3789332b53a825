// Stands in for the CMS host framework: the community query handler.
namespace EPiServer.Common.Queries
{
    public class QueryHandler
    {
        private static readonly QueryHandler _instance = new QueryHandler();

        public static QueryHandler Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Drops the cached result of the query. This stand-in caches no query results: every query
        /// runs on the current content of the in-memory stores, so there is nothing to drop.
        /// </summary>
        public virtual void RemoveQueryResultCache(QueryBase query)
        {
        }
    }
}
