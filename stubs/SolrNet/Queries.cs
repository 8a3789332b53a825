// Stands in for the SolrNet client library: its query objects, which here carry their own query text.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SolrNet
{
    /// <summary>A Solr query.</summary>
    public interface ISolrQuery
    {
        /// <summary>Gets the query in Solr's query syntax.</summary>
        string Query { get; }
    }

    /// <summary>A query that combines with others through &amp;, | and &amp;&amp;.</summary>
    public abstract class AbstractSolrQuery : ISolrQuery
    {
        public abstract string Query { get; }

        public static AbstractSolrQuery operator &(AbstractSolrQuery left, AbstractSolrQuery right)
        {
            return new SolrMultipleCriteriaQuery(new ISolrQuery[] { left, right }, "AND");
        }

        public static AbstractSolrQuery operator |(AbstractSolrQuery left, AbstractSolrQuery right)
        {
            return new SolrMultipleCriteriaQuery(new ISolrQuery[] { left, right }, "OR");
        }

        // Neither is ever true, so && and || always combine both sides.
        public static bool operator true(AbstractSolrQuery query)
        {
            return false;
        }

        public static bool operator false(AbstractSolrQuery query)
        {
            return false;
        }
    }

    /// <summary>A query given as text.</summary>
    public class SolrQuery : AbstractSolrQuery
    {
        private readonly string _query;

        public SolrQuery(string query)
        {
            _query = query;
        }

        public override string Query
        {
            get { return _query; }
        }
    }

    /// <summary>field:value, the value quoted when it holds spaces or query syntax.</summary>
    public class SolrQueryByField : AbstractSolrQuery
    {
        private static readonly Regex NeedsQuotes = new Regex(@"[\s+\-&|!(){}\[\]^""~*?:\\/]");
        private readonly string _field;
        private readonly string _value;

        public SolrQueryByField(string field, string value)
        {
            _field = field;
            _value = value;
        }

        public override string Query
        {
            get
            {
                string value = NeedsQuotes.IsMatch(_value) ? "\"" + _value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"" : _value;
                return _field + ":" + value;
            }
        }
    }

    /// <summary>Queries joined by AND or OR, in parentheses.</summary>
    public class SolrMultipleCriteriaQuery : AbstractSolrQuery
    {
        private readonly List<ISolrQuery> _queries;
        private readonly string _operator;

        public SolrMultipleCriteriaQuery(IEnumerable<ISolrQuery> queries, string oper)
        {
            _queries = queries.ToList();
            _operator = oper;
        }

        public override string Query
        {
            get { return "(" + string.Join(" " + _operator + " ", _queries.Select(q => q.Query)) + ")"; }
        }
    }

    /// <summary>A facet request.</summary>
    public interface ISolrFacetQuery
    {
    }

    /// <summary>Counts the values of a field.</summary>
    public class SolrFacetFieldQuery : ISolrFacetQuery
    {
        public SolrFacetFieldQuery(string field)
        {
            Field = field;
        }

        public string Field { get; private set; }
    }

    /// <summary>Counts the documents a query matches.</summary>
    public class SolrFacetQuery : ISolrFacetQuery
    {
        public SolrFacetQuery(ISolrQuery query)
        {
            Query = query;
        }

        public ISolrQuery Query { get; private set; }
    }

    public enum Order
    {
        ASC,
        DESC
    }

    /// <summary>A field to sort by.</summary>
    public class SortOrder
    {
        public SortOrder(string fieldName, Order order)
        {
            FieldName = fieldName;
            Order = order;
        }

        public string FieldName { get; private set; }

        public Order Order { get; private set; }

        public override string ToString()
        {
            return FieldName + " " + Order.ToString().ToLowerInvariant();
        }
    }
}

namespace SolrNet.Commands.Parameters
{
    /// <summary>Paging, sorting, facets and spell checking of a query.</summary>
    public class QueryOptions
    {
        public QueryOptions()
        {
            OrderBy = new List<SortOrder>();
        }

        public int? Rows { get; set; }

        public int? Start { get; set; }

        public ICollection<SortOrder> OrderBy { get; private set; }

        public FacetParameters Facet { get; set; }

        public SpellCheckingParameters SpellCheck { get; set; }

        public void AddOrder(params SortOrder[] orders)
        {
            foreach (SortOrder order in orders)
            {
                OrderBy.Add(order);
            }
        }
    }

    /// <summary>The facets a query counts.</summary>
    public class FacetParameters
    {
        public FacetParameters()
        {
            Queries = new List<ISolrFacetQuery>();
        }

        public ICollection<ISolrFacetQuery> Queries { get; private set; }
    }

    /// <summary>Asks Solr for spelling suggestions.</summary>
    public class SpellCheckingParameters
    {
        public bool? Collate { get; set; }
    }
}
