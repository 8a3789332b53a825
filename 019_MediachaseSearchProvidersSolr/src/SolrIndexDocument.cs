/*
 * Adapts an ISearchDocument to the shape SolrNet maps. The field named "id" becomes the unique
 * key, and every other field is kept in Fields, which the "*" mapping sends as dynamic fields. A
 * content field is then filled with the distinct string values of those fields, so that
 * unqualified queries match it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SolrNet.Attributes;

using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr
{
	public class SolrIndexDocument
	{
		[SolrUniqueKey("id")]
		public string Id { get; set; }

		[SolrField("*")]
		public List<SearchField> Fields { get; set; }

		public SolrIndexDocument(ISearchDocument document)
		{
			Fields = new List<SearchField>();

			for (int index = 0; index < document.FieldCount; index++)
			{
				ISearchField field = document[index];
				if (field.Name == "id")
				{
					this.Id = field.Value.ToString();
					continue;
				}
				// Casts the field to SearchField, so a document holding any other ISearchField
				// implementation throws InvalidCastException.
				Fields.Add((SearchField)document[index]);
			}

			/*
			 * Construct the _content field to allow full text search against.
			 * Although you can search against all fields explicitly with q=*:*, this approach
			 * allows standard search uses without qualifying the query.
			 */
			StringBuilder sb = new StringBuilder();
			// Example: values "red", 5, "red" and "shoe" give "red shoe " because non-strings are
			// dropped, duplicates are kept once and a trailing space remains.
			foreach (var stringValue in Fields.Where(f => f.Name != "_id" && f.Values != null).SelectMany(f => f.Values).Where(v => v is string).Cast<string>().Distinct())
			{
				sb.Append(stringValue).Append(" ");
			}

			// SingleOrDefault throws if more than one content field is present; an existing one
			// has its values replaced by the joined text.
			SearchField content = Fields.SingleOrDefault(f => f.Name == BaseCatalogIndexBuilder.FieldConstants.Content);
			if (content != null)
			{
				content.Values = new object[] { sb.ToString() };
			}
			else
			{
				Fields.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Content, new object[] { sb.ToString() }, "Index.Token", "Store.No"));
			}
		}

		public SolrIndexDocument()
		{
		}
	}
}
