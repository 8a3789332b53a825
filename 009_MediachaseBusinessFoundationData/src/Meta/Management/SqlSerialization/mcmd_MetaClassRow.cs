using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
     
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaClass" table and provides strong typed access to data stored in "mcmd_MetaClass" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaClassRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	public class mcmd_MetaClassRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."MetaClassId" field can be used to get or set database "mcmd_MetaClass"."MetaClassId" field value.
		/// </summary>
		public const string ColumnMetaClassId = "MetaClassId";			// int Not Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."Name" field can be used to get or set database "mcmd_MetaClass"."Name" field value.
		/// </summary>
		public const string ColumnName = "Name";						// nvarchar(50) Not Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."FriendlyName" field can be used to get or set database "mcmd_MetaClass"."FriendlyName" field value.
		/// </summary>
		public const string ColumnFriendlyName = "FriendlyName";		// nvarchar(255) Not Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."PluralName" field can be used to get or set database "mcmd_MetaClass"."PluralName" field value.
		/// </summary>
		public const string ColumnPluralName = "PluralName";			// nvarchar(255) Not Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."TitleFieldName" field can be used to get or set database "mcmd_MetaClass"."TitleFieldName" field value.
		/// </summary>
		public const string ColumnTitleFieldName = "TitleFieldName";	// nvarchar(50) Not Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."XSValidators" field can be used to get or set database "mcmd_MetaClass"."XSValidators" field value.
		/// </summary>
		public const string ColumnXSValidators = "XSValidators";		// ntext Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."XSAttributes" field can be used to get or set database "mcmd_MetaClass"."XSAttributes" field value.
		/// </summary>
		public const string ColumnXSAttributes = "XSAttributes";		// ntext Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."XSExtensions" field can be used to get or set database "mcmd_MetaClass"."XSExtensions" field value.
		/// </summary>
		public const string ColumnXSExtensions = "XSExtensions";		// ntext Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."Owner" field can be used to get or set database "mcmd_MetaClass"."Owner" field value.
		/// </summary>
		public const string ColumnOwner = "Owner";						// nvarchar(255) Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."AccessLevel" field can be used to get or set database "mcmd_MetaClass"."AccessLevel" field value.
		/// </summary>
		public const string ColumnAccessLevel = "AccessLevel";			// int Not Null
		
		/// <summary>
		/// Binding to database field of "mcmd_MetaClass"."XSModules" field can be used to get or set database "mcmd_MetaClass"."XSModules" field value.
		/// </summary>
		public const string ColumnXSModules = "XSModules";				// ntext Null
		#endregion		
		#region Fields
		private int? _MetaClassId;
		private string _Name;
		private string _FriendlyName;
		private string _PluralName;
		private string _TitleFieldName;
		private string _XSValidators;
		private string _XSAttributes;
		private string _XSExtensions;
		private string _Owner;
		private int _AccessLevel;
		private string _XSModules;
		#endregion
        #region Constructors and state
		/// <summary>
		/// Field initializer for rows built by Load. The parameterless constructor replaces it with
		/// Added, and Load sets Unchanged again itself.
		/// </summary>
		private DataRowState _state  = DataRowState.Unchanged;
        /// <summary>
        /// Creates new <see cref="mcmd_MetaClassRow"/> instance. Sets state to Added.
        /// </summary>
		public mcmd_MetaClassRow()
		{
			// A new row starts as Added, so Update inserts it instead of updating. The property
			// setters only promote Unchanged to Modified, so a new row stays Added however many
			// fields are set. _AccessLevel keeps the int default of 0 unless it is assigned.
			_state = DataRowState.Added;
			_XSValidators = null;
			_XSAttributes = null;
			_XSExtensions = null;
			_XSModules = null;
		}

        /// <summary>
        /// Creates new <see cref="mcmd_MetaClassRow"/> instance.
        /// </summary>
        /// <param name="primaryKeyId"></param>
        public mcmd_MetaClassRow(int primaryKeyId)
		{
			// Loads exactly one row by key. The reader is disposed when the block ends, whether or
			// not the load succeeds.
			using (IDataReader reader = DataHelper.Select("mcmd_MetaClass", ColumnMetaClassId, SqlDbType.Int, primaryKeyId))
			{
				// An unknown key throws ArgumentException naming the parameter, so a missing row
				// never yields a half-filled instance.
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaClass", ColumnMetaClassId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaClassRow"/> instance.
		/// </summary>
		/// <param name="reader">This parameter is <see cref="IDataReader"/> which values are used to set the values of the
		/// fields in new <see cref="mcmd_MetaClassRow"/> instance.</param>
		public mcmd_MetaClassRow(IDataReader reader)
		{
			// The caller must already have advanced the reader onto a row. This constructor
			// neither calls Read nor disposes the reader, so the caller keeps ownership of it.
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		/// <param name="reader">Parameter represents data reader which values are used to set the values of the
		/// fields in <see cref="mcmd_MetaClassRow"/> object instance.</param>
		protected void Load(IDataReader reader)
		{
			// Freshly loaded data matches the database, so the state is Unchanged. This is set
			// first, so a derived OnLoad that assigns properties marks the row Modified.
			_state                                                        = DataRowState.Unchanged;
			// MetaClassId and AccessLevel are Not Null int columns. The casts to int expect a
			// value here, and a null result cannot be cast to int.
			_MetaClassId                                      			  = (int)SqlHelper.DBNull2Null(reader[ColumnMetaClassId]);
			_Name                                             			  = (string)SqlHelper.DBNull2Null(reader[ColumnName]);
			_FriendlyName                                     			  = (string)SqlHelper.DBNull2Null(reader[ColumnFriendlyName]);
			_PluralName                                       			  = (string)SqlHelper.DBNull2Null(reader[ColumnPluralName]);
			_TitleFieldName                                   			  = (string)SqlHelper.DBNull2Null(reader[ColumnTitleFieldName]);
			// XSValidators, XSAttributes, XSExtensions, Owner and XSModules are nullable columns,
			// so null is a normal value for these string fields.
			_XSValidators                                     			  = (string)SqlHelper.DBNull2Null(reader[ColumnXSValidators]);
			_XSAttributes                                     			  = (string)SqlHelper.DBNull2Null(reader[ColumnXSAttributes]);
			_XSExtensions                                     			  = (string)SqlHelper.DBNull2Null(reader[ColumnXSExtensions]);
			_Owner                                            			  = (string)SqlHelper.DBNull2Null(reader[ColumnOwner]);
			_AccessLevel                                      			  = (int)SqlHelper.DBNull2Null(reader[ColumnAccessLevel]);
			_XSModules                                        			  = (string)SqlHelper.DBNull2Null(reader[ColumnXSModules]);
			// Called last, so an override sees every column field already filled from the same
			// reader row.
			OnLoad(reader);
		}
		
		/// <summary>
		/// This method is called from protected void Load(IDataReader reader) method when object instance is filled with data
		/// loaded from database.
		/// </summary>
		protected virtual void OnLoad(IDataReader reader)
		{
		}
		#endregion	
		#region Public properties
        /// <summary>
        /// Gets or sets the primary key value for data record. Primary key or combined primary key defines data uniquness.
        /// </summary>
		public virtual int? PrimaryKeyId
		{
			get { return _MetaClassId; }
			// This sets the key without changing the row state. Changing the key alone does not
			// make Update write anything.
			set { _MetaClassId = value; }
		}

        /// <summary>
        /// Gets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual int MetaClassId
		{
			get
			{
                // The key is null only on a new row that has not been inserted yet. Outside debug
                // builds the cast below then throws InvalidOperationException instead of stopping
                // at the assertion.
                System.Diagnostics.Debug.Assert(this._MetaClassId != null);
				return (int)_MetaClassId;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string Name
		{
			get { return _Name; }
			set
			{
				_Name = value;
				// Only Unchanged becomes Modified. An Added row must stay Added so Update inserts
				// it, and a Deleted row is not turned back into an update. The same rule applies
				// to every setter below.
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string FriendlyName
		{
			get { return _FriendlyName; }
			set
			{
				_FriendlyName = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string PluralName
		{
			get { return _PluralName; }
			set
			{
				_PluralName = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string TitleFieldName
		{
			get { return _TitleFieldName; }
			set
			{
				_TitleFieldName = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string XSValidators
		{
			get { return _XSValidators; }
			set
			{
				_XSValidators = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string XSAttributes
		{
			get { return _XSAttributes; }
			set
			{
				_XSAttributes = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string XSExtensions
		{
			get { return _XSExtensions; }
			set
			{
				_XSExtensions = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string Owner
		{
			get { return _Owner; }
			set
			{
				_Owner = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual int AccessLevel
		{
			get { return _AccessLevel; }
			set
			{
				_AccessLevel = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	
	
        /// <summary>
        /// Gets or sets value for <see cref="mcmd_MetaClassRow"/> field.
        /// </summary>
		public virtual string XSModules
		{
			get { return _XSModules; }
			set
			{
				_XSModules = value;
				if(_state == DataRowState.Unchanged)
                    _state = DataRowState.Modified;
			}
		}	

        /// <summary>
        /// Gets all records of <see cref="mcmd_MetaClassRow"/> type as array.
        /// </summary>
        /// <returns>Returns all records of <see cref="mcmd_MetaClassRow"/> type as array.</returns>
		public static mcmd_MetaClassRow[] List()
		{
			// Rows are collected in an ArrayList and copied into a typed array. A query with no
			// rows returns a zero-length array, not null.
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaClass"))
			{
				while(reader.Read())
					list.Add(new mcmd_MetaClassRow(reader));
			}
			return (mcmd_MetaClassRow[])list.ToArray(typeof(mcmd_MetaClassRow));
		}

        /// <summary>
        /// Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines sorting order.
        /// </summary>
        /// <param name="sorting">Parameter defines sorting order.</param>
        /// <returns>Returns all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines sorting order.</returns>
		public static mcmd_MetaClassRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using(IDataReader reader = DataHelper.List("mcmd_MetaClass", sorting))
			{
				while(reader.Read())
					list.Add(new mcmd_MetaClassRow(reader));
			}
			return (mcmd_MetaClassRow[])list.ToArray(typeof(mcmd_MetaClassRow));
		}

        /// <summary>
        /// Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines filtering condition.
        /// </summary>
        /// <param name="filters">Parameter defines filtering condition.</param>
        /// <returns>Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines filtering condition.</returns>
		public static mcmd_MetaClassRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using(IDataReader reader = DataHelper.List("mcmd_MetaClass", filters))
			{
				while(reader.Read())
					list.Add(new mcmd_MetaClassRow(reader));
			}
			return (mcmd_MetaClassRow[])list.ToArray(typeof(mcmd_MetaClassRow));
		}

        /// <summary>
        /// Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines filtering and sorting controlling collections.
        /// </summary>
        /// <param name="filters">Parameter defines filtering condition.</param>
        /// <param name="sorting">Parameter defines sorting order.</param>
        /// <returns>Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines filtering and sorting controlling collections.</returns>
		public static mcmd_MetaClassRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using(IDataReader reader = DataHelper.List("mcmd_MetaClass", filters, sorting))
			{
				while(reader.Read())
					list.Add(new mcmd_MetaClassRow(reader));
			}
			return (mcmd_MetaClassRow[])list.ToArray(typeof(mcmd_MetaClassRow));
		}

		/// <summary>
		/// Gets all records of <see cref="mcmd_MetaClassRow"/> type as array using paging. Parameter defines filtering and sorting controlling collections.
		/// </summary>
		/// <param name="filters">Parameter defines filtering condition.</param>
		/// <param name="sorting">Parameter defines sorting order.</param>
		/// <param name="start">Start row index to get from database (zero based index).</param>
		/// <param name="count">Count of rows from start row index to get from database.</param>
		/// <returns>Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines filtering and sorting controlling collections.</returns>
		public static mcmd_MetaClassRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			// Paging happens on the client: all matching rows are read in order and the first
			// start rows are skipped. Example: with start = 2 and count = 3 over rows r0..r6, r0
			// and r1 are skipped, r2..r4 are returned and reading stops.
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaClass", filters, sorting))
			{
				// Read is called before count is tested, so one more row is advanced past once the
				// page is full. When count is zero or negative no row is added. A negative start
				// never reaches zero, so that also yields an empty array.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcmd_MetaClassRow(reader));
						count--;
					}
					else
						start--;
				}
			}
			return (mcmd_MetaClassRow[])list.ToArray(typeof(mcmd_MetaClassRow));
		}

		/// <summary>
		/// Gets all records of <see cref="mcmd_MetaClassRow"/> type as array using paging. Parameter defines sorting controlling collections.
		/// </summary>
		/// <param name="sorting">Parameter defines sorting order.</param>
		/// <param name="start">Start row index to get from database (zero based index).</param>
		/// <param name="count">Count of rows from start row index to get from database.</param>
		/// <returns>Gets all records of <see cref="mcmd_MetaClassRow"/> type as array. Parameter defines sorting controlling collections.</returns>
		public static mcmd_MetaClassRow[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();
			// A null sorting collection throws here, because ToArray is called on it before any
			// query runs.
			using (IDataReader reader = DataHelper.List("mcmd_MetaClass", sorting.ToArray()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcmd_MetaClassRow(reader));
						count--;
					}
					else
						start--;
				}
			}
			return (mcmd_MetaClassRow[])list.ToArray(typeof(mcmd_MetaClassRow));
		}

        /// <summary>
        /// Gets count of rows in database. Parameter defines filtering condition.
        /// </summary>
        /// <param name="filters">Parameter defines filtering condition.</param>
        /// <returns>Gets count of rows in database. Parameter defines filtering condition.</returns>
		public static int GetTotalCount(params FilterElement[] filters)
		{
			// The count honours the same filters as List but ignores paging. It can be paired with
			// the paged List overloads to work out the number of pages.
			return DataHelper.GetTotalCount("mcmd_MetaClass", filters);
		}

        /// <summary>
        /// Gets data reader of all records of <see cref="mcmd_MetaClassRow"/> type.
        /// </summary>
        /// <returns>Returns data reader of all records of <see cref="mcmd_MetaClassRow"/> type.</returns>
		public static IDataReader GetReader()
		{
			// The caller owns the returned reader and must dispose it. The same applies to the
			// other GetReader overloads.
			return DataHelper.List("mcmd_MetaClass");
		}

        /// <summary>
        /// Gets data reader of all records of <see cref="mcmd_MetaClassRow"/> type. Parameter defines filtering condition.
        /// </summary>
        /// <param name="filters">Parameter defines filtering condition.</param>
        /// <returns>Returns data reader of all records of <see cref="mcmd_MetaClassRow"/> type. Parameter defines filtering condition.</returns>
		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("mcmd_MetaClass", filters);
		}

        /// <summary>
        /// Gets data reader of all records of <see cref="mcmd_MetaClassRow"/> type. Parameter defines filtering and sorting controlling collections.
        /// </summary>
        /// <param name="filters">Parameter defines filtering condition.</param>
        /// <param name="sorting">Parameter defines sorting order.</param>
        /// <returns>Returns data reader of all records of <see cref="mcmd_MetaClassRow"/> type. Parameter defines filtering and sorting controlling collections.</returns>
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("mcmd_MetaClass", filters, sorting);
		}

        /// <summary>
        /// Gets data table of all records of <see cref="mcmd_MetaClassRow"/> type.
        /// </summary>
        /// <returns>Returns data table of all records of <see cref="mcmd_MetaClassRow"/> type.</returns>
		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("mcmd_MetaClass");
		}

        /// <summary>
        /// Gets data table of all records of <see cref="mcmd_MetaClassRow"/> type. Parameter defines filtering condition.
        /// </summary>
        /// <param name="filters">Parameter defines filtering condition.</param>
        /// <returns>Returns data table of all records of <see cref="mcmd_MetaClassRow"/> type. Parameter defines filtering condition.</returns>
		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("mcmd_MetaClass", filters);
		}
		#endregion
		#region CRUD
		/// <summary>
		/// Updates the record in database if it has been changed.
		/// </summary>
		public virtual void Update()
		{
			// Only a Modified row is written back. Unchanged and Deleted rows fall through both
			// branches and cause no database call.
			if (_state == DataRowState.Modified)
			{
				// The key travels as @MetaClassId beside the column values. The string lengths 50
				// and 255 match the nvarchar widths listed with the column names.
				DataHelper.Update("mcmd_MetaClass",
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50,_Name),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255,_FriendlyName),
					SqlHelper.SqlParameter("@PluralName", SqlDbType.NVarChar, 255,_PluralName),
					SqlHelper.SqlParameter("@TitleFieldName", SqlDbType.NVarChar, 50,_TitleFieldName),
					SqlHelper.SqlParameter("@XSValidators", SqlDbType.NText, _XSValidators),
					SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes),
					SqlHelper.SqlParameter("@XSExtensions", SqlDbType.NText, _XSExtensions),
					SqlHelper.SqlParameter("@Owner", SqlDbType.NVarChar, 255,_Owner),
					SqlHelper.SqlParameter("@AccessLevel", SqlDbType.Int, _AccessLevel),
					SqlHelper.SqlParameter("@XSModules", SqlDbType.NText, _XSModules));
				// Returning here keeps a Modified row from also reaching the insert branch below.
				return;
			}

			// On insert the key value returned by DataHelper.Insert for ColumnMetaClassId is
			// stored back into _MetaClassId, so MetaClassId and PrimaryKeyId can be read after
			// this call. The state then becomes Unchanged, so another Update inserts nothing.
			if (_state == DataRowState.Added)
			{
				_MetaClassId = (int)DataHelper.Insert("mcmd_MetaClass", ColumnMetaClassId,
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50,_Name),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255,_FriendlyName),
					SqlHelper.SqlParameter("@PluralName", SqlDbType.NVarChar, 255,_PluralName),
					SqlHelper.SqlParameter("@TitleFieldName", SqlDbType.NVarChar, 50,_TitleFieldName),
					SqlHelper.SqlParameter("@XSValidators", SqlDbType.NText, _XSValidators),
					SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes),
					SqlHelper.SqlParameter("@XSExtensions", SqlDbType.NText, _XSExtensions),
					SqlHelper.SqlParameter("@Owner", SqlDbType.NVarChar, 255,_Owner),
					SqlHelper.SqlParameter("@AccessLevel", SqlDbType.Int, _AccessLevel),
					SqlHelper.SqlParameter("@XSModules", SqlDbType.NText, _XSModules));
				_state = DataRowState.Unchanged;
			}
		}

        /// <summary>
        /// Deletes current record.
        /// </summary>
		public virtual void Delete()
		{
		    // The state is marked Deleted before the database call. If the delete throws, this
		    // instance still reports Deleted.
		    _state = DataRowState.Deleted;
			// Goes through MetaClassId, so on a row that was never inserted the null key is caught
			// before any database call.
			Delete(this.MetaClassId);
		}
		
		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		/// <param name="primaryKeyId"></param>
		public static void Delete(int primaryKeyId)
		{
			// Deletes by key alone, without loading the row first, and needs no instance of the
			// class.
			DataHelper.Delete("mcmd_MetaClass", ColumnMetaClassId, SqlDbType.Int, primaryKeyId);
		}
		
		#endregion
	} // End of mcmd_MetaClassRow class
} // End of namespace
