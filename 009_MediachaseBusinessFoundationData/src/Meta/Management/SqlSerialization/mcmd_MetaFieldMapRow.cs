using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaFieldMap" table and provides strong typed access to data stored in "mcmd_MetaFieldMap" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaFieldMapRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	public class mcmd_MetaFieldMapRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaFieldMap"."MetaFieldMapId" field.
		/// </summary>
		public const string ColumnMetaFieldMapId = "MetaFieldMapId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFieldMap"."Name" field.
		/// </summary>
		public const string ColumnName = "Name";		// nvarchar(50) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFieldMap"."SrcMetaClassId" field.
		/// </summary>
		public const string ColumnSrcMetaClassId = "SrcMetaClassId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFieldMap"."DestMetaClassId" field.
		/// </summary>
		public const string ColumnDestMetaClassId = "DestMetaClassId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFieldMap"."XSReferences" field.
		/// </summary>
		public const string ColumnXSReferences = "XSReferences";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFieldMap"."XSElements" field.
		/// </summary>
		public const string ColumnXSElements = "XSElements";		// ntext Null
		#endregion
		#region Fields
		private int? _MetaFieldMapId;
		private string _Name;
		private int _SrcMetaClassId;
		private int _DestMetaClassId;
		private string _XSReferences;
		private string _XSElements;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		#region Constructors and state
		/// <summary>
		/// Creates new <see cref="mcmd_MetaFieldMapRow"/> instance. Sets state to Added.
		/// </summary>
		public mcmd_MetaFieldMapRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Loads the record with the specified primary key; an unknown key throws ArgumentException.
		/// </summary>
		public mcmd_MetaFieldMapRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaFieldMap", ColumnMetaFieldMapId, SqlDbType.Int, primaryKeyId))
			{
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaFieldMap", ColumnMetaFieldMapId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaFieldMapRow"/> instance from the current record of the reader.
		/// </summary>
		public mcmd_MetaFieldMapRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_MetaFieldMapId = (int)SqlHelper.DBNull2Null(reader[ColumnMetaFieldMapId]);
			_Name = (string)SqlHelper.DBNull2Null(reader[ColumnName]);
			_SrcMetaClassId = (int)reader[ColumnSrcMetaClassId];
			_DestMetaClassId = (int)reader[ColumnDestMetaClassId];
			_XSReferences = (string)SqlHelper.DBNull2Null(reader[ColumnXSReferences]);
			_XSElements = (string)SqlHelper.DBNull2Null(reader[ColumnXSElements]);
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
			get { return _MetaFieldMapId; }
			set { _MetaFieldMapId = value; }
		}

		/// <summary>
		/// Gets value for <see cref="mcmd_MetaFieldMapRow"/> field.
		/// </summary>
		public virtual int MetaFieldMapId
		{
			get
			{
				System.Diagnostics.Debug.Assert(this._MetaFieldMapId != null);
				return (int)_MetaFieldMapId;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldMapRow"/> field.
		/// </summary>
		public virtual string Name
		{
			get { return _Name; }
			set
			{
				_Name = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldMapRow"/> field.
		/// </summary>
		public virtual int SrcMetaClassId
		{
			get { return _SrcMetaClassId; }
			set
			{
				_SrcMetaClassId = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldMapRow"/> field.
		/// </summary>
		public virtual int DestMetaClassId
		{
			get { return _DestMetaClassId; }
			set
			{
				_DestMetaClassId = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldMapRow"/> field.
		/// </summary>
		public virtual string XSReferences
		{
			get { return _XSReferences; }
			set
			{
				_XSReferences = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldMapRow"/> field.
		/// </summary>
		public virtual string XSElements
		{
			get { return _XSElements; }
			set
			{
				_XSElements = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldMapRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldMapRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFieldMap"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldMapRow(reader));
			}
			return (mcmd_MetaFieldMapRow[])list.ToArray(typeof(mcmd_MetaFieldMapRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldMapRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldMapRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFieldMap", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldMapRow(reader));
			}
			return (mcmd_MetaFieldMapRow[])list.ToArray(typeof(mcmd_MetaFieldMapRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldMapRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldMapRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFieldMap", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldMapRow(reader));
			}
			return (mcmd_MetaFieldMapRow[])list.ToArray(typeof(mcmd_MetaFieldMapRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldMapRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldMapRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFieldMap", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldMapRow(reader));
			}
			return (mcmd_MetaFieldMapRow[])list.ToArray(typeof(mcmd_MetaFieldMapRow));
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
				DataHelper.Update("mcmd_MetaFieldMap",
					SqlHelper.SqlParameter("@MetaFieldMapId", SqlDbType.Int, _MetaFieldMapId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
					SqlHelper.SqlParameter("@SrcMetaClassId", SqlDbType.Int, _SrcMetaClassId),
					SqlHelper.SqlParameter("@DestMetaClassId", SqlDbType.Int, _DestMetaClassId),
					SqlHelper.SqlParameter("@XSReferences", SqlDbType.NText, _XSReferences),
					SqlHelper.SqlParameter("@XSElements", SqlDbType.NText, _XSElements));
				return;
			}

			if (_state == DataRowState.Added)
			{
				_MetaFieldMapId = (int)DataHelper.Insert("mcmd_MetaFieldMap", ColumnMetaFieldMapId,
					SqlHelper.SqlParameter("@MetaFieldMapId", SqlDbType.Int, _MetaFieldMapId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
					SqlHelper.SqlParameter("@SrcMetaClassId", SqlDbType.Int, _SrcMetaClassId),
					SqlHelper.SqlParameter("@DestMetaClassId", SqlDbType.Int, _DestMetaClassId),
					SqlHelper.SqlParameter("@XSReferences", SqlDbType.NText, _XSReferences),
					SqlHelper.SqlParameter("@XSElements", SqlDbType.NText, _XSElements));
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes current record.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(this.MetaFieldMapId);
		}

		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("mcmd_MetaFieldMap", ColumnMetaFieldMapId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	} // End of mcmd_MetaFieldMapRow class
} // End of namespace
