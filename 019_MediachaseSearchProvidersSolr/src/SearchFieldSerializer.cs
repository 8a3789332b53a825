/*
 * Flattens a SearchField for indexing. Its Values go through the wrapped value serializer, and
 * each node that comes back is emitted again with the field's name as FieldNameSuffix, so every
 * value becomes its own entry under that name.
 */
using System;
using System.Collections.Generic;

using SolrNet.Impl;

using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr
{
	public class SearchFieldSerializer : ISolrFieldSerializer
	{
		private readonly ISolrFieldSerializer valueSerializer;
		public SearchFieldSerializer(ISolrFieldSerializer valueSerializer)
		{
			this.valueSerializer = valueSerializer;
		}
		#region ISolrFieldSerializer Members
		public bool CanHandleType(Type t)
		{
			return t == typeof(SearchField);
		}

		public IEnumerable<PropertyNode> Serialize(object obj)
		{
			var field = (SearchField)obj;
			var name = field.Name;
			foreach (var node in this.valueSerializer.Serialize(field.Values))
			{
				yield return new PropertyNode
				{
					FieldValue = node.FieldValue,
					FieldNameSuffix = name
				};
			}
		}
		#endregion
	}
}
