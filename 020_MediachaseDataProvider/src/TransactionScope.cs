using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// Makes the commands run on this thread until it is disposed one database transaction per
	/// connection string. Scopes nest: an inner scope joins the outer one, and only the outermost
	/// commits, when it and every scope inside it were completed; otherwise all is rolled back.
	/// </summary>
	public class TransactionScope : IDisposable
	{
		/// <summary>
		/// When an action given to <see cref="OnCommit"/> runs after the commit.
		/// </summary>
		public enum ExecutionOrder
		{
			/// <summary>Runs first.</summary>
			Normal,
			/// <summary>Runs after the Normal ones.</summary>
			Last
		}

		private class State
		{
			public readonly Dictionary<string, SqlTransaction> Transactions = new Dictionary<string, SqlTransaction>(StringComparer.Ordinal);
			public readonly List<SqlConnection> Connections = new List<SqlConnection>();
			public readonly List<KeyValuePair<ExecutionOrder, Action>> Callbacks = new List<KeyValuePair<ExecutionOrder, Action>>();
			public bool Aborted;
		}

		[ThreadStatic]
		private static TransactionScope _current;

		private readonly TransactionScope _parent;
		private readonly State _state;
		private bool _completed;
		private bool _disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="TransactionScope"/> class and makes it the current scope.
		/// </summary>
		public TransactionScope()
		{
			_parent = _current;
			_state = _parent != null ? _parent._state : new State();
			_current = this;
		}

		/// <summary>
		/// Marks the work of this scope as done, so that it is committed when the outermost scope is disposed.
		/// </summary>
		public void Complete()
		{
			_completed = true;
		}

		/// <summary>
		/// Leaves the scope. The outermost scope commits or rolls back, closes the connections and,
		/// after a commit, runs the actions given to <see cref="OnCommit"/>.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}
			_disposed = true;
			_current = _parent;
			if (!_completed)
			{
				_state.Aborted = true;
			}
			if (_parent != null)
			{
				return;
			}

			try
			{
				foreach (SqlTransaction transaction in _state.Transactions.Values)
				{
					if (_state.Aborted)
					{
						transaction.Rollback();
					}
					else
					{
						transaction.Commit();
					}
				}
			}
			finally
			{
				foreach (SqlConnection connection in _state.Connections)
				{
					connection.Dispose();
				}
			}

			if (_state.Aborted)
			{
				if (_completed)
				{
					throw new System.Transactions.TransactionAbortedException("An inner transaction scope was not completed; the transaction was rolled back.");
				}
				return;
			}

			foreach (ExecutionOrder order in new[] { ExecutionOrder.Normal, ExecutionOrder.Last })
			{
				foreach (var callback in _state.Callbacks)
				{
					if (callback.Key == order)
					{
						callback.Value();
					}
				}
			}
		}

		/// <summary>
		/// Runs the action after the current transaction commits, or at once when there is no scope.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="order">When it runs among the others.</param>
		public static void OnCommit(Action action, ExecutionOrder order = ExecutionOrder.Last)
		{
			if (_current == null)
			{
				action();
				return;
			}
			_current._state.Callbacks.Add(new KeyValuePair<ExecutionOrder, Action>(order, action));
		}

		/// <summary>
		/// Gives the command an open connection to the database. In a scope that is the scope's
		/// connection and transaction, which the scope closes; otherwise a new connection that the
		/// caller must dispose.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="createConnection">Makes a new connection.</param>
		/// <returns><c>true</c> when a new connection was opened for the caller; <c>false</c> when the scope owns it.</returns>
		public static bool OpenConnection(SqlCommand command, string connectionString, Func<SqlConnection> createConnection)
		{
			if (_current == null)
			{
				command.Connection = Open(createConnection, connectionString);
				return true;
			}

			SqlTransaction transaction;
			if (!_current._state.Transactions.TryGetValue(connectionString, out transaction))
			{
				SqlConnection connection = Open(createConnection, connectionString);
				try
				{
					transaction = connection.BeginTransaction();
				}
				catch
				{
					connection.Dispose();
					throw;
				}
				_current._state.Connections.Add(connection);
				_current._state.Transactions.Add(connectionString, transaction);
			}
			command.Connection = transaction.Connection;
			command.Transaction = transaction;
			return false;
		}

		private static SqlConnection Open(Func<SqlConnection> createConnection, string connectionString)
		{
			SqlConnection connection = createConnection();
			connection.ConnectionString = connectionString;
			try
			{
				connection.Open();
			}
			catch
			{
				connection.Dispose();
				throw;
			}
			return connection;
		}
	}
}
