/*
 * Holds one entry's link to a catalog node: ids, sort order and primary flag.
 */
namespace Mediachase.Commerce.Catalog.Objects
{
    internal class EntryNodeRelationModel
    {
        public int CatalogId { get; set; }
        public int EntryId { get; set; }
        public int NodeId { get; set; }
        public int SortOrder { get; set; }
        public bool IsPrimary { get; set; }
    }
}
