/*
 * A snapshot of a meta object's id, entry-or-node type id and creation/modification data, taken in
 * the constructor, that MetaObjectDB turns into content-ex table rows.
 */
using System;

namespace Mediachase.MetaDataPlus.Configurator
{
    internal class MetaObjectInfo
    {
        public MetaObjectInfo(MetaObject metaObject)
        {
            MetaClass = metaObject.MetaClass;

            ObjectId = metaObject.Id;
            ObjectTypeId = GetObjectTypeId(MetaClass);
            Created = metaObject.Created;
            CreatorId = metaObject.CreatorId;
            Modified = metaObject.Modified;
            ModifierId = metaObject.ModifierId;
        }

        /// <summary>
        /// MetaClass is the only settable property; every other value is fixed at construction.
        /// </summary>
        public MetaClass MetaClass { get; set; }

        public int ObjectId { get; }

        public int ObjectTypeId { get; }

        public DateTime Created { get; }

        public string CreatorId { get; }

        public DateTime Modified { get; }

        public string ModifierId { get; }

        private static int GetObjectTypeId(MetaClass metaClass)
        {
            return metaClass.IsCatalogEntryMetaClass ? (int)CatalogMetaObjectType.CatalogEntry : (int)CatalogMetaObjectType.Node;
        }
    }
}
