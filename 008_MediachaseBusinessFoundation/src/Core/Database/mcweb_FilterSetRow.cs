using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Core.Database
{
	/// <summary>
	/// Database row of the mcweb_FilterSet table
	/// </summary>
	public class mcweb_FilterSetRow
	{
		/// <summary>
		/// This is null until the row is inserted. The database assigns the value on insert.
		/// </summary>
		private int? _FilterSetId;
		private int _UserId;
		private string _MetaClassName;
		private string _Id;
		private string _Name;
		private string _XSFilters;
		/// <summary>
		/// Rows loaded from the database start as Unchanged, and setters move them to Modified. New
		/// rows stay Added even after their properties are set, so Update inserts them.
		/// </summary>
		private DataRowState _state = DataRowState.Unchanged;


		/// <summary>
		/// Default constructor
		/// </summary>
		public mcweb_FilterSetRow()
		{
			// Only rows built with this constructor are inserted by Update.
			_state = DataRowState.Added;
		}

		public mcweb_FilterSetRow(int FilterSetId)
		{
			using (IDataReader reader = DataHelper.Select("mcweb_FilterSet", "FilterSetId", SqlDbType.Int, FilterSetId))
			{
				// A missing id throws instead of returning an empty row.
				if (reader.Read())
					Load(reader);
				else
					throw new Exception(String.Format("Record with {0}.{1}={2} not found", "mcweb_FilterSet", "FilterSetId", FilterSetId));
			}
		}

		public mcweb_FilterSetRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads object from database reader
		/// </summary>
		/// <param name="reader">Open Db reader</param>
		protected virtual void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			// Casting to int throws if FilterSetId or UserId is NULL in the database.
			_FilterSetId = (int)SqlHelper.DBNull2Null(reader["FilterSetId"]);
			_UserId = (int)SqlHelper.DBNull2Null(reader["UserId"]);
			_MetaClassName = (string)SqlHelper.DBNull2Null(reader["MetaClassName"]);
			_Id = (string)SqlHelper.DBNull2Null(reader["Id"]);
			_Name = (string)SqlHelper.DBNull2Null(reader["Name"]);
			_XSFilters = (string)SqlHelper.DBNull2Null(reader["XSFilters"]);
		}

		#region PrimaryKey
		/// <summary>
		/// Gets the primary key unique identifier.
		/// </summary>
		/// <remarks>
		/// Property is nullable for deleted rows
		/// </remarks>
		public virtual int? PrimaryKeyId
		{
			get
			{
				return _FilterSetId;
			}
			set
			{
				_FilterSetId = value;
			}
		}

		/// <summary>
		/// Gets the primary key identifier.
		/// </summary>
		/// <value>The primary key id.</value>
		public virtual int FilterSetId
		{
			get
			{
				// Throws InvalidOperationException while the row has no id, for example before its
				// first insert.
				return _FilterSetId.Value;
			}
		}
		#endregion PrimaryKey

		#region UserId

		/// <summary>
		/// Owner of record.
		/// </summary>
		public virtual int UserId
		{
			get
			{
				return _UserId;
			}
			set
			{
				_UserId = value;
				// Added and Deleted states are kept, so setting a property on a new row does not
				// turn the insert into an update.
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region MetaClassName

		/// <summary>
		/// Name of the meta class the filters belong to.
		/// </summary>
		public virtual string MetaClassName
		{
			get
			{
				return _MetaClassName;
			}
			set
			{
				_MetaClassName = value;
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region Id
		public virtual string Id
		{
			get
			{
				return _Id;
			}
			set
			{
				_Id = value;
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region Name
		public virtual string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region XSFilters
		public virtual string XSFilters
		{
			get
			{
				return _XSFilters;
			}
			set
			{
				_XSFilters = value;
				if (_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}
		#endregion


		/// <summary>
		/// List this instance.
		/// </summary>
		/// <returns></returns>
		public static mcweb_FilterSetRow[] List()
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FilterSet"))
			{
				while (reader.Read())
					list.Add(new mcweb_FilterSetRow(reader));
			}

			return (mcweb_FilterSetRow[])list.ToArray(typeof(mcweb_FilterSetRow));
		}
		
		/// <summary>
		/// List rows from mcweb_FilterSet and returns array of mcweb_FilterSetRow.
		/// </summary>
		/// <param name="sorting">sorting expression. example: FilterSetId ASC,UserId DESC,...</param>
		/// <returns></returns>
		public static mcweb_FilterSetRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FilterSet", sorting))
			{
				while (reader.Read())
					list.Add(new mcweb_FilterSetRow(reader));
			}

			return (mcweb_FilterSetRow[])list.ToArray(typeof(mcweb_FilterSetRow));
		}

		/// <summary>
		/// List rows from mcweb_FilterSet and returns array of mcweb_FilterSetRow.
		/// </summary>
		/// <param name="filters">filter expression. example: ProjectId=8,UserId=2,...</param>
		/// <returns></returns>
		public static mcweb_FilterSetRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FilterSet", filters))
			{
				while (reader.Read())
					list.Add(new mcweb_FilterSetRow(reader));
			}

			return (mcweb_FilterSetRow[])list.ToArray(typeof(mcweb_FilterSetRow));
		}
		
		/// <summary>
		/// List rows from mcweb_FilterSet and returns array of mcweb_FilterSetRow.
		/// </summary>
		/// <param name="filters">filter expression. example: ProjectId=8,UserId=2,...</param>
		/// <param name="sorting">sorting expression. example: FilterSetId ASC,UserId DESC,...</param>
		/// <returns></returns>
		public static mcweb_FilterSetRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FilterSet", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcweb_FilterSetRow(reader));
			}

			return (mcweb_FilterSetRow[])list.ToArray(typeof(mcweb_FilterSetRow));
		}

		/// <summary>
		/// List rows from mcweb_FilterSet and returns array of mcweb_FilterSetRow.
		/// </summary>
		/// <param name="filters">filter expression. example: ProjectId=8,UserId=2,...</param>
		/// <param name="sorting">sorting expression. example: FilterSetId ASC,UserId DESC,...</param>
		/// <param name="start">The start.</param>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		public static mcweb_FilterSetRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FilterSet", filters, sorting))
			{
				// Paging is done on the client. The first start rows are read and skipped, then up
				// to count rows are kept. Example: start=20 and count=10 reads 30 rows and returns
				// rows 21 to 30. A count of 0 or less returns an empty array.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcweb_FilterSetRow(reader));
						count--;
					}
					else
						start--;
				}
			}

			return (mcweb_FilterSetRow[])list.ToArray(typeof(mcweb_FilterSetRow));
		}
		
		/// <summary>
		/// List rows from mcweb_FilterSet and returns array of mcweb_FilterSetRow.
		/// </summary>
		/// <param name="sorting">sorting expression. example: FilterSetId ASC,UserId DESC,...</param>
		/// <param name="start">The start.</param>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		public static mcweb_FilterSetRow[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FilterSet", sorting.ToArray()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcweb_FilterSetRow(reader));
						count--;
					}
					else
						start--;
				}
			}

			return (mcweb_FilterSetRow[])list.ToArray(typeof(mcweb_FilterSetRow));
		}

		/// <summary>
		/// Return total count.
		/// </summary>
		/// <param name="filters">filter expression. example: ProjectId=8,UserId=2,...</param>
		/// <returns></returns>
		public static int GetTotalCount(params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount("mcweb_FilterSet", filters);
		}

		/// <summary>
		/// Gets the reader.
		/// </summary>
		/// <returns></returns>
		public static IDataReader GetReader()
		{
			// The caller owns the returned reader and must dispose it.
			return DataHelper.List("mcweb_FilterSet");
		}

		/// <summary>
		/// Gets the reader.
		/// </summary>
		/// <param name="filters">The filter.</param>
		/// <returns></returns>
		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("mcweb_FilterSet", filters);
		}

		/// <summary>
		/// Gets the reader.
		/// </summary>
		/// <param name="filters">The filter.</param>
		/// <param name="sorting">The sorting.</param>
		/// <returns></returns>
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("mcweb_FilterSet", filters, sorting);
		}

		/// <summary>
		/// Gets the table.
		/// </summary>
		/// <returns></returns>
		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("mcweb_FilterSet");
		}

		/// <summary>
		/// Gets the table.
		/// </summary>
		/// <param name="filters">The filter.</param>
		/// <returns></returns>
		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("mcweb_FilterSet", filters);
		}

		/// <summary>
		/// Saves this instance to database
		/// </summary>
		public virtual void Update()
		{
			// Unchanged and Deleted rows cause no database write.
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update("mcweb_FilterSet",
					SqlHelper.SqlParameter("@FilterSetId", SqlDbType.Int, this._FilterSetId),
					SqlHelper.SqlParameter("@UserId", SqlDbType.Int, this._UserId),
					SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, this._MetaClassName),
					SqlHelper.SqlParameter("@Id", SqlDbType.NVarChar, 50, this._Id),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 250, this._Name),
					SqlHelper.SqlParameter("@XSFilters", SqlDbType.NText, this._XSFilters));
			}
			else if (_state == DataRowState.Added)
			{
				// The generated key is stored back into the row, and the row is then Unchanged,
				// so calling Update again inserts no second row.
				_FilterSetId = (int)DataHelper.Insert("mcweb_FilterSet", "FilterSetId",
					SqlHelper.SqlParameter("@FilterSetId", SqlDbType.Int, this._FilterSetId),
					SqlHelper.SqlParameter("@UserId", SqlDbType.Int, this._UserId),
					SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, this._MetaClassName),
					SqlHelper.SqlParameter("@Id", SqlDbType.NVarChar, 50, this._Id),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 250, this._Name),
					SqlHelper.SqlParameter("@XSFilters", SqlDbType.NText, this._XSFilters));
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Delete this instance from database
		/// </summary>
		public virtual void Delete()
		{
			// The state is set before the database delete, so the row is marked Deleted even if
			// the delete fails.
			_state = DataRowState.Deleted;
			// Throws if the row was never saved, because FilterSetId has no value yet.
			Delete(FilterSetId);
		}

		/// <summary>
		/// Delete this instance from database
		/// </summary>
		public static void Delete(int FilterSetId)
		{
			DataHelper.Delete("mcweb_FilterSet", "FilterSetId", SqlDbType.Int, FilterSetId);
		}
		    
	}
}
