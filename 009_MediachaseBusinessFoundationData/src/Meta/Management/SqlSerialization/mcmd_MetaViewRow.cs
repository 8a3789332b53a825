using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaView" table and provides strong typed access to data stored in "mcmd_MetaView" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaViewRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	public class mcmd_MetaViewRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."MetaViewId" field.
		/// </summary>
		public const string ColumnMetaViewId = "MetaViewId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."MetaClassId" field.
		/// </summary>
		public const string ColumnMetaClassId = "MetaClassId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."Name" field.
		/// </summary>
		public const string ColumnName = "Name";		// nvarchar(50) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."FriendlyName" field.
		/// </summary>
		public const string ColumnFriendlyName = "FriendlyName";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."Card" field.
		/// </summary>
		public const string ColumnCard = "Card";		// nvarchar(50) Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."XSAttributes" field.
		/// </summary>
		public const string ColumnXSAttributes = "XSAttributes";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."XSFilters" field.
		/// </summary>
		public const string ColumnXSFilters = "XSFilters";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."XSSorts" field.
		/// </summary>
		public const string ColumnXSSorts = "XSSorts";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."XSAvailableFields" field.
		/// </summary>
		public const string ColumnXSAvailableFields = "XSAvailableFields";		// ntext Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."Owner" field.
		/// </summary>
		public const string ColumnOwner = "Owner";		// nvarchar(255) Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaView"."AccessLevel" field.
		/// </summary>
		public const string ColumnAccessLevel = "AccessLevel";		// int Not Null
		#endregion
		#region Fields
		private int? _MetaViewId;
		private int _MetaClassId;
		private string _Name;
		private string _FriendlyName;
		private string _Card;
		private string _XSAttributes;
		private string _XSFilters;
		private string _XSSorts;
		private string _XSAvailableFields;
		private string _Owner;
		private int _AccessLevel;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		#region Constructors and state
		/// <summary>
		/// Creates new <see cref="mcmd_MetaViewRow"/> instance. Sets state to Added.
		/// </summary>
		public mcmd_MetaViewRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Loads the record with the specified primary key; an unknown key throws ArgumentException.
		/// </summary>
		public mcmd_MetaViewRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaView", ColumnMetaViewId, SqlDbType.Int, primaryKeyId))
			{
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaView", ColumnMetaViewId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaViewRow"/> instance from the current record of the reader.
		/// </summary>
		public mcmd_MetaViewRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_MetaViewId = (int)SqlHelper.DBNull2Null(reader[ColumnMetaViewId]);
			_MetaClassId = (int)reader[ColumnMetaClassId];
			_Name = (string)SqlHelper.DBNull2Null(reader[ColumnName]);
			_FriendlyName = (string)SqlHelper.DBNull2Null(reader[ColumnFriendlyName]);
			_Card = (string)SqlHelper.DBNull2Null(reader[ColumnCard]);
			_XSAttributes = (string)SqlHelper.DBNull2Null(reader[ColumnXSAttributes]);
			_XSFilters = (string)SqlHelper.DBNull2Null(reader[ColumnXSFilters]);
			_XSSorts = (string)SqlHelper.DBNull2Null(reader[ColumnXSSorts]);
			_XSAvailableFields = (string)SqlHelper.DBNull2Null(reader[ColumnXSAvailableFields]);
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
			get { return _MetaViewId; }
			set { _MetaViewId = value; }
		}

		/// <summary>
		/// Gets value for <see cref="mcmd_MetaViewRow"/> field.
		/// </summary>
		public virtual int MetaViewId
		{
			get
			{
				System.Diagnostics.Debug.Assert(this._MetaViewId != null);
				return (int)_MetaViewId;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
		/// </summary>
		public virtual string Card
		{
			get { return _Card; }
			set
			{
				_Card = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
		/// </summary>
		public virtual string XSFilters
		{
			get { return _XSFilters; }
			set
			{
				_XSFilters = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
		/// </summary>
		public virtual string XSSorts
		{
			get { return _XSSorts; }
			set
			{
				_XSSorts = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
		/// </summary>
		public virtual string XSAvailableFields
		{
			get { return _XSAvailableFields; }
			set
			{
				_XSAvailableFields = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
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
		/// Gets or sets value for <see cref="mcmd_MetaViewRow"/> field.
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
		/// Gets the records of <see cref="mcmd_MetaViewRow"/> type as array.
		/// </summary>
		public static mcmd_MetaViewRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaView"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaViewRow(reader));
			}
			return (mcmd_MetaViewRow[])list.ToArray(typeof(mcmd_MetaViewRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaViewRow"/> type as array.
		/// </summary>
		public static mcmd_MetaViewRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaView", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaViewRow(reader));
			}
			return (mcmd_MetaViewRow[])list.ToArray(typeof(mcmd_MetaViewRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaViewRow"/> type as array.
		/// </summary>
		public static mcmd_MetaViewRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaView", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaViewRow(reader));
			}
			return (mcmd_MetaViewRow[])list.ToArray(typeof(mcmd_MetaViewRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaViewRow"/> type as array.
		/// </summary>
		public static mcmd_MetaViewRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaView", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaViewRow(reader));
			}
			return (mcmd_MetaViewRow[])list.ToArray(typeof(mcmd_MetaViewRow));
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
				DataHelper.Update("mcmd_MetaView",
					SqlHelper.SqlParameter("@MetaViewId", SqlDbType.Int, _MetaViewId),
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName),
					SqlHelper.SqlParameter("@Card", SqlDbType.NVarChar, 50, _Card),
					SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes),
					SqlHelper.SqlParameter("@XSFilters", SqlDbType.NText, _XSFilters),
					SqlHelper.SqlParameter("@XSSorts", SqlDbType.NText, _XSSorts),
					SqlHelper.SqlParameter("@XSAvailableFields", SqlDbType.NText, _XSAvailableFields),
					SqlHelper.SqlParameter("@Owner", SqlDbType.NVarChar, 255, _Owner),
					SqlHelper.SqlParameter("@AccessLevel", SqlDbType.Int, _AccessLevel));
				return;
			}

			if (_state == DataRowState.Added)
			{
				_MetaViewId = (int)DataHelper.Insert("mcmd_MetaView", ColumnMetaViewId,
					SqlHelper.SqlParameter("@MetaViewId", SqlDbType.Int, _MetaViewId),
					SqlHelper.SqlParameter("@MetaClassId", SqlDbType.Int, _MetaClassId),
					SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 255, _FriendlyName),
					SqlHelper.SqlParameter("@Card", SqlDbType.NVarChar, 50, _Card),
					SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes),
					SqlHelper.SqlParameter("@XSFilters", SqlDbType.NText, _XSFilters),
					SqlHelper.SqlParameter("@XSSorts", SqlDbType.NText, _XSSorts),
					SqlHelper.SqlParameter("@XSAvailableFields", SqlDbType.NText, _XSAvailableFields),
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
			Delete(this.MetaViewId);
		}

		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("mcmd_MetaView", ColumnMetaViewId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	} // End of mcmd_MetaViewRow class
} // End of namespace
