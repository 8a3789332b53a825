namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// A multi-reference field is carried by one ordinary reference field per target class. Each is
	/// named the field name plus the item's ReferenceName.
	/// </summary>
	public class MultiReferenceMetaFieldInstaller : IMetaFieldInstaller
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MultiReferenceMetaFieldInstaller"/> class.
		/// </summary>
		public MultiReferenceMetaFieldInstaller()
		{
		}

		#region Virtual members
		/// <summary>
		/// When overridden in a derived class, assign data source
		/// </summary>
		/// <param name="field"><see cref="MetaField"/></param>
		protected virtual void OnAssignDataSource(MetaField field)
		{
			//Get multi reference items
			MultiReferenceItem[] items = MultiReferenceType.GetMultiReferenceItems(field.GetMetaType());

			using (MetaFieldBuilder builder = new MetaFieldBuilder(field.MetaClass))
			{
				foreach (MultiReferenceItem eachItem in items)
				{
					// For example, field "Parent" with item ReferenceName "Task" creates the
					// reference "ParentTask" to the item's class.
					builder
						.CreateReference(field.Name + eachItem.ReferenceName, eachItem.ReferenceFriendlyName, true, eachItem.MetaClassName, false);
				}

				// All references are saved together once the loop has finished.
				builder.SaveChanges();
			}
		}

		/// <summary>
		/// When overridden in a derived class, assign validators
		/// </summary>
		/// <param name="field"><see cref="MetaField"/></param>
		protected virtual void OnAssignValidators(MetaField field)
		{
		}

		/// <summary>
		/// When overridden in a derived class, updates data source
		/// </summary>
		/// <param name="field"><see cref="MetaField"/></param>
		protected virtual void OnUpdateDataSource(MetaField field)
		{
		}

		/// <summary>
		/// When overridden in a derived class, updates validators
		/// </summary>
		/// <param name="field"><see cref="MetaField"/></param>
		protected virtual void OnUpdateValidators(MetaField field)
		{
		}

		/// <summary>
		/// When overridden in a derived class, removes data source
		/// </summary>
		/// <param name="field"><see cref="MetaField"/></param>
		protected virtual void OnRemoveDataSource(MetaClass owner, MetaField field)
		{
			//Get multi reference items

			foreach (MultiReferenceItem eachItem in MultiReferenceType.GetMultiReferenceItems(field.GetMetaType()))
			{
				// This finds each generated reference through GetReference by field name and item,
				// the reverse of the naming used when the references were created.
				owner.DeleteMetaField(MultiReferenceType.GetReference(owner, field.Name, eachItem));
			}
		}

		/// <summary>
		/// When overridden in a derived class, removes validators
		/// </summary>
		/// <param name="field"><see cref="MetaField"/></param>
		protected virtual void OnRemoveValidators(MetaClass owner, MetaField field)
		{
		}
		#endregion

		#region IMetaFieldInstaller Members

		void IMetaFieldInstaller.AssignDataSource(MetaField field)
		{
			OnAssignDataSource(field);
		}

		void IMetaFieldInstaller.AssignValidators(MetaField field)
		{
			OnAssignValidators(field);
		}

		void IMetaFieldInstaller.UpdateDataSource(MetaField field)
		{
			OnUpdateDataSource(field);
		}

		void IMetaFieldInstaller.UpdateValidators(MetaField field)
		{
			OnUpdateValidators(field);
		}

		void IMetaFieldInstaller.RemoveDataSource(MetaClass owner, MetaField field)
		{
			OnRemoveDataSource(owner, field);
		}

		void IMetaFieldInstaller.RemoveValidators(MetaClass owner, MetaField field)
		{
			OnRemoveValidators(owner, field);
		}

		#endregion
	}
}
