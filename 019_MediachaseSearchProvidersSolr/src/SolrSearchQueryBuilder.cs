/*
 * Extends the base query builder for catalog entry criteria by adding clauses through AndQuery:
 * catalog names, nodes and outlines, meta class, lowercased class types, availability dates,
 * active flag, market exclusion and the search phrase. Other criteria types get the base query
 * unchanged. AndQuery updates query through its ref parameter.
 */
using System;
using System.Collections.Specialized;

using SolrNet;

using Mediachase.Commerce;
using Mediachase.Search;
using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr
{
	public class SolrSearchQueryBuilder : Mediachase.Search.Extensions.BaseSearchQueryBuilder, ISearchQueryBuilder
	{
		public SolrSearchQueryBuilder()
			: base()
		{
		}

		public override object BuildQuery(ISearchCriteria criteria)
		{
			var query = (ISolrQuery)base.BuildQuery(criteria);

			if (criteria is CatalogEntrySearchCriteria)
			{
				var catalogCriteria = criteria as CatalogEntrySearchCriteria;

				AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.Catalog, catalogCriteria.CatalogNames);

				// Nodes and outlines are added only when non-empty; catalog names, meta class and
				// class types are always passed.
				if (catalogCriteria.CatalogNodes.Count > 0)
				{
					AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.Node, catalogCriteria.CatalogNodes);
				}

				if (catalogCriteria.Outlines.Count > 0)
				{
					AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.Outline, catalogCriteria.Outlines);
				}

				AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.MetaClass, catalogCriteria.SearchIndex);

				var classTypes = new System.Collections.Specialized.StringCollection();
				foreach (string classType in catalogCriteria.ClassTypes)
				{
					classTypes.Add(classType.ToLowerInvariant());
				}
				AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.ClassType, classTypes);

				// & binds tighter than |, so this is (preorder allowed AND preorder date in range)
				// OR start date in range, and both ranges run from DateTime.MinValue to the
				// criteria StartDate.
				var reducedAvailabilityQuery = BuildSolrQuery(BaseCatalogIndexBuilder.FieldConstants.AllowPreorder, catalogCriteria.IncludePreorderEntry) &
											   BuildSolrQuery(BaseCatalogIndexBuilder.FieldConstants.PreorderAvailableDate, DateTime.MinValue, catalogCriteria.StartDate) |
											   BuildSolrQuery(BaseCatalogIndexBuilder.FieldConstants.StartDate, DateTime.MinValue, catalogCriteria.StartDate);

				AndQuery(ref query, reducedAvailabilityQuery);
				AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.EndDate, catalogCriteria.EndDate, DateTime.MaxValue);
				
				if (!criteria.IncludeInactive)
					AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.IsActive, new StringCollection() { "true" });

				// The leading "-" negates the clause, excluding entries whose
				// _excludedcatalogentrymarkets field holds the lowercased market.
				if (!string.IsNullOrEmpty(criteria.MarketId.Value))
					AndQuery(ref query, string.Format("-{0}", "_ExcludedCatalogEntryMarkets".ToLower()), new StringCollection() { criteria.MarketId.Value.ToLowerInvariant() });

				if (!String.IsNullOrEmpty(catalogCriteria.SearchPhrase))
				{
					if (catalogCriteria.IsFuzzySearch)
					{
						// generating fuzzy search tokens
						string fuzzyToken = string.Empty;
						string[] tokens = catalogCriteria.SearchPhrase.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

						foreach (string token in tokens)
						{
							// Example: "red shoe" with FuzzyMinSimilarity 0.7 gives " red~0.7
							// shoe~0.7", and the invariant culture keeps the decimal point
							// whatever the locale.
							fuzzyToken += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}~{1}", token, catalogCriteria.FuzzyMinSimilarity);
						}

						AndQuery(ref query, new SolrQuery(fuzzyToken));
					}
					else
					{
						// The phrase is passed unescaped, so any Solr syntax in it is parsed as
						// query syntax.
						AndQuery(ref query, new SolrQuery(catalogCriteria.SearchPhrase));
					}
				}
			}

			return query;
		}
	}
}
