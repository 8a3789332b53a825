/*
 * Maps one row of the mcweb_MetaViewPreference table to an object and tracks its DataRowState so
 * that Update knows whether to insert or update. Instances come from the public constructor (a new
 * Added row), the id constructor (loaded or throws), or the List overloads, which wrap each reader
 * row through the private reader constructor. The static GetReader, GetTable and GetTotalCount
 * methods pass straight through to DataHelper for callers that want raw data instead of row
 * objects.
 */
using System;
using System.Collections;
using System.Data;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Core.Database
{
	public class mcweb_MetaViewPreferenceRow
	{
		#region private fields and constructors
		private int _MetaViewPreferenceId;
		private string _MetaViewName;
		private int? _PrincipalId;
		private string _XSMetaViewPreference;
		/// <summary>
		/// State flow: new rows start as Added, Load sets Unchanged, setters move Unchanged to
		/// Modified only, and inserting sets Unchanged again.
		/// </summary>
		private DataRowState _state = DataRowState.Unchanged;

		public mcweb_MetaViewPreferenceRow()
		{
			_state = DataRowState.Added;
			_PrincipalId = null;
		}

		public mcweb_MetaViewPreferenceRow(int MetaViewPreferenceId)
		{
			// Selects by primary key and reads only the first row; no row raises an Exception
			// naming the table, column and value.
			using (IDataReader reader = DataHelper.Select("mcweb_MetaViewPreference", "MetaViewPreferenceId", MetaViewPreferenceId))
			{
				if (reader.Read())
				{
					Load(reader);
				}
				else
				{
					throw new Exception(string.Format("Record with {0}.{1}={2} not found", "mcweb_MetaViewPreference", "MetaViewPreferenceId", MetaViewPreferenceId));
				}
			}
		}

		/// <summary>
		/// Private because it trusts the caller to have already positioned the reader on a row; it
		/// reads the current row without advancing.
		/// </summary>
		private mcweb_MetaViewPreferenceRow(IDataReader reader)
		{
			Load(reader);
		}

		protected virtual void Load(IDataReader reader)
		{
			_state = DataRowState.Unchanged;
			// DBNull2Null turns DBNull into null; the non-nullable int casts of the id would throw
			// on a null key, while PrincipalId accepts it.
			_MetaViewPreferenceId = (int)SqlHelper.DBNull2Null(reader["MetaViewPreferenceId"]);
			_MetaViewName = (string)SqlHelper.DBNull2Null(reader["MetaViewName"]);
			_PrincipalId = (int?)SqlHelper.DBNull2Null(reader["PrincipalId"]);
			_XSMetaViewPreference = (string)SqlHelper.DBNull2Null(reader["XSMetaViewPreference"]);
		}
		#endregion

		#region public properties
		/// <summary>
		/// Same value as MetaViewPreferenceId, exposed as nullable; an unsaved row reports 0 until
		/// Update inserts it.
		/// </summary>
		public virtual Int32? PrimaryKeyId
		{
			get { return _MetaViewPreferenceId; }
		}

		public virtual int MetaViewPreferenceId
		{
			get { return _MetaViewPreferenceId; }
		}


		public virtual string MetaViewName
		{
			get { return _MetaViewName; }
			set
			{
				_MetaViewName = value;
				// Only Unchanged becomes Modified, so an Added row that is edited before saving is
				// still inserted rather than updated.
				if (_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual int? PrincipalId
		{
			get { return _PrincipalId; }
			set
			{
				_PrincipalId = value;
				if (_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}

		public virtual string XSMetaViewPreference
		{
			get { return _XSMetaViewPreference; }
			set
			{
				_XSMetaViewPreference = value;
				if (_state == DataRowState.Unchanged) _state = DataRowState.Modified;
			}
		}
		#endregion

		#region public methods
		public static mcweb_MetaViewPreferenceRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcweb_MetaViewPreference"))
			{
				while (reader.Read())
				{
					list.Add(new mcweb_MetaViewPreferenceRow(reader));
				}
			}
			return (mcweb_MetaViewPreferenceRow[])list.ToArray(typeof(mcweb_MetaViewPreferenceRow));
		}

		public static mcweb_MetaViewPreferenceRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcweb_MetaViewPreference", sorting))
			{
				while (reader.Read())
				{
					list.Add(new mcweb_MetaViewPreferenceRow(reader));
				}
			}
			return (mcweb_MetaViewPreferenceRow[])list.ToArray(typeof(mcweb_MetaViewPreferenceRow));
		}

		public static mcweb_MetaViewPreferenceRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcweb_MetaViewPreference", filters))
			{
				while (reader.Read())
				{
					list.Add(new mcweb_MetaViewPreferenceRow(reader));
				}
			}
			return (mcweb_MetaViewPreferenceRow[])list.ToArray(typeof(mcweb_MetaViewPreferenceRow));
		}

		public static mcweb_MetaViewPreferenceRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcweb_MetaViewPreference", filters, sorting))
			{
				while (reader.Read())
				{
					list.Add(new mcweb_MetaViewPreferenceRow(reader));
				}
			}
			return (mcweb_MetaViewPreferenceRow[])list.ToArray(typeof(mcweb_MetaViewPreferenceRow));
		}

		/// <summary>
		/// Paging is done while reading: the first start rows are skipped and the next count rows
		/// are kept, and reading stops once count reaches zero. Example: start 20 and count 10
		/// return rows 21 to 30; a count of 0 returns an empty array.
		/// </summary>
		public static mcweb_MetaViewPreferenceRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcweb_MetaViewPreference", filters, sorting))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcweb_MetaViewPreferenceRow(reader));
						count--;
					}
					else
						start--;
				}
			}
			return (mcweb_MetaViewPreferenceRow[])list.ToArray(typeof(mcweb_MetaViewPreferenceRow));
		}

		public static mcweb_MetaViewPreferenceRow[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();

			// The sorting collection is turned into an array here, so a null sorting argument
			// throws NullReferenceException.
			using (IDataReader reader = DataHelper.List("mcweb_MetaViewPreference", sorting.ToArray()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcweb_MetaViewPreferenceRow(reader));
						count--;
					}
					else
						start--;
				}
			}
			return (mcweb_MetaViewPreferenceRow[])list.ToArray(typeof(mcweb_MetaViewPreferenceRow));
		}

		public static int GetTotalCount(params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount("mcweb_MetaViewPreference", filters);
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it to release the connection
		/// resources.
		/// </summary>
		public static IDataReader GetReader()
		{
			return DataHelper.List("mcweb_MetaViewPreference");
		}

		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("mcweb_MetaViewPreference", filters);
		}

		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("mcweb_MetaViewPreference", filters, sorting);
		}

		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("mcweb_MetaViewPreference");
		}

		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("mcweb_MetaViewPreference", filters);
		}

		public virtual void Update()
		{
			// Unchanged and Deleted rows make no database call.
			if (_state == DataRowState.Modified)
			{
				// All four columns are written, with MetaViewName sent as NVarChar of length 50.
				DataHelper.Update("mcweb_MetaViewPreference", new SqlParameter[] { 
							SqlHelper.SqlParameter("@MetaViewPreferenceId", SqlDbType.Int, _MetaViewPreferenceId),
							SqlHelper.SqlParameter("@MetaViewName", SqlDbType.NVarChar, 50, _MetaViewName),
							SqlHelper.SqlParameter("@PrincipalId", SqlDbType.Int, _PrincipalId),
							SqlHelper.SqlParameter("@XSMetaViewPreference", SqlDbType.NText, _XSMetaViewPreference)
						});
			}
			else if (_state == DataRowState.Added)
			{
				// The key generated by the insert replaces the default 0 that was sent for it, and
				// the state becomes Unchanged so a repeat Update without edits does nothing.
				_MetaViewPreferenceId = (int)DataHelper.Insert("mcweb_MetaViewPreference", "MetaViewPreferenceId", new SqlParameter[] { 
							SqlHelper.SqlParameter("@MetaViewPreferenceId", SqlDbType.Int, _MetaViewPreferenceId),
							SqlHelper.SqlParameter("@MetaViewName", SqlDbType.NVarChar, 50, _MetaViewName),
							SqlHelper.SqlParameter("@PrincipalId", SqlDbType.Int, _PrincipalId),
							SqlHelper.SqlParameter("@XSMetaViewPreference", SqlDbType.NText, _XSMetaViewPreference)
						});
				_state = DataRowState.Unchanged;
			}

		}

		public virtual void Delete()
		{
			// Marking the row Deleted first makes any later Update on this object a no-op.
			_state = DataRowState.Deleted;
			Delete(_MetaViewPreferenceId);
		}

		public static void Delete(int MetaViewPreferenceId)
		{
			DataHelper.Delete("mcweb_MetaViewPreference", "MetaViewPreferenceId", (PrimaryKeyId)MetaViewPreferenceId);
		}
		#endregion
	}
}
