using System.Collections.Generic;

namespace Mediachase.Search
{
    /// <summary>
    /// The facets of one filter field in search results.
    /// </summary>
    public interface ISearchFacetGroup
    {
        string FieldName { get; }

        string Name { get; }

        IList<ISearchFacet> Facets { get; }
    }

    /// <summary>
    /// One filter value and how many found documents have it.
    /// </summary>
    public interface ISearchFacet
    {
        ISearchFacetGroup Group { get; }

        string Key { get; }

        string Name { get; }

        int Count { get; }
    }

    public class FacetGroup : ISearchFacetGroup
    {
        public FacetGroup(string fieldName, string name)
        {
            FieldName = fieldName;
            Name = name;
            Facets = new List<ISearchFacet>();
        }

        public string FieldName { get; private set; }

        public string Name { get; private set; }

        public IList<ISearchFacet> Facets { get; private set; }
    }

    public class Facet : ISearchFacet
    {
        public Facet(ISearchFacetGroup group, string key, string name, int count)
            : this(group, key, name, count, false)
        {
        }

        public Facet(ISearchFacetGroup group, string key, string name, int count, bool isSelected)
        {
            Group = group;
            Key = key;
            Name = name;
            Count = count;
            IsSelected = isSelected;
        }

        public ISearchFacetGroup Group { get; private set; }

        public string Key { get; private set; }

        public string Name { get; private set; }

        public int Count { get; private set; }

        /// <summary>
        /// Gets whether the value is one the user selected.
        /// </summary>
        public bool IsSelected { get; private set; }
    }
}
