// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): a transaction that hands its work on to the framework's System.Data.SqlClient.
using System.Data;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// A transaction on a <see cref="SqlConnection"/>, kept by a <see cref="System.Data.SqlClient.SqlTransaction"/>.
    /// </summary>
    public sealed class SqlTransaction : DbTransaction
    {
        internal readonly System.Data.SqlClient.SqlTransaction Inner;
        private readonly SqlConnection _connection;

        internal SqlTransaction(SqlConnection connection, System.Data.SqlClient.SqlTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        /// <summary>The connection, or null once the transaction is committed or rolled back.</summary>
        public new SqlConnection Connection => Inner.Connection == null ? null : _connection;

        protected override DbConnection DbConnection => Connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit() => SqlException.Run(() => Inner.Commit());

        public override void Rollback() => SqlException.Run(() => Inner.Rollback());

        public void Rollback(string transactionName) => SqlException.Run(() => Inner.Rollback(transactionName));

        public void Save(string savePointName) => SqlException.Run(() => Inner.Save(savePointName));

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
