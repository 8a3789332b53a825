/*
 * Writes a MetaClassManager meta model to the mcmd_* row tables and rebuilds it from them.
 * Serialize holds a lock on the SqlSerializer type inside one SqlContext transaction. For types,
 * classes, views, field maps and modules it reads the stored ids, upserts each model item by name,
 * removes every id it writes from that list and deletes the ids that remain. Change tracking
 * decides which fields are written, and AcceptChanges marks them clean afterwards. Deserialize
 * returns the cached model or rebuilds it in a fixed order under the same lock, then caches it
 * with the current Database. A transaction callback evicts the cached model when a transaction
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using System.Collections.Specialized;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	internal static class SqlSerializer
	{
		/// <summary>
		/// Removed together with CacheKey after each committed Serialize.
		/// </summary>
		private const string VersionCacheKey = "EP:CALRETEC:BF:MCMVer";
		/// <summary>
		/// Key of the CacheItem that holds the loaded model. DeserializeInternal writes it and
		/// GetFromCache reads it. It is removed after Serialize commits or when a registered
		/// transaction fails.
		/// </summary>
		private const string CacheKey = "EP:CALRETEC:DataContext:MetaModel";

		/// <summary>
		/// Injected resolves ISynchronizedObjectInstanceCache from the EPiServer service locator
		/// when Service is read.
		/// </summary>
		private static Injected<ISynchronizedObjectInstanceCache> _cache;

		/// <summary>
		/// Pairs the model with the Database it was loaded from, so a cache hit can set that
		/// Database back onto the SqlContext.
		/// </summary>
		private class CacheItem
		{
			public readonly MetaClassManager Manager;
			public readonly Database Database;

			public CacheItem(MetaClassManager manager, Database database)
			{
				Manager = manager;
				Database = database;
			}
		}

		/// <summary>
		/// Everything runs in one transaction. If any step throws, Commit and the cache evictions
		/// are skipped, and the cached model stays as it was.
		/// </summary>
		public static void Serialize(MetaClassManager mcm)
		{
			// This is the same lock that DeserializeInternal and OnTransactionCompleted take, so
			// within a process a save never interleaves with a rebuild or an eviction.
			lock (typeof(SqlSerializer))
			{
				using (SqlTransactionScope trans = SqlContext.Current.BeginTransaction())
				{
					// mftIds starts with every stored type id. Each type that is written removes
					// its id, and the ids left belong to types no longer registered, so they are
					// deleted. Example: stored ids {1,2,3}, with the model's types writing rows 1
					// and 3, deletes row 2.
					Dictionary<int, string> mftIds = MetaFieldTypeId.GetIds();

					foreach (MetaFieldType type in mcm.RegisteredTypes)
					{
						int id = SerializeMetaFieldType(type);
						if (mftIds.ContainsKey(id))
							mftIds.Remove(id);
					}

					if (mftIds.Count > 0)
					{
						foreach (int id in mftIds.Keys)
						{
							mcmd_MetaFieldTypeRow.Delete(id);
						}
					}

					// These id lists are taken before any class is written. Stale views, maps and
					// classes are deleted only after all saving is done.
					Dictionary<int, string> mcIds = MetaClassId.GetIds();
					Dictionary<int, string> mvIds = MetaViewId.GetIds();
					Dictionary<int, string> mfMapIds = MetaFieldMapId.GetIds();

					foreach (MetaClass mc in mcm.MetaClasses)
					{
						// In both branches each changed field first has its installer update the
						// data source and validators, before the field rows are written further
						// down.
						if (((IChangeTracking)mc.Fields).IsChanged)
						{
							foreach (MetaField field in mc.Fields)
							{
								if (((IChangeTracking)field).IsChanged)
								{
									// The installer is chosen by the name of the field's meta
									// type.
									IMetaFieldInstaller mfi = MetaFieldType.GetInstaller(field.GetMetaType().Name);
									mfi.UpdateDataSource(field);
									mfi.UpdateValidators(field);
								}
							}
						}
						else
						{
							foreach (MetaField field in mc.Fields)
							{
								if (((IChangeTracking)field).IsChanged)
								{
									IMetaFieldInstaller mfi = MetaFieldType.GetInstaller(field.GetMetaType().Name);
									mfi.UpdateDataSource(field);
									mfi.UpdateValidators(field);
								}
							}
						}

						// The returned id is the row key, whether the row was reused or new.
						// Removing it from mcIds keeps the class out of the final delete.
						int metaClassId = SerializeMetaClass(mc);
						if (mcIds.ContainsKey(metaClassId))
							mcIds.Remove(metaClassId);

						// One data source row is kept per class id, and it is never deleted here.
						SerializeMetaClassDataSource(metaClassId, mc.DataSource);

						// If the Fields collection changed, every field is rewritten and any
						// stored field id of this class that was not rewritten is deleted.
						// Otherwise only fields that changed individually are written, and nothing
						// is deleted.
						if (((IChangeTracking)mc.Fields).IsChanged)
						{
							// The ids are limited to this class, so fields of other classes are
							// never treated as stale.
							Dictionary<int, string> mfIds = MetaFieldId.GetIds(metaClassId);

							foreach (MetaField field in mc.Fields)
							{
								int id = SerializeMetaField(metaClassId, field);
								if (mfIds.ContainsKey(id))
								{
									mfIds.Remove(id);
								}
								((IChangeTracking)field).AcceptChanges();
							}
							((IChangeTracking)mc.Fields).AcceptChanges();

							// The ids left belong to fields no longer in the class's collection.
							if (mfIds.Count > 0)
							{
								foreach (int id in mfIds.Keys)
								{
									mcmd_MetaFieldRow.Delete(id);
								}
							}
						}
						else
						{
							// Unchanged fields are skipped, so their rows stay as stored.
							foreach (MetaField field in mc.Fields)
								if (((IChangeTracking)field).IsChanged)
								{
									SerializeMetaField(metaClassId, field);
									((IChangeTracking)field).AcceptChanges();
								}
						}

						// Views are written per class. A view whose MetaClass matches no class in
						// MetaClasses is never written, so its stored id stays in mvIds and its
						// row is deleted below.
						foreach (MetaView view in mcm.MetaViews)
						{
							if (view.MetaClass == mc)
							{
								int id = SerializeMetaView(metaClassId, view);
								if (mvIds.ContainsKey(id))
									mvIds.Remove(id);
							}
						}
						((IChangeTracking)mc).AcceptChanges();
					}

					// Names are read after all classes are written, so newly inserted classes are
					// included. The mapping is fetched only when there are maps to write.
					if (mcm.MetaFieldMaps.Count > 0)
					{
						Dictionary<string, int> mcIdByName = MetaClassId.GetNames();
						foreach (MetaFieldMap map in mcm.MetaFieldMaps)
						{
							int id = SerializeMetaFieldMap(mcIdByName, map);
							if (mfMapIds.ContainsKey(id))
								mfMapIds.Remove(id);
						}
					}

					// When the model has no maps, mfMapIds still holds every stored map id, so all
					// map rows are deleted.
					if (mfMapIds.Count > 0)
					{
						foreach (int id in mfMapIds.Keys)
						{
							mcmd_MetaFieldMapRow.Delete(id);
						}
					}

					// Views and maps store meta class ids, and both are deleted before the class
					// rows they refer to.
					if (mvIds.Count > 0)
					{
						foreach (int id in mvIds.Keys)
						{
							mcmd_MetaViewRow.Delete(id);
						}
					}

					if (mcIds.Count > 0)
					{
						foreach (int id in mcIds.Keys)
						{
							mcmd_MetaClassRow.Delete(id);
						}
					}

					// Modules follow the same pattern: write each by name, then delete the stored
					// ids not written.
					Dictionary<int, string> moduleIds = ModuleDataStorageId.GetIds();
					foreach (ModuleDataStorage moduleItem in mcm.ModuleDataStorages)
					{
						int id = SerializeModuleDataStorage(moduleItem);
						if (moduleIds.ContainsKey(id))
							moduleIds.Remove(id);
					}
					if (moduleIds.Count > 0)
					{
						foreach (int id in moduleIds.Keys)
						{
							mcmd_ModuleRow.Delete(id);
						}
					}

					// The commit comes before the evictions, so the cache is cleared only for data
					// that was committed.
					trans.Commit();

					// Evicting both keys forces the next Deserialize to rebuild the model from the
					// committed rows.
					_cache.Service.Remove(VersionCacheKey);
					_cache.Service.Remove(CacheKey);
				}
			}
		}

		/// <summary>
		/// Serializes the module data storage.
		/// </summary>
		/// <param name="moduleItem">The module item.</param>
		/// <returns></returns>
		private static int SerializeModuleDataStorage(ModuleDataStorage moduleItem)
		{
			// Exactly one row with this Name is reused. No match, or more than one match, inserts
			// a new row.
			mcmd_ModuleRow[] moduleRows = mcmd_ModuleRow.List(FilterElement.EqualElement("Name", moduleItem.Name));
			mcmd_ModuleRow row = null;
			if (moduleRows.Length == 1)
				row = moduleRows[0];
			else
				row = new mcmd_ModuleRow();

			row.Name = moduleItem.Name;

			// Empty attributes are stored as null, which DeserializeModuleDataStorage skips on
			// load.
			if (moduleItem.Attributes.Count > 0)
				row.XSAttributes = McXmlSerializer.GetString(moduleItem.Attributes);
			else
				row.XSAttributes = null;

			row.Update();
			// Returns the row key so Serialize can strike it from the list of stale ids.
			return row.PrimaryKeyId.Value;
		}

		/// <summary>
		/// Serializes the meta field map.
		/// </summary>
		/// <param name="mcIdByName">Name of the mc id by.</param>
		/// <param name="map">The map.</param>
		/// <returns></returns>
		private static int SerializeMetaFieldMap(Dictionary<string, int> mcIdByName, MetaFieldMap map)
		{
			// Maps are matched by Name, and a single match is reused.
			mcmd_MetaFieldMapRow[] mapRows = mcmd_MetaFieldMapRow.List(FilterElement.EqualElement("Name", map.Name));
			mcmd_MetaFieldMapRow row = null;
			if (mapRows.Length == 1)
				row = mapRows[0];
			else
				row = new mcmd_MetaFieldMapRow();

			// Both ends are looked up by class name. A name missing from mcIdByName makes the
			// Dictionary indexer throw KeyNotFoundException, which aborts the whole Serialize
			// before its commit.
			row.SrcMetaClassId = mcIdByName[map.SourceMetaClass.Name];
			row.DestMetaClassId = mcIdByName[map.DestinationMetaClass.Name];
			row.Name = map.Name;

			// Each reference is stored as the target class name and field name joined by "::" (for
			// example "A::B"). DeserializeMetaFieldMap splits the text on "::".
			List<string> refs = new System.Collections.Generic.List<string>();
			foreach (MetaField r in map.References)
				refs.Add(r.ReferenceToMetaClassName + "::" + r.Name);

			row.XSReferences = McXmlSerializer.GetString(refs);

			// Each element is stored as a two-item array: source field name, then destination
			// field name.
			List<string[]> els = new List<string[]>();
			foreach (MetaFieldMapElement el in map.Elements)
				els.Add(new string[] { el.SourceMetaField.Name, el.DestanationMetaField.Name });

			row.XSElements = McXmlSerializer.GetString(els);
			row.Update();
			return row.PrimaryKeyId.Value;
		}

		/// <summary>
		/// Serializes the type of the meta field.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		private static int SerializeMetaFieldType(MetaFieldType type)
		{
			// Types are matched by Name. AccessLevel and McDataType are stored as ints and cast
			// back to their enums on load.
			mcmd_MetaFieldTypeRow[] typeRows = mcmd_MetaFieldTypeRow.List(FilterElement.EqualElement("Name", type.Name));
			mcmd_MetaFieldTypeRow row = null;
			if (typeRows.Length == 1)
				row = typeRows[0];
			else
				row = new mcmd_MetaFieldTypeRow();

			row.Name = type.Name;
			row.Owner = type.Owner;
			row.AccessLevel = (int)type.AccessLevel;
			row.FriendlyName = type.FriendlyName;
			row.McDataType = (int)type.McDataType;
			if (type.Attributes.Count > 0)
				row.XSAttributes = McXmlSerializer.GetString(type.Attributes);
			else
				row.XSAttributes = null;
			row.Update();

			return row.PrimaryKeyId.Value;
		}

		/// <summary>
		/// Serializes the meta class.
		/// </summary>
		/// <param name="mcClass">The mc class.</param>
		/// <returns></returns>
		private static int SerializeMetaClass(MetaClass mcClass)
		{
			// Classes are matched by Name, and a single match is reused.
			mcmd_MetaClassRow[] classRows = mcmd_MetaClassRow.List(FilterElement.EqualElement("Name", mcClass.Name));
			mcmd_MetaClassRow row = null;
			if (classRows.Length == 1)
				row = classRows[0];
			else
				row = new mcmd_MetaClassRow();

			row.Name = mcClass.Name;
			row.Owner = mcClass.Owner;
			row.AccessLevel = (int)mcClass.AccessLevel;
			row.FriendlyName = mcClass.FriendlyName;
			row.PluralName = mcClass.PluralName;
			row.TitleFieldName = mcClass.TitleFieldName;

			if (mcClass.Attributes.Count > 0)
				row.XSAttributes = McXmlSerializer.GetString(mcClass.Attributes);
			else
				row.XSAttributes = null;

			// Validators are always serialized, while empty attributes, extensions and modules are
			// stored as null.
			row.XSValidators = McXmlSerializer.GetString(mcClass.Validators);

			if (mcClass.Extensions.Count > 0)
				row.XSExtensions = McXmlSerializer.GetString(mcClass.Extensions);
			else
				row.XSExtensions = null;

			if (mcClass.ModuleDataStorages.Count > 0)
				row.XSModules = McXmlSerializer.GetString(mcClass.ModuleDataStorages);
			else
				row.XSModules = null;

			row.Update();
			return row.PrimaryKeyId.Value;
		}

		/// <summary>
		/// Serializes the meta view.
		/// </summary>
		/// <param name="metaClassId">The meta class id.</param>
		/// <param name="mcView">The mc view.</param>
		/// <returns></returns>
		private static int SerializeMetaView(int metaClassId, MetaView mcView)
		{
			// Views are matched by Name alone, across all classes. A single match is reused and
			// its MetaClassId is overwritten below.
			mcmd_MetaViewRow[] viewRows = mcmd_MetaViewRow.List(FilterElement.EqualElement("Name", mcView.Name));
			mcmd_MetaViewRow row = null;
			if (viewRows.Length == 1)
				row = viewRows[0];
			else
				row = new mcmd_MetaViewRow();

			row.MetaClassId = metaClassId;
			row.Name = mcView.Name;
			row.Owner = mcView.Owner;
			row.AccessLevel = (int)mcView.AccessLevel;
			// The card is stored by class name, or as an empty string when there is none.
			// DeserializeMetaView turns an empty value back into null.
			row.Card = mcView.Card == null ? string.Empty : mcView.Card.Name;
			row.FriendlyName = mcView.FriendlyName;

			if (mcView.Attributes.Count > 0)
				row.XSAttributes = McXmlSerializer.GetString(mcView.Attributes);
			else
				row.XSAttributes = null;

			row.XSFilters = McXmlSerializer.GetString(mcView.Filters);
			row.XSSorts = McXmlSerializer.GetString(mcView.Sorting);

			// Only field names are stored. On load each name is resolved against the view's class
			// fields first, then against the card's fields.
			List<string> fieldNames = new List<string>();
			foreach (MetaField f in mcView.AvailableFields)
				fieldNames.Add(f.Name);

			row.XSAvailableFields = McXmlSerializer.GetString(fieldNames);

			row.Update();
			return row.PrimaryKeyId.Value;
		}

		/// <summary>
		/// Serializes the meta class data source.
		/// </summary>
		/// <param name="metaClassId">The meta class id.</param>
		/// <param name="metaClassDataSource">The meta class data source.</param>
		private static void SerializeMetaClassDataSource(int metaClassId, MetaClassDataSource metaClassDataSource)
		{
			// The data source row is keyed by class id, not by name.
			mcmd_MetaClassDataSourceRow[] rows = mcmd_MetaClassDataSourceRow.List(FilterElement.EqualElement("MetaClassId", metaClassId));
			mcmd_MetaClassDataSourceRow row = null;
			if (rows.Length == 1)
				row = rows[0];
			else
				row = new mcmd_MetaClassDataSourceRow();

			row.MetaClassId = metaClassId;
			row.PrimaryTable = metaClassDataSource.PrimaryTable;
			row.XSExtendedTables = McXmlSerializer.GetString(metaClassDataSource.ExtendedTables);
			row.Update();
		}

		/// <summary>
		/// Serializes the meta field.
		/// </summary>
		/// <param name="metaClassId">The meta class id.</param>
		/// <param name="field">The field.</param>
		/// <returns></returns>
		private static int SerializeMetaField(int metaClassId, MetaField field)
		{
			// Fields are matched by class id and name together, so fields with the same name in
			// different classes keep separate rows.
			mcmd_MetaFieldRow[] fieldRows = mcmd_MetaFieldRow.List(FilterElement.EqualElement("MetaClassId", metaClassId), FilterElement.EqualElement("Name", field.Name));
			mcmd_MetaFieldRow row = null;
			if (fieldRows.Length == 1)
				row = fieldRows[0];
			else
				row = new mcmd_MetaFieldRow();

			row.MetaClassId = metaClassId;
			row.Name = field.Name;
			row.Owner = field.Owner;
			row.AccessLevel = (int)field.AccessLevel;
			row.FriendlyName = field.FriendlyName;
			row.Nullable = field.IsNullable;
			row.ReadOnly = field.ReadOnly;
			row.TypeName = field.TypeName;
			row.DefaultValue = field.DefaultValue;
			if (field.Attributes.Count > 0)
				row.XSAttributes = McXmlSerializer.GetString(field.Attributes);
			else
				row.XSAttributes = null;

			// The field's DataSource is serialized even when it is empty.
			row.XSDataSource = McXmlSerializer.GetString(field.DataSource);

			row.Update();
			return row.PrimaryKeyId.Value;
		}

		/// <summary>
		/// Deserializes this instance.
		/// </summary>
		/// <returns></returns>
		public static MetaClassManager Deserialize()
		{
			// This fast path takes no lock. On a miss, DeserializeInternal checks the cache again
			// under the lock, so when several callers miss together only the first rebuilds and
			// the others get its cached model.
			return GetFromCache(SqlContext.Current) ?? DeserializeInternal();
		}

		private static MetaClassManager DeserializeInternal()
		{
			lock (typeof(SqlSerializer))
			{
				// A caller that waited for the lock finds the model cached by whoever held it.
				MetaClassManager mcm = GetFromCache(SqlContext.Current);
				if (mcm != null)
					return mcm;

				// The build order matters. Classes are loaded with their fields, all classes exist
				// before any view resolves its card by name, and maps come last because they need
				// classes, fields and reference fields.
				mcm = new MetaClassManager();

				foreach (mcmd_MetaFieldTypeRow typeRow in mcmd_MetaFieldTypeRow.List())
				{
					mcm.RegisteredTypes.Add(DeserializeMetaFieldType(typeRow));
				}

				// Maps each class row key to its class name. Views and map ends use it to find
				// their class by stored id.
				Dictionary<int, string> metaClassIds = new Dictionary<int, string>();

				foreach (mcmd_MetaClassRow classRow in mcmd_MetaClassRow.List())
				{
					MetaClass mc = DeserializeMetaClass(classRow);
					mcm.MetaClasses.Add(mc);
					metaClassIds.Add(classRow.PrimaryKeyId.Value, mc.Name);
				}

				foreach (int mcId in metaClassIds.Keys)
				{
					mcmd_MetaViewRow[] rows = mcmd_MetaViewRow.List(FilterElement.EqualElement("MetaClassId", mcId));
					MetaClass mc = mcm.MetaClasses[metaClassIds[mcId]];
					foreach (mcmd_MetaViewRow row in rows)
					{
						MetaView mcView = DeserializeMetaView(mcm, mc, row);
						mcm.MetaViews.Add(mcView);
					}
				}

				// A map whose class or reference chain cannot be resolved comes back null and is
				// left out.
				foreach (mcmd_MetaFieldMapRow mapRow in mcmd_MetaFieldMapRow.List())
				{
					MetaFieldMap map = DeserializeMetaFieldMap(mcm, metaClassIds, mapRow);
					if (map != null)
						mcm.MetaFieldMaps.Add(map);
				}

				foreach (mcmd_ModuleRow moduleRow in mcmd_ModuleRow.List())
				{
					ModuleDataStorage moduleDataStorage = DeserializeModuleDataStorage(moduleRow);
					mcm.ModuleDataStorages.Add(moduleDataStorage);
				}

				// The loaded event is raised before the model is cached.
				DataContext.RaiseMetaModelLoaded(mcm);

				// The current Database is cached with the model so that GetFromCache can restore
				// it on a later hit.
				_cache.Service.Insert(CacheKey, new CacheItem(mcm, SqlContext.Current.Database), null);
				return mcm;
			}
		}

		/// <summary>
		/// Gets meta model from cache or return null if not found.
		/// </summary>
		/// <param name="currentContext">The current sql context.</param>
		/// <returns></returns>
		private static MetaClassManager GetFromCache(SqlContext currentContext)
		{
			// The "as" cast gives null for a missing entry or one of another type, and either case
			// is treated as a miss.
			CacheItem cacheItem = _cache.Service.Get(CacheKey) as CacheItem;
			if (cacheItem == null)
				return null;

			// A hit also sets the stored Database onto the given context, so reading the model can
			// change SqlContext.Current.Database.
			if (cacheItem.Database != null)
				currentContext.Database = cacheItem.Database;

			return cacheItem.Manager;
		}

		/// <summary>
		/// Deserializes the module data storage.
		/// </summary>
		/// <param name="moduleRow">The module row.</param>
		/// <returns></returns>
		private static ModuleDataStorage DeserializeModuleDataStorage(mcmd_ModuleRow moduleRow)
		{
			ModuleDataStorage moduleDataStorage = new ModuleDataStorage();
			moduleDataStorage.Name = moduleRow.Name;

			// Null or empty attribute text, which is how saving stores empty attributes, leaves
			// the collection empty.
			if (!string.IsNullOrEmpty(moduleRow.XSAttributes))
			{
				moduleDataStorage.Attributes.AddRange(
					McXmlSerializer.GetObject<AttributeCollection>(moduleRow.XSAttributes));
			}
			return moduleDataStorage;
		}

		/// <summary>
		/// Deserializes the meta field map.
		/// </summary>
		/// <param name="mcManager">The mc manager.</param>
		/// <param name="metaClassNameIdDic">The meta class name id dic.</param>
		/// <param name="mapRow">The map row.</param>
		/// <returns></returns>
		private static MetaFieldMap DeserializeMetaFieldMap(MetaClassManager mcManager, Dictionary<int, string> metaClassNameIdDic, mcmd_MetaFieldMapRow mapRow)
		{
			MetaFieldMap map = new MetaFieldMap(); ;
			map.Name = mapRow.Name;
			// A source class that resolves to null discards the whole map, and DeserializeInternal
			// skips it.
			map.SourceMetaClass = mcManager.MetaClasses[metaClassNameIdDic[mapRow.SrcMetaClassId]];
			if (map.SourceMetaClass == null)
				return null;

			map.DestinationMetaClass = mcManager.MetaClasses[metaClassNameIdDic[mapRow.DestMetaClassId]];
			if (map.DestinationMetaClass == null)
				return null;

			List<string> references = McXmlSerializer.GetObject<List<string>>(mapRow.XSReferences);
			MetaClass currentClass = map.SourceMetaClass;

			// Walks the reference chain starting at the source class. Each "Class::Field" entry
			// must match a field from currentClass.FindReferencesTo() by name (parts[1]) and by
			// target class name (parts[0]). That field's MetaClass becomes currentClass for the
			// next entry, and any unmatched entry discards the map.
			foreach (string referenceFullName in references)
			{
				string[] parts = referenceFullName.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
				MetaField referenceField = null;

				foreach (MetaField field in currentClass.FindReferencesTo())
				{
					if (field.Name == parts[1] && field.ReferenceToMetaClassName == parts[0])
					{
						referenceField = field;
						break;
					}
				}

				if (referenceField == null)
					return null;

				map.References.Add(referenceField);
				currentClass = referenceField.MetaClass;
			}

			// An element is kept only when both its source and destination field lookups give
			// non-null values. Otherwise it is dropped and the rest of the map is kept.
			foreach (string[] el in McXmlSerializer.GetObject<List<string[]>>(mapRow.XSElements))
			{
				MetaFieldMapElement mapElement = new MetaFieldMapElement();
				mapElement.SourceMetaField = map.SourceMetaClass.Fields[el[0]];
				if (mapElement.SourceMetaField != null)
				{
					mapElement.DestanationMetaField = map.DestinationMetaClass.Fields[el[1]];
					if (mapElement.DestanationMetaField != null)
						map.Elements.Add(mapElement);
				}
			}

			return map;
		}

		/// <summary>
		/// Deserializes the type of the meta field.
		/// </summary>
		/// <param name="typeRow">The type row.</param>
		/// <returns></returns>
		private static MetaFieldType DeserializeMetaFieldType(mcmd_MetaFieldTypeRow typeRow)
		{
			MetaFieldType type = new MetaFieldType();
			type.Name = typeRow.Name;
			type.Owner = typeRow.Owner;
			type.AccessLevel = (AccessLevel)typeRow.AccessLevel;
			type.FriendlyName = typeRow.FriendlyName;
			type.McDataType = (McDataType)typeRow.McDataType;

			if (!String.IsNullOrEmpty(typeRow.XSAttributes))
				type.Attributes.AddRange(McXmlSerializer.GetObject<AttributeCollection>(typeRow.XSAttributes));

			// Only Enum types load items, read through DeserializeEnumItems.
			if (type.McDataType == McDataType.Enum)
				type.EnumItems = DeserializeEnumItems(type);

			return type;
		}

		/// <summary>
		/// Reads the enum rows whose TypeName equals the type's name, sorted ascending by OrderId,
		/// so the array follows OrderId order.
		/// </summary>
		internal static MetaEnumItem[] DeserializeEnumItems(MetaFieldType type)
		{
			List<MetaEnumItem> list = new List<MetaEnumItem>();
			foreach (mcmd_MetaEnumRow row in mcmd_MetaEnumRow.List(
				new FilterElementCollection(FilterElement.EqualElement("TypeName", type.Name)), 
				new SortingElementCollection(new SortingElement("OrderId", SortingElementType.Asc))))
			{
				list.Add(new MetaEnumItem(row));
			}

			return list.ToArray();
		}

		/// <summary>
		/// Deserializes the meta class.
		/// </summary>
		/// <param name="classRow">The class row.</param>
		/// <returns></returns>
		private static MetaClass DeserializeMetaClass(mcmd_MetaClassRow classRow)
		{
			MetaClass mc = new MetaClass();
			mc.Name = classRow.Name;
			mc.Owner = classRow.Owner;
			mc.AccessLevel = (AccessLevel)classRow.AccessLevel;
			mc.FriendlyName = classRow.FriendlyName;
			mc.PluralName = classRow.PluralName;
			mc.TitleFieldName = classRow.TitleFieldName;

			if (!string.IsNullOrEmpty(classRow.XSAttributes))
				mc.Attributes.AddRange(McXmlSerializer.GetObject<AttributeCollection>(classRow.XSAttributes));

			// Each serialized part is read only when its text is non-empty, matching the nulls
			// that SerializeMetaClass writes for empty collections.
			if (!string.IsNullOrEmpty(classRow.XSValidators))
				mc.Validators.Add(McXmlSerializer.GetObject<ValidatorCollection>(classRow.XSValidators));

			if (!string.IsNullOrEmpty(classRow.XSExtensions))
				mc.Extensions.AddRange(McXmlSerializer.GetObject<MetaObjectExtensionInfoCollection>(classRow.XSExtensions));

			if (!string.IsNullOrEmpty(classRow.XSModules))
				mc.ModuleDataStorages.AddRange(McXmlSerializer.GetObject<ModuleDataStorageCollection>(classRow.XSModules));

			// The data source loads before the fields because a field with no table falls back to
			// the class's PrimaryTable below.
			DeserializeMetaClassDataSource(classRow.PrimaryKeyId.Value, mc.DataSource);

			// Fields
			foreach (mcmd_MetaFieldRow fieldRow in
				mcmd_MetaFieldRow.List(FilterElement.EqualElement("MetaClassId", classRow.PrimaryKeyId.Value)))
			{
				MetaField field = DeserializeMetaField(fieldRow);
				mc.Fields.Add(field);
				// A Table field with an empty table name and no columns is bound to the class's
				// primary table, with one column named after the field. Example: field "Title"
				// gets PrimaryTable and column "Title". The AcceptChanges calls that follow mark
				// this filled-in default, the fields, the collection and the class as unchanged,
				// so a later Serialize skips them until they are edited.
				if (field.DataSource.Type == MetaFieldDataSourceType.Table &&
					field.DataSource.Table == string.Empty &&
					field.DataSource.Columns.Count == 0)
				{
					field.DataSource.Table = mc.DataSource.PrimaryTable;
					field.DataSource.Columns.Add(field.Name);
				}

				((IChangeTracking)field).AcceptChanges();
			}
			((IChangeTracking)mc.Fields).AcceptChanges();

			((IChangeTracking)mc).AcceptChanges();
			return mc;
		}

		/// <summary>
		/// Deserializes the meta class data source.
		/// </summary>
		/// <param name="metaClassId">The meta class id.</param>
		/// <param name="ds">The ds.</param>
		private static void DeserializeMetaClassDataSource(int metaClassId, MetaClassDataSource ds)
		{
			mcmd_MetaClassDataSourceRow[] rows = mcmd_MetaClassDataSourceRow.List(FilterElement.EqualElement("MetaClassId", metaClassId));
			// Only exactly one row is applied. No row, or more than one, leaves ds unchanged.
			if (rows.Length == 1)
			{
				mcmd_MetaClassDataSourceRow row = rows[0];
				ds.PrimaryTable = row.PrimaryTable;
				// Extended tables are added to the existing collection rather than replacing it.
				if (row.XSExtendedTables != null)
				{
					foreach (string tableName in McXmlSerializer.GetObject<StringCollection>(row.XSExtendedTables))
						ds.ExtendedTables.Add(tableName);
				}
			}
		}

		/// <summary>
		/// Deserializes the meta field.
		/// </summary>
		/// <param name="fieldRow">The field row.</param>
		/// <returns></returns>
		private static MetaField DeserializeMetaField(mcmd_MetaFieldRow fieldRow)
		{
			MetaField mf = new MetaField();

			mf.Name = fieldRow.Name;
			mf.Owner = fieldRow.Owner;
			mf.AccessLevel = (AccessLevel)fieldRow.AccessLevel;
			mf.FriendlyName = fieldRow.FriendlyName;
			mf.IsNullable = fieldRow.Nullable;
			mf.ReadOnly = fieldRow.ReadOnly;
			mf.TypeName = fieldRow.TypeName;
			mf.DefaultValue = fieldRow.DefaultValue;

			if (!string.IsNullOrEmpty(fieldRow.XSAttributes))
				mf.Attributes.AddRange(McXmlSerializer.GetObject<AttributeCollection>(fieldRow.XSAttributes));

			// The stored values are copied into the field's existing DataSource object, column by
			// column and setting by setting.
			if (fieldRow.XSDataSource != null)
			{
				MetaFieldDataSource ds = McXmlSerializer.GetObject<MetaFieldDataSource>(fieldRow.XSDataSource);
				foreach (string colName in ds.Columns)
					mf.DataSource.Columns.Add(colName);
				mf.DataSource.InPrimaryKey = ds.InPrimaryKey;
				mf.DataSource.Table = ds.Table;
				mf.DataSource.Type = ds.Type;
			}

			return mf;
		}

		/// <summary>
		/// Deserializes the meta view.
		/// </summary>
		/// <param name="mcManager">The mc manager.</param>
		/// <param name="mc">The mc.</param>
		/// <param name="viewRow">The view row.</param>
		/// <returns></returns>
		private static MetaView DeserializeMetaView(MetaClassManager mcManager, MetaClass mc, mcmd_MetaViewRow viewRow)
		{
			MetaView v = new MetaView();
			v.Name = viewRow.Name;
			v.Owner = viewRow.Owner;
			v.AccessLevel = (AccessLevel)viewRow.AccessLevel;
			v.MetaClass = mc;
			// The card is looked up by name among all loaded classes, which is why
			// DeserializeInternal loads every class before any view.
			v.Card = string.IsNullOrEmpty(viewRow.Card) ? null : mcManager.MetaClasses[viewRow.Card];
			v.FriendlyName = viewRow.FriendlyName;

			if (!string.IsNullOrEmpty(viewRow.XSAttributes))
				v.Attributes.AddRange(McXmlSerializer.GetObject<AttributeCollection>(viewRow.XSAttributes));

			// Filters are appended to the view's collection, while Sorting is replaced outright.
			if (viewRow.XSFilters != null)
				v.Filters.AddRange(McXmlSerializer.GetObject<FilterElementCollection>(viewRow.XSFilters));
			if (viewRow.XSSorts != null)
				v.Sorting = McXmlSerializer.GetObject<SortingElementCollection>(viewRow.XSSorts);

			if (viewRow.XSAvailableFields != null)
			{
				foreach (string fName in McXmlSerializer.GetObject<List<string>>(viewRow.XSAvailableFields))
				{
					// A name found in neither the view's class nor its card is dropped.
					if (mc.Fields.Contains(fName))
						v.AvailableFields.Add(mc.Fields[fName]);
					else if (v.Card != null && v.Card.Fields.Contains(fName))
						v.AvailableFields.Add(v.Card.Fields[fName]);
				}
			}

			return v;
		}

		#region Callback

		/// <summary>
		/// Registers OnTransactionCompleted on the scope, with null state.
		/// </summary>
		internal static void RegisterResetCallback(TransactionScope scope)
		{
			scope.AddCallback(OnTransactionCompleted, null);
		}

		/// <summary>
		/// Takes the same lock as Serialize and DeserializeInternal, so an eviction cannot
		/// interleave with a rebuild.
		/// </summary>
		private static void OnTransactionCompleted(bool isSuccessful, object state)
		{
			lock (typeof(SqlSerializer))
			{
				// Only a failed transaction with a current SqlContext evicts the model, so the
				// next Deserialize rebuilds it from the database. A successful transaction leaves
				// the cache untouched.
				if (!isSuccessful && SqlContext.Current != null)
				{
					_cache.Service.Remove(CacheKey);
				}
			}
		}

		#endregion
	}
}
