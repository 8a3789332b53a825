using System;
using System.Data;
using System.Data.SqlClient;

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Runs commands against SQL Server, each on its own connection opened from the connection string.
	/// </summary>
	internal static class SqlHelper
	{
		private static SqlCommand CreateCommand(SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			SqlCommand command = new SqlCommand(commandText, connection);
			command.CommandType = commandType;
			if (commandParameters != null)
			{
				command.Parameters.AddRange(commandParameters);
			}
			return command;
		}

		/// <summary>
		/// Executes a command that returns no rows.
		/// </summary>
		/// <returns>The number of rows affected.</returns>
		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				using (SqlCommand command = CreateCommand(connection, commandType, commandText, commandParameters))
				{
					return command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Executes a command and returns the first column of the first row.
		/// </summary>
		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				using (SqlCommand command = CreateCommand(connection, commandType, commandText, commandParameters))
				{
					return command.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// Executes a command and returns a reader; closing the reader closes the connection.
		/// </summary>
		public static IDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			SqlConnection connection = new SqlConnection(connectionString);
			try
			{
				connection.Open();
				SqlCommand command = CreateCommand(connection, commandType, commandText, commandParameters);
				return command.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				connection.Close();
				throw;
			}
		}
	}
}
