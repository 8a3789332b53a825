using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// A meta field: a named, typed value that the objects of the meta classes holding it carry.
	/// </summary>
	public class MetaField
	{
		private MetaDictionary _dictionary;
		private MetaAttributeCollection _attributes;

		private MetaField(MetaDataContext context, DataRow row)
		{
			Context = context;
			Id = (int)row["MetaFieldId"];
			Namespace = row["Namespace"] as string;
			Name = (string)row["Name"];
			FriendlyName = row["FriendlyName"] as string;
			Description = row["Description"] as string;
			DataType = (MetaDataType)(int)row["DataTypeId"];
			Length = row["Length"] as int? ?? 0;
			AllowNulls = row["AllowNulls"] as bool? ?? true;
			MultiLanguageValue = row["MultiLanguageValue"] as bool? ?? false;
			AllowSearch = row["AllowSearch"] as bool?;
			IsEncrypted = row["IsEncrypted"] as bool? ?? false;
			IsSystem = row["IsSystem"] as bool? ?? false;
		}

		private MetaField(MetaDataContext context, string metaNamespace, string name, string friendlyName, string description,
			MetaDataType dataType, int length, bool allowNulls, bool multiLanguageValue, bool allowSearch, bool isEncrypted)
		{
			Context = context;
			Id = -1;
			Namespace = metaNamespace;
			Name = name;
			FriendlyName = friendlyName;
			Description = description;
			DataType = dataType;
			Length = length;
			AllowNulls = allowNulls;
			MultiLanguageValue = multiLanguageValue;
			AllowSearch = allowSearch;
			IsEncrypted = isEncrypted;
		}

		/// <summary>
		/// Gets the context the field was loaded in.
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
		/// Gets the description.
		/// </summary>
		public string Description { get; }

		/// <summary>
		/// Gets the type of the value.
		/// </summary>
		public MetaDataType DataType { get; }

		/// <summary>
		/// Gets the length of the value.
		/// </summary>
		public int Length { get; }

		/// <summary>
		/// Gets a value indicating whether the value may be null.
		/// </summary>
		public bool AllowNulls { get; }

		/// <summary>
		/// Gets a value indicating whether the value is kept per language.
		/// </summary>
		public bool MultiLanguageValue { get; }

		/// <summary>
		/// Gets whether the field takes part in keyword search; null when it was never set.
		/// </summary>
		public bool? AllowSearch { get; }

		/// <summary>
		/// Gets a value indicating whether the field takes part in keyword search, false when it was never set.
		/// </summary>
		public bool SafeAllowSearch => AllowSearch ?? false;

		/// <summary>
		/// Gets a value indicating whether the value is kept encrypted.
		/// </summary>
		public bool IsEncrypted { get; }

		/// <summary>
		/// Gets a value indicating whether the system keeps this field in every class.
		/// </summary>
		public bool IsSystem { get; }

		/// <summary>
		/// Gets the attributes of the field.
		/// </summary>
		public MetaAttributeCollection Attributes => _attributes ?? (_attributes = MetaDataPlusDatabase.LoadMetaAttributes(Context, Id, MetaAttributeOwnerType.MetaField));

		/// <summary>
		/// Gets the items a dictionary or enum field chooses from.
		/// </summary>
		public MetaDictionary Dictionary => _dictionary ?? (_dictionary = MetaDictionary.Load(Context, this));

		/// <summary>
		/// Determines whether the value is chosen from <see cref="Dictionary"/>.
		/// </summary>
		public bool IsDictionary()
		{
			return DataType == MetaDataType.DictionarySingleValue || DataType == MetaDataType.DictionaryMultiValue
				|| DataType == MetaDataType.EnumSingleValue || DataType == MetaDataType.EnumMultiValue;
		}

		/// <summary>
		/// Loads the field with the id, or null when there is none.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="metaFieldId">The id.</param>
		public static MetaField Load(MetaDataContext context, int metaFieldId)
		{
			return Create(context, MetaDataPlusDatabase.LoadMetaFieldById(context, metaFieldId)).FirstOrDefault();
		}

		/// <summary>
		/// Loads the fields of the namespaces and their sub-namespaces, namespace by namespace.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="namespaces">The namespaces.</param>
		public static MetaField[] GetList(MetaDataContext context, params string[] namespaces)
		{
			var fields = new List<MetaField>();
			foreach (string metaNamespace in namespaces)
				fields.AddRange(Create(context, MetaDataPlusDatabase.LoadMetaFieldListByNamespace(context, metaNamespace, true)));
			return fields.ToArray();
		}

		/// <summary>
		/// Loads the field with the name, or null when there is none.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="name">The name.</param>
		public static MetaField Load(MetaDataContext context, string name)
		{
			return Create(context, MetaDataPlusDatabase.LoadMetaFieldByName(context, name)).FirstOrDefault();
		}

		/// <summary>
		/// Creates a field in the database and loads it.
		/// </summary>
		public static MetaField Create(MetaDataContext context, string metaNamespace, string name, string friendlyName, string description,
			MetaDataType dataType, int length, bool allowNulls, bool multiLanguageValue, bool allowSearch, bool isEncrypted)
		{
			int metaFieldId = MetaDataPlusDatabase.CreateMetaField(context, metaNamespace, name, friendlyName, description, dataType, length, allowNulls, multiLanguageValue, allowSearch, isEncrypted);
			return Load(context, metaFieldId);
		}

		/// <summary>
		/// Makes a field that is not kept in the database (its id is -1), to describe values such as
		/// those of an import.
		/// </summary>
		public static MetaField CreateVirtual(MetaDataContext context, string metaNamespace, string name, string friendlyName, string description,
			MetaDataType dataType, int length, bool allowNulls, bool multiLanguageValue, bool allowSearch, bool isEncrypted, bool saveHistory)
		{
			return new MetaField(context, metaNamespace, name, friendlyName, description, dataType, length, allowNulls, multiLanguageValue, allowSearch, isEncrypted);
		}

		internal static IEnumerable<MetaField> Create(MetaDataContext context, DataTable table)
		{
			return table.Rows.Cast<DataRow>().Select(row => new MetaField(context, row)).ToList();
		}
	}
}
