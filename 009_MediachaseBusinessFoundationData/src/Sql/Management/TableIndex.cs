/*
 * Reads a table's indexes from SQL Server and can drop or re-create them. GetTableIndex takes
 * index names and key lists from sp_helpindex, then loads each index's flags from sys.indexes
 * through FillProperties. CreateIndex rebuilds a CREATE INDEX statement from the key directions
 * and those flags, and DropIndex issues DROP INDEX for the stored name and table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Data.SqlClient;
using Mediachase.Data.Provider.Internal;
using System.Data;


namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Provides functionality to manage indices for a Sql database table.
	/// </summary>
	public class TableIndex
	{
		private string _tableName;
		private string _indexName;
		/// <summary>
		/// Key column name mapped to true when the column sorts descending; insertion order gives
		/// the column order in CreateIndex.
		/// </summary>
		private Dictionary<string, bool> _indexKeys;
		/// <summary>
		/// Each key is also a sys.indexes column name, used both as the SELECT list and as the
		/// reader field in FillProperties.
		/// </summary>
		private Dictionary<string, object> _indexProperties;

		public Dictionary<string, bool> IndexKeys
		{
			get
			{
				return _indexKeys;
			}
		}
		public bool IsClusteredIndex
		{
			get
			{
				return ((byte)_indexProperties["type"] == 1);
			}
		}

		public bool IsPrimaryKeyIndex
		{
			get
			{
				return ((bool)_indexProperties["is_primary_key"]);
			}
		}

		public TableIndex(string tableName, string indexName, string[] indexKeys)
		{
			_tableName = tableName;
			_indexName = indexName;
			_indexKeys = new Dictionary<string, bool>();

			// sp_helpindex marks descending keys with "(-)": "A, B(-)" splits into "A" and "
			// B(-)", giving A=false and B=true. A repeated column name makes Add throw.
			for (int i = 0; i < indexKeys.Length; i++)
			{
				IndexKeys.Add(indexKeys[i].Replace("(-)", string.Empty).Trim(), (indexKeys[i].Contains("(-)")) ? true : false);
			}

			_indexProperties = new Dictionary<string, object>();
			_indexProperties.Add("is_unique", 1);
			_indexProperties.Add("ignore_dup_key", 0);
			_indexProperties.Add("fill_factor", 0);
			_indexProperties.Add("type", null);
			_indexProperties.Add("is_primary_key", 0);
		}

		public static TableIndex[] GetTableIndex(string tableName)
		{
			List<TableIndex> result = new List<TableIndex>();

			using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_helpindex", SqlHelper.SqlParameter("@objname", SqlDbType.NVarChar, tableName)))
			{
				while (reader.Read())
				{
					result.Add(new TableIndex(tableName, reader["index_name"].ToString(), reader["index_keys"].ToString().Split(',')));
				}
			}

			// Runs only after the sp_helpindex reader is disposed, so each property query never
			// overlaps that open reader.
			foreach (TableIndex index in result)
				index.FillProperties();

			return result.ToArray();
		}

		public void DropIndex()
		{
			//DROP INDEX IX_SensitiveTable_SensitiveInfo ON SensitiveTable
			string query = string.Format("DROP INDEX {0} ON [{1}]", _indexName, _tableName);
			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, query);
		}

		public void CreateIndex()
		{
			//CREATE UNIQUE CLUSTERED INDEX IX1 on S(A) WITH (IGNORE_DUP_KEY = OFF , FILLFACTOR = 80)
			StringBuilder query = new StringBuilder();

			string unique = ((bool)_indexProperties["is_unique"]) ? "UNIQUE" : string.Empty;
			string type = (((byte)_indexProperties["type"])) == 1 ? "CLUSTERED" : "NONCLUSTERED";
			byte tableFillFactor = (byte)_indexProperties["fill_factor"];
			// A fill factor of 0 leaves out the FILLFACTOR clause.
			string fillFactor = (tableFillFactor != 0) ? ", FILLFACTOR = " + tableFillFactor.ToString() : string.Empty;

			query.Append(string.Format("CREATE {0} {1} INDEX {2} ON {3}", unique, type, _indexName, _tableName));
			query.Append("(");
			int n = 0;
			foreach (string key in IndexKeys.Keys)
			{
				// The n++ check leaves out the comma after the last key: two keys give " [A] ASC,
				// [B] DESC".
				query.Append(string.Format(" [{1}] {0}{2}", (IndexKeys[key]) ? "DESC" : "ASC", key, (n++ == IndexKeys.Count - 1) ? string.Empty : ","));
			}
			query.Append(string.Format(") WITH (IGNORE_DUP_KEY = {0} {1} )", ((((bool)_indexProperties["ignore_dup_key"]) == false) ? "OFF" : "ON"), fillFactor));

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, query.ToString());
		}

		private void FillProperties()
		{
			string query = GetTableIndexPropertyQuery();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.Text, query,
				SqlHelper.SqlParameter("@TableName", SqlDbType.NVarChar, _tableName),
				SqlHelper.SqlParameter("@IndexName", SqlDbType.NVarChar, _indexName)))
			{
				// If sys.indexes returns no row, the constructor's default values stay in place.
				if (reader.Read())
				{
					// Iterates over a copy of the keys, because assigning through the indexer
					// while enumerating the dictionary itself would throw.
					foreach (string key in new List<string>(_indexProperties.Keys))
					{
						_indexProperties[key] = reader[key];
					}

				}
			}
		}

		private string GetTableIndexPropertyQuery()
		{
			StringBuilder query = new StringBuilder();
			query.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, @"SELECT {0}", string.Join(", ", new List<string>(_indexProperties.Keys).ToArray())));
			query.Append(@" FROM sys.indexes WHERE object_id = OBJECT_ID(@TableName) AND name = @IndexName");

			return query.ToString();
		}

	}
}
