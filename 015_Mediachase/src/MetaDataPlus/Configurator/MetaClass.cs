using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// A meta class: a named set of meta fields whose objects keep their values in the class's table.
	/// </summary>
	public class MetaClass
	{
		/// <summary>
		/// The name of the meta class that every catalog entry meta class derives from.
		/// </summary>
		private const string CatalogEntryClassName = "CatalogEntry";

		private MetaFieldCollection _metaFields;
		private MetaClass _parentClass;

		private MetaClass(MetaDataContext context, DataRow row)
		{
			Context = context;
			Id = (int)row["MetaClassId"];
			Namespace = row["Namespace"] as string;
			Name = (string)row["Name"];
			FriendlyName = row["FriendlyName"] as string;
			TableName = row["TableName"] as string;
			Description = row["Description"] as string;
			ParentClassId = row["ParentClassId"] as int? ?? 0;
			IsSystem = row["IsSystem"] as bool? ?? false;
			IsAbstract = row["IsAbstract"] as bool? ?? false;
			FieldListChangedSqlScript = row["FieldListChanged"] as string;
		}

		/// <summary>
		/// Gets the context the class was loaded in.
		/// </summary>
		public MetaDataContext Context { get; }

		/// <summary>
		/// Gets the id.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets the namespace.
		/// </summary>
		public string Namespace { get; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Gets the friendly name.
		/// </summary>
		public string FriendlyName { get; }

		/// <summary>
		/// Gets the name of the table that keeps the values of the class's objects.
		/// </summary>
		public string TableName { get; }

		/// <summary>
		/// Gets the description.
		/// </summary>
		public string Description { get; }

		/// <summary>
		/// Gets the id of the parent class; 0 for a root class.
		/// </summary>
		public int ParentClassId { get; }

		/// <summary>
		/// Gets a value indicating whether this is a system class.
		/// </summary>
		public bool IsSystem { get; }

		/// <summary>
		/// Gets a value indicating whether this is an abstract class.
		/// </summary>
		public bool IsAbstract { get; }

		/// <summary>
		/// Gets the SQL script run when the field list of the class changes; it may hold active tags.
		/// </summary>
		public string FieldListChangedSqlScript { get; }

		/// <summary>
		/// Gets the parent class, or null for a root class.
		/// </summary>
		public MetaClass Parent => ParentClass;

		/// <summary>
		/// Gets whether the class is a user class, not a system class.
		/// </summary>
		public bool IsUser => !IsSystem;

		/// <summary>
		/// Gets the parent class, or null.
		/// </summary>
		public MetaClass ParentClass => ParentClassId == 0 ? null : _parentClass ?? (_parentClass = Load(Context, ParentClassId));

		/// <summary>
		/// Gets the classes derived directly from this one.
		/// </summary>
		public IEnumerable<MetaClass> ChildClasses => Create(Context, MetaDataPlusDatabase.LoadChildMetaClassList(Context, Id));

		/// <summary>
		/// Gets the fields of the class, in their order.
		/// </summary>
		public MetaFieldCollection MetaFields => _metaFields ?? (_metaFields = new MetaFieldCollection(MetaField.Create(Context, MetaDataPlusDatabase.LoadMetaFieldListByMetaClassId(Context, Id))));

		/// <summary>
		/// Gets a value indicating whether the class is "CatalogEntry" or derives from it.
		/// </summary>
		public bool IsCatalogEntryMetaClass
		{
			get
			{
				for (MetaClass metaClass = this; metaClass != null; metaClass = metaClass.ParentClass)
				{
					if (string.Equals(metaClass.Name, CatalogEntryClassName, StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the fields that users added to the class.
		/// </summary>
		public IEnumerable<MetaField> GetUserMetaFields() => MetaFields.Where(field => !field.IsSystem);

		/// <summary>
		/// Gets the fields that users added to the class, as a collection.
		/// </summary>
		public MetaFieldCollection UserMetaFields => new MetaFieldCollection(GetUserMetaFields());

		/// <summary>
		/// Gets the fields the system keeps in every class.
		/// </summary>
		public IEnumerable<MetaField> GetSystemMetaFields() => MetaFields.Where(field => field.IsSystem);

		/// <summary>
		/// Loads the class with the id, or null when there is none.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="metaClassId">The id.</param>
		public static MetaClass Load(MetaDataContext context, int metaClassId)
		{
			return Create(context, MetaDataPlusDatabase.LoadMetaClassById(context, metaClassId)).FirstOrDefault();
		}

		/// <summary>
		/// Loads the class with the name, or null when there is none.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="name">The name.</param>
		public static MetaClass Load(MetaDataContext context, string name)
		{
			return Create(context, MetaDataPlusDatabase.LoadMetaClassByName(context, name)).FirstOrDefault();
		}

		/// <summary>
		/// Adds the field to the class, after its other fields.
		/// </summary>
		/// <param name="metaField">The field.</param>
		public void AddField(MetaField metaField)
		{
			MetaDataPlusDatabase.AddMetaFieldToMetaClass(Context, Id, metaField.Id, MetaFields.Count);
			_metaFields = null;
		}

		private static IEnumerable<MetaClass> Create(MetaDataContext context, DataTable table)
		{
			return table.Rows.Cast<DataRow>().Select(row => new MetaClass(context, row)).ToList();
		}
	}
}
