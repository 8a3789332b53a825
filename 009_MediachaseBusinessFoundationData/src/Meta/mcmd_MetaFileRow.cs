using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// This class represents metaobject of type "mcmd_MetaFile" table and provides strong typed access to data stored in "mcmd_MetaFile" table.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType("mcmd_MetaFileRow")]
	[System.Diagnostics.DebuggerStepThrough()]
	[System.ComponentModel.DesignerCategory("code")]
	internal class mcmd_MetaFileRow
	{
		#region Column Definitions
		/// <summary>
		/// Binding to database field of "mcmd_MetaFile"."FileId" field.
		/// </summary>
		public const string ColumnFileId = "FileId";		// int Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFile"."FileUID" field.
		/// </summary>
		public const string ColumnFileUID = "FileUID";		// uniqueidentifier Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFile"."FileName" field.
		/// </summary>
		public const string ColumnFileName = "FileName";		// nvarchar(255) Not Null
		/// <summary>
		/// Binding to database field of "mcmd_MetaFile"."Length" field.
		/// </summary>
		public const string ColumnLength = "Length";		// int Not Null
		#endregion
		#region Fields
		private int? _FileId;
		private Guid _FileUID;
		private string _FileName;
		private int _Length;
		private DataRowState _state = DataRowState.Unchanged;
		#endregion
		#region Constructors and state
		/// <summary>
		/// Creates new <see cref="mcmd_MetaFileRow"/> instance. Sets state to Added.
		/// </summary>
		public mcmd_MetaFileRow()
		{
			_state = DataRowState.Added;
		}

		/// <summary>
		/// Loads the record with the specified primary key; an unknown key throws ArgumentException.
		/// </summary>
		public mcmd_MetaFileRow(int primaryKeyId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaFile", ColumnFileId, SqlDbType.Int, primaryKeyId))
			{
				if (!reader.Read())
					throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_MetaFile", ColumnFileId, primaryKeyId), "primaryKeyId");
				Load(reader);
			}
		}

		/// <summary>
		/// Creates new <see cref="mcmd_MetaFileRow"/> instance from the current record of the reader.
		/// </summary>
		public mcmd_MetaFileRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads data from specified data reader into this object instance.
		/// </summary>
		protected void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_FileId = (int)SqlHelper.DBNull2Null(reader[ColumnFileId]);
			_FileUID = (Guid)reader[ColumnFileUID];
			_FileName = (string)SqlHelper.DBNull2Null(reader[ColumnFileName]);
			_Length = (int)reader[ColumnLength];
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
			get { return _FileId; }
			set { _FileId = value; }
		}

		/// <summary>
		/// Gets value for <see cref="mcmd_MetaFileRow"/> field.
		/// </summary>
		public virtual int FileId
		{
			get
			{
				System.Diagnostics.Debug.Assert(this._FileId != null);
				return (int)_FileId;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFileRow"/> field.
		/// </summary>
		public virtual Guid FileUID
		{
			get { return _FileUID; }
			set
			{
				_FileUID = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFileRow"/> field.
		/// </summary>
		public virtual string FileName
		{
			get { return _FileName; }
			set
			{
				_FileName = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets or sets value for <see cref="mcmd_MetaFileRow"/> field.
		/// </summary>
		public virtual int Length
		{
			get { return _Length; }
			set
			{
				_Length = value;
				if(_state == DataRowState.Unchanged)
					_state = DataRowState.Modified;
			}
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFileRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFileRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFile"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileRow(reader));
			}
			return (mcmd_MetaFileRow[])list.ToArray(typeof(mcmd_MetaFileRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFileRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFileRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFile", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileRow(reader));
			}
			return (mcmd_MetaFileRow[])list.ToArray(typeof(mcmd_MetaFileRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFileRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFileRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFile", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileRow(reader));
			}
			return (mcmd_MetaFileRow[])list.ToArray(typeof(mcmd_MetaFileRow));
		}

		/// <summary>
		/// Gets the records of <see cref="mcmd_MetaFileRow"/> type as array.
		/// </summary>
		public static mcmd_MetaFileRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFile", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileRow(reader));
			}
			return (mcmd_MetaFileRow[])list.ToArray(typeof(mcmd_MetaFileRow));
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
				DataHelper.Update("mcmd_MetaFile",
					SqlHelper.SqlParameter("@FileId", SqlDbType.Int, _FileId),
					SqlHelper.SqlParameter("@FileUID", SqlDbType.UniqueIdentifier, _FileUID),
					SqlHelper.SqlParameter("@FileName", SqlDbType.NVarChar, 255, _FileName),
					SqlHelper.SqlParameter("@Length", SqlDbType.Int, _Length));
				return;
			}

			if (_state == DataRowState.Added)
			{
				_FileId = (int)DataHelper.Insert("mcmd_MetaFile", ColumnFileId,
					SqlHelper.SqlParameter("@FileId", SqlDbType.Int, _FileId),
					SqlHelper.SqlParameter("@FileUID", SqlDbType.UniqueIdentifier, _FileUID),
					SqlHelper.SqlParameter("@FileName", SqlDbType.NVarChar, 255, _FileName),
					SqlHelper.SqlParameter("@Length", SqlDbType.Int, _Length));
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Deletes current record.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(this.FileId);
		}

		/// <summary>
		/// Deletes record with specified primary key value from table.
		/// </summary>
		public static void Delete(int primaryKeyId)
		{
			DataHelper.Delete("mcmd_MetaFile", ColumnFileId, SqlDbType.Int, primaryKeyId);
		}
		#endregion
	} // End of mcmd_MetaFileRow class
} // End of namespace
