using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Core.Database
{
	/// <summary>
	/// Database row of the mcweb_FormDocument table
	/// </summary>
	public class mcweb_FormDocumentRow
	{
		private int? _FormDocumentId;
		private string _MetaClassName;
		private string _FormDocumentName;
		private string _MetaUITypeId;
		private string _FormDocumentXml;
		/// <summary>
		/// New rows stay Added until Update inserts them; setters move loaded rows to Modified.
		/// </summary>
		private DataRowState _state = DataRowState.Unchanged;

		/// <summary>
		/// Default constructor
		/// </summary>
		public mcweb_FormDocumentRow()
		{
			_state = DataRowState.Added;
		}

		public mcweb_FormDocumentRow(int FormDocumentId)
		{
			using (IDataReader reader = DataHelper.Select("mcweb_FormDocument", "FormDocumentId", SqlDbType.Int, FormDocumentId))
			{
				if (reader.Read())
					Load(reader);
				else
					throw new Exception(String.Format("Record with {0}.{1}={2} not found", "mcweb_FormDocument", "FormDocumentId", FormDocumentId));
			}
		}

		public mcweb_FormDocumentRow(IDataReader reader)
		{
			Load(reader);
		}

		/// <summary>
		/// Loads object from database reader
		/// </summary>
		/// <param name="reader">Open Db reader</param>
		protected virtual void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			_FormDocumentId = (int)SqlHelper.DBNull2Null(reader["FormDocumentId"]);
			_MetaClassName = (string)SqlHelper.DBNull2Null(reader["MetaClassName"]);
			_FormDocumentName = (string)SqlHelper.DBNull2Null(reader["FormDocumentName"]);
			_MetaUITypeId = (string)SqlHelper.DBNull2Null(reader["MetaUITypeId"]);
			_FormDocumentXml = (string)SqlHelper.DBNull2Null(reader["FormDocumentXml"]);
		}

		/// <summary>
		/// Gets the primary key identifier.
		/// </summary>
		public virtual int FormDocumentId
		{
			get { return _FormDocumentId.Value; }
		}

		/// <summary>
		/// Name of the meta class the form belongs to.
		/// </summary>
		public virtual string MetaClassName
		{
			get { return _MetaClassName; }
			set { _MetaClassName = value; SetModified(); }
		}

		public virtual string FormDocumentName
		{
			get { return _FormDocumentName; }
			set { _FormDocumentName = value; SetModified(); }
		}

		/// <summary>
		/// The meta UI type (form type) of the document.
		/// </summary>
		public virtual string MetaUITypeId
		{
			get { return _MetaUITypeId; }
			set { _MetaUITypeId = value; SetModified(); }
		}

		public virtual string FormDocumentXml
		{
			get { return _FormDocumentXml; }
			set { _FormDocumentXml = value; SetModified(); }
		}

		private void SetModified()
		{
			if (_state == DataRowState.Unchanged)
				_state = DataRowState.Modified;
		}

		/// <summary>
		/// List rows from mcweb_FormDocument and returns array of mcweb_FormDocumentRow.
		/// </summary>
		/// <param name="filters">filter expression. example: MetaClassName='Task',...</param>
		/// <returns></returns>
		public static mcweb_FormDocumentRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = DataHelper.List("mcweb_FormDocument", filters))
			{
				while (reader.Read())
					list.Add(new mcweb_FormDocumentRow(reader));
			}

			return (mcweb_FormDocumentRow[])list.ToArray(typeof(mcweb_FormDocumentRow));
		}

		/// <summary>
		/// Saves this instance to database
		/// </summary>
		public virtual void Update()
		{
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update("mcweb_FormDocument",
					SqlHelper.SqlParameter("@FormDocumentId", SqlDbType.Int, this._FormDocumentId),
					SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, this._MetaClassName),
					SqlHelper.SqlParameter("@FormDocumentName", SqlDbType.NVarChar, 50, this._FormDocumentName),
					SqlHelper.SqlParameter("@MetaUITypeId", SqlDbType.NVarChar, 50, this._MetaUITypeId),
					SqlHelper.SqlParameter("@FormDocumentXml", SqlDbType.NText, this._FormDocumentXml));
			}
			else if (_state == DataRowState.Added)
			{
				_FormDocumentId = (int)DataHelper.Insert("mcweb_FormDocument", "FormDocumentId",
					SqlHelper.SqlParameter("@FormDocumentId", SqlDbType.Int, this._FormDocumentId),
					SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, this._MetaClassName),
					SqlHelper.SqlParameter("@FormDocumentName", SqlDbType.NVarChar, 50, this._FormDocumentName),
					SqlHelper.SqlParameter("@MetaUITypeId", SqlDbType.NVarChar, 50, this._MetaUITypeId),
					SqlHelper.SqlParameter("@FormDocumentXml", SqlDbType.NText, this._FormDocumentXml));
				_state = DataRowState.Unchanged;
			}
		}

		/// <summary>
		/// Delete this instance from database
		/// </summary>
		public static void Delete(int FormDocumentId)
		{
			DataHelper.Delete("mcweb_FormDocument", "FormDocumentId", SqlDbType.Int, FormDocumentId);
		}
	}
}
