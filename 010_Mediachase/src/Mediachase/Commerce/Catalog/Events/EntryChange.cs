/*
 * Read-only record of one change to a catalog entry: the kind of change, the entry id and its
 * catalog id.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class EntryChange
    {
        public EntryChange(ChangeType changeType, int entryId, int catalogId)
        {
            ChangeType = changeType;
            EntryId = entryId;
            CatalogId = catalogId;
        }

        public ChangeType ChangeType { get; }

        public int EntryId { get; }

        public int CatalogId { get; }
    }
}
