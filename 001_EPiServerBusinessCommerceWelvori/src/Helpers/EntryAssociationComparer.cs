/*
 * Treats two entry associations as equal when their entries have equal IDs, and hashes by that ID,
 * or returns 0 when the entry or its ID is null.
 */
using System.Collections.Generic;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public class EntryAssociationComparer : IEqualityComparer<EntryAssociation>
    {
        public bool Equals(EntryAssociation x, EntryAssociation y)
        {
            return x.Entry.ID.Equals(y.Entry.ID);
        }

        public int GetHashCode(EntryAssociation obj)
        {
            return obj.Entry != null && obj.Entry.ID != null ? obj.Entry.ID.GetHashCode() : 0;
        }
    }
}
