using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Builds and inspects field types that reference several meta classes. Each type stores its
	/// referenced classes as an array of MultiReferenceItem in the type attributes under "Items".
	/// </summary>
	public static class MultiReferenceType
	{
		#region Create
		/// <summary>
		/// Creates the specified type name.
		/// </summary>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		/// <param name="items">The items.</param>
		public static MetaFieldType Create(string typeName, string friendlyName, params MultiReferenceItem[] items)
		{
			if (typeName == null)
				throw new ArgumentNullException("typeName");
			if (friendlyName == null)
				throw new ArgumentNullException("friendlyName");
			if (items == null)
				throw new ArgumentNullException("items");

			MetaFieldType retVal = new MetaFieldType(typeName, friendlyName, McDataType.MultiReference);
			// GetMultiReferenceItems checks this factory name, so a type created without it is
			// rejected as not multi reference.
			retVal.Attributes["GlobalFactoryName"] = "MultiReferenceType";

			// Installer and binder are given as assembly-qualified type names in strings, so
			// renaming or moving those classes breaks these types at run time without a compile
			// error.
			retVal.Attributes["_InstallerType"] = "Mediachase.BusinessFoundation.Data.Meta.Management.MultiReferenceMetaFieldInstaller, Mediachase.BusinessFoundation.Data";
			retVal.Attributes["_BinderType"] = "Mediachase.BusinessFoundation.Data.Meta.MultiReferenceMetaObjectPropertyBinder, Mediachase.BusinessFoundation.Data";

			retVal.Attributes["Items"] = items;

			// Registration happens inside a meta model edit scope; the type is only persisted when
			// SaveChanges runs, and the owner and access level come from the scope that is current
			// at that moment.
			using (MetaClassManagerEditScope ms = DataContext.Current.MetaModel.BeginEdit())
			{
				retVal.Owner = MetaClassManagerEditScope.Current.Owner;
				retVal.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;

				DataContext.Current.MetaModel.RegisteredTypes.Add(retVal);

				ms.SaveChanges();
			}

			return retVal;
		}
		#endregion

		#region IsMultiReferenceField
		/// <summary>
		/// Determines whether the specified field is multi reference field.
		/// </summary>
		/// <param name="metaField">The meta field.</param>
		/// <returns>
		/// 	<c>true</c> if the specified field is multi reference field; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsMultiReferenceField(MetaField metaField)
		{
			if (metaField == null)
				throw new ArgumentNullException("metaField");

			// Looks through every multi reference field of the owning class, because the generated
			// id and title fields are found only by name from the multi reference field and its
			// items.
			foreach (MetaField mRef in metaField.MetaClass.Fields.GetByDataType(McDataType.MultiReference))
			{
				foreach (MultiReferenceItem mRefItem in GetMultiReferenceItems(mRef.GetMetaType()))
				{
					if (metaField == GetReference(mRef, mRefItem))
						return true;

					if (metaField == GetReferenceTitle(mRef, mRefItem))
						return true;
				}
			}

			return false;
		}
		#endregion

		#region Remove
		/// <summary>
		/// Removes the specified type.
		/// </summary>
		/// <param name="type">The MetaFieldType type.</param>
		public static void Remove(MetaFieldType type)
		{
			// A null type fails here with a NullReferenceException rather than
			// ArgumentNullException.
			if (type.McDataType != McDataType.MultiReference)
				throw new InvalidOperationException();

			// A type still used by a field cannot be removed.
			if (MetaFieldType.IsUsed(type))
				throw new InvalidOperationException("Type is used");

			using (MetaClassManagerEditScope ms = DataContext.Current.MetaModel.BeginEdit())
			{
				DataContext.Current.MetaModel.RegisteredTypes.Remove(type);

				ms.SaveChanges();
			}
		}
		#endregion

		#region GetMultiReferenceItems
		/// <summary>
		/// Gets the multi reference items.
		/// </summary>
		/// <param name="typeName">Name of the type.</param>
		public static MultiReferenceItem[] GetMultiReferenceItems(string typeName)
		{
			if (typeName == null)
				throw new ArgumentNullException("typeName");

			return GetMultiReferenceItems(DataContext.Current.GetMetaFieldType(typeName));
		}

        /// <summary>
        /// Gets the multi reference items.
		/// </summary>
		/// <param name="type">The Multi Reference MetaFieldType type.</param>
        public static MultiReferenceItem[] GetMultiReferenceItems(MetaFieldType type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            // Both the data type and the factory name must match; a MultiReference type registered
            // by another factory is rejected too.
            if (type.McDataType != McDataType.MultiReference ||
                type.Attributes.GetValue<string>("GlobalFactoryName") != "MultiReferenceType")
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "The type {0} is not Multi Reference type.", type.Name));

            return type.Attributes.GetValue<MultiReferenceItem[]>("Items");
        } 
		#endregion

		#region GetReference
		/// <summary>
		/// Gets the reference.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="multiReferenceFieldName">Name of the multi reference field.</param>
		/// <param name="item">The item.</param>
		public static MetaField GetReference(MetaClass metaClass, string multiReferenceFieldName, MultiReferenceItem item)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (multiReferenceFieldName == null)
				throw new ArgumentNullException("multiReferenceFieldName");
			if (item == null)
				throw new ArgumentNullException("item");

			// The id field name is the field name, then the item reference name, then "Id". For
			// example field "Owner" with reference "Contact" gives "OwnerContactId".
			return metaClass.Fields[multiReferenceFieldName + item.ReferenceName + "Id"];
		}

		/// <summary>
		/// Gets the reference.
		/// </summary>
		/// <param name="multiReferenceField">The multi reference field.</param>
		/// <param name="item">The item.</param>
		public static MetaField GetReference(MetaField multiReferenceField, MultiReferenceItem item)
		{
			if (multiReferenceField == null)
				throw new ArgumentNullException("multiReferenceField");
			if (item == null)
				throw new ArgumentNullException("item");

			return multiReferenceField.MetaClass.Fields[multiReferenceField.Name + item.ReferenceName + "Id"];
		}

		/// <summary>
		/// Gets the reference title.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="multiReferenceFieldName">Name of the multi reference field.</param>
		/// <param name="item">The item.</param>
		public static MetaField GetReferenceTitle(MetaClass metaClass, string multiReferenceFieldName, MultiReferenceItem item)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (multiReferenceFieldName == null)
				throw new ArgumentNullException("multiReferenceFieldName");
			if (item == null)
				throw new ArgumentNullException("item");

			// The title field uses the same name without the "Id" suffix, for example
			// "OwnerContact".
			return metaClass.Fields[multiReferenceFieldName + item.ReferenceName];
		}

		/// <summary>
		/// Gets the reference title.
		/// </summary>
		/// <param name="multiReferenceField">The multi reference field.</param>
		/// <param name="item">The item.</param>
		public static MetaField GetReferenceTitle(MetaField multiReferenceField, MultiReferenceItem item)
		{
			if (multiReferenceField == null)
				throw new ArgumentNullException("multiReferenceField");
			if (item == null)
				throw new ArgumentNullException("item");

			return multiReferenceField.MetaClass.Fields[multiReferenceField.Name + item.ReferenceName];
		}
		#endregion

		#region GetAvailableReferences
		/// <summary>
		/// Gets the available references.
		/// </summary>
		/// <param name="metaType">Type of the meta.</param>
		public static MetaClass[] GetAvailableReferences(MetaFieldType metaType)
		{
			// The result keeps the order of the type's items, one class per item.
			if (metaType == null)
				throw new ArgumentNullException("metaType");

			List<MetaClass> mClassCol = new List<MetaClass>();

			foreach (MultiReferenceItem mri in GetMultiReferenceItems(metaType))
			{
				mClassCol.Add(DataContext.Current.GetMetaClass(mri.MetaClassName));
			}

			return mClassCol.ToArray();
		} 
		#endregion
	}
}
