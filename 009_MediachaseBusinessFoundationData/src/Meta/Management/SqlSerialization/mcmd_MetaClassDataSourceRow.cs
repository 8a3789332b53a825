using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaClassDataSource" table and provides strong typed access to data stored in "mcmd_MetaClassDataSource" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaClassDataSourceRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	public class mcmd_MetaClassDataSourceRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaClassDataSource"."MetaClassDataSourceId" field.
		/// </summary>
		public const string ColumnMetaClassDataSourceId = "MetaClassDataSourceId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaClassDataSource"."MetaClassId" field.
		/// </summary>
		public const string ColumnMetaClassId = "MetaClassId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaClassDataSource"."PrimaryTable" field.
		/// </summary>
		public const string ColumnPrimaryTable = "PrimaryTable";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaClassDataSource"."XSExtendedTables" field.
		/// </summary>
		public const string ColumnXSExtendedTables = "XSExtendedTables";		// ntext Null
		#endregion
		#region Fields
		private int? _MetaClassDataSourceId;
		private int _MetaClassId;
		private string _PrimaryTable;
		private string _XSExtendedTables;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		#region Constructors and state
		/// <summary>
		/// Creates new <see cref="mcmd_MetaClassDataSourceRow"/> instance. Sets state to Added.
		/// </summary>
		public mcmd_MetaClassDataSourceRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Loads the record with the specified primary key; an unknown key throws ArgumentException.
		/// </summary>
		public mcmd_MetaClassDataSourceRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaClassDataSource", ColumnMetaClassDataSourceId, SqlDbType.Int, primaryKeyId))
			{
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaClassDataSource", ColumnMetaClassDataSourceId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaClassDataSourceRow"/> instance from the current record of the reader.
		/// </summary>
		public mcmd_MetaClassDataSourceRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_MetaClassDataSourceId = (int)SqlHelper.DBNull2Null(reader[ColumnMetaClassDataSourceId]);
			_MetaClassId = (int)reader[ColumnMetaClassId];
			_PrimaryTable = (string)SqlHelper.DBNull2Null(reader[ColumnPrimaryTable]);
			_XSExtendedTables = (string)SqlHelper.DBNull2Null(reader[ColumnXSExtendedTables]);
			OnLoad(reader);
		}

		/// <summary>
		/// Called when the instance has been filled with data loaded from database.
		/// </summary>
		protected virtual void OnLoad(IDataReader reader)
		{
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Gets or sets the primary key value for data record.
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get { return _MetaClassDataSourceId; }
			set { _MetaClassDataSourceId = value; }
		}

		/// <summary>
		/// Gets value for <see cref="mcmd_MetaClassDataSourceRow"/> field.
		/// </summary>
		public virtual int MetaClassDataSourceId
		{
			get
			{
				System.Diagnostics.Debug.Assert(this._MetaClassDataSourceId != null);
				return (int)_MetaClassDataSourceId;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaClassDataSourceRow"/> field.
		/// </summary>
		public virtual int MetaClassId
		{
			get { return _MetaClassId; }
			set
			{
				_MetaClassId = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaClassDataSourceRow"/> field.
		/// </summary>
		public virtual string PrimaryTable
		{
			get { return _PrimaryTable; }
			set
			{
				_PrimaryTable = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaClassDataSourceRow"/> field.
		/// </summary>
		public virtual string XSExtendedTables
		{
			get { return _XSExtendedTables; }
			set
			{
				_XSExtendedTables = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaClassDataSourceRow"/> type as array.
		/// </summary>
		public static mcmd_MetaClassDataSourceRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaClassDataSource"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaClassDataSourceRow(reader));
			}
			return (mcmd_MetaClassDataSourceRow[])list.ToArray(typeof(mcmd_MetaClassDataSourceRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaClassDataSourceRow"/> type as array.
		/// </summary>
		public static mcmd_MetaClassDataSourceRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaClassDataSource", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaClassDataSourceRow(reader));
			}
			return (mcmd_MetaClassDataSourceRow[])list.ToArray(typeof(mcmd_MetaClassDataSourceRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaClassDataSourceRow"/> type as array.
		/// </summary>
		public static mcmd_MetaClassDataSourceRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaClassDataSource", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaClassDataSourceRow(reader));
			}
			return (mcmd_MetaClassDataSourceRow[])list.ToArray(typeof(mcmd_MetaClassDataSourceRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaClassDataSourceRow"/> type as array.
		/// </summary>
		public static mcmd_MetaClassDataSourceRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaClassDataSource", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaClassDataSourceRow(reader));
			}
			return (mcmd_MetaClassDataSourceRow[])list.ToArray(typeof(mcmd_MetaClassDataSourceRow));
		}

		#endregion
		#region CRUD
		/// <summary>
		/// Inserts a new record or updates a modified one.
		/// </summary>
		public virtual void Update()
		{
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update("mcmd_MetaClassDataSource",
					SqlHelper.SqlParameter("@MetaClassDataSourceId", SqlDbType.Int, _MetaClassDataSourceId),
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@PrimaryTable", SqlDbType.NVarChar, 255, _PrimaryTable),
					SqlHelper.SqlParameter("@XSExtendedTables", SqlDbType.NText, _XSExtendedTables));
				return;
			}

			if (_state == DataRowState.Added)
			{
				_MetaClassDataSourceId = (int)DataHelper.Insert("mcmd_MetaClassDataSource", ColumnMetaClassDataSourceId,
					SqlHelper.SqlParameter("@MetaClassDataSourceId", SqlDbType.Int, _MetaClassDataSourceId),
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@PrimaryTable", SqlDbType.NVarChar, 255, _PrimaryTable),
					SqlHelper.SqlParameter("@XSExtendedTables", SqlDbType.NText, _XSExtendedTables));
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes current record.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(this.MetaClassDataSourceId);
		}

		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("mcmd_MetaClassDataSource", ColumnMetaClassDataSourceId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	} // End of mcmd_MetaClassDataSourceRow class
} // End of namespace
