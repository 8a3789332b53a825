using System;
using System.Linq;
using System.Xml.Serialization;

namespace Mediachase.Search
{
    /// <summary>
    /// A filter of the search configuration: a field and the values (plain values, ranges or
    /// price ranges) that facets are counted for, with their descriptions per language.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class SearchFilter
    {
        public Descriptions Descriptions { get; set; }

        public SearchFilterValues Values { get; set; }

        [XmlAttribute]
        public string field { get; set; }
    }

    /// <summary>
    /// The values of a <see cref="SearchFilter"/>, by kind.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class SearchFilterValues
    {
        [XmlElement("SimpleValue")]
        public SimpleValue[] SimpleValue { get; set; }

        [XmlElement("RangeValue")]
        public RangeValue[] RangeValue { get; set; }

        [XmlElement("PriceRangeValue")]
        public PriceRangeValue[] PriceRangeValue { get; set; }
    }

    /// <summary>
    /// A filter value, known by its key.
    /// </summary>
    public interface ISearchFilterValue
    {
        string key { get; set; }
    }

    /// <summary>
    /// A filter value that matches one value of the field.
    /// </summary>
    [Serializable]
    public class SimpleValue : ISearchFilterValue
    {
        [XmlElement("Descriptions")]
        public Descriptions Descriptions { get; set; }

        [XmlAttribute]
        public string key { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }

    /// <summary>
    /// A filter value that matches the field's values between two bounds; an empty bound is open.
    /// </summary>
    [Serializable]
    public class RangeValue : ISearchFilterValue
    {
        [XmlElement("Descriptions")]
        public Descriptions Descriptions { get; set; }

        [XmlAttribute]
        public string key { get; set; }

        [XmlAttribute]
        public string lowerbound { get; set; }

        [XmlAttribute]
        public string upperbound { get; set; }

        [XmlAttribute]
        public bool lowerboundincluded { get; set; }

        [XmlAttribute]
        public bool upperboundincluded { get; set; }
    }

    /// <summary>
    /// A range of prices in one currency, and in one market when <see cref="market"/> is set.
    /// </summary>
    [Serializable]
    public class PriceRangeValue : ISearchFilterValue
    {
        [XmlElement("Descriptions")]
        public Descriptions Descriptions { get; set; }

        [XmlAttribute]
        public string key { get; set; }

        [XmlAttribute]
        public string lowerbound { get; set; }

        [XmlAttribute]
        public string upperbound { get; set; }

        [XmlAttribute]
        public bool lowerboundincluded { get; set; }

        [XmlAttribute]
        public bool upperboundincluded { get; set; }

        [XmlAttribute]
        public string currency { get; set; }

        [XmlAttribute]
        public string market { get; set; }
    }

    /// <summary>
    /// The descriptions of a filter or value, one per locale.
    /// </summary>
    [Serializable]
    public class Descriptions
    {
        [XmlElement("Description")]
        public Description[] Description { get; set; }

        [XmlAttribute]
        public string defaultLocale { get; set; }
    }

    /// <summary>
    /// A description in one locale.
    /// </summary>
    [Serializable]
    public class Description
    {
        [XmlAttribute]
        public string locale { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// Helpers shared by the search providers.
    /// </summary>
    public static class SearchCommon
    {
        /// <summary>
        /// Gets the description for the locale, else the one for the default locale, else the first.
        /// </summary>
        public static string GetDescription(string locale, Descriptions descriptions)
        {
            if (descriptions == null || descriptions.Description == null || descriptions.Description.Length == 0)
            {
                return null;
            }

            Description description = descriptions.Description.FirstOrDefault(d => string.Equals(d.locale, locale, StringComparison.OrdinalIgnoreCase))
                ?? descriptions.Description.FirstOrDefault(d => string.Equals(d.locale, descriptions.defaultLocale, StringComparison.OrdinalIgnoreCase))
                ?? descriptions.Description[0];
            return description.Value;
        }
    }
}
