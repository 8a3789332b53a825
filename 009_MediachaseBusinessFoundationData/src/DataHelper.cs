using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Configuration;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Mediachase.Data.Provider;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Options;


namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Contains the necessary functionality to make working with data easier.
	/// </summary>
	public static class DataHelper
	{
		#region NamedResults
		/// <summary>
		/// Each entry maps a connection string to its own synchronized table of temporary procedure
		/// names.
		/// </summary>
		private static Hashtable spInnerCache = System.Collections.Hashtable.Synchronized(new Hashtable());
        private static Hashtable InnerCache
		{
            // The cache is kept per connection string, so procedure names known for one database
            // are never assumed to exist in another. The value is null until CheckTempSP fills it
            // for the current connection.
            get { return spInnerCache[SqlContext.Current.ConnectionString] as Hashtable; }
			set { spInnerCache[SqlContext.Current.ConnectionString]=value; }
		}
        #endregion
        #region FindParam
        private static SqlParameter FindParam(String paramName, params SqlParameter[] parameters)
        {
            if (paramName == null) throw new ArgumentNullException("paramName");
            if (parameters == null) throw new ArgumentNullException("parameters");

            foreach (SqlParameter param in parameters)
            {
                // The comparison is ordinal and case-sensitive, so "@Id" does not match "@ID".
                if (param.ParameterName == paramName) return param;
            }
            // An unknown name throws instead of returning null, so Insert cannot continue without
            // its key parameter.
            throw new ArgumentException("Unknown paramName = " + paramName, "paramName");
        }
        #endregion

        #region List
        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="sorting">The list of sort clauses.</param>
        /// <returns></returns>
        public static IDataReader List(string tableName, params SortingElement[] sorting)
        {
            // Paging from index 0 with int.MaxValue records returns every row.
            return List(tableName, 0, int.MaxValue, new FilterElementCollection(), new SortingElementCollection(sorting));
        }

        /// <summary>
        /// Lists records of the specified table.
        /// </summary>
        /// <param name="tableConfig">The table meta info.</param>
        /// <param name="sorting">The list of sort clauses.</param>
        /// <returns>IDataReader containing  records of the specified table.</returns>
        public static IDataReader List(TableConfig tableConfig, params SortingElement[] sorting)
        {
            return List(tableConfig, 0, int.MaxValue, new FilterElementCollection(), new SortingElementCollection(sorting));
        }

        /// <summary>
        /// Lists all records of the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        public static IDataReader List(string tableName)
        {
            return List(tableName, 0, int.MaxValue, new FilterElementCollection(), new SortingElementCollection());
        }

        /// <summary>
        /// Lists all records of the specified table.
        /// </summary>
        /// <param name="tableConfig">The table meta info.</param>
        /// <returns>IDataReader containing  records of the specified table.</returns>
        public static IDataReader List(TableConfig tableConfig)
        {
            return List(tableConfig, 0, int.MaxValue, new FilterElementCollection(), new SortingElementCollection());
        }

        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="recordsCount">The records count.</param>
        /// <param name="filters">The list of filter clauses.</param>
        /// <param name="sorting">The list of sort clauses.</param>
        /// <returns></returns>
        public static IDataReader List(string tableName, int startIndex, int recordsCount, FilterElementCollection filters, SortingElementCollection sorting)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            using (SelectCommandBuilder sb = new SelectCommandBuilder(tableName, filters, sorting))
            {
                sb.StartIndex = startIndex;
                sb.RecordsToRetrive = recordsCount;
                sb.Build();

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPListName(sb);

                    // This flag marks that the single retry has been used. It is not a success
                    // indicator, and it prevents an endless loop when recreation keeps failing
                    // with the same error.
                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            // The reader is returned from inside the using block. The builder is
                            // disposed on return, so the parameters have to be taken from it
                            // before that happens.
                            return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray());
                        }
                        catch (SqlException ex)
                        {
                            // The cached name is removed before deciding whether to retry. That
                            // way a failed call never leaves a name in the cache for a procedure
                            // that may not match the server, and the next call recreates it.
                            RemoveTempSP(tempSPName);

                            // Only one retry is allowed per call. On the first SqlException with
                            // number 2812 the name has already been dropped from the cache, so
                            // CheckTempSP runs the create script again and the call is repeated. A
                            // second 2812, or any other error, is rethrown.
                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            // Non-SQL failures also evict the name, so a later call does not trust
                            // a cache entry written by a call that failed.
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    // Without the optimization, the built script is sent as ad-hoc text with the
                    // same parameters.
                    return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray());
                }
            }
        }

        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="filters">The list of filters clauses.</param>
        /// <param name="sorting">The list of sort clauses.</param>
        /// <returns></returns>
        public static IDataReader List(string tableName, FilterElementCollection filters, SortingElementCollection sorting)
        {
            return List(tableName, 0, int.MaxValue, filters, sorting);
        }

        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableConfig">The table meta info.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="recordsCount">The records count.</param>
        /// <param name="filters">The list of filter clauses.</param>
        /// <param name="sorting">The list of sort clauses.</param>
        /// <returns></returns>
        public static IDataReader List(TableConfig tableConfig, int startIndex, int recordsCount, FilterElementCollection filters, SortingElementCollection sorting)
        {
            if (tableConfig == null)
                throw new ArgumentNullException("tableConfig");

            using (SelectCommandBuilder sb = new SelectCommandBuilder(tableConfig, filters, sorting))
            {
                // A MaxCount of zero is set only on the TableConfig path. The table-name overload
                // leaves the builder's own default.
                sb.MaxCount = 0;
                sb.StartIndex = startIndex;
                sb.RecordsToRetrive = recordsCount;
                sb.Build();

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPListName(sb);

                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray());
                        }
                        catch (SqlException ex)
                        {
                            RemoveTempSP(tempSPName);

                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray());
                }
            }
        }

        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableConfig">The table meta info.</param>
        /// <param name="filters">The list of filters clauses.</param>
        /// <param name="sorting">The list of sort clauses.</param>
        /// <returns></returns>
        public static IDataReader List(TableConfig tableConfig, FilterElementCollection filters, SortingElementCollection sorting)
        {
            return List(tableConfig, 0, int.MaxValue, filters, sorting);
        }

        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="filters">The list of filter clauses.</param>
        /// <returns></returns>
        public static IDataReader List(string tableName, params FilterElement[] filters)
        {
            return List(tableName, 0, int.MaxValue, new FilterElementCollection(filters), new SortingElementCollection());
        }

        /// <summary>
        /// Lists rows of the specified table.
        /// </summary>
        /// <param name="tableConfig">The table meta info.</param>
        /// <param name="filters">The list of filter clauses.</param>
        /// <returns></returns>
        public static IDataReader List(TableConfig tableConfig, params FilterElement[] filters)
        {
            return List(tableConfig, 0, int.MaxValue, new FilterElementCollection(filters), new SortingElementCollection());
        }

        /// <summary>
        /// Gets all rows of the specifed table as a DataTable object.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        public static DataTable GetDataTable(string tableName)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            // Closing brackets are doubled so that the name stays inside one bracketed identifier.
            // For example, a]b becomes [a]]b].
            return SqlHelper.ExecuteDataset(SqlContext.Current, CommandType.Text, "SELECT * FROM [" + tableName.Replace("]", "]]") + "]").Tables[0];
        }

        /// <summary>
        /// Gets data table containing all records of the specified table..
        /// </summary>
        /// <param name="tableConfig">The table config.</param>
        /// <returns>A DataTable containing records of the specified table..</returns>
        public static DataTable GetDataTable(TableConfig tableConfig)
        {
            if (tableConfig == null)
                throw new ArgumentNullException("tableConfig");

            return GetDataTable(tableConfig, new FilterElement[0]);
        }

        /// <summary>
        /// Gets all rows of the specifed table as a DataTable object.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="filters">The list of filter clauses.</param>
        /// <returns></returns>
        public static DataTable GetDataTable(string tableName, params FilterElement[] filters)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            using (SelectCommandBuilder sb = new SelectCommandBuilder(tableName, new FilterElementCollection(filters), new SortingElementCollection()))
            {
                // Only filters are applied here. There is no paging or sorting on this path.
                sb.Build();

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPListName(sb);

                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            return SqlHelper.ExecuteDataset(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray()).Tables[0];
                        }
                        catch (SqlException ex)
                        {
                            RemoveTempSP(tempSPName);

                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    return SqlHelper.ExecuteDataset(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray()).Tables[0];
                }
            }
        }

        /// <summary>
        /// Gets data table containing records of the specified table filtered with the specified filter elements.
        /// </summary>
        /// <param name="tableConfig">The table config.</param>
        /// <param name="filters">The filter elements.</param>
        /// <returns>A DataTable containing the records found during the execution of a select query with the specified filters.</returns>
        public static DataTable GetDataTable(TableConfig tableConfig, params FilterElement[] filters)
        {
            if (tableConfig == null)
                throw new ArgumentNullException("tableConfig");

            using (SelectCommandBuilder sb = new SelectCommandBuilder(tableConfig, new FilterElementCollection(filters), new SortingElementCollection()))
            {
                sb.Build();

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPListName(sb);
                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            return SqlHelper.ExecuteDataset(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray()).Tables[0];
                        }
                        catch (SqlException ex)
                        {
                            RemoveTempSP(tempSPName);

                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    return SqlHelper.ExecuteDataset(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray()).Tables[0];
                }
            }
        }
        #endregion

        #region Select
        /// <summary>
        /// Selects the specified row from the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="key">Key of the row to select.</param>
        /// <returns></returns>
        public static IDataReader Select(string tableName, string keyName, int key)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (keyName == null)
                throw new ArgumentNullException("keyName");

            // The stored procedure name is built as mc_<table>Select. The key parameter name is
            // the key name prefixed with "@".
            return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Select",
                SqlHelper.SqlParameter("@" + keyName, SqlDbType.Int, key));
        }

        /// <summary>
        /// Selects the specified row from the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="dbType">The key DB type.</param>
        /// <param name="key">Key of the row to select.</param>
        /// <returns></returns>
        public static IDataReader Select(string tableName, string keyName, SqlDbType dbType, object key)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (keyName == null)
                throw new ArgumentNullException("keyName");
            if (key == null)
                throw new ArgumentNullException("key");

            return SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Select",
                SqlHelper.SqlParameter("@" + keyName, dbType, key));
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the row in a specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="parameters">The parameters.</param>
        public static void Update(string tableName, params SqlParameter[] parameters)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Update", parameters);
        }

        /// <summary>
        /// Updates the specified row of the specfiled table.
        /// </summary>
        /// <param name="config">The table config.</param>
        /// <param name="values">The values.</param>
        public static void Update(TableConfig config, Dictionary<string, object> values)
        {
            if (config == null)
                throw new ArgumentNullException("config");
            if (values == null)
                throw new ArgumentNullException("values");

            using (UpdateCommandBuilder sb = new UpdateCommandBuilder(config))
            {
                sb.Build(values);

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPUpdateName(sb);

                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray());
                            // A non-query has no return value, so the loop is left with break once
                            // the call succeeds.
                            break;
                        }
                        catch (SqlException ex)
                        {
                            RemoveTempSP(tempSPName);

                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray());
                }
            }
        }
        #endregion

        #region Insert
        /// <summary>
        /// Inserts a specified row into a specfied table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="keyName">The key name.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public static PrimaryKeyId Insert(string tableName, string keyName, params SqlParameter[] parameters)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (keyName == null)
                throw new ArgumentNullException("keyName");
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            SqlParameter param = FindParam("@" + keyName, parameters);
            // A Guid key that is still DBNull gets a client-side value. An Int key becomes an
            // output parameter, so the stored procedure must assign it.
            if (param.SqlDbType == SqlDbType.UniqueIdentifier && param.Value == DBNull.Value)
                param.Value = Guid.NewGuid();
            else if (param.SqlDbType == SqlDbType.Int)
                param.Direction = ParameterDirection.Output;

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Insert", parameters);
            // Any key type other than UniqueIdentifier is read back as an int. The key parameter
            // therefore has to be Int or Guid for the cast to succeed.
            if (param.SqlDbType == SqlDbType.UniqueIdentifier)
                return (PrimaryKeyId)((Guid)param.Value);
            else
                return (PrimaryKeyId)((int)param.Value);
        }

        /// <summary>
        /// Inserts the specified row into the table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="parameters">The parameters.</param>
        public static void Insert(string tableName, params SqlParameter[] parameters)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Insert", parameters);
        }

        /// <summary>
        /// Inserts the speified row into the specified table.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        public static PrimaryKeyId Insert(TableConfig config, Dictionary<string, object> values)
        {
            if (config == null)
                throw new ArgumentNullException("config");
            if (values == null)
                throw new ArgumentNullException("values");

            using (InsertCommandBuilder sb = new InsertCommandBuilder(config))
            {
                Column keyColumn = config.Primary.PrimaryKey;
                if ((keyColumn != null) && keyColumn.SqlDbType == SqlDbType.UniqueIdentifier)
                {
                    // A present but null Guid key is replaced and a missing one is added. The
                    // caller's dictionary is changed, and the key value is known before the insert
                    // runs.
                    if (values.ContainsKey(keyColumn.Name) && values[keyColumn.Name] == null)
                        values[keyColumn.Name] = Guid.NewGuid();
                    if (!values.ContainsKey(keyColumn.Name))
                        values.Add(keyColumn.Name, Guid.NewGuid());
                }

                sb.Build(values);

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPInsertName(sb);

                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray());
                            break;
                        }
                        catch (SqlException ex)
                        {
                            RemoveTempSP(tempSPName);

                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray());
                }

                // The key comes from the builder after execution. For Guid keys it is the value
                // set above.
                return sb.PrimaryKeyId.Value;
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the row with the specified key from the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="key">The value of the key.</param>
        public static void Delete(string tableName, string keyName, PrimaryKeyId key)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (keyName == null)
                throw new ArgumentNullException("keyName");

            // The SQL type follows the key's inner type: Guid maps to UniqueIdentifier and
            // everything else maps to Int.
            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Delete",
                SqlHelper.SqlParameter("@" + keyName, key.InnerType == PrimaryKeyIdValueType.Guid ? SqlDbType.UniqueIdentifier : SqlDbType.Int, key));
        }

        /// <summary>
        /// Deletes the row with the specified key from the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="dbType">The DB type of the key.</param>
        /// <param name="key">The value of the key.</param>
        public static void Delete(string tableName, string keyName, SqlDbType dbType, object key)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (keyName == null)
                throw new ArgumentNullException("keyName");
            if (key == null)
                throw new ArgumentNullException("key");

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "mc_" + tableName + "Delete",
                SqlHelper.SqlParameter("@" + keyName, dbType, key));
        }

        /// <summary>
        /// Deletes the specified row from the specified table.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="values">The values.</param>
        public static void Delete(TableConfig config, Dictionary<string, object> values)
        {
            if (config == null)
                throw new ArgumentNullException("config");
            if (values == null)
                throw new ArgumentNullException("values");

            using (DeleteCommandBuilder sb = new DeleteCommandBuilder(config))
            {
                sb.Build(values);

                if (UseSPOptimization)
                {
                    string tempSPName = GetTempSPDeleteName(sb);

                    bool success = false;
                    while (true)
                    {
                        CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                        try
                        {
                            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray());
                            break;
                        }
                        catch (SqlException ex)
                        {
                            RemoveTempSP(tempSPName);

                            if (ex.Number == 2812 && !success)
                            {
                                success = true;
                                continue;
                            }

                            throw;
                        }
                        catch
                        {
                            RemoveTempSP(tempSPName);

                            throw;
                        }
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray());
                }
            }
        }
        #endregion

        #region Count
        /// <summary>
        /// Gets the total count of a table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="filters">The filters.</param>
        /// <returns></returns>
        public static int GetTotalCount(string tableName, params FilterElement[] filters)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");

            // A null sorting collection is passed because sorting is irrelevant to a count.
            using (SelectCommandBuilder sb = new SelectCommandBuilder(tableName, new FilterElementCollection(filters), null))
            {
                return GetTotalCount(sb);
            }
        }

        /// <summary>
        /// Gets the total count of a table.
        /// </summary>
        /// <param name="tableConfig">The table config.</param>
        /// <param name="filters">The filters elements.</param>
        /// <returns></returns>
        public static int GetTotalCount(TableConfig tableConfig, params FilterElement[] filters)
        {
            if (tableConfig == null)
                throw new ArgumentNullException("tableConfig");

            using (SelectCommandBuilder sb = new SelectCommandBuilder(tableConfig, new FilterElementCollection(filters), null))
            {
                return GetTotalCount(sb);
            }
        }

        private static int GetTotalCount(SelectCommandBuilder sb)
        {
            // Replacing the selected field with COUNT(*) turns the select into a scalar query.
            // Sorting is passed as null by both callers.
            sb.CustomSelectedField = "COUNT(*)";
            sb.Build();
            if (UseSPOptimization)
            {
                string tempSPName = GetTempSPListName(sb);

                bool success = false;
                while (true)
                {
                    CheckTempSP(tempSPName, sb.Script.GetCreateSPScript(tempSPName));

                    try
                    {
                        // ExecuteScalar returns the COUNT(*) value, which is cast directly to int.
                        return (int)SqlHelper.ExecuteScalar(SqlContext.Current, CommandType.StoredProcedure, tempSPName, sb.Script.Parameters.ToArray());
                    }
                    catch (SqlException ex)
                    {
                        RemoveTempSP(tempSPName);

                        if (ex.Number == 2812 && !success)
                        {
                            success = true;
                            continue;
                        }

                        throw;
                    }
                    catch
                    {
                        RemoveTempSP(tempSPName);

                        throw;
                    }
                }
            }
            else
            {
                return (int)SqlHelper.ExecuteScalar(SqlContext.Current, CommandType.Text, sb.Script.ToString(), sb.Script.Parameters.ToArray());
            }
        }
        #endregion

        #region Data Layer Optimization Properties
        /// <summary>
        /// The options are resolved lazily through the service locator on first use.
        /// </summary>
        private static readonly Injected<IOptions<MetaObjectOptions>> _metaObjectOptions;

        /// <summary>
        /// store it for compatibility, but no envisonment support anymore
        /// </summary>
        private static bool? _useSPOptimization;

        /// <summary>
        /// Gets or sets a value indicating whether to use stored procedures
        /// optimization or not. By default false.
        /// </summary>
        /// <value><c>true</c> if optimized sp should be applied</value>
        public static bool UseSPOptimization
        {
            get
            {
                if (_useSPOptimization.HasValue)
                {
                    return _useSPOptimization.Value;
                }

                // The options value is read once and then cached in the field. Later changes to
                // the options are not seen unless the setter is used.
                if (_metaObjectOptions.Service.Value != null)
                {
                    _useSPOptimization = _metaObjectOptions.Service.Value.UseSPOptimization;
                    return _useSPOptimization.Value;
                }

                // Without options the result is false, and it is not cached, so a later read can
                // still pick up options.
                return false;
            }
            set
            {
                // An explicit value overrides the options for the whole process, because the field
                // is static.
                _useSPOptimization = value;
            }
        }

        /// <summary>
        /// stored just for compatibility 
        /// </summary>
        private static int? _spItemExpiration;

        public static int TempSPExpiration
        {
            get
            {
                if (_spItemExpiration.HasValue)
                {
                    return _spItemExpiration.Value;
                }

                if (_metaObjectOptions.Service.Value != null)
                {
                    _spItemExpiration = _metaObjectOptions.Service.Value.SPItemExpiration;
                    return _spItemExpiration.Value;
                }

                // The default of 20160 minutes is 14 days. It is used when neither an explicit
                // value nor options are available, and it is not cached, so options are consulted
                // again on the next read.
                return 20160;
            }
            set
            {
                _spItemExpiration = value;
            }
        }

        private static DateTime GetTempSPExpirationDate()
        {
            if (TempSPExpiration > 0)
            {
                // The cutoff is now minus the expiration in minutes. With the default of 20160
                // minutes it lies 14 days back. Procedures older than the cutoff are passed to
                // mc_tempsp_Remove.
                return DateTime.Now.AddMinutes(-1 * TempSPExpiration);
            }
            // A zero or negative expiration gives DateTime.MinValue as the cutoff. In that case
            // the expiration is not subtracted from the current time.
            return DateTime.MinValue;
        }

        #endregion

        #region GetTempSP...Name methods
        /// <summary>
        /// Gets the name of the temp SP Insert.
        /// </summary>
        /// <param name="sb">The sb.</param>
        /// <returns></returns>
        public static string GetTempSPInsertName(SqlCommandBuilder sb)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            // The suffix is the hexadecimal hash of the built script. For example, a hash of 255
            // gives the name "tempsp_Insert_<table>_ff". Scripts with equal hashes share one
            // procedure name, so the name depends on the builder's GetHashCode.
            return string.Format(CultureInfo.InvariantCulture, "tempsp_Insert_{0}_{1}", sb.TableConfig.Primary.Name, sb.Script.GetHashCode().ToString("x", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the name of the temp SP Update.
        /// </summary>
        /// <param name="sb">The sb.</param>
        /// <returns></returns>
        public static string GetTempSPUpdateName(SqlCommandBuilder sb)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            return string.Format(CultureInfo.InvariantCulture, "tempsp_Update_{0}_{1}", sb.TableConfig.Primary.Name, sb.Script.GetHashCode().ToString("x", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the name of the temp SP Delete.
        /// </summary>
        /// <param name="sb">The sb.</param>
        /// <returns></returns>
        public static string GetTempSPDeleteName(SqlCommandBuilder sb)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            return string.Format(CultureInfo.InvariantCulture, "tempsp_Delete_{0}_{1}", sb.TableConfig.Primary.Name, sb.Script.GetHashCode().ToString("x", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the name of the temp SP List.
        /// </summary>
        /// <param name="sb">The sb.</param>
        /// <returns></returns>
        public static string GetTempSPListName(SqlCommandBuilder sb)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            // List, count and data-table queries all use this name form. The COUNT(*) script
            // differs from the row-listing script, so their hashes and names differ too.
            return string.Format(CultureInfo.InvariantCulture, "tempsp_List_{0}_{1}", sb.TableConfig.Primary.Name, sb.Script.GetHashCode().ToString("x", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the name of the temp SP List.
        /// </summary>
        /// <param name="primaryTableName">Name of the primary table.</param>
        /// <param name="scriptHashCode">The script hash code.</param>
        /// <returns></returns>
        public static string GetTempSPListName(string primaryTableName, int scriptHashCode)
        {
            if (primaryTableName == null)
                throw new ArgumentNullException("primaryTableName");
            // This must produce the same format as the builder overload, so that callers holding
            // only a table name and hash can find the same procedure.
            return string.Format(CultureInfo.InvariantCulture, "tempsp_List_{0}_{1}", primaryTableName, scriptHashCode.ToString("x", CultureInfo.InvariantCulture));
        }
        #endregion

        #region TempSP control methods
        /// <summary>
        /// Checks the temp SP.
        /// </summary>
        /// <param name="tempSPName">Name of the temp SP.</param>
        /// <param name="tempSPCreateScript">The temp SP create script.</param>
        /// <returns>true if the temp SP is already created; false otherwise</returns>
        public static bool CheckTempSP(string tempSPName, string tempSPCreateScript)
        {
            // init
            if (InnerCache == null)
            {
                // Expired procedures are removed on the server before the cache is filled. This
                // keeps names of dropped procedures out of the freshly loaded set.
                CleanUpTempSP();

                // The type lock serializes cache creation for all connection strings.
                // CleanUpTempSP takes the same lock.
                lock (typeof(DataHelper))
                {
                    // This is double-checked initialization. Another thread may have filled the
                    // cache for this connection string while this one waited for the lock.
                    if (InnerCache == null)
                    {
                        Hashtable cache = Hashtable.Synchronized(new Hashtable());

                        using (IDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "mc_tempsp_List"))
                        {
                            while (reader.Read())
                            {
                                // Names already on the server are cached with a null value. Only
                                // the key matters, and a later ContainsKey returns true without
                                // running the create script.
                                cache.Add((string)reader["name"], null);
                            }
                        }

                        InnerCache = cache;
                    }
                }
            }


            if (InnerCache.ContainsKey(tempSPName))
                return true;

            // The check is repeated under the lock so that two threads asking for the same name
            // run the create script only once.
            lock (InnerCache.SyncRoot)
            {
                if (InnerCache.ContainsKey(tempSPName))
                    return true;

                SqlHelper.ExecuteScript(SqlContext.Current, tempSPCreateScript);
                // Inside a transaction scope, the creation is rolled back if the transaction
                // fails. The callback removes the name from the cache in that case, so a later
                // call recreates the procedure.
                if (SqlContext.Current.TransactionScope != null)
                    SqlContext.Current.TransactionScope.AddCallback(OnTransactionCompleted, tempSPName);
                // The name is cached only after the create script ran without throwing. A failed
                // create leaves nothing in the cache.
                InnerCache.Add(tempSPName, null);

            }

            // False means this call created the procedure. True means it was already known.
            return false;
        }

        /// <summary>
        /// Removes the temp SP.
        /// </summary>
        /// <param name="tempSPName">Name of the temp SP.</param>
        public static void RemoveTempSP(string tempSPName)
        {
            // This is locked on the cache of the current connection string. That cache must
            // already have been initialized by CheckTempSP.
            lock (InnerCache.SyncRoot)
                InnerCache.Remove(tempSPName);
        }

        /// <summary>
        /// Cleans up the temp SPs that exceed the expiration time.
        /// </summary>
        public static void CleanUpTempSP()
        {
            CleanUpTempSP(GetTempSPExpirationDate());
        }

        /// <summary>
        /// Cleans up the temp SP.
        /// </summary>
        /// <param name="expirationDate">The expiration date.</param>
        public static void CleanUpTempSP(DateTime expirationDate)
        {
            // This takes the same lock used during cache initialization, so removal does not
            // overlap the loading of existing names.
            lock (typeof(DataHelper))
            {
                SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "mc_tempsp_Remove",
                    new SqlParameter("@ExpirationDate", expirationDate));
            }
        }

        private static void OnTransactionCompleted(bool isSuccessful, object tempSPName)
        {
            // Only a failed transaction evicts the name. A successful one keeps the cached entry.
            if (!isSuccessful)
            {
                lock (InnerCache.SyncRoot)
                    InnerCache.Remove(((string)tempSPName));
            }
        }
        #endregion
    }
}
