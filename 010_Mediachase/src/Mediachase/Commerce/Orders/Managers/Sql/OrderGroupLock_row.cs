using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data;
using Mediachase.MetaDataPlus.Configurator;
using System.Data.SqlClient;
using System.Globalization;

namespace Mediachase.Commerce.Orders.Managers.Sql
{
	/// <summary>
	/// Represents a record in 'OrderGroupLock' table.
	/// </summary>
	internal class OrderGroupLock_row
	{
		#region Column names
		/// <summary>
		/// Represents 'OrderLockId' column in OrderGroupLock table.
		/// </summary>
		public const string ColumnOrderLockId = "OrderLockId";
		/// <summary>
		/// Represents 'CustomerId' column in OrderGroupLock table.
		/// </summary>
		public const string ColumnCustomerId = "CustomerId";
		/// <summary>
		/// Represents 'Created' column in OrderGroupLock table.
		/// </summary>
		public const string ColumnCreated = "Created";
		/// <summary>
		/// Represents 'OrderGroupId' column in OrderGroupLock table.
		/// </summary>
		public const string ColumnOrderGroupId = "OrderGroupId";
		#endregion

		#region Private members
		private int? _OrderLockId;
		private Guid _CustomerId;
		private DateTime _Created;
		private int _OrderGroupId;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion

		#region C'tors
		/// <summary>
		/// Initializes a new OrderGroupLock_row.
		/// </summary>
		public OrderGroupLock_row()
		{
			// mark record as added
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Initializes a new instance of the 'OrderGroupLock_row' class and populates it with values from database.
		/// </summary>        
		/// <exception cref="ArgumentException">Thrown when row with specified primary key is not found.</exception> 
		public OrderGroupLock_row(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("OrderGroupLock", ColumnOrderLockId, SqlDbType.Int, primaryKeyId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					// The record is looked up by primary key; no match throws ArgumentException
					// rather than returning an empty record.
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "OrderGroupLock", ColumnOrderLockId, primaryKeyId), "primaryKeyId");
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the 'OrderGroupLock_row' class and populates it with values from the given IDataReader.
		/// </summary> 
		/// <param name="reader">Open IDataReader that is postioned on a record.</param>
		public OrderGroupLock_row(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Populates object with data from database.
		/// </summary>
		/// <param name="reader">Open DataReader that is postioned on a row with data.</param>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			// The casts run on whatever DBNull2Null returns; if a column holds NULL and that comes
			// back as null, the cast to a non-nullable type throws, so every column here is read
			// as required.
			_OrderLockId = (int)SqlHelper.DBNull2Null(reader[ColumnOrderLockId]);
			_CustomerId = (Guid)SqlHelper.DBNull2Null(reader[ColumnCustomerId]);
			_Created = (DateTime)SqlHelper.DBNull2Null(reader[ColumnCreated]);
			_OrderGroupId = (int)SqlHelper.DBNull2Null(reader[ColumnOrderGroupId]);
			// OnLoad runs after the fixed columns are set and the state is reset, so an override
			// can read both the reader and the loaded values.
			OnLoad(reader);
		}

		/// <summary>
		/// In derived class populates custom members with values from database.
		/// </summary>
		/// <param name="reader">Open DataReader that is postioned on a row with data.</param>
		protected virtual void OnLoad(IDataReader reader)
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets and sets the primary key id of this record.
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get
			{
				return _OrderLockId;
			}
			// Setting the key does not change the state, so a new record with a key set is still
			// inserted, and a loaded one is not marked as Modified.
			set
			{
				_OrderLockId = value;
			}
		}

		/// <summary>
		/// Gets value for OrderLockId column.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thrown when the record has no primary key yet.</exception> 
		public virtual int OrderLockId
		{
			get
			{
				// Throws InvalidOperationException until the record has been loaded or inserted,
				// since a new record has no key.
				return _OrderLockId.Value;
			}
		}

		/// <summary>
		/// Gets or sets value for CustomerId column.
		/// </summary>
		public virtual Guid CustomerId
		{
			get
			{
				return _CustomerId;
			}
			set
			{
				_CustomerId = value;
				// Only an Unchanged record becomes Modified; an Added one stays Added so Update
				// still inserts it rather than updating a row that does not exist.
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for Created column.
		/// </summary>
		public virtual DateTime Created
		{
			get
			{
				return _Created;
			}
			set
			{
				_Created = value;
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for OrderGroupId column.
		/// </summary>
		public virtual int OrderGroupId
		{
			get
			{
				return _OrderGroupId;
			}
			set
			{
				_OrderGroupId = value;
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region List methods

		#region List()
		/// <summary>
		/// Returns a typed array of OrderGroupLock_row objects.
		/// </summary>
		public static OrderGroupLock_row[] List()
		{
			ArrayList al = new ArrayList();

			using (IDataReader reader = DataHelper.List("OrderGroupLock"))
			{
				while (reader.Read())
				{
					OrderGroupLock_row t = new OrderGroupLock_row(reader);
					al.Add(t);
				}
			}

			// The untyped list is copied into a typed array; no rows give an empty array, never
			// null.
			return (OrderGroupLock_row[])al.ToArray(typeof(OrderGroupLock_row));
		}

		/// <summary>
		/// Returns a typed array of OrderGroupLock_row objects.
		/// </summary>
		/// <param name="sorting">The SortingElement(s) used for sorting the records.</param>
		public static OrderGroupLock_row[] List(params SortingElement[] sorting)
		{
			ArrayList al = new ArrayList();

			using (IDataReader reader = DataHelper.List("OrderGroupLock", sorting))
			{
				while (reader.Read())
				{
					OrderGroupLock_row t = new OrderGroupLock_row(reader);
					al.Add(t);
				}
			}

			return (OrderGroupLock_row[])al.ToArray(typeof(OrderGroupLock_row));
		}

		/// <summary>
		/// Returns a typed array of OrderGroupLock_row objects.
		/// </summary>
		/// <param name="filters">The FilterElement(s) used to filter the records.</param>
		public static OrderGroupLock_row[] List(params FilterElement[] filters)
		{
			ArrayList al = new ArrayList();

			using (IDataReader reader = DataHelper.List("OrderGroupLock", filters))
			{
				while (reader.Read())
				{
					OrderGroupLock_row t = new OrderGroupLock_row(reader);
					al.Add(t);
				}
			}

			return (OrderGroupLock_row[])al.ToArray(typeof(OrderGroupLock_row));
		}

		/// <summary>
		/// Returns a typed array of OrderGroupLock_row objects.
		/// </summary>
		/// <param name="filters">The <see cref="FilterElementCollection">FilterElementCollection</see> used to filter the records.</param>
		/// <param name="sorting">The <see cref="SortingElementCollection">SortingElementCollection</see> used for sorting the records.</param>
		public static OrderGroupLock_row[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList al = new ArrayList();

			using (IDataReader reader = DataHelper.List("OrderGroupLock", filters, sorting))
			{
				while (reader.Read())
				{
					OrderGroupLock_row t = new OrderGroupLock_row(reader);
					al.Add(t);
				}
			}

			return (OrderGroupLock_row[])al.ToArray(typeof(OrderGroupLock_row));
		}

		/// <summary>
		/// Returns a typed array of OrderGroupLock_row objects.
		/// </summary>
		/// <param name="filters">The <see cref="FilterElementCollection">FilterElementCollection</see> used to filter the records.</param>
		public static OrderGroupLock_row[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList al = new ArrayList();

			using (IDataReader reader = DataHelper.List("OrderGroupLock", filters, sorting))
			{
				// The count check follows Read, so one extra row may be read after the page is
				// full; rows before start are skipped client side, not in SQL. With start 20 and
				// count 10, rows 0 to 19 are passed over and rows 20 to 29 are loaded.
				while (reader.Read() && count > 0)
				{
					// A start of zero or below takes rows at once; a count of zero or below
					// returns an empty array without loading anything.
					if (start == 0)
					{
						OrderGroupLock_row t = new OrderGroupLock_row(reader);
						al.Add(t);
						count--;
					}
					else
						start--;
				}
			}

			return (OrderGroupLock_row[])al.ToArray(typeof(OrderGroupLock_row));
		}

		/// <summary>
		/// Returns a subset typed array of OrderGroupLock_row objects.
		/// </summary>
		/// <param name="sorting">The <see cref="SortingElementCollection">SortingElementCollection</see> used for sorting the records.</param>
		public static OrderGroupLock_row[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList al = new ArrayList();

			// Sorting is turned into an array here, so a null collection throws before any query
			// runs.
			using (IDataReader reader = DataHelper.List("OrderGroupLock", sorting.ToArray()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						OrderGroupLock_row t = new OrderGroupLock_row(reader);
						al.Add(t);
						count--;
					}
					else
						start--;
				}
			}

			return (OrderGroupLock_row[])al.ToArray(typeof(OrderGroupLock_row));
		}

		/// <summary>
		/// Counts rows matching all filters; the paged List overloads can use this to work out the
		/// number of pages.
		/// </summary>
		public static int GetTotalCount(params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount("OrderGroupLock", filters);
		}

		#endregion

		#region GetReader()
		/// <summary>
		/// Returns a <see cref="SqlDataReader"/> for all records.
		/// </summary>
		public static IDataReader GetReader()
		{
			// The caller owns the returned reader and must dispose it to release the connection.
			return DataHelper.List("OrderGroupLock");
		}

		/// <summary>
		/// Returns a <see cref="SqlDataReader"/> for specified filters.
		/// </summary>
		/// <param name="filters">The FilterElement(s) used to filter the records.</param>
		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("OrderGroupLock", filters);
		}

		/// <summary>
		/// Returns a <see cref="SqlDataReader"/> for specified filters and sorting rules.
		/// </summary>
		/// <param name="filters">The <see cref="FilterElementCollection">FilterElementCollection</see> used to filter the records.</param>
		/// <param name="sorting">The <see cref="SortingElementCollection">SortingElementCollection</see> used for sorting the records.</param>
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("OrderGroupLock", filters, sorting);
		}
		#endregion

		#region GetTable
		/// <summary>
		/// Returns a <see cref="DataTable"/> for all records.
		/// </summary>
		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("OrderGroupLock");
		}

		/// <summary>
		/// Returns a <see cref="DataTable"/> for specified filters.
		/// </summary>
		/// <param name="filters">The FilterElement(s) used to filter the records.</param>
		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("OrderGroupLock", filters);
		}
		#endregion
		#endregion

		#region Update
		/// <summary>
		/// Persists the values of the current instance to the database.
		/// </summary>
		public virtual void Update()
		{
			// Only Modified and Added states write to the database; an Unchanged or Deleted record
			// is skipped, yet still ends as Unchanged below.
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update(
					"OrderGroupLock",
					SqlHelper.SqlParameter("@OrderLockId", SqlDbType.Int, _OrderLockId),
					SqlHelper.SqlParameter("@CustomerId", SqlDbType.UniqueIdentifier, _CustomerId),
					SqlHelper.SqlParameter("@Created", SqlDbType.DateTime, _Created),
					SqlHelper.SqlParameter("@OrderGroupId", SqlDbType.Int, _OrderGroupId)
				);
			}
			else if (_state == DataRowState.Added)
			{
				// The insert returns the new key, which replaces any PrimaryKeyId set before
				// saving; the key value is also passed as a parameter.
				_OrderLockId = (int)DataHelper.Insert(
					"OrderGroupLock",
					ColumnOrderLockId,
					SqlHelper.SqlParameter("@OrderLockId", SqlDbType.Int, _OrderLockId),
					SqlHelper.SqlParameter("@CustomerId", SqlDbType.UniqueIdentifier, _CustomerId),
					SqlHelper.SqlParameter("@Created", SqlDbType.DateTime, _Created),
					SqlHelper.SqlParameter("@OrderGroupId", SqlDbType.Int, _OrderGroupId)
				);
			}

			// After a save the record counts as loaded, so calling Update again without changes
			// does nothing.
			_state = DataRowState.Unchanged;
		}
		#endregion

		#region Delete()
		/// <summary>
		/// Deletes the instance from the database.
		/// </summary>
		public virtual void Delete()
		{
			// mark record as deleted
			_state = DataRowState.Deleted;

			// The state is set to Deleted before the call, so it stays Deleted even if the delete
			// fails; OrderLockId throws for a record that was never saved.
			Delete(OrderLockId);
		}
		#endregion

		#region Delete by primary key(s)
		/// <summary>
		/// Deletes row from database.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("OrderGroupLock", ColumnOrderLockId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	}
}
