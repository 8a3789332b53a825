// Stands in for the CMS host framework: sorts a query on the property a criterion is assigned to.
using System;
using EPiServer.Common.Sorting;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class CriterionSortOrder
    {
        public CriterionSortOrder(ICriterion criterion, SortingDirection sortingDirection)
        {
            if (criterion == null)
            {
                throw new ArgumentNullException("criterion");
            }
            Criterion = criterion;
            SortingDirection = sortingDirection;
        }

        public ICriterion Criterion { get; private set; }

        public SortingDirection SortingDirection { get; private set; }
    }
}
