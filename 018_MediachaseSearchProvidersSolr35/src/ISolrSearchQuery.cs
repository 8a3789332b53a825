using System.Collections;
using System.Collections.Generic;

namespace Mediachase.Search.Providers.Solr35
{
	/// <summary>
	/// The view of Solr query with additional customizations supported by Episerver.
	/// </summary>
	public interface ISolrSearchQuery
	{
		/// <summary>
		/// Gets the parameters associated with the current query.
		/// </summary>
		/// <value>The parameters.</value>
		IEnumerable<KeyValuePair<string, string>> Parameters { get; }

		/// <summary>
		/// Gets the faceting options associated with the query.
		/// </summary>
		/// <value>The faceting.</value>
		IFacetManager Faceting { get; }

		/// <summary>
		/// Adds the parameter.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		void AddParameter(string name, string value);
	}
}
