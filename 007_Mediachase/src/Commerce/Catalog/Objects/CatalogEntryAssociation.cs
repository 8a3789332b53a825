/*
 * Serializable data holders for entry links. An Association has a name, description and sort
 * order, plus an EntryAssociations object whose array holds EntryAssociation values, each tying an
 * Entry to an association type, description and sort order.
 */
using System;

namespace Mediachase.Commerce.Catalog.Objects
{
    [Serializable]
    internal struct EntryAssociation
    {
        public int SortOrder { get; set; }
        public string AssociationType { get; set; }

        public string AssociationDesc { get; set; }

        public Entry Entry { get; set; }
    }

    [Serializable]
    internal class EntryAssociations
    {
        public EntryAssociation[] Association { get; set; }
        public EntryAssociations()
        { }
    }

    [Serializable]
    internal class Association
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public EntryAssociations EntryAssociations { get; set; }
        public int SortOrder { get; set; }

        public Association()
        { }
    }
}
