// Stands in for an Apache Solr core: its index, update handler and select handler, on Lucene.Net.
// With no schema, every field is a lower-cased keyword field (numbers also get a numeric field for
// ranges and sorting), every value is copied into the tokenized "_content" field that unqualified
// terms search, field names are lower case, and "id" is the unique key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.Util;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace Solr
{
    public class Core
    {
        public const string ContentField = "_content";
        public const string UniqueKey = "id";
        private const string NumberSuffix = "#n";
        private const string NumberSortSuffix = "#sn";
        private const string TextSortSuffix = "#ss";
        private const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss'Z'";
        private const LuceneVersion Version = LuceneVersion.LUCENE_48;

        private readonly object _lock = new object();
        private readonly RAMDirectory _directory = new RAMDirectory();
        private readonly IndexWriter _writer;
        private readonly Analyzer _analyzer;
        // The kind of each field's values so far: bool, int, float, date or str.
        private readonly Dictionary<string, string> _fieldKinds = new Dictionary<string, string>();

        public Core()
        {
            _analyzer = new PerFieldAnalyzerWrapper(new LowerCaseKeywordAnalyzer(),
                new Dictionary<string, Analyzer> { { ContentField, new StandardAnalyzer(Version, CharArraySet.EMPTY_SET) } });
            _writer = new IndexWriter(_directory, new IndexWriterConfig(Version, _analyzer));
            _writer.Commit();
        }

        #region Update

        /// <summary>
        /// Runs the add, delete and commit commands of an XML update message in order, then commits.
        /// </summary>
        public string Update(string content, List<KeyValuePair<string, string>> parameters)
        {
            lock (_lock)
            {
                if (!string.IsNullOrWhiteSpace(content))
                {
                    XElement root = XDocument.Parse(content).Root;
                    IEnumerable<XElement> commands = root.Name == "add" || root.Name == "delete" || root.Name == "commit" || root.Name == "optimize"
                        ? new[] { root }
                        : root.Elements();
                    foreach (XElement command in commands)
                    {
                        if (command.Name == "add")
                        {
                            foreach (XElement doc in command.Elements("doc"))
                            {
                                Add(doc);
                            }
                        }
                        else if (command.Name == "delete")
                        {
                            foreach (XElement id in command.Elements("id"))
                            {
                                _writer.DeleteDocuments(new Term(UniqueKey, id.Value.ToLowerInvariant()));
                            }

                            foreach (XElement query in command.Elements("query"))
                            {
                                _writer.DeleteDocuments(Parse(query.Value));
                            }
                        }
                    }
                }

                _writer.Commit();
                return Response(new XElement("lst", new XAttribute("name", "responseHeader"), Int("status", 0), Int("QTime", 0)));
            }
        }

        private void Add(XElement doc)
        {
            var document = new Document();
            var sorted = new HashSet<string>();
            string id = null;
            foreach (XElement field in doc.Elements("field"))
            {
                string name = ((string)field.Attribute("name")).ToLowerInvariant();
                string value = field.Value;
                if (name == UniqueKey)
                {
                    id = value.ToLowerInvariant();
                }

                document.Add(new StoredField(name, value));
                document.Add(new TextField(name, value, Field.Store.NO));
                if (name != ContentField)
                {
                    document.Add(new TextField(ContentField, value, Field.Store.NO));
                }

                string kind = name == UniqueKey ? "str" : KindOf(value);
                string known;
                _fieldKinds[name] = !_fieldKinds.TryGetValue(name, out known) || known == kind ? kind
                    : (known == "int" || known == "float") && (kind == "int" || kind == "float") ? "float" : "str";

                double number;
                bool isNumber = kind == "int" || kind == "float";
                if (isNumber)
                {
                    number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
                    document.Add(new DoubleField(name + NumberSuffix, number, Field.Store.NO));
                }
                else
                {
                    number = 0;
                }

                // The first value of a field is the one it sorts by.
                if (sorted.Add(name))
                {
                    document.Add(new DoubleDocValuesField(name + NumberSortSuffix, number));
                    document.Add(new SortedDocValuesField(name + TextSortSuffix, new BytesRef(value.ToLowerInvariant())));
                }
            }

            if (id != null)
            {
                _writer.UpdateDocument(new Term(UniqueKey, id), document);
            }
            else
            {
                _writer.AddDocument(document);
            }
        }

        private static string KindOf(string value)
        {
            if (value == "true" || value == "false")
            {
                return "bool";
            }

            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
            {
                return "int";
            }

            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                return "float";
            }

            return DateTime.TryParseExact(value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _) ? "date" : "str";
        }

        #endregion

        #region Select

        /// <summary>
        /// Answers a select request: the page of documents matching q and every fq, and the facet
        /// counts asked for, each counted without the filters its ex local param names.
        /// </summary>
        public string Select(List<KeyValuePair<string, string>> parameters)
        {
            lock (_lock)
            {
                using (DirectoryReader reader = DirectoryReader.Open(_directory))
                {
                    var searcher = new IndexSearcher(reader);
                    string q = Get(parameters, "q");
                    Query main = string.IsNullOrWhiteSpace(q) ? new MatchAllDocsQuery() : Parse(LocalParams(q, out _));

                    var filters = new List<KeyValuePair<string, Query>>();
                    foreach (string fq in All(parameters, "fq"))
                    {
                        Dictionary<string, string> local;
                        string text = LocalParams(fq, out local);
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            string tag;
                            local.TryGetValue("tag", out tag);
                            filters.Add(new KeyValuePair<string, Query>(tag ?? string.Empty, Parse(text)));
                        }
                    }

                    int start = int.Parse(Get(parameters, "start") ?? "0", CultureInfo.InvariantCulture);
                    int rows = int.Parse(Get(parameters, "rows") ?? "10", CultureInfo.InvariantCulture);
                    Query query = Combine(main, filters, new HashSet<string>());
                    TopDocs top = searcher.Search(query, null, Math.Max(1, start + rows), GetSort(Get(parameters, "sort")), true, false);

                    var fieldList = (Get(parameters, "fl") ?? "*").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.ToLowerInvariant()).ToList();
                    var result = new XElement("result", new XAttribute("name", "response"), new XAttribute("numFound", top.TotalHits), new XAttribute("start", start));
                    foreach (ScoreDoc hit in top.ScoreDocs.Skip(start).Take(rows))
                    {
                        result.Add(WriteDocument(searcher.Doc(hit.Doc), fieldList));
                    }

                    var response = new List<XElement>
                    {
                        new XElement("lst", new XAttribute("name", "responseHeader"), Int("status", 0), Int("QTime", 0)),
                        result
                    };
                    if (string.Equals(Get(parameters, "facet"), "true", StringComparison.OrdinalIgnoreCase))
                    {
                        response.Add(Facets(searcher, reader, main, filters, parameters));
                    }

                    return Response(response.ToArray());
                }
            }
        }

        private XElement Facets(IndexSearcher searcher, DirectoryReader reader, Query main, List<KeyValuePair<string, Query>> filters, List<KeyValuePair<string, string>> parameters)
        {
            var queries = new XElement("lst", new XAttribute("name", "facet_queries"));
            foreach (string facetQuery in All(parameters, "facet.query"))
            {
                Dictionary<string, string> local;
                string text = LocalParams(facetQuery, out local);
                string key;
                if (!local.TryGetValue("key", out key))
                {
                    key = text;
                }

                Query baseQuery = Combine(main, filters, Excluded(local));
                var both = new BooleanQuery { { baseQuery, Occur.MUST }, { Parse(text), Occur.MUST } };
                queries.Add(Int(key, searcher.Search(both, 1).TotalHits));
            }

            var fields = new XElement("lst", new XAttribute("name", "facet_fields"));
            foreach (string facetField in All(parameters, "facet.field"))
            {
                Dictionary<string, string> local;
                string field = LocalParams(facetField, out local).Trim().ToLowerInvariant();
                string key;
                if (!local.TryGetValue("key", out key))
                {
                    key = field;
                }

                // Every value of the field in the core is counted over the matching documents; the
                // largest counts come first, as Solr sorts them, up to 100 values.
                var matching = new HashSet<int>();
                var collector = new DocSetCollector(matching);
                searcher.Search(Combine(main, filters, Excluded(local)), collector);
                var counts = new Dictionary<string, int>(StringComparer.Ordinal);
                IBits live = MultiFields.GetLiveDocs(reader);
                for (int doc = 0; doc < reader.MaxDoc; doc++)
                {
                    if (live != null && !live.Get(doc))
                    {
                        continue;
                    }

                    foreach (string value in reader.Document(doc).GetValues(field).Distinct())
                    {
                        int count;
                        counts.TryGetValue(value, out count);
                        counts[value] = count + (matching.Contains(doc) ? 1 : 0);
                    }
                }

                fields.Add(new XElement("lst", new XAttribute("name", key),
                    counts.OrderByDescending(c => c.Value).ThenBy(c => c.Key, StringComparer.Ordinal).Take(100).Select(c => Int(c.Key, c.Value))));
            }

            return new XElement("lst", new XAttribute("name", "facet_counts"), queries, fields,
                new XElement("lst", new XAttribute("name", "facet_dates")), new XElement("lst", new XAttribute("name", "facet_ranges")));
        }

        private static HashSet<string> Excluded(Dictionary<string, string> local)
        {
            string ex;
            return new HashSet<string>(local.TryGetValue("ex", out ex) ? ex.Split(',') : new string[0]);
        }

        private static Query Combine(Query main, List<KeyValuePair<string, Query>> filters, HashSet<string> excludedTags)
        {
            var query = new BooleanQuery { { main, Occur.MUST } };
            foreach (var filter in filters.Where(f => f.Key.Length == 0 || !excludedTags.Contains(f.Key)))
            {
                query.Add(filter.Value, Occur.MUST);
            }

            return query;
        }

        private Sort GetSort(string sort)
        {
            if (string.IsNullOrWhiteSpace(sort))
            {
                return Sort.RELEVANCE;
            }

            var fields = new List<SortField>();
            foreach (string clause in sort.Split(','))
            {
                string[] parts = clause.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string name = parts[0].ToLowerInvariant();
                bool descending = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
                string kind;
                if (name == "score")
                {
                    fields.Add(new SortField(null, SortFieldType.SCORE, !descending));
                }
                else if (_fieldKinds.TryGetValue(name, out kind) && (kind == "int" || kind == "float"))
                {
                    fields.Add(new SortField(name + NumberSortSuffix, SortFieldType.DOUBLE, descending));
                }
                else
                {
                    fields.Add(new SortField(name + TextSortSuffix, SortFieldType.STRING, descending));
                }
            }

            return new Sort(fields.ToArray());
        }

        private XElement WriteDocument(Document document, List<string> fieldList)
        {
            var doc = new XElement("doc");
            foreach (var group in document.Fields.GroupBy(f => f.Name))
            {
                if (!fieldList.Contains("*") && !fieldList.Contains(group.Key))
                {
                    continue;
                }

                string kind;
                _fieldKinds.TryGetValue(group.Key, out kind);
                var values = group.Select(f => new XElement(ElementName(kind), f.GetStringValue())).ToList();
                if (values.Count == 1)
                {
                    values[0].SetAttributeValue("name", group.Key);
                    doc.Add(values[0]);
                }
                else
                {
                    doc.Add(new XElement("arr", new XAttribute("name", group.Key), values));
                }
            }

            return doc;
        }

        private static string ElementName(string kind)
        {
            switch (kind)
            {
                case "bool": return "bool";
                case "int": return "int";
                case "float": return "float";
                case "date": return "date";
                default: return "str";
            }
        }

        #endregion

        #region Query parsing

        private Query Parse(string text)
        {
            // Solr 3's syntax has no regular expressions: a slash is a plain character there.
            var parser = new SolrQueryParser(_analyzer);
            return WithPureNegativesMatchingAll(parser.Parse(System.Text.RegularExpressions.Regex.Replace(text, @"(?<!\\)/", @"\/")));
        }

        /// <summary>
        /// A clause made only of negations ("-field:x") matches every document but those, as in Solr.
        /// </summary>
        private static Query WithPureNegativesMatchingAll(Query query)
        {
            var boolean = query as BooleanQuery;
            if (boolean != null)
            {
                foreach (BooleanClause clause in boolean.Clauses)
                {
                    clause.Query = WithPureNegativesMatchingAll(clause.Query);
                }

                if (boolean.Clauses.Count > 0 && boolean.Clauses.All(c => c.Occur == Occur.MUST_NOT))
                {
                    boolean.Add(new MatchAllDocsQuery(), Occur.SHOULD);
                }
            }

            return query;
        }

        /// <summary>
        /// Splits "{!name=value name="value"}query" into its local params and the query.
        /// </summary>
        private static string LocalParams(string text, out Dictionary<string, string> local)
        {
            local = new Dictionary<string, string>(StringComparer.Ordinal);
            if (!text.StartsWith("{!", StringComparison.Ordinal))
            {
                return text;
            }

            int end = text.IndexOf('}');
            string inner = text.Substring(2, end - 2);
            int i = 0;
            while (i < inner.Length)
            {
                while (i < inner.Length && inner[i] == ' ')
                {
                    i++;
                }

                int equals = inner.IndexOf('=', i);
                if (equals < 0)
                {
                    break;
                }

                string name = inner.Substring(i, equals - i);
                string value;
                if (equals + 1 < inner.Length && (inner[equals + 1] == '"' || inner[equals + 1] == '\''))
                {
                    int close = inner.IndexOf(inner[equals + 1], equals + 2);
                    value = inner.Substring(equals + 2, close - equals - 2);
                    i = close + 1;
                }
                else
                {
                    int space = inner.IndexOf(' ', equals);
                    if (space < 0)
                    {
                        space = inner.Length;
                    }

                    value = inner.Substring(equals + 1, space - equals - 1);
                    i = space;
                }

                local[name] = value;
            }

            return text.Substring(end + 1);
        }

        /// <summary>
        /// Solr's standard query syntax over the stand-in's fields: unqualified terms search
        /// "_content", and a range whose bounds are numbers compares the field's numeric values.
        /// </summary>
        private class SolrQueryParser : QueryParser
        {
            public SolrQueryParser(Analyzer analyzer)
                : base(Version, ContentField, analyzer)
            {
                AllowLeadingWildcard = true;
            }

            protected override Query GetRangeQuery(string field, string part1, string part2, bool startInclusive, bool endInclusive)
            {
                double? lower = ToNumber(part1), upper = ToNumber(part2);
                bool lowerOk = part1 == null || lower.HasValue, upperOk = part2 == null || upper.HasValue;
                if (lowerOk && upperOk && (lower.HasValue || upper.HasValue))
                {
                    return NumericRangeQuery.NewDoubleRange(field.ToLowerInvariant() + NumberSuffix, lower, upper, startInclusive, endInclusive);
                }

                return base.GetRangeQuery(field.ToLowerInvariant(), part1, part2, startInclusive, endInclusive);
            }

            protected override Query GetFieldQuery(string field, string queryText, bool quoted)
            {
                return base.GetFieldQuery(field.ToLowerInvariant(), queryText, quoted);
            }

            private static double? ToNumber(string text)
            {
                double value;
                return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : null;
            }
        }

        private class LowerCaseKeywordAnalyzer : Analyzer
        {
            protected override TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
            {
                var tokenizer = new KeywordTokenizer(reader);
                return new TokenStreamComponents(tokenizer, new LowerCaseFilter(Version, tokenizer));
            }
        }

        private class DocSetCollector : ICollector
        {
            private readonly HashSet<int> _docs;
            private int _docBase;

            public DocSetCollector(HashSet<int> docs)
            {
                _docs = docs;
            }

            public bool AcceptsDocsOutOfOrder => true;

            public void Collect(int doc)
            {
                _docs.Add(_docBase + doc);
            }

            public void SetNextReader(AtomicReaderContext context)
            {
                _docBase = context.DocBase;
            }

            public void SetScorer(Scorer scorer)
            {
            }
        }

        #endregion

        #region Response writing

        public static string ErrorResponse(int status, string message)
        {
            return Response(new XElement("lst", new XAttribute("name", "responseHeader"), Int("status", status), Int("QTime", 0)),
                new XElement("lst", new XAttribute("name", "error"), new XElement("str", new XAttribute("name", "msg"), message), Int("code", status)));
        }

        private static string Response(params XElement[] content)
        {
            return new XDeclaration("1.0", "UTF-8", null) + Environment.NewLine + new XElement("response", content).ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Int(string name, int value)
        {
            return new XElement("int", new XAttribute("name", name), value);
        }

        private static string Get(List<KeyValuePair<string, string>> parameters, string name)
        {
            return parameters.Where(p => p.Key == name).Select(p => p.Value).LastOrDefault();
        }

        private static IEnumerable<string> All(List<KeyValuePair<string, string>> parameters, string name)
        {
            return parameters.Where(p => p.Key == name).Select(p => p.Value);
        }

        #endregion
    }
}
