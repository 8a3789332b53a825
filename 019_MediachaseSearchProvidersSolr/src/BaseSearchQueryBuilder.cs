using System;
using System.Collections.Specialized;
using System.Linq;
using SolrNet;
using Mediachase.Search.Providers.Solr;

namespace Mediachase.Search.Extensions
{
	/// <summary>
	/// Builds the SolrNet query every search starts from (the language and the selected filter
	/// values) and offers the clauses derived builders add to it. It builds SolrNet queries, so it
	/// stands beside the SolrNet provider, the one that uses it.
	/// </summary>
	public abstract class BaseSearchQueryBuilder
	{
		public virtual object BuildQuery(ISearchCriteria criteria)
		{
			ISolrQuery query = null;
			if (!string.IsNullOrEmpty(criteria.Locale))
			{
				AndQuery(ref query, BaseCatalogIndexBuilder.FieldConstants.Language, new StringCollection { criteria.Locale.ToLowerInvariant() });
			}

			// The values selected for one field are alternatives; the fields must all match.
			var abstractCriteria = criteria as AbstractSearchCriteria;
			if (abstractCriteria != null)
			{
				foreach (string field in abstractCriteria.ActiveFilterFields)
				{
					var values = abstractCriteria.GetSelectedSearchFilterValues(field)
						.Where(v => !(v is PriceRangeValue) || string.Equals(((PriceRangeValue)v).currency, criteria.Currency, StringComparison.OrdinalIgnoreCase))
						.Select(v => (ISolrQuery)SolrQueryHelper.CreateQuery(field, v)).Where(q => q != null).ToList();
					if (values.Count > 0)
					{
						AndQuery(ref query, new SolrMultipleCriteriaQuery(values, "OR"));
					}
				}
			}

			return query ?? new SolrQuery("*:*");
		}

		/// <summary>
		/// Adds a clause that the field holds one of the values; no values add nothing.
		/// </summary>
		protected void AndQuery(ref ISolrQuery query, string field, StringCollection values)
		{
			var clauses = values.Cast<string>().Where(v => !string.IsNullOrEmpty(v)).Select(v => (ISolrQuery)new SolrQueryByField(field, v)).ToList();
			if (clauses.Count > 0)
			{
				AndQuery(ref query, new SolrMultipleCriteriaQuery(clauses, "OR"));
			}
		}

		/// <summary>
		/// Adds a clause that the field's date lies between the two, both included.
		/// </summary>
		protected void AndQuery(ref ISolrQuery query, string field, DateTime from, DateTime to)
		{
			AndQuery(ref query, BuildSolrQuery(field, from, to));
		}

		/// <summary>
		/// Adds a clause the query must also match.
		/// </summary>
		protected void AndQuery(ref ISolrQuery query, ISolrQuery clause)
		{
			query = query == null ? clause : new SolrMultipleCriteriaQuery(new[] { query, clause }, "AND");
		}

		protected AbstractSolrQuery BuildSolrQuery(string field, bool value)
		{
			return new SolrQueryByField(field, value ? "true" : "false");
		}

		protected AbstractSolrQuery BuildSolrQuery(string field, DateTime from, DateTime to)
		{
			return new SolrQuery(string.Format("{0}:[{1} TO {2}]", field, from.ToString(SolrDateFormat, System.Globalization.CultureInfo.InvariantCulture), to.ToString(SolrDateFormat, System.Globalization.CultureInfo.InvariantCulture)));
		}

		private const string SolrDateFormat = "yyyy-MM-dd'T'HH:mm:ss'Z'";
	}
}
