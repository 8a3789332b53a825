/*
 * Turns a field node from a Solr response into a SearchField. Parse takes the node's name
 * attribute and gets the values from GetArrayProperty, which runs each child node through the
 * wrapped value parser. CanHandleSolrType accepts any Solr type, so only CanHandleType limits this
 * parser to SearchField.
 */
using System;
using System.Xml;

using SolrNet.Impl;

using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr
{
	public class SearchFieldParser : ISolrFieldParser
	{
		private readonly ISolrFieldParser valueParser;
		public SearchFieldParser(ISolrFieldParser valueParser)
		{
			this.valueParser = valueParser;
		}
		#region ISolrFieldParser Members
		public bool CanHandleSolrType(string solrType)
		{
			return true;
		}
		public bool CanHandleType(Type t)
		{
			return typeof(SearchField) == t;
		}

		#endregion
		#region ISolrFieldParser Members

		public object Parse(XmlNode field, Type t)
		{
			return new SearchField(field.Attributes["name"].Value, (object[])GetArrayProperty(field, typeof(object[])));
		}

		#endregion

		public Array GetArrayProperty(XmlNode field, Type t)
		{
			Array result = (Array)Activator.CreateInstance(t, new object[] { field.ChildNodes.Count });
			// The element type comes from stripping "[]" off the array type name, so object[]
			// gives System.Object.
			Type elementType = Type.GetType(t.ToString().Replace("[]", ""));
			int i = 0;
			foreach (XmlNode node in field.ChildNodes)
			{
				result.SetValue(this.valueParser.Parse(node, elementType), i);
				i++;
			}
			return result;
		}
	}
}
