/*
 * Maps one row of the mcmd_MetaFieldType table to an object and back. Instances come either from a
 * primary key lookup or from a reader already on a row, and each of these paths goes through Load,
 * which copies every column into a field and marks the row Unchanged. Property setters move an
 * Unchanged row to Modified, and Update reads that state to choose between updating the row at the
 * current key and inserting a new row whose key it keeps. The static List, GetReader, GetTable and
 * GetTotalCount members query the same table through DataHelper, and Delete removes a row by key.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{

	/// <summary>
	/// Represents a row of the mcmd_MetaFieldType table.
	/// </summary>
	public class mcmd_MetaFieldTypeRow
	{

		#region Declarations
		/// <summary>
		/// Column names index the reader in Load; ColumnMetaFieldTypeId also names the key column
		/// for DataHelper.Select, Insert and Delete.
		/// </summary>
		public const string ColumnMetaFieldTypeId = "MetaFieldTypeId";
		public const string ColumnName = "Name";
		public const string ColumnFriendlyName = "FriendlyName";
		public const string ColumnMcDataType = "McDataType";
		public const string ColumnXSViews = "XSViews";
		public const string ColumnXSAttributes = "XSAttributes";
		public const string ColumnOwner = "Owner";
		public const string ColumnAccessLevel = "AccessLevel";
		#endregion

		#region Members
		/// <summary>
		/// Decides what Update does. Added comes from the parameterless constructor, Unchanged from
		/// Load or a finished insert, Modified from a setter on an Unchanged row, and Deleted from
		/// Delete(); Update acts only on Added and Modified.
		/// </summary>
		DataRowState _state = DataRowState.Unchanged;
		/// <summary>
		/// Nullable because a new row has no key until Update inserts it; MetaFieldTypeId reads
		/// .Value and throws InvalidOperationException while this is null.
		/// </summary>
		int? _MetaFieldTypeId;
		string _Name;
		string _FriendlyName;
		int _McDataType;
		string _XSViews;
		string _XSAttributes;
		string _Owner;
		int _AccessLevel;

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes new instance of the Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization.mcmd_MetaFieldTypeRow class.
		/// </summary>
		public mcmd_MetaFieldTypeRow()
		{
			// A new row starts as Added so that the first Update inserts it; AccessLevel defaults
			// to 1, and the remaining fields keep their type defaults (null strings, 0 for
			// McDataType) until set.
			_state = DataRowState.Added;
			_XSViews = null;
			_XSAttributes = null;
			_AccessLevel = 1;
		}

		/// <summary>
		/// Initializes new instance of the Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization.mcmd_MetaFieldTypeRow class with specified primary key and loads column values from the database.
		/// </summary>
		/// <param name="primaryKeyId">Value of the primary key ID.</param>
		public mcmd_MetaFieldTypeRow(int primaryKeyId)
		{
			using( IDataReader reader = DataHelper.Select( "mcmd_MetaFieldType", ColumnMetaFieldTypeId, SqlDbType.Int, primaryKeyId ) )
			{
				// Only the first row returned is loaded; if there is none, ArgumentException is
				// thrown naming primaryKeyId.
				if (reader.Read())
				{
					Load( reader );
				}
				else
				{
					throw new ArgumentException( string.Format( CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaFieldType", ColumnMetaFieldTypeId, primaryKeyId ), "primaryKeyId" );
				}
			}
		}

		/// <summary>
		/// Initializes new instance of the Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization.mcmd_MetaFieldTypeRow class with specified reader.
		/// </summary>
		/// <param name="reader"><see cref="System.Data.IDataReader"/> implementation to use as source of data.</param>
		public mcmd_MetaFieldTypeRow( IDataReader reader )
		{
			// The reader must already be positioned on a row; this constructor never calls Read,
			// which is why List calls it inside its own Read loop.
			Load( reader );
		}
		#endregion

		#region Methods
		/// <summary>
		/// Loads the mcmd_MetaFieldTypeRow from the reader.
		/// </summary>
		/// <param name="reader"><see cref="System.Data.IDataReader"/> to load properties from.</param>
		protected void Load( IDataReader reader )
		{
			// Set first so that a loaded row counts as saved, whichever constructor ran; each
			// column then passes through SqlHelper.DBNull2Null before the cast to its field type.
			_state = DataRowState.Unchanged;
			_MetaFieldTypeId = (int)SqlHelper.DBNull2Null( reader[ColumnMetaFieldTypeId] );
			_Name = (string)SqlHelper.DBNull2Null( reader[ColumnName] );
			_FriendlyName = (string)SqlHelper.DBNull2Null( reader[ColumnFriendlyName] );
			_McDataType = (int)SqlHelper.DBNull2Null( reader[ColumnMcDataType] );
			_XSViews = (string)SqlHelper.DBNull2Null( reader[ColumnXSViews] );
			_XSAttributes = (string)SqlHelper.DBNull2Null( reader[ColumnXSAttributes] );
			_Owner = (string)SqlHelper.DBNull2Null( reader[ColumnOwner] );
			_AccessLevel = (int)SqlHelper.DBNull2Null( reader[ColumnAccessLevel] );
			// Called last, so an override sees every field above already filled in and the state
			// already Unchanged.
			OnLoad( reader );
		}
		/// <summary>
		/// Override this method if you have additional fields to load.
		/// </summary>
		/// <param name="reader"><see cref="IDataReader"/> to load properties from.</param>
		protected virtual void OnLoad( IDataReader reader )
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Container primary key id.
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get { return _MetaFieldTypeId; }
			// Assigning the key leaves _state alone, so on its own it makes Update write nothing;
			// on an Added row the insert overwrites it with the returned key.
			set { _MetaFieldTypeId = value; }
		}
		public virtual int MetaFieldTypeId
		{
			get { return _MetaFieldTypeId.Value; }
		}
		public virtual string Name
		{
			get { return _Name; }
			// Each setter marks only an Unchanged row as Modified; an Added row stays Added so it
			// is still inserted, and a Deleted row stays Deleted so Update skips it. Assigning the
			// value already held still counts as a change.
			set
			{
				_Name = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		public virtual string FriendlyName
		{
			get { return _FriendlyName; }
			set
			{
				_FriendlyName = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		public virtual int McDataType
		{
			get { return _McDataType; }
			set
			{
				_McDataType = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		public virtual string XSViews
		{
			get { return _XSViews; }
			set
			{
				_XSViews = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		public virtual string XSAttributes
		{
			get { return _XSAttributes; }
			set
			{
				_XSAttributes = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		public virtual string Owner
		{
			get { return _Owner; }
			set
			{
				_Owner = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		public virtual int AccessLevel
		{
			get { return _AccessLevel; }
			set
			{
				_AccessLevel = value;
				if( _state == DataRowState.Unchanged )
					_state = DataRowState.Modified;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Reads the whole table; each row object is built from the shared reader before the next
		/// Read. ToArray with the element type yields a typed array, empty when the table has no
		/// rows.
		/// </summary>
		public static mcmd_MetaFieldTypeRow[] List()
		{
			var items = new ArrayList();

			using( IDataReader reader = DataHelper.List( "mcmd_MetaFieldType" ) )
			{
				while( reader.Read() )
				{
					items.Add( new mcmd_MetaFieldTypeRow( reader ) );
				}
			}

			return (mcmd_MetaFieldTypeRow[])items.ToArray( typeof( mcmd_MetaFieldTypeRow ) );
		}

		public static mcmd_MetaFieldTypeRow[] List( params SortingElement[] sorting ) 
		{
			var items = new ArrayList();

			using ( IDataReader reader = DataHelper.List( "mcmd_MetaFieldType", sorting ) )
			{
				while ( reader.Read() )
				{
					items.Add( new mcmd_MetaFieldTypeRow( reader ) );
				}
			}

			return (mcmd_MetaFieldTypeRow[])items.ToArray( typeof( mcmd_MetaFieldTypeRow ) );
		}

		public static mcmd_MetaFieldTypeRow[] List( params FilterElement[] filters )
		{
			var items = new ArrayList();

			using ( IDataReader reader = DataHelper.List( "mcmd_MetaFieldType", filters ) )
			{
				while ( reader.Read() )
				{
					items.Add( new mcmd_MetaFieldTypeRow( reader ) );
				}
			}

			return (mcmd_MetaFieldTypeRow[])items.ToArray( typeof( mcmd_MetaFieldTypeRow ) );
		}

		public static mcmd_MetaFieldTypeRow[] List(FilterElementCollection filters, SortingElementCollection sorting) 
		{
			var items = new ArrayList();

			using ( IDataReader reader = DataHelper.List( "mcmd_MetaFieldType", filters, sorting ) )
			{
				while ( reader.Read() )
				{
					items.Add( new mcmd_MetaFieldTypeRow( reader ) );
				}
			}

			return (mcmd_MetaFieldTypeRow[])items.ToArray( typeof( mcmd_MetaFieldTypeRow ) );
		}

		/// <summary>
		/// Pages in memory: rows are read from the first one onward. With start=2 and count=3, rows
		/// 1 and 2 only decrement start to 0, rows 3, 4 and 5 are added while count falls to 0, and
		/// the loop ends. Read is tested before count, so one row past the page is read and
		/// dropped. A count of 0 or less gives an empty array, as does a negative start, since
		/// decrementing only moves it further from 0.
		/// </summary>
		public static mcmd_MetaFieldTypeRow[] List( FilterElementCollection filters, SortingElementCollection sorting, int start, int count ) 
		{
			var items = new ArrayList();

			using ( IDataReader reader = DataHelper.List( "mcmd_MetaFieldType", filters, sorting ) )
			{
				while ( reader.Read() && count > 0 )
				{
					if( start == 0 )
					{
						items.Add( new mcmd_MetaFieldTypeRow( reader ) );
						count--;
					}
					else
						start--;
				}
			}

			return (mcmd_MetaFieldTypeRow[])items.ToArray( typeof( mcmd_MetaFieldTypeRow ) );
		} 

		public static mcmd_MetaFieldTypeRow[] List( SortingElementCollection sorting, int start, int count ) 
		{
			var items = new ArrayList();

			// Same paging as the filtered overload above, with the sort collection passed as an
			// array and no filters.
			using ( IDataReader reader = DataHelper.List( "mcmd_MetaFieldType", sorting.ToArray() ) )
			{
				while ( reader.Read() && count > 0 )
				{
					if( start == 0 )
					{
						items.Add( new mcmd_MetaFieldTypeRow( reader ) );
						count--;
					}
					else
						start--;
				}
			}

			return (mcmd_MetaFieldTypeRow[])items.ToArray( typeof( mcmd_MetaFieldTypeRow ) );
		} 

		/// <summary>
		/// Counts matching rows through DataHelper without building any row objects.
		/// </summary>
		public static int GetTotalCount( params FilterElement[] filters )
		{
			return DataHelper.GetTotalCount( "mcmd_MetaFieldType", filters );
		}

		/// <summary>
		/// Gets the reader.
		/// </summary>
		/// <returns><see cref="System.Data.IDataReader"/> with all rows in the table.</returns>
		public static IDataReader GetReader() 
		{
			// The reader is returned open; unlike the List overloads, nothing here disposes it, so
			// the caller must.
			return DataHelper.List( "mcmd_MetaFieldType" );
		}

		/// <summary>
		/// Gets the reader.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <returns><see cref="System.Data.IDataReader"/> with selected rows.</returns>
		public static IDataReader GetReader( params FilterElement[] filters ) 
		{
			return DataHelper.List( "mcmd_MetaFieldType", filters );
		}

		/// <summary>
		/// Gets the reader.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <param name="sorting">The sorting.</param>
		/// <returns><see cref="System.Data.IDataReader"/> with selected rows.</returns>
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting) 
		{
			return DataHelper.List( "mcmd_MetaFieldType", filters, sorting );
		}

		/// <summary>
		/// Gets the table.
		/// </summary>
		/// <returns><see cref="System.Data.DataTable"/> with all rows in the table.</returns>
		public static DataTable GetTable() 
		{
			return DataHelper.GetDataTable( "mcmd_MetaFieldType" );
		}

		/// <summary>
		/// Gets the table.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <returns><see cref="System.Data.DataTable"/> with selected rows.</returns>
		public static DataTable GetTable( params FilterElement[] filters ) 
		{
			return DataHelper.GetDataTable( "mcmd_MetaFieldType", filters );
		}

		public virtual void Update()
		{
			// Nothing is sent for Unchanged or Deleted rows. The Modified branch sends every
			// column, not only the ones that changed, and identifies the row by _MetaFieldTypeId.
			if( _state == DataRowState.Modified )
			{
				// The sizes give the NVarChar lengths, 50 for Name and 255 for FriendlyName and
				// Owner; XSViews and XSAttributes go as NText with no size.
				DataHelper.Update(
					"mcmd_MetaFieldType",
					Sql.SqlHelper.SqlParameter( "@MetaFieldTypeId", SqlDbType.Int, _MetaFieldTypeId ),
					Sql.SqlHelper.SqlParameter( "@Name", SqlDbType.NVarChar, 50, _Name ),
					Sql.SqlHelper.SqlParameter( "@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName ),
					Sql.SqlHelper.SqlParameter( "@McDataType", SqlDbType.Int, _McDataType ),
					Sql.SqlHelper.SqlParameter( "@XSViews", SqlDbType.NText, _XSViews ),
					Sql.SqlHelper.SqlParameter( "@XSAttributes", SqlDbType.NText, _XSAttributes ),
					Sql.SqlHelper.SqlParameter( "@Owner", SqlDbType.NVarChar, 255, _Owner ),
					Sql.SqlHelper.SqlParameter( "@AccessLevel", SqlDbType.Int, _AccessLevel )
					);
			}
			else if( _state == DataRowState.Added )
			{
				// Insert returns the new key, which replaces any PrimaryKeyId set beforehand. The
				// state then becomes Unchanged, so a second call to Update updates this row
				// rather than inserting another one.
				_MetaFieldTypeId = (int)DataHelper.Insert(
					"mcmd_MetaFieldType", ColumnMetaFieldTypeId,
					Sql.SqlHelper.SqlParameter( "@MetaFieldTypeId", SqlDbType.Int, _MetaFieldTypeId ),
					Sql.SqlHelper.SqlParameter( "@Name", SqlDbType.NVarChar, 50, _Name ),
					Sql.SqlHelper.SqlParameter( "@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName ),
					Sql.SqlHelper.SqlParameter( "@McDataType", SqlDbType.Int, _McDataType ),
					Sql.SqlHelper.SqlParameter( "@XSViews", SqlDbType.NText, _XSViews ),
					Sql.SqlHelper.SqlParameter( "@XSAttributes", SqlDbType.NText, _XSAttributes ),
					Sql.SqlHelper.SqlParameter( "@Owner", SqlDbType.NVarChar, 255, _Owner ),
					Sql.SqlHelper.SqlParameter( "@AccessLevel", SqlDbType.Int, _AccessLevel ) );
				_state = DataRowState.Unchanged;
			}
		}

		public virtual void Delete()
		{
			// The state is set before the database call; MetaFieldTypeId then needs a key, so a
			// row that was never saved throws before anything is deleted.
			_state = DataRowState.Deleted;
			Delete( MetaFieldTypeId );
		}

		public static void Delete( int primaryKeyId )
		{
			// Deletes by key alone, so no loaded row is needed, and no row object's state is
			// changed.
			DataHelper.Delete( "mcmd_MetaFieldType", ColumnMetaFieldTypeId, SqlDbType.Int, primaryKeyId );
		}
		#endregion
	}
}
