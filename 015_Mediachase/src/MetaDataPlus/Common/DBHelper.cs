using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using Mediachase.Data.Provider;
using Microsoft.Data.SqlClient;

namespace Mediachase.MetaDataPlus.Common
{
	/// <summary>
	/// The SqlHelper class is intended to encapsulate high performance, 
	/// scalable best practices for common uses of SqlClient.
	/// </summary>
	public sealed class DBHelper
	{
		#region Null to DBNull.Value convert helpers
		/// <summary>
		/// A helpher method which converts a value of 'null' to DBNull.
		/// That way, null values can be passed to the database.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static object Null2DBNull(object value)
		{
			// Only a null reference is replaced. Any other value, including DBNull.Value itself,
			// passes through unchanged.
			return value == null ? System.DBNull.Value : value;
		}

		/// <summary>
		/// A helpher method that converts a value of 'DBNull.Value' to null.
		/// This can be used when a value is pulled from a column in a database 
		/// and we want replace the DBNull.Value result with null.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static object DBNull2Null(object value)
		{
			return DBNull2Null(value, null);
		}

		/// <summary>
		/// A helpher method that converts a value of 'DBNull.Value' to defaultValue.
		/// This can be used when a value is pulled from a column in a database 
		/// and we want replace the DBNull.Value result with null.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		public static object DBNull2Null(object value, object defaultValue)
		{
			// DBNull.Value is a singleton, so reference comparison catches every database null. A
			// plain null passes through as null, not as defaultValue.
			return value == System.DBNull.Value ? defaultValue : value;
		}
		#endregion

		/// <summary>
		/// The private constructor stops instances; the class offers only static helpers.
		/// </summary>
		private DBHelper()
		{ }

		/// <summary>
		/// This method is used to attach array of SqlParameters to a SqlCommand.
		/// 
		/// This method will assign a value of DbNull to any parameter with a direction of
		/// InputOutput and a value of null.  
		/// 
		/// This behavior will prevent default values from being used, but
		/// this will be the less common case than an intended pure output parameter (derived as InputOutput)
		/// where the user provided no input value.
		/// </summary>
		/// <param name="command">command to which the parameters will be added</param>
		/// <param name="commandParameters">array of SqlParameters tho be added to command</param>
		private static void AttachParameters(DataCommand command, DataParameter[] commandParameters)
		{
			// This is only reached with a non-null array, because PrepareCommand checks for null
			// first. Parameters are added in array order.
			foreach (DataParameter p in commandParameters)
			{
				//check for derived output value with no value assigned
				if ((p.Direction == ParameterDirection.InputOutput) &&
					(p.Value == null))
				{
					p.Value = DBNull.Value;
				}
				command.Parameters.Add(p);
			}
		}

		/// <summary>
		/// This method assigns a connection string, command type and parameters 
		/// to the provided command.
		/// </summary>
		/// <param name="command">the DataCommand to be prepared</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="connectionString">The connection string to use</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters to be associated with the command or 'null' if no parameters are required</param>
		private static void PrepareCommand(Mediachase.Data.Provider.DataCommand command, string connectionString,
			CommandType commandType, string commandText, DataParameter[] commandParameters)
		{
			// The command gets only a connection string. Each helper builds a fresh DataCommand
			// per call.
			command.ConnectionString = connectionString;

			//set up the command text and the command type
			command.CommandText = commandText;
			command.CommandType = commandType;

			//if we were provided a set of parameters, add them to the DataCommand
			if (commandParameters != null)
			{
				// A null array means no parameters. An empty array has the same effect.
				AttachParameters(command, commandParameters);
			}
		}

		/// <summary>
		/// Splits a script into batches at lines that read GO alone, trimmed and in any case. Each
		/// batch runs as a separate text command. Blank lines are dropped, and other lines keep
		/// their indentation and are joined with CRLF. A line such as "GO 2" is not a separator and
		/// stays in the batch. Batches run in order. If one throws, later batches never run, and
		/// earlier ones have already executed.
		/// </summary>
		public static void ExecuteScript(MetaDataContext context, string script)
		{
            using (var sr = new StringReader(script))
            {
                bool fMoreText = true;
                var lineText = new StringBuilder();
                while (fMoreText)
                {
                    string line = sr.ReadLine();
                    // End of input falls through to the execute step, so a final batch without a
                    // trailing GO still runs.
                    if (line == null)
                        fMoreText = false;
                    else
                    {
                        string trimmedLine = line.Trim();
                        // Whitespace-only lines are skipped before the GO test and never reach the
                        // batch.
                        if (String.IsNullOrEmpty(trimmedLine)) continue;
                        // With ignoreCase true, String.Compare uses the current culture's
                        // comparison rules.
                        if (String.Compare(trimmedLine, "GO", true) != 0)
                        {
                            lineText.Append(line);
                            lineText.Append("\r\n");
                            continue;
                        }
                    }
                    // GO or eoln, so execute.
                    if (lineText.Length > 0)
                    {
                        // Consecutive GO lines, or a GO before any text, leave the builder empty
                        // and execute nothing. Each batch runs with the default timeout of -1.
                        ExecuteNonQuery(context, System.Data.CommandType.Text, lineText.ToString());
                        // A fresh builder starts the next batch; the previous text has already
                        // been sent.
                        lineText = new StringBuilder();
                    }
                }
            }
		}

		/// <summary>
		/// Execute a SqlCommand that returns no resultset against the database specified in the context.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(context, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public static DataResult ExecuteNonQuery(MetaDataContext context, CommandType commandType, string commandText)
		{
			// The cast passes a null array rather than an array holding one null element, so
			// PrepareCommand attaches no parameters.
			return ExecuteNonQuery(context, commandType, commandText, null);
		}

		/// <summary>
		/// Execute a SqlCommand that returns no resultset against the database specified in the context
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(context, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public static DataResult ExecuteNonQuery(MetaDataContext context, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			// The context must not be null, since its ConnectionString is read directly.
			return ExecuteNonQuery(context.ConnectionString, commandType, commandText, commandParameters);
		}

		/// <summary>
		/// Execute a SqlCommand that returns no resultset against the database specified in the context
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// e.g.:  
		///  int result = ExecuteNonQuery(context, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandTimeout">the execution timeout in seconds</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public static DataResult ExecuteNonQuery(MetaDataContext context, CommandType commandType, string commandText, int commandTimeout, params DataParameter[] commandParameters)
		{
			return ExecuteNonQuery(context.ConnectionString, commandType, commandText, commandTimeout, commandParameters);
		}

		/// <summary>
		/// Execute a SqlCommand that returns no resultset against the database specified in the connection string. 
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connectionString">a valid connection string for a SqlConnection</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public static DataResult ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(connectionString, commandType, commandText, null);
		}

		/// <summary>
		/// Execute a SqlCommand that returns no resultset against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">a valid connection string for a SqlConnection</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public static DataResult ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			// When the caller gives no timeout, -1 is forwarded as CommandTimeout. The reader,
			// scalar and DataSet helpers never set CommandTimeout.
			return ExecuteNonQuery(connectionString, commandType, commandText, -1, commandParameters);
		}

		/// <summary>
		/// Execute a SqlCommand that returns no resultset against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">a valid connection string for a SqlConnection</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandTimeout">the execution timeout in seconds</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public static DataResult ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, int commandTimeout, params DataParameter[] commandParameters)
		{
			// CommandTimeout is set here, and PrepareCommand does not touch it.
			DataCommand cmd = new DataCommand() { CommandTimeout = commandTimeout };
			PrepareCommand(cmd, connectionString, commandType, commandText, commandParameters);
			DataResult retval = Mediachase.Data.Provider.DataService.ExecuteNonExec(cmd);
			// Parameters are detached only after a call that returns. If execution throws, this
			// line is skipped and the exception propagates.
			cmd.Parameters.Clear();
			return retval;
		}

		/// <summary>
		/// Execute a SqlCommand that returns a DataReader against the database specified in the context.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataResult dataResult = ExecuteReader(context, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <returns>A DataResult containing a SqlDataReader</returns>
		public static DataResult ExecuteReader(MetaDataContext context, CommandType commandType, string commandText)
		{
			return ExecuteReader(context, commandType, commandText, null);
		}

		/// <summary>
		/// Execute a SqlCommand that returns a SqlDataReader against the database specified in the context
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataResult dataResult = ExecuteReader(context, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>A DataResult containing a SqlDataReader</returns>
		public static DataResult ExecuteReader(MetaDataContext context, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			return ExecuteReader(context.ConnectionString, commandType, commandText, commandParameters);
		}

		/// <summary>
		/// Execute a SqlCommand that returns a SqlDataReader against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataResult dataResult = ExecuteReader(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">a valid connection string for a SqlConnection</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>A DataResult containing a SqlDataReader</returns>
		public static DataResult ExecuteReader(string connectionString, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			//// create a DataCommand
			DataCommand cmd = new DataCommand();
			PrepareCommand(cmd, connectionString, commandType, commandText, commandParameters);
			// The parameter list is cleared right after LoadReader returns, before the caller
			// reads from the result.
			DataResult retval = Mediachase.Data.Provider.DataService.LoadReader(cmd);
			cmd.Parameters.Clear();
			return retval;
		}

		public static DataTable ExecuteDataTable(MetaDataContext context, CommandType commandType, string commandText)
		{
			return ExecuteDataTable(context, commandType, commandText, null);
		}

		public static DataTable ExecuteDataTable(MetaDataContext context, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			return ExecuteDataTable(context.ConnectionString, commandType, commandText, commandParameters);
		}

		public static DataTable ExecuteDataTable(MetaDataContext context, CommandType commandType, string commandText, int commandTimeout, params DataParameter[] commandParameters)
		{
			return ExecuteDataTable(context.ConnectionString, commandType, commandText, commandTimeout, commandParameters);
		}
		public static DataTable ExecuteDataTable(string connectionString, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			// This uses the same -1 default timeout as ExecuteNonQuery.
			return ExecuteDataTable(connectionString, commandType, commandText, -1, commandParameters);
		}

		public static DataTable ExecuteDataTable(string connectionString, CommandType commandType, string commandText, int commandTimeout, params DataParameter[] commandParameters)
		{
			//// create a DataCommand
			DataCommand cmd = new DataCommand() { CommandTimeout = commandTimeout };
			PrepareCommand(cmd, connectionString, commandType, commandText, commandParameters);
			// The DataTable is returned directly, not wrapped in a DataResult like the other
			// helpers.
			DataTable retval = Mediachase.Data.Provider.DataService.LoadTable(cmd);
			cmd.Parameters.Clear();
			return retval;
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public static DataResult ExecuteScalar(MetaDataContext context, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			return ExecuteScalar(context.ConnectionString, commandType, commandText, commandParameters);
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against the database specified in the connection string.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connectionString">a valid connection string for an DataCommand</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public static DataResult ExecuteScalar(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteScalar(connectionString, commandType, commandText, null);
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">a valid connection string for a DataCommand</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public static DataResult ExecuteScalar(string connectionString, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			//// create a DataCommand
			DataCommand cmd = new DataCommand();
			PrepareCommand(cmd, connectionString, commandType, commandText, commandParameters);
			DataResult retval = Mediachase.Data.Provider.DataService.ExecuteScalar(cmd);
			cmd.Parameters.Clear();
			return retval;
		}

		/// <summary>
		/// Execute a SqlCommand that returns a DataSet against the database specified in the context.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataResult dataResult = ExecuteDataSet(context, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <returns>A DataResult containing a DataSet</returns>
		public static DataResult ExecuteDataSet(MetaDataContext context, CommandType commandType, string commandText)
		{
			return ExecuteDataSet(context, commandType, commandText, null);
		}

		/// <summary>
		/// Execute a SqlCommand that returns a DataSet against the database specified in the context
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataResult dataResult = ExecuteDataSet(context, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="context">A valid Context</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>A DataResult containing a DataSet</returns>
		public static DataResult ExecuteDataSet(MetaDataContext context, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			return ExecuteDataSet(context.ConnectionString, commandType, commandText, commandParameters);
		}

		/// <summary>
		/// Execute a SqlCommand that returns a DataSet against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataResult dataResult = ExecuteDataSet(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">a valid connection string for a SqlConnection</param>
		/// <param name="commandType">the CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">the stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">an array of SqlParamters used to execute the command</param>
		/// <returns>A DataResult containing a DataSet</returns>
		public static DataResult ExecuteDataSet(string connectionString, CommandType commandType, string commandText, params DataParameter[] commandParameters)
		{
			//// create a DataCommand
			DataCommand cmd = new DataCommand();
			PrepareCommand(cmd, connectionString, commandType, commandText, commandParameters);
			DataResult retval = Mediachase.Data.Provider.DataService.LoadDataSet(cmd);
			cmd.Parameters.Clear();
			return retval;
		}

		/// <summary>
		/// Provides ability to get meta key or create new one if it is not exist
		/// </summary>
		/// <param name="context"></param>
		/// <param name="metaObjectId"></param>
		/// <param name="metaClassId"></param>
		/// <param name="metaFieldId"></param>
		/// <returns></returns>
		public static int GetMetaKey(MetaDataContext context, int metaObjectId, int metaClassId, int metaFieldId)
		{
			// Retval is output-only, so AttachParameters leaves its null value alone. The
			// procedure must fill it.
			DataParameter retvalParameter = new DataParameter("Retval", DataParameterType.Integer, 4);
			retvalParameter.Direction = System.Data.ParameterDirection.Output;
			// This overload sends no Language or WorkId parameter.
			ExecuteNonQuery(context, CommandType.StoredProcedure, AsyncResources.GetConstantValue("SP_GetMetaKey"),
				new DataParameter("MetaObjectId", metaObjectId, DataParameterType.Integer, 4),
				new DataParameter("MetaClassId", metaClassId, DataParameterType.Integer, 4),
				new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Integer, 4),
				retvalParameter
				);
			// Retval is read from the caller's parameter object after the command's list was
			// cleared. Unboxing to int throws if the value comes back null or DBNull.
			return (int)retvalParameter.Value;
		}

		/// <summary>
		/// Provides ability to get meta key or create new one if it is not exist
		/// </summary>
		/// <param name="context"></param>
		/// <param name="metaObjectId"></param>
		/// <param name="metaClassId"></param>
		/// <param name="metaFieldId"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public static int GetMetaKey(MetaDataContext context, int metaObjectId, int metaClassId, int metaFieldId, string language)
		{
			// Passing null for workId means the WorkId parameter is left off entirely.
			return GetMetaKey(context, metaObjectId, null, metaClassId, metaFieldId, language);
		}

		/// <summary>
		/// Provides ability to get meta key or create new one if it is not exist
		/// </summary>
		/// <param name="context"></param>
		/// <param name="metaObjectId"></param>
		/// <param name="workId"></param>
		/// <param name="metaClassId"></param>
		/// <param name="metaFieldId"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public static int GetMetaKey(MetaDataContext context, int metaObjectId, int? workId, int metaClassId, int metaFieldId, string language)
		{
			DataParameter retvalParameter = new DataParameter("Retval", DataParameterType.Integer, 4);
			retvalParameter.Direction = System.Data.ParameterDirection.Output;

			// A list lets WorkId be appended only when supplied. The other four parameters are
			// always sent.
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.AddRange(new DataParameter[] {
				new DataParameter("MetaObjectId", metaObjectId, DataParameterType.Integer, 4),
				new DataParameter("MetaClassId", metaClassId, DataParameterType.Integer, 4),
				new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Integer, 4),
				new DataParameter("Language", language, DataParameterType.NVarChar, 20), // 20 symbols for language
				retvalParameter
			});
			// When WorkId is not sent, the stored procedure uses its declared default for it, or
			// fails if it has none.
			if (workId != null)
				parameters.Add(new DataParameter("WorkId", workId.Value, DataParameterType.Integer, 4));

			ExecuteNonQuery(context, CommandType.StoredProcedure, AsyncResources.GetConstantValue("SP_GetMetaKey"), parameters.ToArray());
			// The same unboxing rule applies here: Retval must come back as an integer.
			return (int)retvalParameter.Value;
		}
	}
}
