// Stands in for the CMS host framework: the root of a community query, with its sort orders.
using System;
using System.Collections.Generic;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public abstract class QueryBase : CriterionBase
    {
        private readonly List<CriterionSortOrder> _orderBy = new List<CriterionSortOrder>();

        /// <summary>
        /// Sort orders, applied first to last.
        /// </summary>
        public List<CriterionSortOrder> OrderBy
        {
            get { return _orderBy; }
        }
    }
}
