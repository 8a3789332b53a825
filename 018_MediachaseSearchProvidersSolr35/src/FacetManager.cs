using System.Collections.Generic;
using System.Linq;
using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr35
{
	/// <summary>
	/// Allows management of faceting options and building SearchFacetGroups from the 
	/// results of a Solr search with faceting configured.
	/// </summary>
	public interface IFacetManager
	{
		/// <summary>
		/// Gets the facet fields.
		/// </summary>
		/// <value>The facet fields.</value>
		IEnumerable<string> FacetFields { get; }

		/// <summary>
		/// Gets the facet queries.
		/// </summary>
		/// <value>The facet queries.</value>
		IEnumerable<string> FacetQueries { get; }

		/// <summary>
		/// Builds the facets response based on search values returned from Solr.
		/// </summary>
		/// <param name="fieldCounts">The field counts.</param>
		/// <param name="queryCounts">The query counts.</param>
		/// <param name="locale">The locale.</param>
		/// <param name="specifiedValuesOnly">if set to <c>true</c> [specified values only].</param>
		/// <returns>IEnumerable{ISearchFacetGroup}.</returns>
		IEnumerable<ISearchFacetGroup> BuildResponse(
			IEnumerable<IFacetFieldResponse> fieldCounts,
			IEnumerable<IFacetQueryResponse> queryCounts,
			string locale, bool specifiedValuesOnly); 
	}

	/// <summary>
	/// Holds one facet field bucket from Solr: the field, one of its values, and how many matching
	/// documents have that value.
	/// </summary>
	public interface IFacetFieldResponse
	{
		string Field { get; }
		string Value { get; }
		int Count { get; }
	}

	/// <summary>
	/// Holds one facet query result from Solr: the query text and how many matching documents
	/// satisfy it.
	/// </summary>
	public interface IFacetQueryResponse
	{
		string Query { get; }
		int Count { get; }
	}
}
