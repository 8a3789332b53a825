using System;
using System.Collections.Generic;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// A row of a <see cref="TableConfig"/>: the values of its primary and extended tables and of
	/// the joined, computed and sub-table columns, by column name (case ignored). A row without a
	/// primary key is new and is inserted by <see cref="Update"/>.
	/// </summary>
	public class CustomTableRow
	{
		#region Fields
		private TableConfig _config;
		private Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private PrimaryKeyId? _primaryKeyId;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new, empty row of the config.
		/// </summary>
		public CustomTableRow(TableConfig config)
		{
			if (config == null)
				throw new ArgumentNullException("config");
			_config = config;
		}

		/// <summary>
		/// Initializes a new, empty row of a single table.
		/// </summary>
		public CustomTableRow(Table table)
			: this(new TableConfig(table))
		{
		}

		/// <summary>
		/// Initializes a row from the current record of the reader.
		/// </summary>
		public CustomTableRow(TableConfig config, IDataRecord reader)
			: this(config)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			for (int index = 0; index < reader.FieldCount; index++)
			{
				_values[reader.GetName(index)] = SqlHelper.DBNull2Null(reader.GetValue(index));
			}
			_primaryKeyId = ReadPrimaryKeyId();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the table config.
		/// </summary>
		public TableConfig TableConfig
		{
			get { return _config; }
		}

		/// <summary>
		/// Gets the primary key; null for a row that is not stored yet.
		/// </summary>
		public PrimaryKeyId? PrimaryKeyId
		{
			get { return _primaryKeyId; }
		}

		/// <summary>
		/// Gets or sets the value of a column; a column without a value reads as null.
		/// </summary>
		public object this[string columnName]
		{
			get
			{
				object value;
				_values.TryGetValue(columnName, out value);
				return value;
			}
			set
			{
				_values[columnName] = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the primary table of the row.
		/// </summary>
		public Table GetTable()
		{
			return _config.Primary;
		}

		private PrimaryKeyId? ReadPrimaryKeyId()
		{
			Column pk = _config.Primary.PrimaryKey;
			if (pk == null)
				return null;

			object value = this[pk.Name];
			if (value is int)
				return new PrimaryKeyId((int)value);
			if (value is Guid)
				return new PrimaryKeyId((Guid)value);
			return null;
		}

		/// <summary>
		/// Returns the row of the sub-table config with the specified prefix, made of the columns
		/// named prefix + "_" + column.
		/// </summary>
		public CustomTableRow Extract(string prefix)
		{
			if (prefix == null)
				throw new ArgumentNullException("prefix");

			SubTableConfig sub = _config.SubConfigs.Find(delegate(SubTableConfig item) { return item.Prefix == prefix; });
			if (sub == null)
				throw new ArgumentException("Unknown sub table prefix = " + prefix, "prefix");

			CustomTableRow row = new CustomTableRow(sub.TableConfig);
			string start = prefix + "_";
			foreach (KeyValuePair<string, object> item in _values)
			{
				if (item.Key.StartsWith(start, StringComparison.OrdinalIgnoreCase))
					row._values[item.Key.Substring(start.Length)] = item.Value;
			}
			row._primaryKeyId = row.ReadPrimaryKeyId();
			return row;
		}

		/// <summary>
		/// The values of the primary and extended table columns.
		/// </summary>
		private Dictionary<string, object> GetTableValues()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			List<Table> tables = new List<Table>();
			tables.Add(_config.Primary);
			tables.AddRange(_config.Extended);

			foreach (Table table in tables)
			{
				foreach (Column column in table.Columns)
				{
					if (!values.ContainsKey(column.Name))
						values.Add(column.Name, this[column.Name]);
				}
			}
			return values;
		}

		/// <summary>
		/// Inserts a new row or updates a stored one.
		/// </summary>
		public void Update()
		{
			Dictionary<string, object> values = GetTableValues();
			if (_primaryKeyId.HasValue)
			{
				DataHelper.Update(_config, values);
			}
			else
			{
				_primaryKeyId = DataHelper.Insert(_config, values);
				Column pk = _config.Primary.PrimaryKey;
				if (pk != null)
					this[pk.Name] = SqlHelper.Null2DBNull(_primaryKeyId.Value);
			}
		}

		/// <summary>
		/// Deletes the stored row.
		/// </summary>
		public void Delete()
		{
			if (!_primaryKeyId.HasValue)
				throw new InvalidOperationException("The row is not stored.");

			DataHelper.Delete(_config, GetTableValues());
		}
		#endregion

		#region Static Methods
		private static CustomTableRow[] Read(TableConfig config, IDataReader reader)
		{
			List<CustomTableRow> list = new List<CustomTableRow>();
			using (reader)
			{
				while (reader.Read())
					list.Add(new CustomTableRow(config, reader));
			}
			return list.ToArray();
		}

		public static CustomTableRow[] List(TableConfig config, params FilterElement[] filters)
		{
			return Read(config, DataHelper.List(config, filters));
		}

		public static CustomTableRow[] List(TableConfig config, FilterElementCollection filters, SortingElementCollection sorting)
		{
			return Read(config, DataHelper.List(config, filters, sorting));
		}

		public static CustomTableRow[] List(TableConfig config, FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			return Read(config, DataHelper.List(config, start, count, filters, sorting));
		}

		public static int GetTotalCount(TableConfig config, params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount(config, filters);
		}
		#endregion
	}
}
