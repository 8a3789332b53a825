// Stands in for the CMS host framework: marks whether a content property is indexed for search.
using System;

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SearchableAttribute : Attribute
    {
        public SearchableAttribute()
            : this(true)
        {
        }

        public SearchableAttribute(bool isSearchable)
        {
            IsSearchable = isSearchable;
        }

        public bool IsSearchable { get; }
    }
}
