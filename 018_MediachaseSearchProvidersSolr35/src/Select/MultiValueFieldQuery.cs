/*
 * Renders one field matched against several values as a Solr OR clause. Each value is escaped
 * once, at construction, with the builder's value escaper, so any value containing a space ends up
 * quoted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Mediachase.Search.Providers.Solr35.Select
{
    internal class MultiValueFieldQuery : QueryPart
    {
        readonly string _fieldName;

        readonly List<string> _values;

        public MultiValueFieldQuery(string fieldName, IEnumerable<string> values)
        {
            this._fieldName = fieldName;
            this._values = values
                                .Select(SolrSearchQueryBuilder.EscapeValueString)
                                .ToList();
        }

        public override bool HasContent()
        {
            return true;
        }

        public override void AppendTo(StringBuilder builder)
        {
            // Field color with values red and dark blue gives color:red OR color:"dark blue", with
            // no surrounding parentheses.
            builder.Append(string.Join(" OR ", _values.Select(x => string.Format("{0}:{1}", _fieldName, x))));
        }
    }
}
