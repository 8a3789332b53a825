using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mediachase.Search
{
    /// <summary>
    /// What a search found: a page of documents, the facet counts and spelling suggestions.
    /// </summary>
    public interface ISearchResults
    {
        ISearchDocuments Documents { get; }

        ISearchFacetGroup[] FacetGroups { get; }

        string[] Suggestions { get; }

        /// <summary>
        /// Gets how many documents matched in all.
        /// </summary>
        int TotalCount { get; }

        /// <summary>
        /// Gets the key field value of each document of the page, in order.
        /// </summary>
        T[] GetKeyFieldValues<T>();
    }

    public class SearchResults : ISearchResults
    {
        private readonly ISearchCriteria _criteria;

        public SearchResults(ISearchDocuments documents, ISearchCriteria criteria)
        {
            Documents = documents;
            _criteria = criteria;
        }

        public ISearchDocuments Documents { get; private set; }

        public ISearchFacetGroup[] FacetGroups { get; set; }

        public string[] Suggestions { get; set; }

        public int TotalCount
        {
            get { return Documents.TotalCount; }
        }

        public T[] GetKeyFieldValues<T>()
        {
            var values = new List<T>();
            for (int i = 0; i < Documents.Count; i++)
            {
                ISearchField field = Documents[i][_criteria.KeyField];
                if (field != null && field.Value != null)
                {
                    values.Add((T)Convert.ChangeType(field.Value, typeof(T), CultureInfo.InvariantCulture));
                }
            }

            return values.ToArray();
        }
    }
}
