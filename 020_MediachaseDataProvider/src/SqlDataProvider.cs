using System;
using System.Data;
using EPiServer.ServiceLocation;
using Microsoft.Data.SqlClient;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// Runs <see cref="DataCommand"/>s on SQL Server, on the connection and transaction of the
	/// current <see cref="TransactionScope"/> when there is one.
	/// </summary>
	internal static class SqlDataProvider
	{
		/// <summary>
		/// Runs the work on a SqlCommand made from the command and copies the output values back.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="work">The work; it returns <c>true</c> when it takes over the connection it was given.</param>
		public static void Execute(DataCommand command, Func<SqlCommand, bool, bool> work)
		{
			SqlCommand sqlCommand = CreateCommand(command);
			bool ownsConnection = false;
			bool handedOn = false;
			try
			{
				ownsConnection = TransactionScope.OpenConnection(sqlCommand, command.ConnectionString, () => new SqlConnection());
				handedOn = work(sqlCommand, ownsConnection);
				CopyOutputValues(command, sqlCommand);
			}
			finally
			{
				if (ownsConnection && !handedOn)
				{
					sqlCommand.Connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Makes the SqlCommand with its parameters and timeout.
		/// </summary>
		/// <param name="command">The command.</param>
		public static SqlCommand CreateCommand(DataCommand command)
		{
			var sqlCommand = new SqlCommand
			{
				CommandText = command.CommandText,
				CommandType = command.CommandType
			};

			int timeout = command.CommandTimeout >= 0 ? command.CommandTimeout : ServiceLocator.Current.GetInstance<SqlDataProviderOptions>().CommandTimeOut;
			if (timeout >= 0)
			{
				sqlCommand.CommandTimeout = timeout;
			}

			if (command.Parameters != null)
			{
				foreach (DataParameter parameter in command.Parameters)
				{
					sqlCommand.Parameters.Add(CreateParameter(parameter));
				}
			}
			return sqlCommand;
		}

		/// <summary>
		/// Makes the SqlParameter: the name gets its "@", a null value goes as DBNull, and the
		/// type, when given, is mapped to its SqlDbType.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		public static SqlParameter CreateParameter(DataParameter parameter)
		{
			string name = parameter.Name.StartsWith("@", StringComparison.Ordinal) ? parameter.Name : "@" + parameter.Name;
			var sqlParameter = new SqlParameter(name, parameter.Value ?? DBNull.Value)
			{
				Direction = parameter.Direction
			};
			if (parameter.DataType.HasValue)
			{
				sqlParameter.SqlDbType = DataParameterTypeToSqlDbType.Instance.GetSqlDbType(parameter.DataType.Value);
			}
			if (parameter.Size != 0)
			{
				sqlParameter.Size = parameter.Size;
			}
			return sqlParameter;
		}

		private static void CopyOutputValues(DataCommand command, SqlCommand sqlCommand)
		{
			if (command.Parameters == null)
			{
				return;
			}
			for (int i = 0; i < command.Parameters.Count; i++)
			{
				if (command.Parameters[i].Direction != ParameterDirection.Input)
				{
					command.Parameters[i].Value = sqlCommand.Parameters[i].Value;
				}
			}
		}
	}
}
