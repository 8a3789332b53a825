/*
 * Holds a connection string, lazily created database metadata and at most one open SqlTransaction,
 * and hands out the context for the current request or thread through Current. Current stores the
 * instance in HttpContext.Items while a request is active and otherwise in a thread-static field.
 * When neither holds an instance, Current takes one from the ServiceLocator. BeginTransaction
 * opens a connection and starts the transaction on the first call, and later calls only add nested
 * scopes. InnerCommit and InnerRollback end the transaction, close its connection and raise the
 * static events. Disposing the context rolls back anything still open.
 */
using System;
using Microsoft.Data.SqlClient;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	public class SqlContext : IDisposable
	{
		#region Events

		/// <summary>
		/// These events are static, so subscribers hear about transactions from every context, with
		/// the context itself passed as sender.
		/// </summary>
		public static event EventHandler TransactionCreated;
		public static event EventHandler TransactionCommited;
		public static event EventHandler TransactionRollbacked;

		#endregion

		#region Static Methods

		private static Injected<IHttpContextAccessor> _httpContextAccessor;

		[ThreadStatic]
		private static SqlContext _current = null;
        private static readonly string FullTypeName = typeof(SqlContext).FullName;

		/// <summary>
		///     Gets the current.
		/// </summary>
		/// <value>The current.</value>
		public static SqlContext Current
		{
			get
			{

				if (_httpContextAccessor.Service.HttpContext != null)
				{
					// If Items has no entry, this sets _current to null, and the block below then
					// fetches an instance and caches it in Items for the rest of the request.
					_current = _httpContextAccessor.Service.HttpContext.Items[FullTypeName] as SqlContext;
				}

				if (_current == null)
				{
					_current = ServiceLocator.Current.GetInstance<SqlContext>();

					if (_httpContextAccessor.Service.HttpContext != null)
					{
						_httpContextAccessor.Service.HttpContext.Items[FullTypeName] = _current;
					}
				}

				return _current;
			}
			set
			{
				if (_httpContextAccessor.Service.HttpContext != null)
				{
					// During a request the value goes only into Items, and the thread-static field
					// is left unchanged.
					_httpContextAccessor.Service.HttpContext.Items[FullTypeName] = value;
					return;
				}

				_current = value;
			}
		}
		#endregion

		#region Fields
		Database _database = null;

		string _connectionString = String.Empty;
		SqlTransaction _currentTransaction = null;
		SqlTransactionScope _currentScope = null;
		int _commandTimeout = -1;
		#endregion

		#region Properties
		public Database Database
		{
			get
			{
				if (_database == null)
				{
					// The Database is created on first access, so the getter never returns null
					// unless the internal setter assigned null.
					_database = new Database();
				}
				return _database;
			}
			internal set
			{
				_database = value;
			}
		}
		#endregion

		#region Constructors

		protected SqlContext()
		{

		}

		public SqlContext(string connectionString)
		{
			this.ConnectionString = connectionString;
		}
		#endregion

		#region ConnectionString

		public virtual string ConnectionString
		{
			get { return _connectionString; }
			protected set { _connectionString = value; }
		}

		#endregion

		#region Transaction

		public virtual SqlTransaction Transaction
		{
			get { return _currentTransaction; }
			set { _currentTransaction = value; }
		}

		public virtual SqlTransactionScope TransactionScope
		{
			get { return _currentScope; }
			internal set { _currentScope = value; }
		}

		public virtual SqlTransactionScope BeginTransaction()
		{
			// Only the first call opens a connection. The scope created here is the only one given
			// true, and each nested scope gets the previous scope as its parent.
			if (this.Transaction == null)
			{
				SqlConnection con = new SqlConnection(this.ConnectionString);
				con.Open();
				this.Transaction = con.BeginTransaction();

				_currentScope = new SqlTransactionScope(this, true, null);
                RaiseEvent(TransactionCreated, EventArgs.Empty);
            }
			else
			{
				_currentScope = new SqlTransactionScope(this, false, _currentScope);
			}

			return _currentScope;
		}

		/// <summary>
		/// This does nothing when no transaction is open, so a second commit or rollback is
		/// harmless.
		/// </summary>
		internal virtual void InnerCommit()
		{
			if (Transaction != null)
			{
                // Captured first because SqlTransaction.Connection is null once the transaction is
                // committed. The finally still closes the connection and clears Transaction if
                // Commit throws.
                SqlConnection con = Transaction.Connection;
                try
                {
                    Transaction.Commit();
                    Transaction = null;
                    RaiseEvent(TransactionCommited, EventArgs.Empty);
                }
                finally
                {
                    Transaction = null;
                    con.Close();
                }
            }
		}

		internal virtual void InnerRollback()
		{
			if (Transaction != null)
			{
                // As in commit, the connection is kept for the finally and is closed, and
                // Transaction cleared, even if Rollback fails.
                SqlConnection con = Transaction.Connection;
                try
                {
                    Transaction.Rollback();
                    Transaction = null;
                    RaiseEvent(TransactionRollbacked, EventArgs.Empty);
                }
                finally
                {
                    Transaction = null;
                    con.Close();
                }
            }
		}

        private void RaiseEvent(EventHandler eventHandler, EventArgs args)
        {
            if (eventHandler != null)
            {
                eventHandler(this, args);
            }
        }
		#endregion

		#region Dispose, IDisposable

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A transaction that is still uncommitted when the context is disposed is rolled
				// back and its connection is closed.
				InnerRollback();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
        #endregion

        #region FromConfig
        public static SqlContext FromConfig()
        {
            // Builds a new context from the connection string with this name in the configuration,
            // so it does not reuse the instance returned by Current.
            return new SqlContext(ServiceLocator.Current.GetInstance<Microsoft.Extensions.Configuration.IConfiguration>().GetConnectionString("CalretecSqlConnection"));
        }
        #endregion

        #region --- Helper ---

        /// <summary>
        /// Gets the SQL table. Throws an exception if table with specified name not exists
        /// </summary>
        /// <param name="tableName">Name of the SQL table.</param>
        /// <returns>Table</returns>
        public Table GetTable(string tableName)
		{
			if (tableName == null)
				throw new ArgumentNullException("tableName");

			// Database is created lazily on first access, so this lookup works on a fresh context.
			// A missing entry gives null here, and that is turned into an exception below.
			Table sqlTable = this.Database.Tables[tableName];
			if (sqlTable == null)
			{
				throw new ArgumentException("Invalid sql table name = " + tableName);
			}
			return sqlTable;
		}
		#endregion

		/// <summary>
		/// The initial value is -1, and nothing in this class reads it.
		/// </summary>
		public int CommandTimeout
		{
			get { return _commandTimeout; }
			set { _commandTimeout = value; }
		}
	}
}
