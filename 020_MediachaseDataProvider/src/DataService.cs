using System;
using System.Data;
using EPiServer.Data;
using EPiServer.ServiceLocation;
using Microsoft.Data.SqlClient;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// Runs <see cref="DataCommand"/>s on the database; inside a <see cref="TransactionScope"/> they
	/// take part in its transaction.
	/// </summary>
	public static class DataService
	{
		/// <summary>
		/// Throws when the database is in read-only mode, before anything is written; with no
		/// <see cref="IDatabaseMode"/> registered the database is taken as writable.
		/// </summary>
		public static void ThrowIfReadonlyMode()
		{
			IDatabaseMode databaseMode;
			if (ServiceLocator.Current.TryGetExistingInstance(out databaseMode) && databaseMode.DatabaseMode == DatabaseMode.ReadOnly)
			{
				throw new InvalidOperationException("The database is in read-only mode.");
			}
		}

		/// <summary>
		/// Runs the command and returns an open reader on its results in <see cref="DataResult.DataReader"/>;
		/// outside a scope, disposing the reader closes the connection.
		/// </summary>
		/// <param name="command">The command.</param>
		public static DataResult LoadReader(DataCommand command)
		{
			var result = new DataResult { Parameters = command.Parameters };
			SqlDataProvider.Execute(command, (sqlCommand, ownsConnection) =>
			{
				result.DataReader = sqlCommand.ExecuteReader(ownsConnection ? CommandBehavior.CloseConnection : CommandBehavior.Default);
				return ownsConnection;
			});
			return result;
		}

		/// <summary>
		/// Runs the command and returns its first result set.
		/// </summary>
		/// <param name="command">The command.</param>
		public static DataTable LoadTable(DataCommand command)
		{
			var table = new DataTable();
			SqlDataProvider.Execute(command, (sqlCommand, ownsConnection) =>
			{
				using (var adapter = new SqlDataAdapter(sqlCommand))
				{
					adapter.Fill(table);
				}
				return false;
			});
			return table;
		}

		/// <summary>
		/// Runs the command and fills <see cref="DataCommand.DataSet"/> (or a new data set) with its
		/// result sets, named by <see cref="DataCommand.TableMapping"/>.
		/// </summary>
		/// <param name="command">The command.</param>
		public static DataResult LoadDataSet(DataCommand command)
		{
			var result = new DataResult { Parameters = command.Parameters, DataSet = command.DataSet ?? new DataSet() };
			SqlDataProvider.Execute(command, (sqlCommand, ownsConnection) =>
			{
				using (var adapter = new SqlDataAdapter(sqlCommand))
				{
					if (command.TableMapping != null)
					{
						adapter.TableMappings.AddRange(command.TableMapping);
					}
					adapter.Fill(result.DataSet);
				}
				return false;
			});
			return result;
		}

		/// <summary>
		/// Runs the command and returns the first column of its first row in <see cref="DataResult.Scalar"/>.
		/// </summary>
		/// <param name="command">The command.</param>
		public static DataResult ExecuteScalar(DataCommand command)
		{
			var result = new DataResult { Parameters = command.Parameters };
			SqlDataProvider.Execute(command, (sqlCommand, ownsConnection) =>
			{
				result.Scalar = sqlCommand.ExecuteScalar();
				return false;
			});
			return result;
		}

		/// <summary>
		/// Runs a command that returns no rows; output values are in <see cref="DataResult.Parameters"/>.
		/// </summary>
		/// <param name="command">The command.</param>
		public static DataResult ExecuteNonExec(DataCommand command)
		{
			var result = new DataResult { Parameters = command.Parameters };
			SqlDataProvider.Execute(command, (sqlCommand, ownsConnection) =>
			{
				sqlCommand.ExecuteNonQuery();
				return false;
			});
			return result;
		}

		/// <summary>
		/// Runs a command that returns no rows.
		/// </summary>
		/// <param name="command">The command.</param>
		public static void Run(DataCommand command)
		{
			ExecuteNonExec(command);
		}
	}
}
