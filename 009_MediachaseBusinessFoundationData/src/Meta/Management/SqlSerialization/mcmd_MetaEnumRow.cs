using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaEnum" table and provides strong typed access to data stored in "mcmd_MetaEnum" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaEnumRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	public class mcmd_MetaEnumRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."MetaEnumId" field.
		/// </summary>
		public const string ColumnMetaEnumId = "MetaEnumId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."Id" field.
		/// </summary>
		public const string ColumnId = "Id";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."TypeName" field.
		/// </summary>
		public const string ColumnTypeName = "TypeName";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."FriendlyName" field.
		/// </summary>
		public const string ColumnFriendlyName = "FriendlyName";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."OrderId" field.
		/// </summary>
		public const string ColumnOrderId = "OrderId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."Owner" field.
		/// </summary>
		public const string ColumnOwner = "Owner";		// nvarchar(255) Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaEnum"."AccessLevel" field.
		/// </summary>
		public const string ColumnAccessLevel = "AccessLevel";		// int Not Null
		#endregion
		#region Fields
		private int? _MetaEnumId;
		private int _Id;
		private string _TypeName;
		private string _FriendlyName;
		private int _OrderId;
		private string _Owner;
		private int _AccessLevel;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		#region Constructors and state
		/// <summary>
		/// Creates new <see cref="mcmd_MetaEnumRow"/> instance. Sets state to Added.
		/// </summary>
		public mcmd_MetaEnumRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Loads the record with the specified primary key; an unknown key throws ArgumentException.
		/// </summary>
		public mcmd_MetaEnumRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaEnum", ColumnMetaEnumId, SqlDbType.Int, primaryKeyId))
			{
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaEnum", ColumnMetaEnumId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaEnumRow"/> instance from the current record of the reader.
		/// </summary>
		public mcmd_MetaEnumRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_MetaEnumId = (int)SqlHelper.DBNull2Null(reader[ColumnMetaEnumId]);
			_Id = (int)reader[ColumnId];
			_TypeName = (string)SqlHelper.DBNull2Null(reader[ColumnTypeName]);
			_FriendlyName = (string)SqlHelper.DBNull2Null(reader[ColumnFriendlyName]);
			_OrderId = (int)reader[ColumnOrderId];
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
			get { return _MetaEnumId; }
			set { _MetaEnumId = value; }
		}

		/// <summary>
		/// Gets value for <see cref="mcmd_MetaEnumRow"/> field.
		/// </summary>
		public virtual int MetaEnumId
		{
			get
			{
				System.Diagnostics.Debug.Assert(this._MetaEnumId != null);
				return (int)_MetaEnumId;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaEnumRow"/> field.
		/// </summary>
		public virtual int Id
		{
			get { return _Id; }
			set
			{
				_Id = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaEnumRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaEnumRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaEnumRow"/> field.
		/// </summary>
		public virtual int OrderId
		{
			get { return _OrderId; }
			set
			{
				_OrderId = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaEnumRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaEnumRow"/> field.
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
		/// Gets the records of <see cref="mcmd_MetaEnumRow"/> type as array.
		/// </summary>
		public static mcmd_MetaEnumRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaEnum"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaEnumRow(reader));
			}
			return (mcmd_MetaEnumRow[])list.ToArray(typeof(mcmd_MetaEnumRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaEnumRow"/> type as array.
		/// </summary>
		public static mcmd_MetaEnumRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaEnum", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaEnumRow(reader));
			}
			return (mcmd_MetaEnumRow[])list.ToArray(typeof(mcmd_MetaEnumRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaEnumRow"/> type as array.
		/// </summary>
		public static mcmd_MetaEnumRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaEnum", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaEnumRow(reader));
			}
			return (mcmd_MetaEnumRow[])list.ToArray(typeof(mcmd_MetaEnumRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaEnumRow"/> type as array.
		/// </summary>
		public static mcmd_MetaEnumRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaEnum", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaEnumRow(reader));
			}
			return (mcmd_MetaEnumRow[])list.ToArray(typeof(mcmd_MetaEnumRow));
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
				DataHelper.Update("mcmd_MetaEnum",
					SqlHelper.SqlParameter("@MetaEnumId", SqlDbType.Int, _MetaEnumId),
					SqlHelper.SqlParameter("@Id", SqlDbType.Int, _Id),
					SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 255, _TypeName),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName),
					SqlHelper.SqlParameter("@OrderId", SqlDbType.Int, _OrderId),
					SqlHelper.SqlParameter("@Owner", SqlDbType.NVarChar, 255, _Owner),
					SqlHelper.SqlParameter("@AccessLevel", SqlDbType.Int, _AccessLevel));
				return;
			}

			if (_state == DataRowState.Added)
			{
				_MetaEnumId = (int)DataHelper.Insert("mcmd_MetaEnum", ColumnMetaEnumId,
					SqlHelper.SqlParameter("@MetaEnumId", SqlDbType.Int, _MetaEnumId),
					SqlHelper.SqlParameter("@Id", SqlDbType.Int, _Id),
					SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 255, _TypeName),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName),
					SqlHelper.SqlParameter("@OrderId", SqlDbType.Int, _OrderId),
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
			Delete(this.MetaEnumId);
		}

		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("mcmd_MetaEnum", ColumnMetaEnumId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	} // End of mcmd_MetaEnumRow class
} // End of namespace
