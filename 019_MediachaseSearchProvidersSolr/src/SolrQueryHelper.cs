/*
 * Builds SolrNet queries from search filter values. The ISearchFilterValue overload dispatches on
 * the exact runtime type to the simple, range or price-range overload. Range values are rendered
 * as Solr range text, and the provider reuses that exact text as the key for facet-query counts.
 */
using System;

using SolrNet;
using SolrNet.Impl;

namespace Mediachase.Search.Providers.Solr
{
	public class SolrQueryHelper
	{
		public static SolrQuery CreateQuery(string field, ISearchFilterValue value)
		{
			// The exact type comparison means subclasses of these value types fall through and the
			// method returns null.
			if (typeof(RangeValue) == value.GetType())
				return CreateQuery(field, (RangeValue)value);
			else if (typeof(PriceRangeValue) == value.GetType())
				return CreateQuery(field, (PriceRangeValue)value);
			else if (typeof(SimpleValue) == value.GetType())
				return CreateQuery(field, (SimpleValue)value);

			return null;
		}

		public static SolrQuery CreateQuery(string field, SimpleValue value)
		{
			return new SolrQuery(new SolrQueryByField(field, value.value).Query);
		}

		public static SolrQuery CreateQuery(string field, RangeValue value)
		{
			// Example: field price, lowerbound "10" included, upperbound empty and excluded gives
			// "price:[10 TO *}", because an empty bound becomes the * wildcard.
			return new SolrQuery(String.Format(
				"{0}:{1}{2} TO {3}{4}",
				field,
				(value.lowerboundincluded) ? "[" : "{",
				GetStringValue(value.lowerbound, "*"),
				GetStringValue(value.upperbound, "*"),
				(value.upperboundincluded) ? "]" : "}"
				));
		}

		public static SolrQuery CreateQuery(string field, PriceRangeValue value)
		{
			string fieldName;
			// The currency, and the market when there is one, are appended to the field name:
			// price, USD and US give "priceUSD_US", or "priceUSD" with no market.
			if (String.IsNullOrEmpty(value.market))
				fieldName = String.Format("{0}{1}", field, value.currency);
			else
				fieldName = String.Format("{0}{1}_{2}", field, value.currency, value.market);
			return new SolrQuery(String.Format(
				"{0}:{1}{2} TO {3}{4}",
				fieldName,
				(value.lowerboundincluded) ? "[" : "{",
				GetStringValue(value.lowerbound, "*"),
				GetStringValue(value.upperbound, "*"),
				(value.upperboundincluded) ? "]" : "}"
				));
		}

		public static SolrQuery CreateQuery(string field, string value)
		{
			return new SolrQuery(new SolrQueryByField(field, value).Query);
		}

		private static string GetStringValue(string value, string defaultValue)
		{
			if (String.IsNullOrEmpty(value))
				return defaultValue;
			return value;
		}
	}
}
