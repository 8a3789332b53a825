/*
 * Reads Solr's XML select response into SearchResults: the total hit count, one SearchDocument per
 * returned doc, facet groups and spelling suggestions. Elements are located by tag and name
 * attribute through FirstChildOrDefault. ParseValue converts typed field values, while facet
 * counts are streamed lazily as FacetManager response objects and handed to the query's facet
 * manager, which turns them into groups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Search.Extensions;


namespace Mediachase.Search.Providers.Solr35.Select
{
    internal static class QueryResponseParser
    {
        public static ISearchResults Parse(ISearchCriteria criteria, ISolrSearchQuery query, string response, bool explicitFieldFacetValuesOnly)
        {
            SearchResults results = new SearchResults(new SearchDocuments(), criteria);

            // Single throws unless the document has exactly one root response element.
            XElement root = XDocument.Parse(response).Elements("response").Single();

            //parse document numbers found using result number
            XElement resultNumber = root.FirstChildOrDefault("result", "response");
            if (resultNumber.Attribute("numFound") != null)
            {
                // numFound must be an integer; int.Parse throws otherwise.
                results.Documents.TotalCount = int.Parse(resultNumber.Attribute("numFound").Value);
            }
            else
            {
                throw new FormatException("Required attribute /response/result[@name=\"response\"]/@numFound not present.");
            }

            //parse results documents
            foreach (XElement docElement in resultNumber.Elements("doc"))
            {
                SearchDocument doc = new SearchDocument();
                foreach (ISearchField field in ParseFields(docElement))
                {
                    doc.Add(field);
                }

                results.Documents.Add(doc);
            }
                        
            // parse faceting
            XElement faceting = root.FirstChildOrDefault("lst", "facet_counts");
            // Facets are read only when a facet_counts list is present; without it FacetGroups
            // stays as SearchResults set it.
            if (faceting != null)
            {
                // Atempt using custom solr facet manager, otherwise default to native search faceting
                FacetManager facetManager = query.Faceting as FacetManager;

                if (facetManager == null)
                {
                    results.FacetGroups = query.Faceting.BuildResponse(ParseFieldCounts(faceting), ParseQueryCounts(faceting), criteria.Locale, explicitFieldFacetValuesOnly).ToArray();
                }
                else
                {
                    results.FacetGroups = facetManager.BuildResponse(ParseFieldCounts(faceting), ParseQueryCounts(faceting), criteria, explicitFieldFacetValuesOnly).ToArray();
                }
            }

            // parse suggestions
            XElement suggestions = root.FirstChildOrDefault("lst", "spellcheck");
            if (suggestions != null)
            {
                XElement subList = suggestions.FirstChildOrDefault("lst", "suggestions");
                if (subList != null)
                {
                    // For each suggestion entry, takes its arr named suggestion and flattens the
                    // str values in order; entries without that arr are skipped.
                    results.Suggestions =
                       subList.Elements("lst")
                        .Select(lst => lst.FirstChildOrDefault("arr", "suggestion"))
                        .Where(arr => arr != null)
                        .SelectMany(arr => arr.Elements("str").Select(str => str.Value))
                        .ToArray();
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the first child with the given tag whose name attribute equals the value exactly
        /// and case-sensitively, or null when there is none.
        /// </summary>
        private static XElement FirstChildOrDefault(this XElement element, string elementName, string attributeNameValue)
        {
            foreach (XElement child in element.Elements(elementName))
            {
                XAttribute nameAttribute = child.Attribute("name");
                if (nameAttribute != null && (nameAttribute.Value == attributeNameValue))
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Children with the given tag that carry any name attribute, so callers can read
        /// Attribute("name").Value on each result.
        /// </summary>
        private static IEnumerable<XElement> ChildrenWithNames(this XElement element, string elementName)
        {
            return
                element.Elements(elementName)
                    .Where(el => el.Attribute("name") != null);
        }

        private static IEnumerable<ISearchField> ParseFields(XElement docElement)
        {
            foreach (XElement valueElement in docElement.Elements())
            {
                ISearchField field = null;
                string fieldName = valueElement.Attribute("name").Value;

                // Each child of an arr is converted; values ParseValue rejects are dropped, and
                // the field is left out when none remain.
                if (valueElement.Name == "arr")
                {
                    object[] contents = valueElement.Elements().Select(el => ParseValue(el)).Where(v => v != null).ToArray();
                    if (contents.Length > 0)
                    {
                        field = new SearchField(fieldName, contents);
                    }
                }
                else if (ParseValue(valueElement) != null)
                {
                    // ParseValue runs twice here, once to test and once to store the result.
                    field = new SearchField(fieldName, ParseValue(valueElement));
                }

                if (field != null)
                {
                    yield return field;
                }
            }
        }

        /// <summary>
        /// Maps Solr element types to CLR values: str to string, int to int, bool to bool, date to
        /// DateTime, float to double. Any other tag, such as long or double, or text that fails to
        /// parse yields null, which callers treat as no value.
        /// </summary>
        private static object ParseValue(XElement valueElement)
        {
            XName valueType = valueElement.Name;
            string value = valueElement.Value;

            if (valueType == "str")
            {
                return value;
            }

            if (valueType == "int")
            {
                int result;
                return (int.TryParse(value, out result)) ? result : null;
            }

            if (valueType == "bool")
            {
                bool result;
                return (bool.TryParse(value, out result)) ? result : null;
            }

            if (valueType == "date")
            {
                DateTime result;
                // The format is exact, so a value with fractional seconds does not match and
                // yields null.
                return (DateTime.TryParseExact(value, "yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.None, out result)) ? result : null;
            }

            if (valueType == "float")
            {
                double result;
                // The invariant culture makes a dot the decimal separator whatever the thread
                // culture is.
                return (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) ? result : null;
            }

            return null;
        }

        /// <summary>
        /// Walks facet_fields, then each named lst (one per field), then each named int, yielding
        /// FieldResponse(field, value, count). Non-integer counts are skipped, and nothing runs
        /// until the sequence is enumerated.
        /// </summary>
        private static IEnumerable<IFacetFieldResponse> ParseFieldCounts(XElement element)
        {
            XElement facetsLst = element.FirstChildOrDefault("lst", "facet_fields");
            if (facetsLst != null)
            {
                foreach (XElement fieldLst in facetsLst.ChildrenWithNames("lst"))
                {
                    string field = fieldLst.Attribute("name").Value;
                    foreach (XElement valueLst in fieldLst.ChildrenWithNames("int"))
                    {
                        int count;
                        if (int.TryParse(valueLst.Value, out count))
                        {
                            yield return new FacetManager.FieldResponse(field, valueLst.Attribute("name").Value, count);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each named int under facet_queries becomes QueryResponse(query text, count); non-integer
        /// counts are skipped.
        /// </summary>
        private static IEnumerable<IFacetQueryResponse> ParseQueryCounts(XElement element)
        {
            XElement facetsLst = element.FirstChildOrDefault("lst", "facet_queries");

            if (facetsLst != null)
            {
                foreach (XElement valueLst in facetsLst.ChildrenWithNames("int"))
                {
                    int count;
                    if (int.TryParse(valueLst.Value, out count))
                    {
                        yield return new FacetManager.QueryResponse(valueLst.Attribute("name").Value, count);
                    }
                }
            }
        }
    }
}
