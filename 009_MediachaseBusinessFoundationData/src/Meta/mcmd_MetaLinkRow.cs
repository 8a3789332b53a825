using System;
using System.Collections;
using System.Data;

using Microsoft.Data.SqlClient;

using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	#region mcmd_MetaLinkRow
	/// <summary>
	/// Serves as strongly typed data row. Wraps DataRow and provides type safe access to data fields. 
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]	
	internal class mcmd_MetaLinkRow
	{
		//Fields
		private int _LinkId;
		private string _MetaClassName;
		private int? _MetaObjectId;
		private string _UID;

		// DataRow local state
		private DataRowState _state = DataRowState.Unchanged;

		#region Constructors

		/// <summary>
		/// Initializes new mcmd_MetaLinkRow
		/// </summary>		
		public mcmd_MetaLinkRow()
		{
			// A new row starts as Added, so the first Update inserts it instead of updating.
			_state = DataRowState.Added;
			_MetaClassName = null;
			_MetaObjectId = null;
			_UID = null;
		}

		/// <summary>
		/// Initializes mcmd_MetaLinkRow from database
		/// </summary>
		public mcmd_MetaLinkRow (int LinkId)
		{
			// Loads a single row by primary key; the reader is disposed whether or not a row was
			// found.
			using (IDataReader reader = DataHelper.Select("mcmd_MetaLink", "LinkId", LinkId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					// A missing key throws instead of leaving a half-initialized row with default
					// fields.
					throw new ArgumentException(string.Format("Record with {0}.{1}={2} not found", "mcmd_MetaLink", "LinkId", LinkId));
				}
			}
		}

		/// <summary>
		/// Inialies mcmd_MetaLinkRow from data reader
		/// </summary>
		private mcmd_MetaLinkRow (IDataReader reader)
		{
			Load (reader);
		}
		
		#endregion

		#region Public Methods
		/// <summary>
		/// Loads row from reader
		/// </summary>
		protected virtual void Load (IDataReader reader)
		{			
			// Load resets the state to Unchanged, so a freshly read row is not written back until
			// a setter marks it Modified.
			_state = DataRowState.Unchanged;			
			// A DBNull in LinkId becomes null and the cast to int throws; the key column must
			// always hold a value.
			_LinkId = (int)SqlHelper.DBNull2Null (reader["LinkId"]);
			_MetaClassName = (string)SqlHelper.DBNull2Null (reader["MetaClassName"]);
			// MetaObjectId is nullable, so a DBNull here loads as null instead of throwing.
			_MetaObjectId = (int?)SqlHelper.DBNull2Null (reader["MetaObjectId"]);
			_UID = (string)SqlHelper.DBNull2Null (reader["UID"]);
		}		
		#endregion
		
		#region Public Properties
		/// <summary>
		/// For internal use only
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get
			{
				return _LinkId;
			}
		}

		public virtual int LinkId
		{
			get
			{
				return _LinkId;
			}
		}

		public virtual string MetaClassName
		{
			get
			{
				return _MetaClassName;
			}
			set
			{
				_MetaClassName = value;
				// Only an Unchanged row becomes Modified; an Added row stays Added so Update still
				// inserts it, and a Deleted row is not revived.
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual int? MetaObjectId
		{
			get
			{
				return _MetaObjectId;
			}
			set
			{
				_MetaObjectId = value;
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual string Uid
		{
			get
			{
				return _UID;
			}
			set
			{
				_UID = value;
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}
		#endregion
		
		#region Public static methods		
		/// <summary>
		/// Returns all rows from mcmd_MetaLink table as array
		/// </summary>
		public static mcmd_MetaLinkRow[] List ()
		{
			// Rows are collected in an ArrayList and then copied into a typed array; an empty
			// table yields an empty array, not null.
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_MetaLink"))
			{
				while (reader.Read())
					retVal.Add (new mcmd_MetaLinkRow (reader));
			}
			
			return (mcmd_MetaLinkRow[]) retVal.ToArray (typeof(mcmd_MetaLinkRow));	
		}	
		
		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static mcmd_MetaLinkRow[] List (params SortingElement[] sorting)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_MetaLink", sorting))
			{
				while (reader.Read())
					retVal.Add (new mcmd_MetaLinkRow (reader));
			}
			
			return (mcmd_MetaLinkRow[]) retVal.ToArray (typeof(mcmd_MetaLinkRow));	
		}
		
		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static mcmd_MetaLinkRow[] List (params FilterElement[] filters)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_MetaLink", filters))
			{
				while (reader.Read())
					retVal.Add (new mcmd_MetaLinkRow (reader));
			}
			
			return (mcmd_MetaLinkRow[]) retVal.ToArray (typeof(mcmd_MetaLinkRow));	
		}

		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static mcmd_MetaLinkRow[] List (FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_MetaLink", filters, sorting))
			{
				while (reader.Read())
					retVal.Add (new mcmd_MetaLinkRow (reader));
			}
			return (mcmd_MetaLinkRow[]) retVal.ToArray (typeof(mcmd_MetaLinkRow));	
		}

		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static mcmd_MetaLinkRow[] List (FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_MetaLink", filters, sorting))
			{
				// Paging is done client side by reading and skipping rows. For example, start 10
				// and count 5 skip 10 rows and return rows 11 to 15. A count of 0 or less returns
				// an empty array, and fewer rows come back when the reader runs out first.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						retVal.Add (new mcmd_MetaLinkRow (reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			
			return (mcmd_MetaLinkRow[]) retVal.ToArray (typeof(mcmd_MetaLinkRow));	
		}
		
		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static mcmd_MetaLinkRow[] List (SortingElementCollection sorting, int start, int count)
		{
			ArrayList retVal = new ArrayList ();
			// sorting must not be null, because ToArray is called on it before the query runs.
			using (IDataReader reader = DataHelper.List ("mcmd_MetaLink", sorting.ToArray ()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						retVal.Add (new mcmd_MetaLinkRow (reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			
			return (mcmd_MetaLinkRow[]) retVal.ToArray (typeof(mcmd_MetaLinkRow));	
		}
		
		/// <summary>
		/// Returns the number of rows in mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static int	GetTotalCount (params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount ("mcmd_MetaLink", filters);
		}
		
		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static IDataReader GetReader ()
		{
			return DataHelper.List ("mcmd_MetaLink");
		}
		
		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static 	IDataReader GetReader (params FilterElement[] filters)
		{
			return DataHelper.List ("mcmd_MetaLink", filters);
		}

		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static IDataReader GetReader (FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List ("mcmd_MetaLink", filters, sorting);
		}

		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static DataTable GetTable ()
		{
			return DataHelper.GetDataTable ("mcmd_MetaLink");
		}
		
		/// <summary>
		/// Returns rows from mcmd_MetaLink table that match the specified criteria
		/// </summary>
		public static DataTable GetTable (params FilterElement[] filters)
		{
			return DataHelper.GetDataTable ("mcmd_MetaLink", filters);
		}

		#endregion

		
		#region Public Update, Delete
		/// <summary>
		/// Updates data in database.
		/// </summary>
		public virtual void	Update ()
		{
			// Only Modified and Added rows reach the database; Unchanged and Deleted rows are
			// ignored here.
			if (_state == DataRowState.Modified)
			{
				// Only actual fields used in UPDATE statement. 
				// Primary key fields if any, used in WHERE statement.
				SqlParameter[] parms = new SqlParameter[]{
					SqlHelper.SqlParameter("@LinkId", SqlDbType.Int, _LinkId), 
					SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, _MetaClassName), 
					SqlHelper.SqlParameter("@MetaObjectId", SqlDbType.Int, _MetaObjectId), 
					SqlHelper.SqlParameter("@UID", SqlDbType.NText, _UID)};
				
				DataHelper.Update ("mcmd_MetaLink", parms);

			}
			else if (_state == DataRowState.Added)
			{
				SqlParameter[] parms = new SqlParameter[]{
SqlHelper.SqlParameter("@LinkId", SqlDbType.Int, _LinkId), SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, _MetaClassName), SqlHelper.SqlParameter("@MetaObjectId", SqlDbType.Int, _MetaObjectId), SqlHelper.SqlParameter("@UID", SqlDbType.NText, _UID)};
				// The key returned by Insert replaces the placeholder LinkId. The state is then
				// reset, so a second Update updates the row instead of inserting it again.
				_LinkId = (int) DataHelper.Insert ("mcmd_MetaLink", "LinkId", parms);
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes this mcmd_MetaLinkRow from database.
		/// </summary>
		public virtual void Delete()
		{
			// Marking the row Deleted first means a later Update on this instance writes nothing.
			_state = DataRowState.Deleted;
			Delete (_LinkId);
		}

		/// <summary>
		/// Delets mcmd_MetaLinkRow from database
		/// </summary>
		/// <param name="LinkId">LinkId</param>
		public static void Delete (int LinkId)
		{
			DataHelper.Delete ("mcmd_MetaLink", "LinkId", LinkId);
		}
		
		#endregion		
	}
	#endregion
}
