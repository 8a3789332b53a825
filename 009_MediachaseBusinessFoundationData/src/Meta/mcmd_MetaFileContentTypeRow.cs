/*
 * Maps rows of the mcmd_MetaFileContentType table to objects that track their own change state. A
 * row comes into being in one of three ways: empty with state Added, by key through
 * DataHelper.Select, or from a reader that one of the List overloads has already moved onto a row.
 * Load fills the four fields and marks the row Unchanged, and each setter moves an Unchanged row
 * to Modified. Update uses that state to choose between DataHelper.Update, DataHelper.Insert or
 * doing nothing. The static List, GetReader and GetTable methods pass the table name and any
 * filters or sorting to DataHelper, and Delete removes a row by ContentTypeId.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.Data.SqlClient;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	internal class mcmd_MetaFileContentTypeRow
	{
		private int _ContentTypeId;
		private string _Extension;
		private string _ContentTypeString;
		private string _FriendlyName;
		/// <summary>
		/// Added and Modified decide what Update writes; Deleted is set by Delete, after which
		/// Update writes nothing.
		/// </summary>
		DataRowState _state=DataRowState.Unchanged;

		public mcmd_MetaFileContentTypeRow()
		{
			// A new row starts as Added so that the first Update inserts it. The setters keep it
			// Added, because they only move Unchanged to Modified. ContentTypeId stays 0 until it
			// is set, and the insert sends that value.
			_state=DataRowState.Added;
			_Extension=null;
			_FriendlyName=null;
		}

		public mcmd_MetaFileContentTypeRow(int ContentTypeId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaFileContentType", "ContentTypeId", ContentTypeId))
			{
				// When the key matches no row this throws ArgumentException; for id 7 the message
				// is "Record with mcmd_MetaFileContentType.ContentTypeId=7 not found".
				if (reader.Read())
					Load(reader);
				else
					throw new ArgumentException(string.Format("Record with {0}.{1}={2} not found", "mcmd_MetaFileContentType", "ContentTypeId", ContentTypeId));
			}
		}

		/// <summary>
		/// Used by the List overloads; the reader must already be on a row, because Load reads
		/// columns without calling Read.
		/// </summary>
		private mcmd_MetaFileContentTypeRow(IDataReader reader)
		{
			Load(reader);
		}
		
		protected virtual void Load(IDataReader reader)
		{
			_state=DataRowState.Unchanged;
			_ContentTypeId=(int)SqlHelper.DBNull2Null(reader["ContentTypeId"]);
			_Extension=(string)SqlHelper.DBNull2Null(reader["Extension"]);
			_ContentTypeString=(string)SqlHelper.DBNull2Null(reader["ContentTypeString"]);
			_FriendlyName=(string)SqlHelper.DBNull2Null(reader["FriendlyName"]);
		}
		
		/// <summary>
		/// Wraps the int key, so it is never null.
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get { return _ContentTypeId;}
		}
		
		public virtual int ContentTypeId
		{
			get { return _ContentTypeId;}
			set {
				_ContentTypeId=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public virtual string Extension
		{
			get { return _Extension;}
			set {
				_Extension=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public virtual string ContentTypeString
		{
			get { return _ContentTypeString;}
			set {
				_ContentTypeString=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public virtual string FriendlyName
		{
			get { return _FriendlyName;}
			set {
				_FriendlyName=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public static mcmd_MetaFileContentTypeRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFileContentType"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileContentTypeRow(reader));
			}
			return (mcmd_MetaFileContentTypeRow[]) list.ToArray(typeof(mcmd_MetaFileContentTypeRow));
		}


		public static mcmd_MetaFileContentTypeRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFileContentType", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileContentTypeRow(reader));
			}
			return (mcmd_MetaFileContentTypeRow[]) list.ToArray(typeof(mcmd_MetaFileContentTypeRow));
		}

		public static mcmd_MetaFileContentTypeRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFileContentType", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileContentTypeRow(reader));
			}
			return (mcmd_MetaFileContentTypeRow[]) list.ToArray(typeof(mcmd_MetaFileContentTypeRow));
		}

		public static mcmd_MetaFileContentTypeRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFileContentType", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaFileContentTypeRow(reader));
			}
			return (mcmd_MetaFileContentTypeRow[]) list.ToArray(typeof(mcmd_MetaFileContentTypeRow));
		}

		/// <summary>
		/// Pages by reading rows in order: it skips the first start rows, then builds up to count
		/// rows. For example, start=2 and count=3 over ten rows returns the third to fifth rows. A
		/// count of 0 or less returns an empty array. A negative start never reaches 0, so it also
		/// returns an empty array.
		/// </summary>
		public static mcmd_MetaFileContentTypeRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFileContentType", filters, sorting))
			{
				// Read runs before the count test, so one extra row is fetched after the page is
				// full before the loop stops.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcmd_MetaFileContentTypeRow(reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			return (mcmd_MetaFileContentTypeRow[]) list.ToArray(typeof(mcmd_MetaFileContentTypeRow));
		}

		/// <summary>
		/// Same paging as the overload above, with sorting only and no filters.
		/// </summary>
		public static mcmd_MetaFileContentTypeRow[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaFileContentType", sorting.ToArray()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcmd_MetaFileContentTypeRow(reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			return (mcmd_MetaFileContentTypeRow[]) list.ToArray(typeof(mcmd_MetaFileContentTypeRow));
		}

		public static int GetTotalCount(params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount("mcmd_MetaFileContentType", filters);
		}

		/// <summary>
		/// The reader is returned open; the caller owns it and must dispose it.
		/// </summary>
		public static IDataReader GetReader()
		{
			return DataHelper.List("mcmd_MetaFileContentType");
		}
		
		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("mcmd_MetaFileContentType", filters);
		}
		
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("mcmd_MetaFileContentType", filters, sorting);
		}

		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("mcmd_MetaFileContentType");
		}

		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("mcmd_MetaFileContentType", filters);
		}
		
		
		/// <summary>
		/// A Modified row sends all four columns keyed by ContentTypeId, but its state stays
		/// Modified, so each later call sends the update again. An Added row is inserted and then
		/// becomes Unchanged. Unchanged and Deleted rows write nothing.
		/// </summary>
		public virtual void Update()
		{
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update("mcmd_MetaFileContentType", new SqlParameter[]{
					SqlHelper.SqlParameter("@ContentTypeId", SqlDbType.Int, _ContentTypeId),
					SqlHelper.SqlParameter("@Extension", SqlDbType.NVarChar, 10, _Extension),
					SqlHelper.SqlParameter("@ContentTypeString", SqlDbType.NVarChar, 255, _ContentTypeString),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 50, _FriendlyName)
				});
			}
			else if(_state == DataRowState.Added)
			{
				DataHelper.Insert("mcmd_MetaFileContentType", new SqlParameter[]{
					SqlHelper.SqlParameter("@ContentTypeId", SqlDbType.Int, _ContentTypeId),
					SqlHelper.SqlParameter("@Extension", SqlDbType.NVarChar, 10, _Extension),
					SqlHelper.SqlParameter("@ContentTypeString", SqlDbType.NVarChar, 255, _ContentTypeString),
					SqlHelper.SqlParameter("@FriendlyName", SqlDbType.NVarChar, 50, _FriendlyName)
				});
				_state = DataRowState.Unchanged;
			}
		}

		
		/// <summary>
		/// Marks the object Deleted, then removes the row by its current ContentTypeId; the field
		/// values stay in memory.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(_ContentTypeId);
		}

		public static void Delete(int ContentTypeId)
		{
			DataHelper.Delete("mcmd_MetaFileContentType", "ContentTypeId", ContentTypeId);
		}
	}
}
