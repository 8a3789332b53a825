/*
 * Maps rows of the mcmd_MetaIdentifier table to objects that track their own change state. An
 * empty row starts as Added, a loaded row starts as Unchanged, and the setters move an Unchanged
 * row to Modified. On a new row, Update inserts through DataHelper.Insert and takes back two
 * things: the new IdentifierId from the return value, and Value from an InputOutput parameter. On
 * an existing row it updates only Value. MaskLength is sent only on insert and is neither loaded
 * nor tracked, while the static List, GetReader and GetTable methods hand the table name and any
 * filters or sorting to DataHelper.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.Data.SqlClient;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	internal class mcmd_MetaIdentifierRow
	{
		private int _IdentifierId;
		private string _PeriodKey;
		private string _TypeName;
		private string _MetaClassName;
		private string _MetaFieldName;
		/// <summary>
		/// Load does not read this field, so a row loaded from the table holds 0 here until it is
		/// set.
		/// </summary>
		private int _maskLength;
		private string _Value;
		/// <summary>
		/// Added makes Update insert, Modified makes it update Value, and Unchanged or Deleted make
		/// it do nothing.
		/// </summary>
		DataRowState _state=DataRowState.Unchanged;

		public mcmd_MetaIdentifierRow()
		{
			// Added makes the first Update insert; IdentifierId stays 0 until that insert returns
			// the stored key.
			_state=DataRowState.Added;
		}

		public mcmd_MetaIdentifierRow(int IdentifierId)
		{
			using (IDataReader reader = DataHelper.Select("mcmd_MetaIdentifier", "IdentifierId", IdentifierId))
			{
				// When the key matches no row this throws ArgumentException; for id 42 the message
				// is "Record with mcmd_MetaIdentifier.IdentifierId=42 not found".
				if (reader.Read())
					Load(reader);
				else
					throw new ArgumentException(string.Format("Record with {0}.{1}={2} not found", "mcmd_MetaIdentifier", "IdentifierId", IdentifierId));
			}
		}

		/// <summary>
		/// Used by the List overloads; the reader must already be on a row, because Load does not
		/// call Read.
		/// </summary>
		private mcmd_MetaIdentifierRow(IDataReader reader)
		{
			Load(reader);
		}
		
		protected virtual void Load(IDataReader reader)
		{
			_state=DataRowState.Unchanged;
			_IdentifierId=(int)SqlHelper.DBNull2Null(reader["IdentifierId"]);
			_PeriodKey=(string)SqlHelper.DBNull2Null(reader["PeriodKey"]);
			_TypeName=(string)SqlHelper.DBNull2Null(reader["TypeName"]);
			_MetaClassName=(string)SqlHelper.DBNull2Null(reader["MetaClassName"]);
			_MetaFieldName=(string)SqlHelper.DBNull2Null(reader["MetaFieldName"]);
			_Value=(string)SqlHelper.DBNull2Null(reader["Value"]);
		}
		
		/// <summary>
		/// Wraps the int key, so it is never null.
		/// </summary>
		public virtual int? PrimaryKeyId
		{
			get { return _IdentifierId;}
		}
		
		/// <summary>
		/// This property has no setter; only Load or the return value of the insert in Update
		/// change the field.
		/// </summary>
		public virtual int IdentifierId
		{
			get { return _IdentifierId;}
		}
		
		/// <summary>
		/// PeriodKey, TypeName, MetaClassName and MetaFieldName mark an Unchanged row Modified, but
		/// the Modified branch of Update writes only Value, so changes to them reach the table only
		/// through an insert.
		/// </summary>
		public virtual string PeriodKey
		{
			get { return _PeriodKey;}
			set {
				_PeriodKey=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public virtual string TypeName
		{
			get { return _TypeName;}
			set {
				_TypeName=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public virtual string MetaClassName
		{
			get { return _MetaClassName;}
			set {
				_MetaClassName=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public virtual string MetaFieldName
		{
			get { return _MetaFieldName;}
			set {
				_MetaFieldName=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		/// <summary>
		/// Setting MaskLength leaves the state as it is, so on its own it never causes a write; its
		/// value is sent only with the insert.
		/// </summary>
		public virtual int MaskLength
		{
			get { return _maskLength; }
			set 
			{ 
				_maskLength = value;  
			}
		}

		public virtual string Value
		{
			get { return _Value;}
			set {
				_Value=value;
				if (_state == DataRowState.Unchanged) {
					_state=DataRowState.Modified;
				}
			}
		}
		
		public static mcmd_MetaIdentifierRow[] List()
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaIdentifier"))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaIdentifierRow(reader));
			}
			return (mcmd_MetaIdentifierRow[]) list.ToArray(typeof(mcmd_MetaIdentifierRow));
		}


		public static mcmd_MetaIdentifierRow[] List(params SortingElement[] sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaIdentifier", sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaIdentifierRow(reader));
			}
			return (mcmd_MetaIdentifierRow[]) list.ToArray(typeof(mcmd_MetaIdentifierRow));
		}

		public static mcmd_MetaIdentifierRow[] List(params FilterElement[] filters)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaIdentifier", filters))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaIdentifierRow(reader));
			}
			return (mcmd_MetaIdentifierRow[]) list.ToArray(typeof(mcmd_MetaIdentifierRow));
		}

		public static mcmd_MetaIdentifierRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaIdentifier", filters, sorting))
			{
				while (reader.Read())
					list.Add(new mcmd_MetaIdentifierRow(reader));
			}
			return (mcmd_MetaIdentifierRow[]) list.ToArray(typeof(mcmd_MetaIdentifierRow));
		}

		/// <summary>
		/// Skips the first start rows and returns up to count rows after them. For example, start=0
		/// and count=1 returns only the first row, and a count of 0 or less gives an empty array.
		/// </summary>
		public static mcmd_MetaIdentifierRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaIdentifier", filters, sorting))
			{
				// Read is evaluated first, so one row past the page is fetched before count stops
				// the loop.
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcmd_MetaIdentifierRow(reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			return (mcmd_MetaIdentifierRow[]) list.ToArray(typeof(mcmd_MetaIdentifierRow));
		}

		/// <summary>
		/// Same paging as the overload above, with sorting only and no filters.
		/// </summary>
		public static mcmd_MetaIdentifierRow[] List(SortingElementCollection sorting, int start, int count)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = DataHelper.List("mcmd_MetaIdentifier", sorting.ToArray()))
			{
				while (reader.Read() && count > 0)
				{
					if (start == 0)
					{
						list.Add(new mcmd_MetaIdentifierRow(reader));
						count--;
					}
					else
					{
						start--;
					}
				}
			}
			return (mcmd_MetaIdentifierRow[]) list.ToArray(typeof(mcmd_MetaIdentifierRow));
		}

		public static int GetTotalCount(params FilterElement[] filters)
		{
			return DataHelper.GetTotalCount("mcmd_MetaIdentifier", filters);
		}

		/// <summary>
		/// The reader is returned open; the caller owns it and must dispose it.
		/// </summary>
		public static IDataReader GetReader()
		{
			return DataHelper.List("mcmd_MetaIdentifier");
		}
		
		public static IDataReader GetReader(params FilterElement[] filters)
		{
			return DataHelper.List("mcmd_MetaIdentifier", filters);
		}
		
		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return DataHelper.List("mcmd_MetaIdentifier", filters, sorting);
		}

		public static DataTable GetTable()
		{
			return DataHelper.GetDataTable("mcmd_MetaIdentifier");
		}

		public static DataTable GetTable(params FilterElement[] filters)
		{
			return DataHelper.GetDataTable("mcmd_MetaIdentifier", filters);
		}
		
		
		/// <summary>
		/// Unchanged and Deleted rows write nothing. A Modified row sends only IdentifierId and
		/// Value and keeps its state Modified, so every later call repeats the update.
		/// </summary>
		public virtual void Update()
		{
			if (_state == DataRowState.Modified)
			{
				DataHelper.Update("mcmd_MetaIdentifier", new SqlParameter[]{
					SqlHelper.SqlParameter("@IdentifierId", SqlDbType.Int, _IdentifierId),
					SqlHelper.SqlParameter("@Value", SqlDbType.NVarChar, 255, _Value)
				});
			}
			else if(_state == DataRowState.Added)
			{
				// Value goes both ways: the insert receives the current _Value and may hand back
				// another one. That is why this parameter is built apart and kept in result.
				SqlParameter result;
				result = SqlHelper.SqlParameter("@Value", SqlDbType.NVarChar, 255, _Value);
				result.Direction = ParameterDirection.InputOutput;

				// The insert's return value is cast to int and becomes the key. For a row built by
				// the parameterless constructor, @IdentifierId sends 0, since nothing else sets
				// the field first.
				_IdentifierId = (int)DataHelper.Insert(
					"mcmd_MetaIdentifier", 
					"IdentifierId", 
					new SqlParameter[]{
						SqlHelper.SqlParameter("@IdentifierId", SqlDbType.Int, _IdentifierId),
						SqlHelper.SqlParameter("@PeriodKey", SqlDbType.VarChar, 10, _PeriodKey),
						SqlHelper.SqlParameter("@TypeName", SqlDbType.NVarChar, 50, _TypeName),
						SqlHelper.SqlParameter("@MetaClassName", SqlDbType.NVarChar, 50, _MetaClassName),
						SqlHelper.SqlParameter("@MetaFieldName", SqlDbType.NVarChar, 50, _MetaFieldName),
						SqlHelper.SqlParameter("@MaskLength",  SqlDbType.Int, _maskLength),
						result }
					);

				// Read the output only after the insert has run; before that the parameter still
				// holds the input value. The state then becomes Unchanged, so calling Update again
				// updates this row.
				_Value = (string)result.Value;
				_state = DataRowState.Unchanged;
			}
		}

		
		/// <summary>
		/// Marks the object Deleted, then removes the row by its current IdentifierId; the fields
		/// keep their values in memory.
		/// </summary>
		public virtual void Delete()
		{
			_state = DataRowState.Deleted;
			Delete(_IdentifierId);
		}

		public static void Delete(int IdentifierId)
		{
			DataHelper.Delete("mcmd_MetaIdentifier", "IdentifierId", IdentifierId);
		}
	}
}
