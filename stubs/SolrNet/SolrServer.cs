// Stands in for the SolrNet client library: the operations on one Solr core over HTTP, mapping
// documents to and from a class through its SolrUniqueKey and SolrField attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using SolrNet.Attributes;
using SolrNet.Commands.Parameters;
using SolrNet.Exceptions;
using SolrNet.Impl;

namespace SolrNet
{
    /// <summary>Queries and updates one Solr core.</summary>
    public interface ISolrOperations<T>
    {
        ISolrQueryResults<T> Query(ISolrQuery query, QueryOptions options);

        void Add(IEnumerable<T> documents);

        void Delete(ISolrQuery query);

        void Commit();
    }

    /// <summary>The documents of a page of results, with the match count, facets and suggestions.</summary>
    public interface ISolrQueryResults<T> : IList<T>
    {
        int NumFound { get; }

        IDictionary<string, ICollection<KeyValuePair<string, int>>> FacetFields { get; }

        IDictionary<string, int> FacetQueries { get; }

        SpellCheckResults SpellChecking { get; }
    }

    public class SolrQueryResults<T> : List<T>, ISolrQueryResults<T>
    {
        public SolrQueryResults()
        {
            FacetFields = new Dictionary<string, ICollection<KeyValuePair<string, int>>>();
            FacetQueries = new Dictionary<string, int>();
            SpellChecking = new SpellCheckResults();
        }

        public int NumFound { get; set; }

        public IDictionary<string, ICollection<KeyValuePair<string, int>>> FacetFields { get; private set; }

        public IDictionary<string, int> FacetQueries { get; private set; }

        public SpellCheckResults SpellChecking { get; private set; }
    }

    /// <summary>
    /// The operations on the core at a URL: selects are sent as GET requests, updates as XML
    /// messages posted to the core's update handler.
    /// </summary>
    public class SolrServer<T> : ISolrOperations<T> where T : new()
    {
        private readonly string _coreUrl;
        private readonly ISolrFieldSerializer _serializer;
        private readonly ISolrFieldParser _parser;
        private readonly PropertyInfo _key;
        private readonly string _keyName;
        private readonly List<KeyValuePair<PropertyInfo, string>> _fields;

        public SolrServer(string coreUrl, ISolrFieldSerializer serializer, ISolrFieldParser parser)
        {
            _coreUrl = coreUrl.TrimEnd('/');
            _serializer = serializer;
            _parser = parser;
            _fields = new List<KeyValuePair<PropertyInfo, string>>();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                var key = property.GetCustomAttribute<SolrUniqueKeyAttribute>();
                var field = property.GetCustomAttribute<SolrFieldAttribute>();
                if (key != null)
                {
                    _key = property;
                    _keyName = key.FieldName;
                }
                else if (field != null)
                {
                    _fields.Add(new KeyValuePair<PropertyInfo, string>(property, field.FieldName));
                }
            }
        }

        public ISolrQueryResults<T> Query(ISolrQuery query, QueryOptions options)
        {
            var parameters = new List<KeyValuePair<string, string>>();
            parameters.Add(new KeyValuePair<string, string>("q", string.IsNullOrEmpty(query.Query) ? "*:*" : query.Query));
            if (options.Start.HasValue)
            {
                parameters.Add(new KeyValuePair<string, string>("start", options.Start.Value.ToString()));
            }

            if (options.Rows.HasValue)
            {
                parameters.Add(new KeyValuePair<string, string>("rows", options.Rows.Value.ToString()));
            }

            if (options.OrderBy.Count > 0)
            {
                parameters.Add(new KeyValuePair<string, string>("sort", string.Join(",", options.OrderBy)));
            }

            if (options.Facet != null && options.Facet.Queries.Count > 0)
            {
                parameters.Add(new KeyValuePair<string, string>("facet", "true"));
                foreach (ISolrFacetQuery facet in options.Facet.Queries)
                {
                    var field = facet as SolrFacetFieldQuery;
                    parameters.Add(field != null
                        ? new KeyValuePair<string, string>("facet.field", field.Field)
                        : new KeyValuePair<string, string>("facet.query", ((SolrFacetQuery)facet).Query.Query));
                }
            }

            if (options.SpellCheck != null)
            {
                parameters.Add(new KeyValuePair<string, string>("spellcheck", "true"));
                if (options.SpellCheck.Collate.HasValue)
                {
                    parameters.Add(new KeyValuePair<string, string>("spellcheck.collate", options.SpellCheck.Collate.Value ? "true" : "false"));
                }
            }

            string queryString = string.Join("&", parameters.Select(p => HttpUtility.UrlEncode(p.Key) + "=" + HttpUtility.UrlEncode(p.Value)));
            return Parse(Send("GET", _coreUrl + "/select?" + queryString, null));
        }

        public void Add(IEnumerable<T> documents)
        {
            var add = new XElement("add");
            foreach (T document in documents)
            {
                var doc = new XElement("doc");
                if (_key != null && _key.GetValue(document) != null)
                {
                    doc.Add(Field(_keyName, Convert.ToString(_key.GetValue(document))));
                }

                foreach (var field in _fields)
                {
                    object value = field.Key.GetValue(document);
                    IEnumerable values = field.Value == "*" && value is IEnumerable ? (IEnumerable)value : new[] { value };
                    foreach (object item in values)
                    {
                        foreach (PropertyNode node in _serializer.Serialize(item))
                        {
                            doc.Add(Field((field.Value == "*" ? string.Empty : field.Value) + node.FieldNameSuffix, node.FieldValue));
                        }
                    }
                }

                add.Add(doc);
            }

            Send("POST", _coreUrl + "/update", add.ToString());
        }

        public void Delete(ISolrQuery query)
        {
            Send("POST", _coreUrl + "/update", new XElement("delete", new XElement("query", query.Query)).ToString());
        }

        public void Commit()
        {
            Send("POST", _coreUrl + "/update", new XElement("commit").ToString());
        }

        private static XElement Field(string name, string value)
        {
            return new XElement("field", new XAttribute("name", name), value);
        }

        private ISolrQueryResults<T> Parse(string response)
        {
            var xml = new XmlDocument();
            xml.LoadXml(response);
            var results = new SolrQueryResults<T>();
            XmlNode result = xml.SelectSingleNode("response/result");
            results.NumFound = int.Parse(result.Attributes["numFound"].Value);
            foreach (XmlNode docNode in result.SelectNodes("doc"))
            {
                var document = new T();
                foreach (XmlNode fieldNode in docNode.ChildNodes)
                {
                    string name = fieldNode.Attributes["name"].Value;
                    if (_key != null && name == _keyName)
                    {
                        _key.SetValue(document, Convert.ChangeType(fieldNode.InnerText, _key.PropertyType));
                        continue;
                    }

                    var mapped = _fields.FirstOrDefault(f => f.Value == name || f.Value == "*");
                    if (mapped.Key == null)
                    {
                        continue;
                    }

                    if (mapped.Value == "*")
                    {
                        var list = (IList)mapped.Key.GetValue(document);
                        if (list == null)
                        {
                            list = (IList)Activator.CreateInstance(mapped.Key.PropertyType);
                            mapped.Key.SetValue(document, list);
                        }

                        Type itemType = mapped.Key.PropertyType.GetGenericArguments()[0];
                        list.Add(_parser.Parse(fieldNode, itemType));
                    }
                    else
                    {
                        mapped.Key.SetValue(document, _parser.Parse(fieldNode, mapped.Key.PropertyType));
                    }
                }

                results.Add(document);
            }

            foreach (XmlNode fieldList in xml.SelectNodes("response/lst[@name='facet_counts']/lst[@name='facet_fields']/lst"))
            {
                results.FacetFields[fieldList.Attributes["name"].Value] = fieldList.SelectNodes("int").Cast<XmlNode>()
                    .Select(n => new KeyValuePair<string, int>(n.Attributes["name"].Value, int.Parse(n.InnerText))).ToList();
            }

            foreach (XmlNode count in xml.SelectNodes("response/lst[@name='facet_counts']/lst[@name='facet_queries']/int"))
            {
                results.FacetQueries[count.Attributes["name"].Value] = int.Parse(count.InnerText);
            }

            foreach (XmlNode word in xml.SelectNodes("response/lst[@name='spellcheck']/lst[@name='suggestions']/lst"))
            {
                var spellCheck = new SpellCheckResult { Query = word.Attributes["name"].Value };
                foreach (XmlNode suggestion in word.SelectNodes("arr[@name='suggestion']/str"))
                {
                    spellCheck.Suggestions.Add(suggestion.InnerText);
                }

                results.SpellChecking.Add(spellCheck);
            }

            return results;
        }

        private static string Send(string method, string url, string body)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                if (body != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    request.ContentType = "text/xml; charset=utf-8";
                    request.ContentLength = data.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }

                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                string message = ex.Message;
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        message = reader.ReadToEnd();
                    }
                }

                throw new SolrConnectionException(message, ex);
            }
        }
    }
}
