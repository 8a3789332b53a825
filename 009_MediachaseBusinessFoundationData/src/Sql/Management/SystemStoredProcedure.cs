using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	public static class SystemStoredProcedure
	{
		/// <summary>
		/// Executes the sp_tables.
		/// </summary>
		/// <returns></returns>
		static public IDataReader ExecuteSpTables()
		{
			// Runs against the connection of the current SQL context, so the result reflects
			// whichever database that connection is using.
			return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_tables");
		}

		/// <summary>
		/// Executes the sp_tables.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="tableOwner">The table owner.</param>
		/// <param name="tableQualifier">The table qualifier.</param>
		/// <param name="tableType">Type of the table.</param>
		/// <returns></returns>
		static public IDataReader ExecuteSpTables(string tableName, string tableOwner, string tableQualifier, string tableType)
		{
			// Null arguments are sent as database nulls, which leaves that filter unset for the
			// procedure.
			return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_tables",
				SqlHelper.SqlParameter("@table_name", SqlDbType.NVarChar, 384, SqlHelper.Null2DBNull(tableName)),
				SqlHelper.SqlParameter("@table_owner", SqlDbType.NVarChar, 384, SqlHelper.Null2DBNull(tableOwner)),
				SqlHelper.SqlParameter("@table_qualifier", SqlDbType.NVarChar, 128, SqlHelper.Null2DBNull(tableQualifier)),
				SqlHelper.SqlParameter("@table_type", SqlDbType.VarChar, 100, SqlHelper.Null2DBNull(tableType))
				);
		}

		/// <summary>
		/// Executes the sp_columns.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns></returns>
		static public IDataReader ExecuteSpColumns(string tableName)
		{
			return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_columns",
				SqlHelper.SqlParameter("@table_name", SqlDbType.NVarChar, 384, SqlHelper.Null2DBNull(tableName))
				);
		}

		/// <summary>
		/// Executes the sp_pkeys.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns></returns>
		static public IDataReader ExecuteSpPKeys(string tableName)
		{
			return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_pkeys",
				SqlHelper.SqlParameter("@table_name", SqlDbType.NVarChar, 384, SqlHelper.Null2DBNull(tableName))
				);
		}

		/// <summary>
		/// Executes the sp_fkeys.
		/// </summary>
		/// <param name="pkTableName">Name of the pk table.</param>
		/// <param name="fkTableName">Name of the fk table.</param>
		/// <returns></returns>
		static public IDataReader ExecuteSpFKeys(string pkTableName, string fkTableName)
		{
			// Either table name may be null to list keys from the other side only; the reader must
			// be closed by the caller.
			return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_fkeys",
				SqlHelper.SqlParameter("@pktable_name", SqlDbType.NVarChar, 384, SqlHelper.Null2DBNull(pkTableName)),
				SqlHelper.SqlParameter("@fktable_name", SqlDbType.NVarChar, 384, SqlHelper.Null2DBNull(fkTableName))
				);
		}
	}
}
