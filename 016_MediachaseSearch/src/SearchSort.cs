namespace Mediachase.Search
{
    /// <summary>
    /// The order of search results: one or more fields, each ascending or descending.
    /// </summary>
    public class SearchSort
    {
        private readonly SearchSortField[] _fields;

        public SearchSort(string field, bool isDescending)
        {
            _fields = new[] { new SearchSortField(field, isDescending) };
        }

        /// <summary>
        /// Gets the sort fields, the first one sorting first.
        /// </summary>
        public SearchSortField[] GetSort()
        {
            return _fields;
        }
    }

    /// <summary>
    /// One field of a <see cref="SearchSort"/>.
    /// </summary>
    public class SearchSortField
    {
        public SearchSortField(string fieldName, bool isDescending)
        {
            FieldName = fieldName;
            IsDescending = isDescending;
        }

        public string FieldName { get; private set; }

        public bool IsDescending { get; private set; }
    }
}
