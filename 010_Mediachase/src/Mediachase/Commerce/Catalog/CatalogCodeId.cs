
/*
 * Holds a catalog's numeric id and code together; either one may be known alone when the pair is
 * built.
 */
namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Represents catalog's Natural Id pair.
    /// </summary>
    internal class CatalogCodeId
    {
        public int Id
        {
            get;
            set;
        }
        public string Code
        {
            get;
            set;
        }

        /// <summary>
        /// Code stays null here, just as Id stays 0 when built from a code alone.
        /// </summary>
        public CatalogCodeId(int id)
        {
            Id = id;
        }

        public CatalogCodeId(string code)
        {
            Code = code;
        }

        public CatalogCodeId(int id, string code)
        {
            Id = id;
            Code = code;
        }
    }
}
