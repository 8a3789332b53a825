using System;
using System.Collections;
using System.Data;

using Microsoft.Data.SqlClient;

using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	#region mcmd_TmpMetaFileRow
	/// <summary>
	/// Serves as strongly typed data row. Wraps DataRow and provides type safe access to data fields. 
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]	
	internal class mcmd_TmpMetaFileRow
	{
		//Fields
		private int _TmpFileId;
		private DateTime _Created;
		private Guid _FileUID;
		private string _FileName;

		// DataRow local state
		private DataRowState _state = DataRowState.Unchanged;

		#region Constructors

		/// <summary>
		/// Initializes new mcmd_TmpMetaFileRow
		/// </summary>		
		public mcmd_TmpMetaFileRow()
		{
			// A new row starts as Added. Created has no setter and is not sent on insert, so it
			// holds a value only after a load from the database.
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Initializes mcmd_TmpMetaFileRow from database
		/// </summary>
		public mcmd_TmpMetaFileRow (int TmpFileId)
		{
			// Loads a single row by primary key; the reader is disposed whether or not a row was
			// found.
			using (IDataReader reader = DataHelper.Select("mcmd_TmpMetaFile", "TmpFileId", TmpFileId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					throw new ArgumentException(string.Format("Record with {0}.{1}={2} not found", "mcmd_TmpMetaFile", "TmpFileId", TmpFileId));
				}
			}
		}

		/// <summary>
		/// Inialies mcmd_TmpMetaFileRow from data reader
		/// </summary>
		private mcmd_TmpMetaFileRow (IDataReader reader)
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
			_state = DataRowState.Unchanged;			
			_TmpFileId = (int)SqlHelper.DBNull2Null (reader["TmpFileId"]);
			// Created and FileUID are value types, so a DBNull in either column makes the cast
			// throw.
			_Created = (DateTime)SqlHelper.DBNull2Null (reader["Created"]);
			_FileUID = (Guid)SqlHelper.DBNull2Null (reader["FileUID"]);
			_FileName = (string)SqlHelper.DBNull2Null (reader["FileName"]);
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
				return _TmpFileId;
			}
		}

		public virtual int TmpFileId
		{
			get
			{
				return _TmpFileId;
			}
		}

		/// <summary>
		/// Read only, so assigning it never marks the row Modified.
		/// </summary>
		public virtual DateTime Created
		{
			get
			{
				return _Created;
			}
		}

		public virtual Guid FileUID
		{
			get
			{
				return _FileUID;
			}
			set
			{
				_FileUID = value;
				// Setting a property on a loaded row makes it Modified, and the next Update call
				// then throws.
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual string FileName
		{
			get
			{
				return _FileName;
			}
			set
			{
				_FileName = value;
				if(_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}
		#endregion
		
		#region Public static methods		
		/// <summary>
		/// Returns all rows from mcmd_TmpMetaFile table as array
		/// </summary>
		public static mcmd_TmpMetaFileRow[] List ()
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_TmpMetaFile"))
			{
				while (reader.Read())
					retVal.Add (new mcmd_TmpMetaFileRow (reader));
			}
			
			return (mcmd_TmpMetaFileRow[]) retVal.ToArray (typeof(mcmd_TmpMetaFileRow));	
		}	
		
		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static mcmd_TmpMetaFileRow[] List (params SortingElement[] sorting)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_TmpMetaFile", sorting))
			{
				while (reader.Read())
					retVal.Add (new mcmd_TmpMetaFileRow (reader));
			}
			
			return (mcmd_TmpMetaFileRow[]) retVal.ToArray (typeof(mcmd_TmpMetaFileRow));	
		}
		
		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static mcmd_TmpMetaFileRow[] List (params FilterElement[] filters)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_TmpMetaFile", filters))
			{
				while (reader.Read())
					retVal.Add (new mcmd_TmpMetaFileRow (reader));
			}
			
			return (mcmd_TmpMetaFileRow[]) retVal.ToArray (typeof(mcmd_TmpMetaFileRow));	
		}

		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static mcmd_TmpMetaFileRow[] List (FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_TmpMetaFile", filters, sorting))
			{
				while (reader.Read())
					retVal.Add (new mcmd_TmpMetaFileRow (reader));
			}
			return (mcmd_TmpMetaFileRow[]) retVal.ToArray (typeof(mcmd_TmpMetaFileRow));	
		}

		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static mcmd_TmpMetaFileRow[] List (FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList retVal = new ArrayList ();
			using (IDataReader reader = DataHelper.List ("mcmd_TmpMetaFile", filters, sorting))
			{
				// Paging is done client side by reading and skipping rows. For example, start 0
				// and count 1 return only the first row in sort order. A count of 0 or less
				// returns an empty array.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						retVal.Add (new mcmd_TmpMetaFileRow (reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			
			return (mcmd_TmpMetaFileRow[]) retVal.ToArray (typeof(mcmd_TmpMetaFileRow));	
		}
		
		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static mcmd_TmpMetaFileRow[] List (SortingElementCollection sorting, int start, int count)
		{
			ArrayList retVal = new ArrayList ();
			// sorting must not be null, because ToArray is called on it before the query runs.
			using (IDataReader reader = DataHelper.List ("mcmd_TmpMetaFile", sorting.ToArray ()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						retVal.Add (new mcmd_TmpMetaFileRow (reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			
			return (mcmd_TmpMetaFileRow[]) retVal.ToArray (typeof(mcmd_TmpMetaFileRow));	
		}
		
		/// <summary>
		/// Returns the number of rows in mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static int	GetTotalCount (params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount ("mcmd_TmpMetaFile", filters);
		}
		
		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static IDataReader GetReader ()
		{
			return DataHelper.List ("mcmd_TmpMetaFile");
		}
		
		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static 	IDataReader GetReader (params FilterElement[] filters)
		{
			return DataHelper.List ("mcmd_TmpMetaFile", filters);
		}

		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static IDataReader GetReader (FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List ("mcmd_TmpMetaFile", filters, sorting);
		}

		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static DataTable GetTable ()
		{
			return DataHelper.GetDataTable ("mcmd_TmpMetaFile");
		}
		
		/// <summary>
		/// Returns rows from mcmd_TmpMetaFile table that match the specified criteria
		/// </summary>
		public static DataTable GetTable (params FilterElement[] filters)
		{
			return DataHelper.GetDataTable ("mcmd_TmpMetaFile", filters);
		}

		#endregion

		
		#region Public Update, Delete
		/// <summary>
		/// Updates data in database.
		/// </summary>
		public virtual void	Update ()
		{
			if (_state == DataRowState.Modified)
			{
				// Rows in this table can only be inserted or deleted. Any setter call on a loaded
				// row leads here on the next Update.
				throw new NotSupportedException();
			}
			else if (_state == DataRowState.Added)
			{
				// Created is not passed, so the stored value comes from the database side of the
				// insert.
				SqlParameter[] parms = new SqlParameter[]{
SqlHelper.SqlParameter("@TmpFileId", SqlDbType.Int, _TmpFileId), SqlHelper.SqlParameter("@FileUID", SqlDbType.UniqueIdentifier, _FileUID), SqlHelper.SqlParameter("@FileName", SqlDbType.NVarChar, 255, _FileName)};
				_TmpFileId = (int) DataHelper.Insert ("mcmd_TmpMetaFile", "TmpFileId", parms);
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes this mcmd_TmpMetaFileRow from database.
		/// </summary>
		public virtual void Delete()
		{
			// Marking the row Deleted first means a later Update on this instance writes nothing.
			_state = DataRowState.Deleted;
			Delete (_TmpFileId);
		}

		/// <summary>
		/// Delets mcmd_TmpMetaFileRow from database
		/// </summary>
		/// <param name="TmpFileId">TmpFileId</param>
		public static void Delete (int TmpFileId)
		{
			DataHelper.Delete ("mcmd_TmpMetaFile", "TmpFileId", TmpFileId);
		}
		
		#endregion		
	}
	#endregion
}
