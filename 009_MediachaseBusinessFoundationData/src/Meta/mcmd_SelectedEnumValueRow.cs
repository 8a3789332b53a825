using System;
using System.Collections;
using System.Data;

using Microsoft.Data.SqlClient;

using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	#region mcmd_SelectedEnumValueRow
	/// <summary>
	/// Serves as strongly typed data row. Wraps DataRow and provides type safe access to data fields. 
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]	
	internal class mcmd_SelectedEnumValueRow
	{
		//Fields
		private int _SelectedEnumValueId;
		private Guid _Key;
		private string _TypeName;
		private int _Id;

		// DataRow local state
		private DataRowState _state = DataRowState.Unchanged;

		#region Constructors

		/// <summary>
		/// Initializes new mcmd_SelectedEnumValueRow
		/// </summary>		
		public mcmd_SelectedEnumValueRow()
		{
			// A new row starts as Added, so the first Update inserts it; fields keep their type
			// defaults until they are set.
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Initializes mcmd_SelectedEnumValueRow from database
		/// </summary>
		public mcmd_SelectedEnumValueRow (int SelectedEnumValueId)
		{
			// Loads a single row by primary key; the reader is disposed whether or not a row was
			// found.
			using (IDataReader reader = DataHelper.Select("mcmd_SelectedEnumValue", "SelectedEnumValueId", SelectedEnumValueId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					// A missing key throws instead of leaving a row with default fields.
					throw new ArgumentException(string.Format("Record with {0}.{1}={2} not found", "mcmd_SelectedEnumValue", "SelectedEnumValueId", SelectedEnumValueId));
				}
			}
		}

		/// <summary>
		/// Inialies mcmd_SelectedEnumValueRow from data reader
		/// </summary>
		private mcmd_SelectedEnumValueRow (IDataReader reader)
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
			_SelectedEnumValueId = (int)SqlHelper.DBNull2Null (reader["SelectedEnumValueId"]);
			// Key and Id are value types, so a DBNull in either column makes the cast throw; those
			// columns must always hold values.
			_Key = (Guid)SqlHelper.DBNull2Null (reader["Key"]);
			_TypeName = (string)SqlHelper.DBNull2Null (reader["TypeName"]);
			_Id = (int)SqlHelper.DBNull2Null (reader["Id"]);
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
				return _SelectedEnumValueId;
			}
		}

		public virtual int SelectedEnumValueId
		{
			get
			{
				return _SelectedEnumValueId;
			}
		}

		public virtual Guid Key
		{
			get
			{
				return _Key;
			}
			set
			{
				_Key = value;
				// Only an Unchanged row becomes Modified; an Added row stays Added so Update still
				// inserts it, and a Deleted row is not revived.
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual string TypeName
		{
			get
			{
				return _TypeName;
			}
			set
			{
				_TypeName = value;
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual int Id
		{
			get
			{
				return _Id;
			}
			set
			{
				_Id = value;
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}
		#endregion
		
		#region Public static methods		
		/// <summary>
		/// Returns all rows from mcmd_SelectedEnumValue table as array
		/// </summary>
		public static mcmd_SelectedEnumValueRow[] List ()
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_SelectedEnumValue"))
			{
				while (reader.Read())
					retVal.Add (new mcmd_SelectedEnumValueRow (reader));
			}
			
			return (mcmd_SelectedEnumValueRow[]) retVal.ToArray (typeof(mcmd_SelectedEnumValueRow));	
		}	
		
		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static mcmd_SelectedEnumValueRow[] List (params SortingElement[] sorting)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_SelectedEnumValue", sorting))
			{
				while (reader.Read())
					retVal.Add (new mcmd_SelectedEnumValueRow (reader));
			}
			
			return (mcmd_SelectedEnumValueRow[]) retVal.ToArray (typeof(mcmd_SelectedEnumValueRow));	
		}
		
		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static mcmd_SelectedEnumValueRow[] List (params FilterElement[] filters)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_SelectedEnumValue", filters))
			{
				while (reader.Read())
					retVal.Add (new mcmd_SelectedEnumValueRow (reader));
			}
			
			return (mcmd_SelectedEnumValueRow[]) retVal.ToArray (typeof(mcmd_SelectedEnumValueRow));	
		}

		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static mcmd_SelectedEnumValueRow[] List (FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_SelectedEnumValue", filters, sorting))
			{
				while (reader.Read())
					retVal.Add (new mcmd_SelectedEnumValueRow (reader));
			}
			return (mcmd_SelectedEnumValueRow[]) retVal.ToArray (typeof(mcmd_SelectedEnumValueRow));	
		}

		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static mcmd_SelectedEnumValueRow[] List (FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_SelectedEnumValue", filters, sorting))
			{
				// Paging is done client side by reading and skipping rows. For example, start 2
				// and count 3 skip two rows and return the next three. A count of 0 or less
				// returns an empty array.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						retVal.Add (new mcmd_SelectedEnumValueRow (reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			
			return (mcmd_SelectedEnumValueRow[]) retVal.ToArray (typeof(mcmd_SelectedEnumValueRow));	
		}
		
		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static mcmd_SelectedEnumValueRow[] List (SortingElementCollection sorting, int start, int count)
		{
			ArrayList retVal = new ArrayList ();
			// sorting must not be null, because ToArray is called on it before the query runs.
			using (IDataReader reader = DataHelper.List ("mcmd_SelectedEnumValue", sorting.ToArray ()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						retVal.Add (new mcmd_SelectedEnumValueRow (reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			
			return (mcmd_SelectedEnumValueRow[]) retVal.ToArray (typeof(mcmd_SelectedEnumValueRow));	
		}
		
		/// <summary>
		/// Returns the number of rows in mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static int	GetTotalCount (params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount ("mcmd_SelectedEnumValue", filters);
		}
		
		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static IDataReader GetReader ()
		{
			return DataHelper.List ("mcmd_SelectedEnumValue");
		}
		
		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static 	IDataReader GetReader (params FilterElement[] filters)
		{
			return DataHelper.List ("mcmd_SelectedEnumValue", filters);
		}

		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static IDataReader GetReader (FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List ("mcmd_SelectedEnumValue", filters, sorting);
		}

		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static DataTable GetTable ()
		{
			return DataHelper.GetDataTable ("mcmd_SelectedEnumValue");
		}
		
		/// <summary>
		/// Returns rows from mcmd_SelectedEnumValue table that match the specified criteria
		/// </summary>
		public static DataTable GetTable (params FilterElement[] filters)
		{
			return DataHelper.GetDataTable ("mcmd_SelectedEnumValue", filters);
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
					SqlHelper.SqlParameter("@SelectedEnumValueId", SqlDbType.Int, _SelectedEnumValueId), 
					SqlHelper.SqlParameter("@Key", SqlDbType.UniqueIdentifier, _Key), 
					SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 50, _TypeName), 
					SqlHelper.SqlParameter("@Id", SqlDbType.Int, _Id)};
				
				DataHelper.Update ("mcmd_SelectedEnumValue", parms);

			}
			else if (_state == DataRowState.Added)
			{
				SqlParameter[] parms = new SqlParameter[]{
SqlHelper.SqlParameter("@SelectedEnumValueId", SqlDbType.Int, _SelectedEnumValueId), SqlHelper.SqlParameter("@Key", SqlDbType.UniqueIdentifier, _Key), SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 50, _TypeName), SqlHelper.SqlParameter("@Id", SqlDbType.Int, _Id)};
				// The key returned by Insert replaces the placeholder. The state then becomes
				// Unchanged, so calling Update again updates this row.
				_SelectedEnumValueId = (int) DataHelper.Insert ("mcmd_SelectedEnumValue", "SelectedEnumValueId", parms);
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes this mcmd_SelectedEnumValueRow from database.
		/// </summary>
		public virtual void Delete()
		{
			// Marking the row Deleted first means a later Update on this instance writes nothing.
			_state = DataRowState.Deleted;
			Delete (_SelectedEnumValueId);
		}

		/// <summary>
		/// Delets mcmd_SelectedEnumValueRow from database
		/// </summary>
		/// <param name="SelectedEnumValueId">SelectedEnumValueId</param>
		public static void Delete (int SelectedEnumValueId)
		{
			DataHelper.Delete ("mcmd_SelectedEnumValue", "SelectedEnumValueId", SelectedEnumValueId);
		}
		
		#endregion		
	}
	#endregion
}
