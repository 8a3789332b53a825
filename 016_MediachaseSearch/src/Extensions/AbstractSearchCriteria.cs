using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mediachase.Commerce;

namespace Mediachase.Search.Extensions
{
    /// <summary>
    /// Criteria that keep the filters to count facets for and the filter values the user selected,
    /// by field.
    /// </summary>
    public abstract class AbstractSearchCriteria : ISearchCriteria
    {
        private readonly List<SearchFilter> _filters = new List<SearchFilter>();
        private readonly List<KeyValuePair<string, ISearchFilterValue>> _activeValues = new List<KeyValuePair<string, ISearchFilterValue>>();

        protected AbstractSearchCriteria()
        {
            RecordsToRetrieve = 50;
        }

        public SearchFilter[] Filters
        {
            get { return _filters.ToArray(); }
        }

        public ISearchFilterValue[] ActiveFilterValues
        {
            get { return _activeValues.Select(v => v.Value).ToArray(); }
        }

        public string[] ActiveFilterFields
        {
            get { return _activeValues.Select(v => v.Key).Distinct().ToArray(); }
        }

        public abstract string Scope { get; }

        public abstract string KeyField { get; }

        /// <summary>
        /// Gets a key made of everything that changes what the search finds.
        /// </summary>
        public virtual string CacheKey
        {
            get
            {
                var key = new StringBuilder(Scope);
                key.Append('|').Append(Locale).Append('|').Append(Currency.CurrencyCode).Append('|').Append(MarketId.Value)
                    .Append('|').Append(StartingRecord).Append('|').Append(RecordsToRetrieve).Append('|').Append(IncludeInactive);
                foreach (SearchSortField field in Sort?.GetSort() ?? new SearchSortField[0])
                {
                    key.Append("|s:").Append(field.FieldName).Append(field.IsDescending ? "-" : "+");
                }
                foreach (var value in _activeValues)
                {
                    key.Append("|f:").Append(value.Key).Append('=').Append(value.Value.key);
                }
                return key.ToString();
            }
        }

        public SearchSort Sort { get; set; }

        public string Locale { get; set; }

        public Currency Currency { get; set; }

        public MarketId MarketId { get; set; }

        public int StartingRecord { get; set; }

        public int RecordsToRetrieve { get; set; }

        public bool IgnoreFilterOnLanguage { get; set; }

        public bool IncludeInactive { get; set; }

        public void Add(SearchFilter filter)
        {
            _filters.Add(filter);
        }

        public void Add(string field, ISearchFilterValue value)
        {
            _activeValues.Add(new KeyValuePair<string, ISearchFilterValue>(field, value));
        }

        /// <summary>
        /// Gets the values selected for the field, matched without regard to case.
        /// </summary>
        public IEnumerable<ISearchFilterValue> GetSelectedSearchFilterValues(string field)
        {
            return _activeValues.Where(v => string.Equals(v.Key, field, System.StringComparison.OrdinalIgnoreCase)).Select(v => v.Value);
        }
    }
}
