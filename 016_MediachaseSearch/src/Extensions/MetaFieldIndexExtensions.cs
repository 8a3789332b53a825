using System;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Search.Extensions
{
    /// <summary>
    /// How a catalog meta field is indexed, read from the meta field's attributes ("true" or
    /// "false"; a missing attribute is false).
    /// </summary>
    public static class MetaFieldIndexExtensions
    {
        public static bool IsIndexSortable(this MetaField field)
        {
            return IsSet(field, "IndexSortable");
        }

        public static bool IsIndexStored(this MetaField field)
        {
            return IsSet(field, "IndexStored");
        }

        public static bool IsIndexTokenized(this MetaField field)
        {
            return IsSet(field, "IndexTokenized");
        }

        public static bool IsIncludedInDefaultSearch(this MetaField field)
        {
            return IsSet(field, "IncludeInDefaultSearch");
        }

        private static bool IsSet(MetaField field, string attribute)
        {
            return string.Equals(field.Attributes[attribute], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
