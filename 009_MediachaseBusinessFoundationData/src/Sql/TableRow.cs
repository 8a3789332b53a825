/*
 * Holds one record as a flat value array: the main table's columns first, then each extended
 * table's columns with its primary key left out. Subclasses supply the table metadata by
 * overriding GetTableInfo and GetExtendedTableInfo, whose base versions throw. Load fills the
 * array from a reader, the indexers change values and move an Unchanged row to Modified, and
 * Update writes back with an insert or an update according to that state.
 */
#region

using System.Data;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Microsoft.Data.SqlClient;

#endregion

namespace Mediachase.BusinessFoundation.Data.Sql
{
	public class TableRow
	{
		private DataRowState _state = DataRowState.Unchanged;
		private object[] _values;

		#region Constructors

		/// <summary>
		/// A new row starts as Added with no value array; the first indexer set allocates it.
		/// </summary>
		protected TableRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Reads the record by primary key and loads the first row; throws ArgumentException when
		/// no row matches.
		/// </summary>
		protected TableRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select(Table.Name, Table.PrimaryKey.Name, primaryKeyId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					throw new ArgumentException
						(string.Format
							("Record with {0}.{1}={2} not found", Table.Name, Table.PrimaryKey.Name, primaryKeyId));
				}
			}
		}

		protected TableRow(IDataReader reader)
		{
			Load(reader);
		}

		#endregion

		#region Properties

		protected Table Table => GetTableInfo();

		protected Table[] ExtendedTables => GetExtendedTableInfo();

		/// <summary>
		/// Each extended table adds one column fewer than it has, because its primary key is not
		/// stored again; e.g. 3 main columns plus an extended table of 4 gives 6.
		/// </summary>
		protected int ColumnCount
		{
			get
			{
				var count = Table.Columns.Count;
				foreach (Table t in ExtendedTables)
				{
					count += t.Columns.Count - 1;
				}

				return count;
			}
		}

		protected object[] Values
		{
			get => this._values;
			set => this._values = value;
		}

		protected DataRowState State
		{
			get => _state;
			set { _state = value; }
		}

		#endregion

		#region Public members

		/// <summary>
		/// The fill order here must match CreateParameterList and IndexOf, since all three map
		/// columns to array positions the same way.
		/// </summary>
		public virtual void Load(IDataReader reader)
		{
			this._values = new object[ColumnCount];
			_state = DataRowState.Unchanged;
			int pos = 0;
			foreach (Column c in Table.Columns)
			{
				this._values[pos++] = SqlHelper.DBNull2Null(reader[c.Name]);
			}

			foreach (Table tab in ExtendedTables)
			{
				foreach (Column c in tab.Columns)
				{
					if (!c.IsPrimaryKey)
					{
						this._values[pos++] = SqlHelper.DBNull2Null(reader[c.Name]);
					}
				}
			}
		}

		protected SqlParameter[] CreateParameterList()
		{
			var pars = new SqlParameter[ColumnCount];
			int i = 0;
			foreach (Column c in Table.Columns)
			{
				pars[i] = SqlHelper.SqlParameter("@" + c.Name, c.SqlDbType, c.Length, this._values[i]);
				i++;
			}

			foreach (Table tab in ExtendedTables)
			{
				foreach (Column c in tab.Columns)
				{
					if (!c.IsPrimaryKey)
					{
						pars[i] = SqlHelper.SqlParameter("@" + c.Name, c.SqlDbType, c.Length, this._values[i]);
						i++;
					}
				}
			}

			return pars;
		}

		public virtual void Update()
		{
			// A Modified row is updated in place; an Added row is inserted, and the key returned
			// by DataHelper.Insert is stored under the primary key column.
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update(Table.Name, CreateParameterList());
			}
			else if (_state == DataRowState.Added)
			{
				string pk = Table.PrimaryKey.Name;
				this[pk] = DataHelper.Insert(Table.Name, pk, CreateParameterList());
				_state = DataRowState.Unchanged;
			}
		}

		#endregion

		#region Virtual members

		protected virtual Table GetTableInfo()
		{
			throw new NotSupportedException();
		}

		protected virtual Table[] GetExtendedTableInfo()
		{
			throw new NotSupportedException();
		}

		#endregion

		/// <summary>
		/// Returns the columns of current whose names are not found in original.
		/// </summary>
		protected static ColumnCollection LoadExtended(Table original, Table current)
		{
			var retVal = new ColumnCollection();
			foreach (Column c in current.Columns)
			{
				if (!original.Columns.Contains(c.Name))
				{
					retVal.AddInternal(c);
				}
			}

			return retVal;
		}

		/// <summary>
		/// For an extended column the position is its index in that table, less one if it follows
		/// the primary key, plus the columns before it; e.g. index 2 after a key at 0, with 3 main
		/// columns, gives 2 - 1 + 3 = 4. An extended primary key gives -1.
		/// </summary>
		protected int IndexOf(string ColumnName)
		{
			var thisIndex = Table.Columns.IndexOf(ColumnName);
			if (thisIndex == -1)
			{
				int shift = Table.Columns.Count;
				foreach (Table tab in ExtendedTables)
				{
					thisIndex = tab.Columns.IndexOf(ColumnName);
					if (thisIndex != -1)
					{
						int pkIndex = tab.Columns.IndexOf(tab.PrimaryKey);
						if (thisIndex > pkIndex)
						{
							thisIndex--;
						}
						else if (thisIndex == pkIndex)
						{
							return -1;
						}

						return thisIndex + shift;
					}

					shift += tab.Columns.Count - 1;
				}

				return -1;
			}

			return thisIndex;
		}

		#region Indexers

		public object this[int index]
		{
			get
			{
				// Reading before any load or set gives null instead of throwing.
				if (this._values == null)
				{
					return null;
				}

				return this._values[index];
			}
			set
			{
				if (this._values == null)
				{
					this._values = new object[ColumnCount];
				}

				this._values[index] = value;
				if (_state == DataRowState.Unchanged)
				{
					_state = DataRowState.Modified;
				}
			}
		}

		public object this[string columnName]
		{
			get
			{
				if (this._values == null)
				{
					return null;
				}

				return this._values[IndexOf(columnName)];
			}
			set
			{
				if (this._values == null)
				{
					this._values = new object[ColumnCount];
				}

				this._values[IndexOf(columnName)] = value;
				if (_state == DataRowState.Unchanged)
				{
					_state = DataRowState.Modified;
				}
			}
		}

		#endregion
	}
}
