using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// Runs commands against the database of a <see cref="SqlContext"/>. A command joins the
	/// context's open transaction when there is one; otherwise it opens its own connection.
	/// </summary>
	public static class SqlHelper
	{
		#region Values and parameters
		/// <summary>
		/// Turns DBNull into null; other values are returned as they are.
		/// </summary>
		public static object DBNull2Null(object value)
		{
			return (value == DBNull.Value) ? null : value;
		}

		/// <summary>
		/// Turns DBNull and null into the default value; other values are returned as they are.
		/// </summary>
		public static object DBNull2Null(object value, object defaultValue)
		{
			return (value == null || value == DBNull.Value) ? defaultValue : value;
		}

		/// <summary>
		/// Turns null into DBNull, and a <see cref="PrimaryKeyId"/> into its int or Guid value.
		/// </summary>
		public static object Null2DBNull(object value)
		{
			if (value == null)
				return DBNull.Value;
			if (value is PrimaryKeyId)
			{
				PrimaryKeyId key = (PrimaryKeyId)value;
				if (key.InnerType == PrimaryKeyIdValueType.Guid)
					return (Guid)key;
				return (int)key;
			}
			return value;
		}

		/// <summary>
		/// Creates the parameter; a null value is sent as DBNull.
		/// </summary>
		public static SqlParameter SqlParameter(string parameterName, SqlDbType dbType, object value)
		{
			SqlParameter param = new SqlParameter(parameterName, dbType);
			param.Value = Null2DBNull(value);
			return param;
		}

		/// <summary>
		/// Creates the parameter with a size; a null value is sent as DBNull.
		/// </summary>
		public static SqlParameter SqlParameter(string parameterName, SqlDbType dbType, int size, object value)
		{
			SqlParameter param = new SqlParameter(parameterName, dbType, size);
			param.Value = Null2DBNull(value);
			return param;
		}

		/// <summary>
		/// Creates the parameter that receives the return value of a stored procedure.
		/// </summary>
		public static SqlParameter CreateRetvalSqlParameter()
		{
			SqlParameter param = new SqlParameter("@RETURN_VALUE", SqlDbType.Int);
			param.Direction = ParameterDirection.ReturnValue;
			return param;
		}

		/// <summary>
		/// Converts the invariant text form of a value into a value of the specified type; an
		/// empty or null text gives null.
		/// </summary>
		public static object ConvertStringToSqlDbType(string value, SqlDbType type)
		{
			if (string.IsNullOrEmpty(value))
				return null;

			switch (type)
			{
				case SqlDbType.BigInt:
					return long.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.Int:
					return int.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.SmallInt:
					return short.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.TinyInt:
					return byte.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.Bit:
					return value == "1" || bool.Parse(value);
				case SqlDbType.Decimal:
				case SqlDbType.Money:
				case SqlDbType.SmallMoney:
					return decimal.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.Float:
					return double.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.Real:
					return float.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.DateTime:
				case SqlDbType.SmallDateTime:
				case SqlDbType.Date:
				case SqlDbType.DateTime2:
					return DateTime.Parse(value, CultureInfo.InvariantCulture);
				case SqlDbType.UniqueIdentifier:
					return new Guid(value);
				case SqlDbType.Binary:
				case SqlDbType.VarBinary:
				case SqlDbType.Image:
				case SqlDbType.Timestamp:
					return Convert.FromBase64String(value);
				default:
					return value;
			}
		}
		#endregion

		/// <summary>
		/// Throws when the database is in read-only mode; the data provider holds the rule.
		/// </summary>
		public static void ThrowIfReadonlyMode()
		{
			Mediachase.Data.Provider.DataService.ThrowIfReadonlyMode();
		}

		#region Execute
		private static SqlCommand CreateCommand(SqlContext context, SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] parameters)
		{
			SqlCommand command = new SqlCommand(commandText, connection);
			command.CommandType = commandType;
			if (context.Transaction != null)
				command.Transaction = context.Transaction;
			if (context.CommandTimeout >= 0)
				command.CommandTimeout = context.CommandTimeout;

			if (parameters != null)
			{
				foreach (SqlParameter param in parameters)
				{
					if (param == null)
						continue;
					// A parameter goes with one command at a time.
					if (param.Value == null && param.Direction != ParameterDirection.ReturnValue && param.Direction != ParameterDirection.Output)
						param.Value = DBNull.Value;
					command.Parameters.Add(param);
				}
			}
			return command;
		}

		/// <summary>
		/// Runs the command with the connection of the context's transaction, or a new open
		/// connection that is closed afterwards.
		/// </summary>
		private static T Run<T>(SqlContext context, CommandType commandType, string commandText, SqlParameter[] parameters, Func<SqlCommand, T> action)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (commandText == null)
				throw new ArgumentNullException("commandText");

			if (context.Transaction != null)
			{
				using (SqlCommand command = CreateCommand(context, context.Transaction.Connection, commandType, commandText, parameters))
				{
					try { return action(command); }
					finally { command.Parameters.Clear(); }
				}
			}

			using (SqlConnection connection = new SqlConnection(context.ConnectionString))
			{
				connection.Open();
				using (SqlCommand command = CreateCommand(context, connection, commandType, commandText, parameters))
				{
					try { return action(command); }
					finally { command.Parameters.Clear(); }
				}
			}
		}

		/// <summary>
		/// Executes the command and returns the number of rows affected.
		/// </summary>
		public static int ExecuteNonQuery(SqlContext context, CommandType commandType, string commandText, params SqlParameter[] parameters)
		{
			return Run(context, commandType, commandText, parameters, command => command.ExecuteNonQuery());
		}

		/// <summary>
		/// Executes the command and returns the first column of the first row.
		/// </summary>
		public static object ExecuteScalar(SqlContext context, CommandType commandType, string commandText, params SqlParameter[] parameters)
		{
			return Run(context, commandType, commandText, parameters, command => command.ExecuteScalar());
		}

		/// <summary>
		/// Executes the command and returns all its result sets.
		/// </summary>
		public static DataSet ExecuteDataset(SqlContext context, CommandType commandType, string commandText, params SqlParameter[] parameters)
		{
			return Run(context, commandType, commandText, parameters, command =>
			{
				DataSet ds = new DataSet();
				ds.Locale = CultureInfo.InvariantCulture;
				using (SqlDataAdapter adapter = new SqlDataAdapter(command))
				{
					adapter.Fill(ds);
				}
				return ds;
			});
		}

		/// <summary>
		/// Executes the command and returns a reader. The caller disposes the reader; outside a
		/// transaction that closes the connection opened for it.
		/// </summary>
		public static SqlDataReader ExecuteReader(SqlContext context, CommandType commandType, string commandText, params SqlParameter[] parameters)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (commandText == null)
				throw new ArgumentNullException("commandText");

			if (context.Transaction != null)
			{
				SqlCommand command = CreateCommand(context, context.Transaction.Connection, commandType, commandText, parameters);
				return command.ExecuteReader();
			}

			SqlConnection connection = new SqlConnection(context.ConnectionString);
			try
			{
				connection.Open();
				SqlCommand command = CreateCommand(context, connection, commandType, commandText, parameters);
				return command.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				connection.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Runs a script made of batches separated by lines holding only "GO".
		/// </summary>
		public static void ExecuteScript(SqlContext context, string script)
		{
			if (script == null)
				throw new ArgumentNullException("script");

			foreach (string batch in SplitScript(script))
			{
				ExecuteNonQuery(context, CommandType.Text, batch);
			}
		}

		/// <summary>
		/// Splits a script on lines holding only "GO" (any case); empty batches are dropped.
		/// </summary>
		private static string[] SplitScript(string script)
		{
			List<string> batches = new List<string>();
			StringBuilder current = new StringBuilder();
			using (StringReader reader = new StringReader(script))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (string.Equals(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase))
					{
						if (current.ToString().Trim().Length > 0)
							batches.Add(current.ToString());
						current.Length = 0;
					}
					else
					{
						current.AppendLine(line);
					}
				}
			}
			if (current.ToString().Trim().Length > 0)
				batches.Add(current.ToString());
			return batches.ToArray();
		}
		#endregion
	}
}
