using System;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    /// <summary>
    /// Extension attached to a meta class when the change tracking module is activated on it. Before
    /// a save it stamps the current user and time as modifier, and on a new record also as creator.
    /// </summary>
    public class ChangeTrackingExtension : BaseMetaObjectExtension
    {
        protected override void PreSave()
        {
            object userId = DataContext.Current.CurrentUserId;
            DateTime now = DateTime.UtcNow;

            // A new record has no primary key yet.
            if (!this.Owner.PrimaryKeyId.HasValue)
            {
                SetValue(ChangeTrackingManager.CreatorIdFieldName, userId);
                SetValue(ChangeTrackingManager.CreatedFieldName, now);
            }

            SetValue(ChangeTrackingManager.ModifierIdFieldName, userId);
            SetValue(ChangeTrackingManager.ModifiedFieldName, now);
        }

        private void SetValue(string fieldName, object value)
        {
            if (this.Owner.Properties.Contains(fieldName))
                this.Owner.Properties[fieldName].Value = value;
        }
    }
}
