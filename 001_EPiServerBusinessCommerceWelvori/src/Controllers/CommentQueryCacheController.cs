using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Keeps the review queries whose results the community query handler has cached, by region
    /// node and market, so that the cached results can be dropped when a new pending review makes
    /// them stale.
    /// </summary>
    public class CommentQueryCacheController
    {
        private static readonly CommentQueryCacheController _instance = new CommentQueryCacheController();

        private readonly List<CachedQuery> _approvedQueries = new List<CachedQuery>();
        private readonly List<CachedQuery> _pendingQueries = new List<CachedQuery>();

        public static CommentQueryCacheController Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Records a query for approved reviews of the node (0: every node) in the market.
        /// </summary>
        public void AddApprovedQuery(CommentQuery query, int catalogNodeId, string marketId)
        {
            Add(_approvedQueries, new CachedQuery(query, string.Empty, false, catalogNodeId, marketId));
        }

        /// <summary>
        /// Records a query for the pending reviews that the user (by e-mail), or an administrator,
        /// sees for the node (0: every node) in the market.
        /// </summary>
        public void AddPendingQuery(string uniqueId, CommentQuery query, bool isAdmin, int catalogNodeId, string marketId)
        {
            Add(_pendingQueries, new CachedQuery(query, uniqueId, isAdmin, catalogNodeId, marketId));
        }

        /// <summary>
        /// Drops the cached results of the pending queries that a new review by the user on the
        /// node in the market shows in: the user's own and the administrators', for that node or
        /// every node.
        /// </summary>
        public void RemovePendingQuery(string uniqueId, string catalogNodeId, string marketId)
        {
            List<CachedQuery> stale;
            lock (_pendingQueries)
            {
                stale = _pendingQueries.Where(q => (q.IsAdmin || string.Equals(q.UniqueId, uniqueId, StringComparison.OrdinalIgnoreCase))
                    && (q.CatalogNodeId == 0 || string.Equals(q.CatalogNodeId.ToString(System.Globalization.CultureInfo.InvariantCulture), catalogNodeId, StringComparison.Ordinal))
                    && string.Equals(q.MarketId, marketId, StringComparison.OrdinalIgnoreCase)).ToList();
                _pendingQueries.RemoveAll(stale.Contains);
            }

            foreach (CachedQuery query in stale)
            {
                QueryHandler.Instance.RemoveQueryResultCache(query.Query);
            }
        }

        private static void Add(List<CachedQuery> queries, CachedQuery query)
        {
            lock (queries)
            {
                queries.Add(query);
            }
        }

        private class CachedQuery
        {
            public CachedQuery(CommentQuery query, string uniqueId, bool isAdmin, int catalogNodeId, string marketId)
            {
                Query = query;
                UniqueId = uniqueId;
                IsAdmin = isAdmin;
                CatalogNodeId = catalogNodeId;
                MarketId = marketId;
            }

            public CommentQuery Query { get; private set; }

            public string UniqueId { get; private set; }

            public bool IsAdmin { get; private set; }

            public int CatalogNodeId { get; private set; }

            public string MarketId { get; private set; }
        }
    }
}
