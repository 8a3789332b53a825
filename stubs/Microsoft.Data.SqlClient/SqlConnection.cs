// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): a connection that hands its work on to the framework's System.Data.SqlClient.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// A connection to SQL Server, kept by a <see cref="System.Data.SqlClient.SqlConnection"/>.
    /// </summary>
    public sealed class SqlConnection : DbConnection, ICloneable
    {
        internal readonly System.Data.SqlClient.SqlConnection Inner;

        public SqlConnection() : this(new System.Data.SqlClient.SqlConnection()) { }

        public SqlConnection(string connectionString) : this(new System.Data.SqlClient.SqlConnection(connectionString)) { }

        private SqlConnection(System.Data.SqlClient.SqlConnection inner)
        {
            Inner = inner;
            Inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public override string ConnectionString
        {
            get => Inner.ConnectionString;
            set => Inner.ConnectionString = value;
        }

        public override int ConnectionTimeout => Inner.ConnectionTimeout;

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => SqlException.Run(() => Inner.ChangeDatabase(databaseName));

        public override void Open() => SqlException.Run(() => Inner.Open());

        public override void Close() => Inner.Close();

        public new SqlTransaction BeginTransaction() => BeginTransaction(IsolationLevel.Unspecified);

        public new SqlTransaction BeginTransaction(IsolationLevel iso) =>
            new SqlTransaction(this, SqlException.Run(() => Inner.BeginTransaction(iso)));

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        public new SqlCommand CreateCommand() => new SqlCommand(null, this);

        protected override DbCommand CreateDbCommand() => CreateCommand();

        public override void EnlistTransaction(System.Transactions.Transaction transaction) => Inner.EnlistTransaction(transaction);

        public static void ClearAllPools() => System.Data.SqlClient.SqlConnection.ClearAllPools();

        public static void ClearPool(SqlConnection connection) => System.Data.SqlClient.SqlConnection.ClearPool(connection.Inner);

        object ICloneable.Clone() => new SqlConnection(ConnectionString);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
