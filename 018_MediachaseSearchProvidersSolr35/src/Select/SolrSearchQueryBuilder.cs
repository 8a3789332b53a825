/*
 * Small query parts that each render one piece of a Solr query into a StringBuilder: a field
 * match, an OR list, a range, or raw text. QueryPart.ToString renders any part on its own, which
 * is how FacetManager turns a RangeQuery into the facet query text it uses as a key. HasContent
 * lets callers skip parts that would render nothing.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;


namespace Mediachase.Search.Providers.Solr35.Select
{
    internal class FieldQuery : QueryPart
    {
        private string fieldName;
        private string value;

        public FieldQuery(string fieldName, string value)
        {
            this.fieldName = fieldName;
            // The value is escaped once at construction; the field name is written as given.
            this.value = SolrSearchQueryBuilder.EscapeValueString(value);
        }

        public override bool HasContent()
        {
            return true;
        }

        public override void AppendTo(StringBuilder builder)
        {
            builder.Append(fieldName).Append(':').Append(value);
        }
    }

    internal class ListQuery : QueryPart
    {
        private string fieldName;
        private List<string> values;

        public ListQuery(string fieldName, StringCollection values)
            : this(fieldName, values.Cast<string>())
        {
        }

        public ListQuery(string fieldName, IEnumerable<string> values)
        {
            this.fieldName = fieldName;
            // Null and empty values are dropped before escaping, so a list with nothing left
            // reports no content and AppendTo writes nothing.
            this.values = values
                .Where(s => !string.IsNullOrEmpty(s))
                .Select(s => SolrSearchQueryBuilder.EscapeValueString(s)).ToList();
        }

        public override bool HasContent()
        {
            return values.Count > 0;
        }

        public override void AppendTo(StringBuilder builder)
        {
            // One value is written without parentheses; several become an OR group, so field color
            // with values a and b gives (color:a OR color:b), each value as escaped.
            if (values.Count == 1)
            {
                builder.Append(fieldName).Append(':').Append(values[0]);
            }
            else if (values.Count > 1)
            {
                builder.Append('(').Append(fieldName).Append(':').Append(values[0]);
                for (int i = 1; i < values.Count; i++)
                {
                    builder.Append(" OR ").Append(fieldName).Append(':').Append(values[i]);
                }

                builder.Append(')');
            }
        }
    }

    internal abstract class QueryPart
    {
        public abstract bool HasContent();

        public abstract void AppendTo(StringBuilder builder);

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            this.AppendTo(builder);
            return builder.ToString();
        }
    }

    internal class RangeQuery : QueryPart
    {
        private string fieldName;
        private string fromValue;
        private string toValue;
        private string excludeValue;
        private bool inclusive;

        public RangeQuery(string fieldName, string fromValue, string toValue)
            : this(fieldName, fromValue, toValue, true, true)
        {
        }

        /// <summary>
        /// Solr's syntax here uses one inclusivity for the whole range. Equal flags are used as
        /// given; with one bound open, the other bound's flag decides; with both bounds present and
        /// mixed flags, the range becomes inclusive and the excluded end is subtracted. From 10
        /// included to 20 excluded gives (f:[10 TO 20] -f:20).
        /// </summary>
        public RangeQuery(string fieldName, string fromValue, string toValue, bool includeFromValue, bool includeToValue)
        {
            this.fieldName = fieldName;

            if (includeFromValue == includeToValue)
            {
                this.inclusive = includeFromValue;
            }
            else if (string.IsNullOrEmpty(fromValue))
            {
                this.inclusive = includeToValue;
            }
            else if (string.IsNullOrEmpty(toValue))
            {
                this.inclusive = includeFromValue;
            }
            else
            {
                // Solr does not support facets of type [upper TO lower}, force to inclusive query and exclude value explicitly
                this.inclusive = true;
                this.excludeValue = includeFromValue ? toValue : fromValue;
            }

            // An empty bound becomes *, so only an upper bound of 100, excluded, gives f:{* TO
            // 100}.
            this.fromValue = string.IsNullOrEmpty(fromValue) ? "*" : fromValue;
            this.toValue = string.IsNullOrEmpty(toValue) ? "*" : toValue;
        }

        public override bool HasContent()
        {
            return true;
        }

        public override void AppendTo(StringBuilder builder)
        {
            if (excludeValue != null)
            {
                builder.Append("(");
            }

            builder.Append(fieldName).Append(':').Append(inclusive ? '[' : '{')
                .Append(fromValue).Append(" TO ").Append(toValue)
                .Append(inclusive ? ']' : '}');

            if (excludeValue != null)
            {
                builder.Append(" -").Append(fieldName).Append(':').Append(excludeValue).Append(")");
            }
        }        
    }

    internal class VerbatimQuery : QueryPart
    {
        private string queryText;

        /// <summary>
        /// The text is appended exactly as given, with no escaping, and HasContent reports true
        /// even when it is empty.
        /// </summary>
        public VerbatimQuery(string queryText)
        {
            this.queryText = queryText;
        }

        public override bool HasContent()
        {
            return true;
        }

        public override void AppendTo(StringBuilder builder)
        {
            builder.Append(this.queryText);
        }
    }
}
