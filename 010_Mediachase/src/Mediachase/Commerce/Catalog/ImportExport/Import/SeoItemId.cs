/*
 * Case-insensitive key made of a code and a language. It is used as a dictionary key when SEO
 * segments are compared before and after a save. For example, ("Shoes", "en") equals ("SHOES",
 * "EN").
 */
using System;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal struct SeoItemId : IEquatable<SeoItemId>
    {
        public SeoItemId(string code, string language)
        {
            Code = code;
            Language = language;
        }

        public string Code { get; }
        public string Language { get; }

        public bool Equals(SeoItemId other)
        {
            return string.Equals(Code, other.Code, StringComparison.OrdinalIgnoreCase) && string.Equals(Language, other.Language, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            // The type check makes a boxed value of any other type unequal.
            return obj.GetType() == GetType() && Equals((SeoItemId)obj);
        }

        public override int GetHashCode()
        {
            // Hashes ignore case, matching Equals, so "A" and "a" land in the same
            // bucket of a dictionary.
            return ((Code != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Code) : 0) * 397) ^ (Language != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Language) : 0);
        }
    }
}
