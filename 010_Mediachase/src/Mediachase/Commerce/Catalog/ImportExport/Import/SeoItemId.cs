using System;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Key for a node's SEO row by code and language, compared without regard to case.
    /// </summary>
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

            return obj.GetType() == GetType() && Equals((SeoItemId)obj);
        }

        public override int GetHashCode()
        {
            // Hashes are case-sensitive while Equals is not, so "A" and "a" can land in different
            // buckets of a dictionary.
            return ((Code != null ? Code.GetHashCode() : 0) * 397) ^ (Language != null ? Language.GetHashCode() : 0);
        }
    }
}
