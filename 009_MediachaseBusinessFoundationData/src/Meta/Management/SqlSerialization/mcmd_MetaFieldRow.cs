using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaField" table and provides strong typed access to data stored in "mcmd_MetaField" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaFieldRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	public class mcmd_MetaFieldRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."MetaFieldId" field.
		/// </summary>
		public const string ColumnMetaFieldId = "MetaFieldId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."MetaClassId" field.
		/// </summary>
		public const string ColumnMetaClassId = "MetaClassId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."Name" field.
		/// </summary>
		public const string ColumnName = "Name";		// nvarchar(50) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."FriendlyName" field.
		/// </summary>
		public const string ColumnFriendlyName = "FriendlyName";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."TypeName" field.
		/// </summary>
		public const string ColumnTypeName = "TypeName";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."Nullable" field.
		/// </summary>
		public const string ColumnNullable = "Nullable";		// bit Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."ReadOnly" field.
		/// </summary>
		public const string ColumnReadOnly = "ReadOnly";		// bit Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."DefaultValue" field.
		/// </summary>
		public const string ColumnDefaultValue = "DefaultValue";		// nvarchar(255) Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."XSAttributes" field.
		/// </summary>
		public const string ColumnXSAttributes = "XSAttributes";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."XSDataSource" field.
		/// </summary>
		public const string ColumnXSDataSource = "XSDataSource";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."Owner" field.
		/// </summary>
		public const string ColumnOwner = "Owner";		// nvarchar(255) Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaField"."AccessLevel" field.
		/// </summary>
		public const string ColumnAccessLevel = "AccessLevel";		// int Not Null
		#endregion
		#region Fields
		private int? _MetaFieldId;
		private int _MetaClassId;
		private string _Name;
		private string _FriendlyName;
		private string _TypeName;
		private bool _Nullable;
		private bool _ReadOnly;
		private string _DefaultValue;
		private string _XSAttributes;
		private string _XSDataSource;
		private string _Owner;
		private int _AccessLevel;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		#region Constructors and state
		/// <summary>
		/// Creates new <see cref="mcmd_MetaFieldRow"/> instance. Sets state to Added.
		/// </summary>
		public mcmd_MetaFieldRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Loads the record with the specified primary key; an unknown key throws ArgumentException.
		/// </summary>
		public mcmd_MetaFieldRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaField", ColumnMetaFieldId, SqlDbType.Int, primaryKeyId))
			{
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaField", ColumnMetaFieldId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaFieldRow"/> instance from the current record of the reader.
		/// </summary>
		public mcmd_MetaFieldRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_MetaFieldId = (int)SqlHelper.DBNull2Null(reader[ColumnMetaFieldId]);
			_MetaClassId = (int)reader[ColumnMetaClassId];
			_Name = (string)SqlHelper.DBNull2Null(reader[ColumnName]);
			_FriendlyName = (string)SqlHelper.DBNull2Null(reader[ColumnFriendlyName]);
			_TypeName = (string)SqlHelper.DBNull2Null(reader[ColumnTypeName]);
			_Nullable = (bool)reader[ColumnNullable];
			_ReadOnly = (bool)reader[ColumnReadOnly];
			_DefaultValue = (string)SqlHelper.DBNull2Null(reader[ColumnDefaultValue]);
			_XSAttributes = (string)SqlHelper.DBNull2Null(reader[ColumnXSAttributes]);
			_XSDataSource = (string)SqlHelper.DBNull2Null(reader[ColumnXSDataSource]);
			_Owner = (string)SqlHelper.DBNull2Null(reader[ColumnOwner]);
			_AccessLevel = (int)reader[ColumnAccessLevel];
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
			get { return _MetaFieldId; }
			set { _MetaFieldId = value; }
		}

		/// <summary>
		/// Gets value for <see cref="mcmd_MetaFieldRow"/> field.
		/// </summary>
		public virtual int MetaFieldId
		{
			get
			{
				System.Diagnostics.Debug.Assert(this._MetaFieldId != null);
				return (int)_MetaFieldId;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
		/// </summary>
		public virtual string TypeName
		{
			get { return _TypeName; }
			set
			{
				_TypeName = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
		/// </summary>
		public virtual bool Nullable
		{
			get { return _Nullable; }
			set
			{
				_Nullable = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
		/// </summary>
		public virtual bool ReadOnly
		{
			get { return _ReadOnly; }
			set
			{
				_ReadOnly = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
		/// </summary>
		public virtual string DefaultValue
		{
			get { return _DefaultValue; }
			set
			{
				_DefaultValue = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
		/// </summary>
		public virtual string XSDataSource
		{
			get { return _XSDataSource; }
			set
			{
				_XSDataSource = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaFieldRow"/> field.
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
		/// Gets the records of <see cref="mcmd_MetaFieldRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaField"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldRow(reader));
			}
			return (mcmd_MetaFieldRow[])list.ToArray(typeof(mcmd_MetaFieldRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaField", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldRow(reader));
			}
			return (mcmd_MetaFieldRow[])list.ToArray(typeof(mcmd_MetaFieldRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaField", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldRow(reader));
			}
			return (mcmd_MetaFieldRow[])list.ToArray(typeof(mcmd_MetaFieldRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFieldRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFieldRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaField", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFieldRow(reader));
			}
			return (mcmd_MetaFieldRow[])list.ToArray(typeof(mcmd_MetaFieldRow));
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
				DataHelper.Update("mcmd_MetaField",
					SqlHelper.SqlParameter("@MetaFieldId", SqlDbType.Int, _MetaFieldId),
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName),
					SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 255, _TypeName),
					SqlHelper.SqlParameter("@Nullable", SqlDbType.Bit, _Nullable),
					SqlHelper.SqlParameter("@ReadOnly", SqlDbType.Bit, _ReadOnly),
					SqlHelper.SqlParameter("@DefaultValue", SqlDbType.NVarChar, 255, _DefaultValue),
					SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes),
					SqlHelper.SqlParameter("@XSDataSource", SqlDbType.NText, _XSDataSource),
					SqlHelper.SqlParameter("@Owner", SqlDbType.NVarChar, 255, _Owner),
					SqlHelper.SqlParameter("@AccessLevel", SqlDbType.Int, _AccessLevel));
				return;
			}

			if (_state == DataRowState.Added)
			{
				_MetaFieldId = (int)DataHelper.Insert("mcmd_MetaField", ColumnMetaFieldId,
					SqlHelper.SqlParameter("@MetaFieldId", SqlDbType.Int, _MetaFieldId),
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName),
					SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 255, _TypeName),
					SqlHelper.SqlParameter("@Nullable", SqlDbType.Bit, _Nullable),
					SqlHelper.SqlParameter("@ReadOnly", SqlDbType.Bit, _ReadOnly),
					SqlHelper.SqlParameter("@DefaultValue", SqlDbType.NVarChar, 255, _DefaultValue),
					SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes),
					SqlHelper.SqlParameter("@XSDataSource", SqlDbType.NText, _XSDataSource),
					SqlHelper.SqlParameter("@Owner", SqlDbType.NVarChar, 255, _Owner),
					SqlHelper.SqlParameter("@AccessLevel", SqlDbType.Int, _AccessLevel));
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes current record.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(this.MetaFieldId);
		}

		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("mcmd_MetaField", ColumnMetaFieldId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	} // End of mcmd_MetaFieldRow class
} // End of namespace
