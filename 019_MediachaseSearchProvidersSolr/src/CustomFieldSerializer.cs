using System;
using System.Collections.Generic;
using SolrNet.Impl;
using SolrNet.Impl.FieldSerializers;

namespace Mediachase.Search.Providers.Solr
{
	/// <summary>
	/// Serializes search fields by their own names and values, and every other value as SolrNet does.
	/// </summary>
	public class CustomFieldSerializer : ISolrFieldSerializer
	{
		private readonly ISolrFieldSerializer defaultSerializer = new DefaultFieldSerializer();
		private readonly ISolrFieldSerializer searchFieldSerializer;

		public CustomFieldSerializer()
		{
			searchFieldSerializer = new SearchFieldSerializer(defaultSerializer);
		}

		public bool CanHandleType(Type t)
		{
			return true;
		}

		public IEnumerable<PropertyNode> Serialize(object obj)
		{
			return obj != null && searchFieldSerializer.CanHandleType(obj.GetType()) ? searchFieldSerializer.Serialize(obj) : defaultSerializer.Serialize(obj);
		}
	}
}
