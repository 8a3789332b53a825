using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Common;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// The items a dictionary or enum meta field chooses from, in their order.
	/// </summary>
	public class MetaDictionary : IEnumerable
	{
		private readonly MetaDataContext _context;
		private readonly MetaField _metaField;
		private readonly List<MetaDictionaryItem> _items;

		private MetaDictionary(MetaDataContext context, MetaField metaField, IEnumerable<MetaDictionaryItem> items)
		{
			_context = context;
			_metaField = metaField;
			_items = items.ToList();
		}

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count => _items.Count;

		/// <summary>
		/// Gets the item at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		public MetaDictionaryItem this[int index] => _items[index];

		/// <summary>
		/// Determines whether an item has the id.
		/// </summary>
		/// <param name="itemId">The item id.</param>
		public bool Contains(int itemId) => GetItem(itemId) != null;

		/// <summary>
		/// Gets the item with the id, or null when there is none.
		/// </summary>
		/// <param name="itemId">The item id.</param>
		public MetaDictionaryItem GetItem(int itemId) => _items.FirstOrDefault(item => item.Id == itemId);

		/// <summary>
		/// Adds a value to the dictionary in the database and returns the index of the new item.
		/// </summary>
		/// <param name="value">The value.</param>
		public int Add(string value)
		{
			Add(value, value, null, null, _context);
			return _items.Count - 1;
		}

		/// <summary>
		/// Adds the value of a new item to the dictionary in the database and returns the id of the
		/// stored item.
		/// </summary>
		/// <param name="item">The item.</param>
		public int Add(MetaDictionaryItem item)
		{
			return Add(item.Value, item.Value, null, null, _context);
		}

		/// <summary>
		/// Adds an item to the dictionary in the database and returns the id of the new item.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <param name="description">The description.</param>
		/// <param name="tag">The tag.</param>
		/// <param name="context">The context to write in.</param>
		public int Add(string key, string value, string description, object tag, MetaDataContext context)
		{
			DataService.ThrowIfReadonlyMode();

			var retval = new DataParameter("Retval", DataParameterType.Int) { Direction = ParameterDirection.Output };
			DBHelper.ExecuteNonQuery(context, CommandType.StoredProcedure, AsyncResources.GetConstantValue("SP_AddMetaDictionaryItem"),
				new DataParameter("MetaFieldId", _metaField.Id, DataParameterType.Int),
				new DataParameter("Key", DBHelper.Null2DBNull(key), DataParameterType.NVarChar, 256),
				new DataParameter("Value", DBHelper.Null2DBNull(value), DataParameterType.NVarChar, -1),
				new DataParameter("Description", DBHelper.Null2DBNull(description), DataParameterType.NVarChar, -1),
				new DataParameter("Tag", DBHelper.Null2DBNull(tag), DataParameterType.Image),
				retval);

			var id = (int)retval.Value;
			_items.Add(new MetaDictionaryItem(id, _metaField.Id, value));
			return id;
		}

		/// <summary>
		/// Returns an enumerator over the items.
		/// </summary>
		public IEnumerator GetEnumerator() => _items.GetEnumerator();

		/// <summary>
		/// Loads the dictionary of the meta field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="metaField">The meta field.</param>
		public static MetaDictionary Load(MetaDataContext context, MetaField metaField)
		{
			var table = DBHelper.ExecuteDataTable(context, CommandType.StoredProcedure, AsyncResources.GetConstantValue("SP_LoadMetaDictionary"),
				new DataParameter("MetaFieldId", metaField.Id, DataParameterType.Int));
			return new MetaDictionary(context, metaField, table.Rows.Cast<DataRow>().Select(row => new MetaDictionaryItem(row)));
		}
	}
}
