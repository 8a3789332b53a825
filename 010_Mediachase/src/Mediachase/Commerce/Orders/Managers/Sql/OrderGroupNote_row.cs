/*
 * Maps one record of the OrderGroupNote table to an object that can be read from a data reader,
 * edited through properties and written back. A private DataRowState decides what Update does: the
 * parameterless constructor marks a row Added, loading marks it Unchanged, and any property setter
 * turns Unchanged into Modified. Update then inserts or updates and resets the state to Unchanged.
 * The static List overloads read matching records through DataHelper into arrays, and two of them
 * page in memory. GetReader and GetTable return the same data as a reader or a DataTable.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using System.Globalization;


namespace Mediachase.Commerce.Orders.Managers.Sql
{
	[Serializable]
	
	internal class OrderGroupNote_row
	{
		#region Columns definitions
		
		/// <summary>
		/// Column names used by Load to read reader fields; ColumnOrderNoteId is also the key
		/// column passed to Select, Insert and Delete.
		/// </summary>
		public const string ColumnOrderNoteId = "OrderNoteId";
		public const string ColumnOrderGroupId = "OrderGroupId";
		public const string ColumnCustomerId = "CustomerId";
		public const string ColumnTitle = "Title";
		public const string ColumnType = "Type";
		public const string ColumnDetail = "Detail";
		public const string ColumnCreated = "Created";
		public const string ColumnLineItemId = "LineItemId";
		/// <summary>
		/// Nullable because a new row has no key until Update's insert stores the value returned by
		/// the database.
		/// </summary>
		private Int32? _OrderNoteId;
		private Int32 _OrderGroupId;
		private Guid _CustomerId;
		private string _Title;
		private string _Type;
		private string _Detail;
		private DateTime _Created;
		private Int32? _LineItemId;
		
		/// <summary>
		/// Each constructor replaces this default: the parameterless one sets Added, and the others
		/// reach Unchanged through Load.
		/// </summary>
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		
		public OrderGroupNote_row()
		{
			// Added makes Update insert. OrderGroupId, CustomerId and Created keep their type
			// defaults unless they are set before Update.
			this._state = DataRowState.Added;
			_Title = null;
			_Type = null;
			_Detail = null;
			_LineItemId = null;
		}

		/// <summary>
		/// Loads one record by key and throws ArgumentException naming the table, column and key if
		/// no record matches; the reader is disposed in both cases.
		/// </summary>
		public OrderGroupNote_row(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("OrderGroupNote", OrderGroupNote_row.ColumnOrderNoteId, SqlDbType.Int, primaryKeyId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "OrderGroupNote", ColumnOrderNoteId, primaryKeyId), "primaryKeyId");
				}
			}
		}

		/// <summary>
		/// The reader must already sit on a row after a successful Read, because this constructor
		/// does not advance it; the List overloads rely on this.
		/// </summary>
		public OrderGroupNote_row(IDataReader reader)
		{
			this.Load(reader);
		}

		/// <summary>
		/// Leaves the row Unchanged so that a freshly read record is not written again by Update.
		/// OrderNoteId, OrderGroupId, CustomerId and Created are cast to non-nullable types, so
		/// those columns must hold values.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			this._state = DataRowState.Unchanged;
			this._OrderNoteId = (int)SqlHelper.DBNull2Null(reader[ColumnOrderNoteId]);
			this._OrderGroupId = (int)SqlHelper.DBNull2Null(reader[ColumnOrderGroupId]);
			this._CustomerId = (Guid)SqlHelper.DBNull2Null(reader[ColumnCustomerId]);
			this._Title = (string)SqlHelper.DBNull2Null(reader[ColumnTitle]);
			this._Type = (string)SqlHelper.DBNull2Null(reader[ColumnType]);
			this._Detail = (string)SqlHelper.DBNull2Null(reader[ColumnDetail]);
			this._Created = (DateTime)SqlHelper.DBNull2Null(reader[ColumnCreated]);
			this._LineItemId = (int?)SqlHelper.DBNull2Null(reader[ColumnLineItemId]);
			// Runs after every field is set so a derived class can read extra columns from the
			// same reader row.
			this.OnLoad(reader);
		}
		
		protected virtual void OnLoad(IDataReader reader)
		{
		}
		
		#region Public Properties
        /// <summary>
        /// This setter does not change _state, so assigning only the key gives Update nothing to
        /// write.
        /// </summary>
        public virtual Int32? PrimaryKeyId
		{
			get { return this._OrderNoteId; }
			set { this._OrderNoteId = value; }
		}
        
		public virtual Int32 OrderNoteId
		{
			// Casting a null Nullable<int> throws InvalidOperationException, so this fails on a
			// new row until Update has inserted it.
			get { return (int)this._OrderNoteId; }
		}
		
		public virtual Int32 OrderGroupId
		{
			get { return this._OrderGroupId; }
			set
			{
				this._OrderGroupId = value;
				// Only Unchanged becomes Modified; an Added row stays Added, so edits made before
				// the first Update still end in an insert.
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		
		public virtual Guid CustomerId
		{
			get { return this._CustomerId; }
			set
			{
				this._CustomerId = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		
		public virtual String Title
		{
			get { return this._Title; }
			set
			{
				this._Title = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		
		public virtual String Type
		{
			get { return this._Type; }
			set
			{
				this._Type = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		
		public virtual String Detail
		{
			get { return this._Detail; }
			set
			{
				this._Detail = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		
		public virtual DateTime Created
		{
			get { return this._Created; }
			set
			{
				this._Created = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		
		public virtual Int32? LineItemId
		{
			get { return this._LineItemId; }
			set
			{
				this._LineItemId = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}
		#endregion
		
		/// <summary>
		/// Reads every record in the table; an empty table gives an empty array.
		/// </summary>
		public static OrderGroupNote_row[] List()
		{
			ArrayList lst = new ArrayList();
			using (IDataReader reader = DataHelper.List("OrderGroupNote"))
			{
				while (reader.Read())
				{
					lst.Add(new OrderGroupNote_row(reader));
				}
			}
			return (OrderGroupNote_row[])lst.ToArray(typeof(OrderGroupNote_row));
		}
		
		public static OrderGroupNote_row[] List(params SortingElement[] sorting)
		{
			ArrayList lst = new ArrayList();
			using (IDataReader reader = DataHelper.List("OrderGroupNote", sorting))
			{
				while (reader.Read())
				{
					lst.Add(new OrderGroupNote_row(reader));
				}
			}
			return (OrderGroupNote_row[])lst.ToArray(typeof(OrderGroupNote_row));
		}
		
		public static OrderGroupNote_row[] List(params FilterElement[] filters)
		{
			ArrayList lst = new ArrayList();
			using(IDataReader reader = DataHelper.List("OrderGroupNote", filters))
			{
				while (reader.Read())
				{
					lst.Add(new OrderGroupNote_row(reader));
				}
			}
			return (OrderGroupNote_row[])lst.ToArray(typeof(OrderGroupNote_row));
		}
		
		public static OrderGroupNote_row[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList lst = new ArrayList();
			
			using (IDataReader reader = DataHelper.List("OrderGroupNote", filters, sorting))
			{
				while (reader.Read())
				{
					lst.Add(new OrderGroupNote_row(reader));
				}
			}
			return (OrderGroupNote_row[])lst.ToArray(typeof(OrderGroupNote_row));
		}
		
		/// <summary>
		/// Pages in memory: rows before start are read and discarded, then up to count rows are
		/// kept. Example: with start=2 and count=3 over ten rows, the third, fourth and fifth rows
		/// are returned. A count of zero or less returns an empty array.
		/// </summary>
		public static OrderGroupNote_row[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList lst = new ArrayList();
			
			using (IDataReader reader = DataHelper.List("OrderGroupNote", filters, sorting))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						lst.Add(new OrderGroupNote_row(reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			return (OrderGroupNote_row[])lst.ToArray(typeof(OrderGroupNote_row));
		}
		
		public static OrderGroupNote_row[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList lst = new ArrayList();
			
			// Converted to an array so the sorting-only DataHelper.List overload can be used;
			// paging then works as in the overload above.
			SortingElement[] se = sorting.ToArray();
			
            using (IDataReader reader = DataHelper.List("OrderGroupNote", se))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						lst.Add(new OrderGroupNote_row(reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			return (OrderGroupNote_row[])lst.ToArray(typeof(OrderGroupNote_row));
		}
		
		/// <summary>
		/// Counts the records that match the filters without loading any rows.
		/// </summary>
		public static int GetTotalCount(params FilterElement[] filters)
		{
			return Mediachase.BusinessFoundation.Data.DataHelper.GetTotalCount("OrderGroupNote", filters);
		}
		
		/// <summary>
		/// The caller owns the returned reader and must dispose it to release the connection.
		/// </summary>
		public static IDataReader GetReader()
		{
			return DataHelper.List("OrderGroupNote");
		}
		
		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("OrderGroupNote", filters);
		}
		
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("OrderGroupNote", filters, sorting);
		}
		
		/// <summary>
		/// Returns the data as a plain DataTable; its rows are not tracked by this class's state.
		/// </summary>
		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("OrderGroupNote");
		}
		
		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("OrderGroupNote", filters);
		}
		
		
		/// <summary>
		/// Modified sends every column, including the key, to DataHelper.Update; Added inserts
		/// instead. Unchanged and Deleted rows write nothing.
		/// </summary>
		public virtual void Update()
		{
			if (this._state == DataRowState.Modified)
			{
				DataHelper.Update("OrderGroupNote", new SqlParameter[] {
					SqlHelper.SqlParameter("@OrderNoteId", SqlDbType.Int,_OrderNoteId),
					SqlHelper.SqlParameter("@OrderGroupId", SqlDbType.Int,_OrderGroupId),
					SqlHelper.SqlParameter("@CustomerId", SqlDbType.UniqueIdentifier,_CustomerId),
					SqlHelper.SqlParameter("@Title", SqlDbType.NVarChar,255,_Title),
					SqlHelper.SqlParameter("@Type", SqlDbType.NVarChar,50,_Type),
					SqlHelper.SqlParameter("@Detail", SqlDbType.NText,_Detail),
					SqlHelper.SqlParameter("@Created", SqlDbType.DateTime,_Created),
					SqlHelper.SqlParameter("@LineItemId", SqlDbType.Int,_LineItemId)
				});
			}
			else
			{
				if (this._state == DataRowState.Added)
				{
					// The value Insert returns becomes the row's key, which makes OrderNoteId
					// readable from then on.
					_OrderNoteId = (int)DataHelper.Insert("OrderGroupNote", ColumnOrderNoteId, new SqlParameter[] {
						SqlHelper.SqlParameter("@OrderNoteId", SqlDbType.Int,_OrderNoteId),
						SqlHelper.SqlParameter("@OrderGroupId", SqlDbType.Int,_OrderGroupId),
						SqlHelper.SqlParameter("@CustomerId", SqlDbType.UniqueIdentifier,_CustomerId),
						SqlHelper.SqlParameter("@Title", SqlDbType.NVarChar,255,_Title),
						SqlHelper.SqlParameter("@Type", SqlDbType.NVarChar,50,_Type),
						SqlHelper.SqlParameter("@Detail", SqlDbType.NText,_Detail),
						SqlHelper.SqlParameter("@Created", SqlDbType.DateTime,_Created),
						SqlHelper.SqlParameter("@LineItemId", SqlDbType.Int,_LineItemId)
					});
				}
			}
			// Reset after every call, so a second Update with no edits in between writes nothing.
			this._state = DataRowState.Unchanged;
		}
		
		public virtual void Delete()
		{
			// Marked Deleted first; OrderNoteId then throws on a row that was never inserted, so
			// such a row cannot be deleted.
			this._state = DataRowState.Deleted;
			Delete(this.OrderNoteId);
		}
		
		/// <summary>
		/// Deletes by key without loading the record first.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("OrderGroupNote", ColumnOrderNoteId, SqlDbType.Int, primaryKeyId);
		}
	}
}
