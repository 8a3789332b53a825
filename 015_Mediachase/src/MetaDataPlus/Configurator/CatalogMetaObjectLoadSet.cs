/*
 * Collects catalog object ids by meta class and turns them into a four-column DataTable of object
 * id, object type, meta class id and language. It later holds one property dictionary for each
 * object that receives data. Items sit in two levels, keyed first by object type (catalog entry or
 * node) and then by object id, so the same id can exist once as an entry and once as a node. Add
 * registers ids, CreateParameterTable reads every item, TryGetOrCreateObjectData attaches data to
 * one item, and GetAllLoadedData gathers the items that got data, grouped by meta class.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mediachase.MetaDataPlus.Configurator
{
	internal class CatalogMetaObjectLoadSet
	{
		const string ObjectIdColumnName = "ObjectId";
		const string ObjectTypeIdColumnName = "ObjectTypeId";
		const string MetaClassIdColumnName = "MetaClassId";
		const string LanguageColumnName = "Language";

		/// <summary>
		/// Caches the object type for each meta class id, so Add computes it once per class.
		/// </summary>
		private readonly IDictionary<int, int> _objectTypeIdByMetaClassId = new Dictionary<int, int>();
		/// <summary>
		/// Outer key is the object type value and inner key the object id; each item keeps its meta
		/// class and any loaded data.
		/// </summary>
		private readonly IDictionary<int, IDictionary<int, CatalogMetaObjectLoadItem>> _itemByObjectTypeIdAndObjectId = new Dictionary<int, IDictionary<int, CatalogMetaObjectLoadItem>>();

		public void Add(MetaClass metaClass, IEnumerable<int> objectIds)
		{
			// A null meta class adds nothing, and objectIds is then not enumerated.
			if (metaClass == null)
			{
				return;
			}

			var metaClassId = metaClass.Id;

			if (!_objectTypeIdByMetaClassId.TryGetValue(metaClassId, out var objectTypeId))
			{
				objectTypeId = GetObjectTypeId(metaClass);
				_objectTypeIdByMetaClassId.Add(metaClassId, objectTypeId);
			}

			if (!_itemByObjectTypeIdAndObjectId.TryGetValue(objectTypeId, out var itemByObjectId))
			{
				itemByObjectId = new Dictionary<int, CatalogMetaObjectLoadItem>();
				_itemByObjectTypeIdAndObjectId.Add(objectTypeId, itemByObjectId);
			}

			// Indexer assignment means a repeated id of the same object type replaces the earlier
			// item, along with its meta class and any data already attached to it.
			foreach (var objectId in objectIds)
			{
				itemByObjectId[objectId] = new CatalogMetaObjectLoadItem(metaClass, objectId);
			}
		}

		public DataTable CreateParameterTable(string language)
		{
			var metaObjectLoadTable = CreateMetaObjectReferencesTableStructure();
			var objectIdColumn = metaObjectLoadTable.Columns[ObjectIdColumnName];
			var objectTypeIdColumn = metaObjectLoadTable.Columns[ObjectTypeIdColumnName];
			var metaClassIdColumn = metaObjectLoadTable.Columns[MetaClassIdColumnName];
			var languageColumn = metaObjectLoadTable.Columns[LanguageColumnName];

			// Emits one row per registered item across both object types, all with the same
			// language; with nothing added the table has its columns but no rows.
			foreach (var loadedItem in _itemByObjectTypeIdAndObjectId.Values.SelectMany(x => x.Values))
			{
				var newRow = metaObjectLoadTable.NewRow();
				newRow[objectIdColumn] = loadedItem.ObjectId;
				newRow[objectTypeIdColumn] = GetObjectTypeId(loadedItem.MetaClass);
				newRow[metaClassIdColumn] = loadedItem.MetaClass.Id;
				newRow[languageColumn] = language;

				metaObjectLoadTable.Rows.Add(newRow);
			}

			return metaObjectLoadTable;
		}

		public IDictionary<MetaClass, IEnumerable<IDictionary<string, object>>> GetAllLoadedData()
		{
			// Only items reached through TryGetOrCreateObjectData have LoadedData, so ids that
			// never got data are left out instead of appearing with empty entries.
			return _itemByObjectTypeIdAndObjectId.Values.SelectMany(x => x.Values).Where(x => x.LoadedData != null).GroupBy(x => x.MetaClass)
				.ToDictionary(x => x.Key, x => x.Select(y => y.LoadedData));
		}

		public bool TryGetOrCreateObjectData(int objectTypeId, int objectId, out IDictionary<string, object> objectData)
		{
			if (!_itemByObjectTypeIdAndObjectId.TryGetValue(objectTypeId, out var itemByObjectId))
			{
				objectData = null;
				return false;
			}

			if (!itemByObjectId.TryGetValue(objectId, out var item))
			{
				objectData = null;
				return false;
			}

			// Creates the dictionary on the first request and hands back the same instance later,
			// so the caller fills it in place and GetAllLoadedData sees the content.
			objectData = item.LoadedData ?? (item.LoadedData = new Dictionary<string, object>());
			return true;
		}

		private static DataTable CreateMetaObjectReferencesTableStructure() =>
			new DataTable
			{
				Columns =
				{
					{ ObjectIdColumnName, typeof(int) },
					{ ObjectTypeIdColumnName, typeof(int) },
					{ MetaClassIdColumnName, typeof(int) },
					{ LanguageColumnName, typeof(string) }
				}
			};

		/// <summary>
		/// Any meta class not flagged as a catalog entry class is treated as a node.
		/// </summary>
		private static int GetObjectTypeId(MetaClass metaClass) => metaClass.IsCatalogEntryMetaClass ? (int)CatalogMetaObjectType.CatalogEntry : (int)CatalogMetaObjectType.Node;

		private class CatalogMetaObjectLoadItem
		{
			public CatalogMetaObjectLoadItem(MetaClass metaClass, int objectId)
			{
				MetaClass = metaClass;
				ObjectId = objectId;
			}

			public MetaClass MetaClass { get; }
			public int ObjectId { get; }
			public IDictionary<string, object> LoadedData { get; set; }
		}
	}
}
