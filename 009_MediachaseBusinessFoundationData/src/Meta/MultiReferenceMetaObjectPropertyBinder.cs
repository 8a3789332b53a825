using Mediachase.Data.Provider;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Represents the multi-reference object property binder.
	/// </summary>
	public class MultiReferenceMetaObjectPropertyBinder : IMetaObjectPropertyBinder
	{
		#region Protected Methods
		/// <summary>
		/// Called when [init table config].
		/// </summary>
		/// <param name="config">The config.</param>
		/// <param name="field">The field.</param>
		protected virtual void OnInitTableConfig(TableConfig config, MetaField field)
		{
		}

		/// <summary>
		/// Called when [pre load].
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		/// <param name="rowSource">The row source.</param>
		protected virtual void OnPreLoad(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
		{
		}

		/// <summary>
		/// Called when [post load].
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		protected virtual void OnPostLoad(MetaObject metaObject, MetaObjectProperty property)
		{
			// After loading, the property value is replaced by an object built from the underlying
			// reference fields, and that value also becomes the original one.
			property.SetInnerValue(new MultiReferenceObject(property));
		}

		/// <summary>
		/// Called when [pre save].
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		/// <param name="rowSource">The row source.</param>
		protected virtual void OnPreSave(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
		{
			// A null value clears every underlying reference field; otherwise the object writes
			// its chosen reference back into those fields before saving.
			if (property.Value == null)
				MultiReferenceObject.Reset(property);
			else
			{
				MultiReferenceObject mro = (MultiReferenceObject)property.Value;
				// An object assigned by callers may have been built without an owner, so it is
				// attached to this property before Sync needs one.
				if (mro.OwnerProperty == null)
					mro.OwnerProperty = property;
				mro.Sync();
			}
		}

		#endregion

		#region IMetaObjectPropertyBinder Members
		void IMetaObjectPropertyBinder.PreLoad(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
		{
			OnPreLoad(metaObject, property, rowSource);
		}

		void IMetaObjectPropertyBinder.PostLoad(MetaObject metaObject, MetaObjectProperty property)
		{
			OnPostLoad(metaObject, property);
		}

		void IMetaObjectPropertyBinder.PreSave(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
		{
			OnPreSave(metaObject, property, rowSource);
		}

		void IMetaObjectPropertyBinder.PostSave(MetaObject metaObject, MetaObjectProperty property)
		{
		}

		void IMetaObjectPropertyBinder.Delete(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource)
		{
		}

		void IMetaObjectPropertyBinder.InitTableConfig(TableConfig config, MetaField field)
		{
			OnInitTableConfig(config, field);
		}
		#endregion
	}
}
