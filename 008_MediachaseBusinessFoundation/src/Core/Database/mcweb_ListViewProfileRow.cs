/*
 * Maps records of the mcweb_ListViewProfile table to objects and writes them back. Rows loaded by
 * key, by a caller's reader or by the static List overloads pass through Load and start Unchanged.
 * A row made with the parameterless constructor starts Added. Property setters move an Unchanged
 * row to Modified, and Update uses that state to choose between an update and an insert. The
 * static GetReader, GetTable and GetTotalCount methods hand the same table straight to DataHelper,
 * and Delete removes a record by key.
 */
#region Namespaces

using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections;
using System.Globalization;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;

#endregion

namespace Mediachase.BusinessFoundation.Core.Database
{
	/// <summary>
	/// Represents a single row of 'mcweb_ListViewProfile' table in database.
	/// </summary> 
	public class mcweb_ListViewProfileRow
	{
		#region Internal Constants
		/// <summary>
		/// Column names that Load uses as reader keys.
		/// </summary>
		public const string ColumnListViewProfileId = "ListViewProfileId";
		public const string ColumnUserId = "UserId";
		public const string ColumnMetaClassName = "MetaClassName";
		public const string ColumnViewName = "ViewName";
		public const string ColumnPlaceName = "PlaceName";
		public const string ColumnIsSystem = "IsSystem";
		public const string ColumnIsPublic = "IsPublic";
		public const string ColumnXSListViewProfile = "XSListViewProfile";
		public const string ColumnUserUid = "UserUid";
		#endregion

		#region Fields
		/// <summary>
		/// Nullable because a new row has no key until Update inserts it and stores the value
		/// returned by DataHelper.Insert.
		/// </summary>
		private int? _ListViewProfileId;
		private int _UserId;
		private string _MetaClassName;
		private string _ViewName;
		private string _PlaceName;
		private bool _IsSystem;
		private bool _IsPublic;
		private string _XSListViewProfile;
		private Guid? _UserUid;
		#endregion

		#region State
		/// <summary>
		/// Decides what Update writes. Only the constructors, Load, the setters, Update and Delete
		/// change it.
		/// </summary>
		private DataRowState _state = DataRowState.Unchanged;
		#endregion

		#region Constructors
		/// <summary>
		/// Starting as Added makes the first Update insert the row; every other field keeps its
		/// type default until set.
		/// </summary>
		public mcweb_ListViewProfileRow()
		{
			_state = DataRowState.Added;
			_IsSystem = false;
			_UserUid = null;
		}

		/// <summary>
		/// Reads the record with this key and disposes the reader afterwards. If no record is found
		/// it throws, e.g. key 7 gives "Record with mcweb_ListViewProfile.ListViewProfileId=7 not
		/// found".
		/// </summary>
		public mcweb_ListViewProfileRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select(@"mcweb_ListViewProfile", @"ListViewProfileId", SqlDbType.Int, primaryKeyId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, @"Record with {0}.{1}={2} not found", @"mcweb_ListViewProfile", @"ListViewProfileId", primaryKeyId), @"primaryKeyId");
			}
		}

		/// <summary>
		/// Reads the reader's current record without advancing it, so the caller must already have
		/// called Read and got true.
		/// </summary>
		public mcweb_ListViewProfileRow(IDataReader reader)
		{
			Load(reader);
		}
		#endregion

		#region Methods
		/// <summary>
		/// DBNull becomes null, so the nullable key and UserUid can be empty. UserId, IsSystem and
		/// IsPublic are unboxed to non-nullable types, so those columns must not be NULL. Setting
		/// the state to Unchanged means a freshly loaded row is not written by Update.
		/// </summary>
		protected void Load(IDataReader reader)
		{
            _state = DataRowState.Unchanged;

			_ListViewProfileId = (int?)SqlHelper.DBNull2Null(reader[ColumnListViewProfileId]);
			_UserId = (int)SqlHelper.DBNull2Null(reader[ColumnUserId]);
			_MetaClassName = (string)SqlHelper.DBNull2Null(reader[ColumnMetaClassName]);
			_ViewName = (string)SqlHelper.DBNull2Null(reader[ColumnViewName]);
			_PlaceName = (string)SqlHelper.DBNull2Null(reader[ColumnPlaceName]);
			_IsSystem = (bool)SqlHelper.DBNull2Null(reader[ColumnIsSystem]);
			_IsPublic = (bool)SqlHelper.DBNull2Null(reader[ColumnIsPublic]);
			_XSListViewProfile = (string)SqlHelper.DBNull2Null(reader[ColumnXSListViewProfile]);
			_UserUid = (Guid?)SqlHelper.DBNull2Null(reader[ColumnUserUid]);
			// Called last, so an override sees every field already filled.
			OnLoad(reader);
		}

		protected virtual void OnLoad(IDataReader reader)
		{}
		#endregion

		#region Properties
		/// <summary>
		/// Unlike the other setters, this one leaves the state untouched, so changing the key alone
		/// does not make Update write anything.
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get { return _ListViewProfileId; }
			set { _ListViewProfileId = value; }
		}

		/// <summary>
		/// Reads the nullable key through Value, so it throws InvalidOperationException for a row
		/// that has no key, such as a new row before its first Update.
		/// </summary>
		public virtual int ListViewProfileId
		{
			get { return _ListViewProfileId.Value; }
		}

		/// <summary>
		/// The state moves only from Unchanged to Modified. An Added row stays Added and is still
		/// inserted, and a Deleted row stays Deleted.
		/// </summary>
		public virtual int UserId
		{
			get { return _UserId; }
			set
			{
				_UserId = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual string MetaClassName
		{
			get { return _MetaClassName; }
			set
			{
				_MetaClassName = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual string ViewName
		{
			get { return _ViewName; }
			set
			{
				_ViewName = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual string PlaceName
		{
			get { return _PlaceName; }
			set
			{
				_PlaceName = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual bool IsSystem
		{
			get { return _IsSystem; }
			set
			{
				_IsSystem = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual bool IsPublic
		{
			get { return _IsPublic; }
			set
			{
				_IsPublic = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual string XSListViewProfile
		{
			get { return _XSListViewProfile; }
			set
			{
				_XSListViewProfile = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}

		public virtual Guid? UserUid
		{
			get { return _UserUid; }
			set
			{
				_UserUid = value;
				if ( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Materialises every record of the table; an empty table gives an empty array.
		/// </summary>
		public static mcweb_ListViewProfileRow[] List()
		{
			System.Collections.ArrayList retValue = new System.Collections.ArrayList();
			using(IDataReader reader = DataHelper.List(@"mcweb_ListViewProfile"))
			{
				while(reader.Read())
				{
					retValue.Add(new mcweb_ListViewProfileRow(reader));
				}
			}
			return (mcweb_ListViewProfileRow[])retValue.ToArray(typeof(mcweb_ListViewProfileRow));
		}

		public static mcweb_ListViewProfileRow[] List(params Mediachase.BusinessFoundation.Data.SortingElement[] sorting)
		{
			System.Collections.ArrayList retValue = new System.Collections.ArrayList();
			using(IDataReader reader = DataHelper.List(@"mcweb_ListViewProfile", sorting))
			{
				while(reader.Read())
				{
					retValue.Add(new mcweb_ListViewProfileRow(reader));
				}
			}
			return (mcweb_ListViewProfileRow[])retValue.ToArray(typeof(mcweb_ListViewProfileRow));
		}

		public static mcweb_ListViewProfileRow[] List(params Mediachase.BusinessFoundation.Data.FilterElement[] filters)
		{
			System.Collections.ArrayList retValue = new System.Collections.ArrayList();
			using(IDataReader reader = DataHelper.List(@"mcweb_ListViewProfile", filters))
			{
				while(reader.Read())
				{
					retValue.Add(new mcweb_ListViewProfileRow(reader));
				}
			}
			return (mcweb_ListViewProfileRow[])retValue.ToArray(typeof(mcweb_ListViewProfileRow));
		}

		public static mcweb_ListViewProfileRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			System.Collections.ArrayList retValue = new System.Collections.ArrayList();
			using(IDataReader reader = DataHelper.List(@"mcweb_ListViewProfile", filters, sorting))
			{
				while(reader.Read())
				{
					retValue.Add(new mcweb_ListViewProfileRow(reader));
				}
			}
			return (mcweb_ListViewProfileRow[])retValue.ToArray(typeof(mcweb_ListViewProfileRow));
		}

		/// <summary>
		/// Paging happens client-side by reading through the reader. Each row before start is
		/// skipped, then up to count rows are kept. For example, start 2 and count 3 over ten rows
		/// returns the third through fifth rows. Count 0 or less returns an empty array, and so
		/// does a negative start, because it never reaches zero.
		/// </summary>
		public static mcweb_ListViewProfileRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			System.Collections.ArrayList retValue = new System.Collections.ArrayList();
			using(IDataReader reader = DataHelper.List(@"mcweb_ListViewProfile", filters, sorting))
			{
				while(reader.Read() && count > 0)
				{
					if(start == 0)
					{
						retValue.Add(new mcweb_ListViewProfileRow(reader));
						count--;
					}
					else
						start--;
				}
			}
			return (mcweb_ListViewProfileRow[])retValue.ToArray(typeof(mcweb_ListViewProfileRow));
		}

		/// <summary>
		/// Same paging as above, but the query has sorting only; the collection is turned into an
		/// array for DataHelper.List.
		/// </summary>
		public static mcweb_ListViewProfileRow[] List(SortingElementCollection sorting, int start, int count)
		{
			System.Collections.ArrayList retValue = new System.Collections.ArrayList();
			using(IDataReader reader = DataHelper.List(@"mcweb_ListViewProfile", sorting.ToArray()))
			{
				while(reader.Read() && count > 0)
				{
					if(start == 0)
					{
						retValue.Add(new mcweb_ListViewProfileRow(reader));
						count--;
					}
					else
						start--;
				}
			}
			return (mcweb_ListViewProfileRow[])retValue.ToArray(typeof(mcweb_ListViewProfileRow));
		}

		/// <summary>
		/// The database does the counting, so no rows are materialised.
		/// </summary>
		public static int GetTotalCount(params Mediachase.BusinessFoundation.Data.FilterElement[] filters)
		{
			return DataHelper.GetTotalCount(@"mcweb_ListViewProfile", filters);
		}

		/// <summary>
		/// Returns the open reader itself, which the caller must dispose; rows can be read into
		/// objects through the reader constructor.
		/// </summary>
		public static IDataReader GetReader()
		{
			return DataHelper.List(@"mcweb_ListViewProfile");
		}

		public static IDataReader GetReader(params Mediachase.BusinessFoundation.Data.FilterElement[] filters)
		{
			return DataHelper.List(@"mcweb_ListViewProfile", filters);
		}

		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List(@"mcweb_ListViewProfile", filters, sorting);
		}

		/// <summary>
		/// Returns the whole table as a DataTable instead of row objects.
		/// </summary>
		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable(@"mcweb_ListViewProfile");
		}

		public static DataTable GetTable(params Mediachase.BusinessFoundation.Data.FilterElement[] filters)
		{
			return DataHelper.GetDataTable(@"mcweb_ListViewProfile", filters);
		}
		#endregion

		#region Instance Methods
		/// <summary>
		/// Writes only when the row is Modified or Added; an Unchanged or Deleted row makes no
		/// database call. An inserted row becomes Unchanged, so a second call does not insert it
		/// again; after an update the state is not reset, so a Modified row is written again.
		/// </summary>
		public virtual void Update()
		{
			// Sends every column, key included, to DataHelper.Update.
			if(_state == DataRowState.Modified)
			{
				DataHelper.Update(@"mcweb_ListViewProfile", new SqlParameter[]
				{
					SqlHelper.SqlParameter(@"@ListViewProfileId", SqlDbType.Int, _ListViewProfileId),
					SqlHelper.SqlParameter(@"@UserId", SqlDbType.Int, _UserId),
					SqlHelper.SqlParameter(@"@MetaClassName", SqlDbType.NVarChar, 50, _MetaClassName),
					SqlHelper.SqlParameter(@"@ViewName", SqlDbType.NVarChar, 50, _ViewName),
					SqlHelper.SqlParameter(@"@PlaceName", SqlDbType.NVarChar, 50, _PlaceName),
					SqlHelper.SqlParameter(@"@IsSystem", SqlDbType.Bit, _IsSystem),
					SqlHelper.SqlParameter(@"@IsPublic", SqlDbType.Bit, _IsPublic),
					SqlHelper.SqlParameter(@"@XSListViewProfile", SqlDbType.NText, _XSListViewProfile),
					SqlHelper.SqlParameter(@"@UserUid", SqlDbType.UniqueIdentifier, _UserUid)
				});
			}
			else if(_state == DataRowState.Added)
			{
				// The key is passed even when null. The value DataHelper.Insert returns for
				// ListViewProfileId becomes the row's key, so ListViewProfileId and Delete work
				// after the insert.
				_ListViewProfileId = (int)DataHelper.Insert(@"mcweb_ListViewProfile", @"ListViewProfileId", new SqlParameter[]
				{
					SqlHelper.SqlParameter(@"@ListViewProfileId", SqlDbType.Int, _ListViewProfileId),
					SqlHelper.SqlParameter(@"@UserId", SqlDbType.Int, _UserId),
					SqlHelper.SqlParameter(@"@MetaClassName", SqlDbType.NVarChar, 50, _MetaClassName),
					SqlHelper.SqlParameter(@"@ViewName", SqlDbType.NVarChar, 50, _ViewName),
					SqlHelper.SqlParameter(@"@PlaceName", SqlDbType.NVarChar, 50, _PlaceName),
					SqlHelper.SqlParameter(@"@IsSystem", SqlDbType.Bit, _IsSystem),
					SqlHelper.SqlParameter(@"@IsPublic", SqlDbType.Bit, _IsPublic),
					SqlHelper.SqlParameter(@"@XSListViewProfile", SqlDbType.NText, _XSListViewProfile),
					SqlHelper.SqlParameter(@"@UserUid", SqlDbType.UniqueIdentifier, _UserUid)
				});
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// The state is set to Deleted before the delete call, so later setters and Update leave
		/// the row alone even if that call throws. For a row without a key, the ListViewProfileId
		/// read throws after the state has changed.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(ListViewProfileId);
		}
		#endregion

		#region Static Delete Method
		/// <summary>
		/// Deletes by key without loading the record first.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete(@"mcweb_ListViewProfile", @"ListViewProfileId", SqlDbType.Int, primaryKeyId);
		}
		#endregion
	}
}
