/*
 * Builds the metadata model (field types, classes, views) from database rows and caches it per
 * connection string in a static dictionary, which also serves as the lock for every access. Each
 * public getter takes that lock, gets or creates the entry for the current SqlContext connection
 * string, and fills the part it needs on first call; later calls reuse the cached objects.
 * GetMetaClass and GetMetaViews depend on GetMetaClassNames having built the name-to-id map and
 * the empty per-class dictionaries first. The Deserialize helpers turn rows and their XML columns
 * into model objects. ResetLock drops the current connection's entry and ResetCache drops all
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.ComponentModel;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	public class SqlMetaModelStorageProvider : MetaModelStorageProvider
	{
		/// <summary>
		/// Everything loaded for one connection string. The lists and dictionaries stay null until
		/// first loaded, and a null MetaClassNames means the name-to-id map and both per-class
		/// dictionaries do not exist yet.
		/// </summary>
		class CacheItem
		{
			/// <summary>
			/// Captured when the entry is created and pushed back into SqlContext on every later
			/// lookup.
			/// </summary>
			public Database Database;
			public List<string> MetaClassNames;
			public Dictionary<string, int> MetaClassNameIdDic;
			public Dictionary<string, MetaClass> MetaClassNameMetaClassDic;
			public Dictionary<string, MetaView[]> MetaClassNameMetaViewDic;
			public List<MetaFieldType> MetaFieldTypes;

			public CacheItem(Database database)
			{
				this.Database = database;
			}
		}

		/// <summary>
		/// Shared by all provider instances and keyed by connection string. It is a plain
		/// Dictionary, so every read and write here happens inside lock(Cache).
		/// </summary>
		static Dictionary<string, CacheItem> Cache = new Dictionary<string, CacheItem>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlMetaModelStorageProvider"/> class.
		/// </summary>
		public SqlMetaModelStorageProvider()
		{
		}

		/// <summary>
		/// On first use for a connection string this stores the current Database. Every call then
		/// assigns that stored Database to SqlContext.Current, so row queries that follow use the
		/// object captured by the first caller for that connection string.
		/// </summary>
		private static CacheItem GetCacheItem()
		{
			if (!Cache.ContainsKey(SqlContext.Current.ConnectionString))
			{
				Cache.Add(SqlContext.Current.ConnectionString, new CacheItem(SqlContext.Current.Database));
			}

			CacheItem item = Cache[SqlContext.Current.ConnectionString];
			SqlContext.Current.Database = item.Database;

			return item;
		}

		/// <summary>
		/// Removes only the current connection's entry, so the next getter call reloads that model
		/// from the database.
		/// </summary>
		private void ResetCacheItem()
		{
			if (Cache.ContainsKey(SqlContext.Current.ConnectionString))
			{
				Cache.Remove(SqlContext.Current.ConnectionString);
			}
		}

		/// <summary>
		/// Gets the meta field types.
		/// </summary>
		/// <returns></returns>
		public override MetaFieldType[] GetMetaFieldTypes()
		{
			lock (Cache)
			{
				CacheItem item = GetCacheItem();
				// Loaded once per entry. ToArray hands out a new array each call, but the
				// MetaFieldType objects inside it are shared.
				if (item.MetaFieldTypes == null)
				{
					item.MetaFieldTypes = new List<MetaFieldType>();

					foreach (mcmd_MetaFieldTypeRow typeRow in mcmd_MetaFieldTypeRow.List())
					{
						item.MetaFieldTypes.Add(DeserializeMetaFieldType(typeRow));
					}
				}

				return item.MetaFieldTypes.ToArray();
			}
		}

        /// <summary>
        /// Gets the meta class names.
		/// </summary>
		/// <returns></returns>
		public override string[] GetMetaClassNames()
		{
			lock (Cache)
			{
				CacheItem item = GetCacheItem();
				if (item.MetaClassNames == null)
				{
					// All four structures are created together here, and GetMetaClass and
					// GetMetaViews rely on that.
					item.MetaClassNames = new List<string>();
					item.MetaClassNameIdDic = new Dictionary<string, int>();

					item.MetaClassNameMetaClassDic = new Dictionary<string, MetaClass>();
					item.MetaClassNameMetaViewDic = new Dictionary<string, MetaView[]>();

					foreach (mcmd_MetaClassRow classRow in mcmd_MetaClassRow.List())
					{
						item.MetaClassNames.Add(classRow.Name);
						// Dictionary.Add throws ArgumentException if two rows share a name.
						item.MetaClassNameIdDic.Add(classRow.Name, classRow.MetaClassId);
					}
				}

				return item.MetaClassNames.ToArray();
			}
		}

		/// <summary>
		/// Gets the class.
		/// </summary>
		/// <param name="metaClassName">Name of the class.</param>
		/// <returns></returns>
		public override MetaClass GetMetaClass(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			lock (Cache)
			{
				CacheItem item = GetCacheItem();

				// GetMetaClassNames takes lock(Cache) again on the same thread. Monitor locks are
				// reentrant, so this does not block.
				if (item.MetaClassNames == null)
				{
					// Loads all names
					GetMetaClassNames();
				}

				if (!item.MetaClassNameMetaClassDic.ContainsKey(metaClassName))
				{
					// A name that is not in the id map throws KeyNotFoundException. Otherwise the
					// class row is loaded by id and the result is cached, so later calls return
					// the same instance.
					mcmd_MetaClassRow classRow = new mcmd_MetaClassRow(item.MetaClassNameIdDic[metaClassName]);
					item.MetaClassNameMetaClassDic.Add(metaClassName, DeserializeMetaClass(classRow));
				}

				return item.MetaClassNameMetaClassDic[metaClassName];
			}
		}

		/// <summary>
		/// Gets the meta views.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		public override MetaView[] GetMetaViews(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			lock (Cache)
			{
				CacheItem item = GetCacheItem();

				if (item.MetaClassNames == null)
				{
					// Loads all names
					GetMetaClassNames();
				}

				if (!item.MetaClassNameMetaViewDic.ContainsKey(metaClassName))
				{
					List<MetaView> metaViewList = new List<MetaView>();

					// Selects only the view rows whose MetaClassId matches this class's cached id.
					mcmd_MetaViewRow[] metaViewRows = mcmd_MetaViewRow.List(
						FilterElement.EqualElement("MetaClassId", item.MetaClassNameIdDic[metaClassName]));

					// Goes through the cache, so every view references the same MetaClass instance
					// that GetMetaClass returns.
					MetaClass metaClass = GetMetaClass(metaClassName);

					foreach (mcmd_MetaViewRow metaViewRow in metaViewRows)
					{
						// May call GetMetaClass again, nested inside the lock, to resolve the
						// view's card class.
						MetaView metaView = DeserializeMetaView(metaClass, metaViewRow);
						metaViewList.Add(metaView);

					}

					item.MetaClassNameMetaViewDic.Add(metaClassName, metaViewList.ToArray());
				}

				return item.MetaClassNameMetaViewDic[metaClassName];
			}
		}

		/// <summary>
		/// Locks this instance.
		/// </summary>
		public override void Lock()
		{
			// Takes the lock and releases it at once. It waits for any thread currently using the
			// cache, but holds nothing after it returns.
			lock (Cache)
			{
			}
		}

		/// <summary>
		/// Unlocks the specified updated objects.
		/// </summary>
		/// <param name="updatedObjects">The updated objects.</param>
		public override void Unlock(object[] updatedObjects)
		{
			if (updatedObjects == null)
				throw new ArgumentNullException("updatedObjects");

			lock (Cache)
			{
				foreach (object obj in updatedObjects)
				{
					if (obj is MetaClass || obj is MetaField)
					{
						// Do nothing. It's already serialized
					}
				}
			}
		}

		/// <summary>
		/// Resets the lock.
		/// </summary>
		public override void ResetLock()
		{
			lock (Cache)
			{
				// Only the current connection string's entry is discarded.
				ResetCacheItem();
			}
		}

		/// <summary>
		/// Resets the cache.
		/// </summary>
		public static void ResetCache()
		{
			lock (Cache)
			{
				// Clears the entries for every connection string. Because this method is static,
				// it can be called without a provider instance.
				Cache.Clear();
			}
		}

		#region Deserialize

		/// <summary>
		/// Deserializes the meta field type.
		/// </summary>
		/// <param name="typeRow">The type row.</param>
		/// <returns></returns>
		private MetaFieldType DeserializeMetaFieldType(mcmd_MetaFieldTypeRow typeRow)
		{
			MetaFieldType metaType = new MetaFieldType();

			// Set data from fields
			metaType.Name = typeRow.Name;
			metaType.FriendlyName = typeRow.FriendlyName;
			// The stored integer is cast directly to the enum.
			metaType.McDataType = (McDataType)typeRow.McDataType;

			// Load Attributes
			if (typeRow.XSAttributes != null)
			{
				// The XML attribute column is parsed with its generated serializer and appended to
				// the attributes already on the new object.
				metaType.Attributes.AddRange(McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.AttributeCollectionSerializer, AttributeCollection>(typeRow.XSAttributes));
			}

			// Load Enum Items
			if (metaType.McDataType == McDataType.Enum)
			{
				// Enum items are looked up only for Enum-typed field types, using the type's name.
				metaType.EnumItems = DeserializeEnumItems(metaType);
			}


			return metaType;
		}

		/// <summary>
		/// Deserializes the meta class.
		/// </summary>
		/// <param name="classRow">The class row.</param>
		/// <returns></returns>
		private MetaClass DeserializeMetaClass(mcmd_MetaClassRow classRow)
		{
			MetaClass metaClass = new MetaClass();
			metaClass.Name = classRow.Name;
			metaClass.Owner = classRow.Owner;
			metaClass.FriendlyName = classRow.FriendlyName;
			metaClass.PluralName = classRow.PluralName;
			// The data source is read before the fields, because the field loop below needs
			// PrimaryTable.
			metaClass.TitleFieldName = classRow.TitleFieldName;

			// Load Attributes
			if (classRow.XSAttributes != null)
			{
				metaClass.Attributes.AddRange(McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.AttributeCollectionSerializer, AttributeCollection>(classRow.XSAttributes));
			}

			// Load Validator
			if (classRow.XSValidators != null)
			{
				metaClass.Validators.Add(McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.ValidatorCollectionSerializer, ValidatorCollection>(classRow.XSValidators));
			}

			// Load Data Source
			DeserializeMetaClassDataSource(classRow.PrimaryKeyId.Value, metaClass.DataSource);

			// Load Fields
			foreach (mcmd_MetaFieldRow fieldRow in mcmd_MetaFieldRow.List(
				FilterElement.EqualElement("MetaClassId", classRow.PrimaryKeyId.Value)))
			{
				MetaField metaField = DeserializeMetaField(fieldRow);

				metaClass.Fields.Add(metaField);

				// Only when Table equals String.Empty (null does not match) and there are no
				// columns. For example, a Table-type field "Title" with no table or columns gets
				// Table set to the class's primary table and Columns set to ["Title"].
				if (metaField.DataSource.Type == MetaFieldDataSourceType.Table && metaField.DataSource.Table == String.Empty && metaField.DataSource.Columns.Count == 0)
				{
					// Primary Table
					metaField.DataSource.Table = metaClass.DataSource.PrimaryTable;
					metaField.DataSource.Columns.Add(metaField.Name);
				}
			}

			return metaClass;
		}

		/// <summary>
		/// Deserializes the meta class data source.
		/// </summary>
		/// <param name="metaClassId">The meta class id.</param>
		/// <param name="ds">The ds.</param>
		private void DeserializeMetaClassDataSource(int metaClassId, MetaClassDataSource ds)
		{
			mcmd_MetaClassDataSourceRow[] rowsDs = mcmd_MetaClassDataSourceRow.List(
				FilterElement.EqualElement("MetaClassId", metaClassId)
				);

			// Applied only when exactly one row matches. With zero or several rows, ds keeps its
			// defaults.
			if (rowsDs.Length == 1)
			{
				mcmd_MetaClassDataSourceRow row = rowsDs[0];
				ds.PrimaryTable = row.PrimaryTable;

				// Deserialize Extended Tables
				if (row.XSExtendedTables != null)
				{
					// The extended-table XML is deserialized into a StringCollection and each
					// table is appended in stored order.
					foreach (string table in McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.StringCollectionSerializer, System.Collections.Specialized.StringCollection>(row.XSExtendedTables))
					{
						ds.ExtendedTables.Add(table);
					}
				}
			}
		}

		/// <summary>
		/// Deserializes the meta field.
		/// </summary>
		/// <param name="fieldRow">The field row.</param>
		/// <returns></returns>
		private MetaField DeserializeMetaField(mcmd_MetaFieldRow fieldRow)
		{
			MetaField metaField = new MetaField();

			// Set data from fields
			metaField.Name = fieldRow.Name;
			metaField.Owner = fieldRow.Owner;
			metaField.FriendlyName = fieldRow.FriendlyName;
			metaField.IsNullable = fieldRow.Nullable;
			metaField.ReadOnly = fieldRow.ReadOnly;
			metaField.TypeName = fieldRow.TypeName;
			metaField.DefaultValue = fieldRow.DefaultValue;

			// Load Attributes
			if (fieldRow.XSAttributes != null)
			{
				metaField.Attributes.AddRange(McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.AttributeCollectionSerializer, AttributeCollection>(fieldRow.XSAttributes));
			}

			// Load Data Source
			if (fieldRow.XSDataSource != null)
			{
				// Values are copied into the field's own DataSource instead of replacing that
				// object.
				MetaFieldDataSource ds = McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.MetaFieldDataSourceSerializer, MetaFieldDataSource>(fieldRow.XSDataSource);
				foreach (string column in ds.Columns)
				{
					metaField.DataSource.Columns.Add(column);
				}
				metaField.DataSource.InPrimaryKey = ds.InPrimaryKey;
				metaField.DataSource.Table = ds.Table;
				metaField.DataSource.Type = ds.Type;
			}

			return metaField;
		}

		private MetaEnumItem[] DeserializeEnumItems(MetaFieldType type)
		{
			List<MetaEnumItem> mList = new List<MetaEnumItem>();

			// Rows are filtered by type name and sorted by OrderId ascending, so the array order
			// follows OrderId.
			foreach (mcmd_MetaEnumRow enumRow in mcmd_MetaEnumRow.List(
				new FilterElementCollection(
				FilterElement.EqualElement("TypeName", type.Name)),
				new SortingElementCollection(new SortingElement("OrderId", SortingElementType.Asc))
				))
			{
				mList.Add(new MetaEnumItem(enumRow));
			}


			return mList.ToArray();
		}

		private MetaView DeserializeMetaView(MetaClass metaClass, mcmd_MetaViewRow viewRow)
		{
			MetaView metaView = new MetaView();
			metaView.Name = viewRow.Name;
			metaView.Owner = viewRow.Owner;
			metaView.MetaClass = metaClass;
			// The card name is resolved through the cached GetMetaClass. A null or empty name
			// gives null.
			metaView.Card = string.IsNullOrEmpty(viewRow.Card) ? null : GetMetaClass(viewRow.Card);
			metaView.FriendlyName = viewRow.FriendlyName;

			if (viewRow.XSAttributes != null)
			{
				metaView.Attributes.AddRange(McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.AttributeCollectionSerializer, AttributeCollection>(viewRow.XSAttributes));
			}

			if (viewRow.XSFilters != null)
			{
				// Filters are appended to the view's existing collection, while Sorting below is
				// replaced outright.
				metaView.Filters.AddRange(McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.FilterElementCollectionSerializer, FilterElementCollection>(viewRow.XSFilters));
			}

			if (viewRow.XSSorts != null)
			{
				metaView.Sorting = McXmlSerializer.GetObject<Microsoft.Xml.Serialization.GeneratedAssembly.SortingElementCollectionSerializer, SortingElementCollection>(viewRow.XSSorts);
			}

			if (viewRow.XSAvailableFields != null)
			{
				// Each name is looked up first in the view's own class and then in the card class.
				// Names found in neither are skipped without error, and the stored order is kept.
				foreach (string name in McXmlSerializer.GetObject<List<string>>(viewRow.XSAvailableFields))
				{
					if (metaClass.Fields.Contains(name))
					{
						metaView.AvailableFields.Add(metaClass.Fields[name]);
					}
					else if (metaView.Card != null && metaView.Card.Fields.Contains(name))
					{
						metaView.AvailableFields.Add(metaView.Card.Fields[name]);
					}
				}
			}

			return metaView;
		}
		#endregion
	}
}
