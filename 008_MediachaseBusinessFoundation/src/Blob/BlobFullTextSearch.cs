using System;
using Microsoft.Data.SqlClient;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// This class is no longer supported. It will be removed in version 8.
	/// </summary>
	[Obsolete("This class is no longer supported. It will be removed in version 8.")]
	public class BlobFullTextSearch
	{
		static string _defaultFullTextCatalog = "ftcBlob";

		private BlobFullTextSearch()
		{
		}

		#region Methods

		#region EscapeSqlLiteral
		/// <summary>
		/// Escapes a value to be placed inside a single-quoted SQL literal.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		private static string EscapeSqlLiteral(string value)
		{
			// Doubling each single quote keeps the value inside one T-SQL string literal, so
			// O'Brien becomes O''Brien. A null input gives null, which String.Format writes as an
			// empty literal.
			return value == null ? null : value.Replace("'", "''");
		}
		#endregion

		#region IsInstalled
		/// <summary>
		/// Gets a value indicating whether full-text installed.
		/// </summary>
		/// <returns></returns>
		public static bool IsInstalled()
		{

			// FULLTEXTSERVICEPROPERTY returns NULL when the property is unknown. The nested CASE
			// turns every outcome into a BIT, so the cast to bool below cannot meet DBNull.
			string sql = "SELECT CASE FULLTEXTSERVICEPROPERTY( 'IsFullTextInstalled' )" +
				"WHEN 1 THEN CASE FULLTEXTSERVICEPROPERTY( 'ResourceUsage' )" +
				"WHEN NULL THEN CAST(0 AS BIT) ELSE CAST(1 AS BIT) END " +
				"ELSE CAST(0 AS BIT) END AS RES";

			using (IDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.Text, sql))
			{
				if (reader.Read())
					return (bool)reader["RES"];
			}

			// An empty result set counts as not installed rather than an error.
			return false;
		}
		#endregion

		#region GetAssociatedCatalog
		/// <summary>
		/// Retrieves full-text catalog associated with column.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns></returns>
		public static string GetAssociatedCatalog(string tableName)
		{
			SqlParameter returnValueParam = SqlHelper.CreateRetvalSqlParameter();
			// Text commands send no return-value parameter, so the SELECT assigns it as an output one.
			returnValueParam.Direction = ParameterDirection.Output;
			int ftCatalogId = 0;

			// OBJECTPROPERTYEX yields 0 when the table has no full-text catalog and NULL when
			// OBJECT_ID finds no table. The INT cast is there so the value unboxes as int.
			string sql = String.Format("SELECT {0} = CAST(OBJECTPROPERTYEX(OBJECT_ID('{1}'),'TableFulltextCatalogId') AS INT)", returnValueParam.ParameterName, EscapeSqlLiteral(tableName));

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sql, returnValueParam);
			ftCatalogId = (int)returnValueParam.Value;


			// Catalog id 0 means no catalog, so callers compare the result against String.Empty
			// rather than null.
			if (ftCatalogId == 0)
				return String.Empty;

			SqlParameter catalogNameParam = SqlHelper.SqlParameter("catalogName", SqlDbType.NVarChar, 250, String.Empty);
			catalogNameParam.Direction = ParameterDirection.Output;

			// Splicing ftCatalogId into the text is limited to an int read from the server above,
			// never to caller input.
			sql = String.Format("SELECT @{0} = [name] FROM [sysfulltextcatalogs] WHERE [ftcatid] = {1}", catalogNameParam.ParameterName, ftCatalogId);

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sql, catalogNameParam, returnValueParam);

			return (string)catalogNameParam.Value;

		}
		#endregion

		#region Activate
		/// <summary>
		/// Sets up full-text search for <paramref name="tableName"/>
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="uniqueIndex">The unique index.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns>
		/// True if successfully activited. False, if full-text not installed or disabled.
		/// </returns>
		public static bool Activate(string tableName, string uniqueIndex, string columnName, string typeColumnName)
		{
			return Activate(_defaultFullTextCatalog, tableName, uniqueIndex, columnName, typeColumnName);
		}

		/// <summary>
		/// Sets up full-text search for <paramref name="tableName"/>.
		/// </summary>
		/// <param name="catalog">The catalog. Can be null or empty.</param>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="uniqueIndex">The unique index.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns>
		/// True if successfully activited. False, if full-text not installed or disabled.
		/// </returns>
		public static bool Activate(string catalog, string tableName, string uniqueIndex, string columnName, string typeColumnName)
		{
			// Both checks run before any catalog or table change, so a server or database without
			// full-text makes no change at all.
			if (!IsInstalled() || !IsEnabled())
				return false;

			// verify that it's not exists
			catalog = String.IsNullOrEmpty(catalog) ? _defaultFullTextCatalog : catalog;

			// A table already mapped to this same catalog skips creation. A different or missing
			// mapping tries to create the catalog.
			if (GetAssociatedCatalog(tableName) != catalog)
			{
				// set up full text catalog
				try
				{
					// A result of 1 is taken as failure and stops the setup before any table is
					// touched.
					if (SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_catalog",
													SqlHelper.SqlParameter("@ftcat", SqlDbType.NVarChar, catalog),
													SqlHelper.SqlParameter("@action", SqlDbType.NVarChar, "create")) == 1)
						return false;
				}
				catch (SqlException ex)
				{
					// 7642-> Full-text Catalog already defined.
					// It's ok, just re-mapping the tables
					if (ex.Number != 7642)
						throw;

				}
			}

			// An already indexed column makes this a no-op that still returns true, so calling it
			// twice is harmless.
			if (!IsColumnIndexed(tableName, columnName))
			{

				try
				{
					// The order is fixed. The table must be registered with its key index before a
					// column can be added, and it must be activated before change tracking and
					// background updates start.
					if (SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_table",
										SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
										SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "Create"),
										SqlHelper.SqlParameter("@ftcat", SqlDbType.VarChar, catalog),
										SqlHelper.SqlParameter("@keyname", SqlDbType.VarChar, uniqueIndex)) == 1)
						return false;

					if (SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_column",
										SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
										SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "add"),
										SqlHelper.SqlParameter("@colname", SqlDbType.NVarChar, columnName),
										SqlHelper.SqlParameter("@language", SqlDbType.Int, 0),
										SqlHelper.SqlParameter("@type_colname", SqlDbType.NVarChar, typeColumnName)) == 1)
						return false;

					if (SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_table",
										SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
										SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "Activate")) == 1)
						return false;


					// These two calls treat 0 as failure, while the earlier calls treat 1 as
					// failure.
					if (SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_table",
										SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
										SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "start_change_tracking")) == 0)
						return false;

					if (SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_table",
										SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
										SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "start_background_updateindex")) == 0)
						return false;
				}
				catch (System.Data.SqlClient.SqlException)
				{
					throw;
				}

			}

			return true;
		}
		#endregion

		#region IsEnabled
		/// <summary>
		/// Determines whether full text search is enabled [in Database Level]
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is enabled]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsEnabled()
		{
			SqlParameter returnValueParam = SqlHelper.CreateRetvalSqlParameter();
			// Text commands send no return-value parameter, so the SELECT assigns it as an output one.
			returnValueParam.Direction = ParameterDirection.Output;
			string sql = String.Format("SELECT {0} = DATABASEPROPERTY(DB_NAME(DB_ID()), 'IsFulltextEnabled')", returnValueParam.ParameterName);

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sql, returnValueParam);

			return ((int)returnValueParam.Value != 0);
		}
		#endregion

		#region IsColumnIndexed
		/// <summary>
		/// Determines whether column is full-text indexed.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="column">The column.</param>
		/// <returns>
		/// 	<c>true</c> if indexed; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsColumnIndexed(string tableName, string column)
		{
			SqlParameter returnValueParam = SqlHelper.CreateRetvalSqlParameter();
			// Text commands send no return-value parameter, so the SELECT assigns it as an output one.
			returnValueParam.Direction = ParameterDirection.Output;

			string sql = String.Format("SELECT {0} = COLUMNPROPERTY( OBJECT_ID('{1}'),'{2}', 'IsFulltextIndexed')", returnValueParam.ParameterName, EscapeSqlLiteral(tableName), EscapeSqlLiteral(column));

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sql, returnValueParam);

			return ((int)returnValueParam.Value != 0);
		}
		#endregion

		#region Deactivate
		/// <summary>
		/// Deactivates the specified table name.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		public static void Deactivate(string tableName)
		{
			// The catalog is looked up before the table index is removed. An empty name means no
			// catalog, so nothing is dropped. The shared default catalog is kept for other tables.
			string catalogName = GetAssociatedCatalog(tableName);

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_table",
								SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
								SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "Deactivate"));

			if (catalogName != String.Empty)
			{
				SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_table",
								SqlHelper.SqlParameter("@tabname", SqlDbType.NVarChar, tableName),
								SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "Drop"));
			}

			if (catalogName != String.Empty && catalogName != _defaultFullTextCatalog)
			{
				SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_fulltext_catalog",
								SqlHelper.SqlParameter("@ftcat", SqlDbType.NVarChar, catalogName),
								SqlHelper.SqlParameter("@action", SqlDbType.VarChar, "Drop"));
			}
		}
		#endregion

		#region GetInfo
		/// <summary>
		/// Gets info for catalog.
		/// </summary>
		/// <param name="catalog">The catalog.</param>
		/// <returns></returns>
		public static IDataReader GetInfo(string catalog)
		{
			// The one escaped catalog name fills all four {0} slots. The caller owns the returned
			// reader and must dispose it.
			string s = String.Format("SELECT FULLTEXTCATALOGPROPERTY('{0}', 'PopulateStatus')as PopulateStatus," +
				"FULLTEXTCATALOGPROPERTY('{0}', 'IndexSize') as IndexSize," +
				"FULLTEXTCATALOGPROPERTY('{0}', 'ItemCount') as ItemCount," +
				"FULLTEXTCATALOGPROPERTY('{0}', 'UniqueKeyCount') as UniqueKeyCount", EscapeSqlLiteral(catalog));

			return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.Text, s);
		}
		#endregion
		#endregion
	}
}
