/*
 * Keeps a history log for a meta object. Before an existing object is saved with a change in one
 * of its tracked fields, it writes a new history entity that holds the object's prior field values
 * and its key in ObjectId. When the object is deleted, it removes every history entity carrying
 * that ObjectId. The history class and the tracked field list both come from HistoryManager,
 * looked up by the owner's meta type.
 */
using System;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;


namespace Mediachase.BusinessFoundation.Data.Modules
{
    public class HistoryExtension : BaseMetaObjectExtension
    {
        #region Class Members
        #endregion

        #region constructor
        public HistoryExtension()
        {
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Lists the history class filtered on ObjectId equal to the owner's key, then deletes each
        /// match one by one.
        /// </summary>
        protected override void Delete()
        {
            //Delete all history items
            foreach (EntityObject entity in BusinessManager.List(HistoryManager.GetHistoryMetaClass(this.Owner.GetMetaType()).Name, new FilterElement[] { FilterElement.EqualElement("ObjectId", Owner.PrimaryKeyId.Value) }))
            {
                BusinessManager.Delete(entity);
            }
        }

        protected override void PreSave()
        {
            // Objects without a key yet are skipped, so creating a record adds no history row;
            // only later saves of tracked changes do.
            if (this.Owner.PrimaryKeyId.HasValue && CheckModiedField())
            {
                OnCopyObjectToHistory();
            }
        }
        #endregion

        #region Protected Methods
        protected bool CheckModiedField()
        {
            foreach (string field in HistoryManager.GetSelectedFields(this.Owner.GetMetaType()))
            {
                // Selected names that aren't loaded into the owner's properties are ignored, so an
                // unloaded field never counts as changed.
                if (this.Owner.Properties.Contains(field)
                    && ((IChangeTracking)this.Owner.Properties[field]).IsChanged)
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual void OnCopyObjectToHistory()
        {
            // Creates the history entity
            EntityObject historyEntity = BusinessManager.InitializeEntity(HistoryManager.GetHistoryMetaClass(Owner.GetMetaType()).Name);

            // Copies primary key of the parent object to history entity
            if (Owner.PrimaryKeyId.Value.InnerType == PrimaryKeyIdValueType.Integer)
                historyEntity["ObjectId"] = (int)Owner.PrimaryKeyId.Value;
            else
                historyEntity["ObjectId"] = (Guid)Owner.PrimaryKeyId.Value;

            // Copies the properties to history
            foreach (MetaField field in Owner.GetMetaType().Fields)
            {
                if (HistoryManager.IsSupportedField(field) && Owner.Properties.Contains(field.Name))
                {
                    // OriginalValue is used so the history row keeps the state before this save,
                    // not the new values.
                    historyEntity[field.Name] = Owner.Properties[field.Name].OriginalValue;
                }
            }

            BusinessManager.Create(historyEntity);
        }

        /// <summary>
        /// Lets callers force a history snapshot regardless of whether any tracked field changed.
        /// </summary>
        public void CopyObjectToHistory()
        {
            OnCopyObjectToHistory();
        }

        #endregion
    }
}
