// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): a command that hands its work on to the framework's System.Data.SqlClient.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// A T-SQL statement or stored procedure call, run by a <see cref="System.Data.SqlClient.SqlCommand"/>.
    /// </summary>
    public sealed class SqlCommand : DbCommand, ICloneable
    {
        internal readonly System.Data.SqlClient.SqlCommand Inner = new System.Data.SqlClient.SqlCommand();
        private SqlConnection _connection;
        private SqlTransaction _transaction;

        public SqlCommand() { }

        public SqlCommand(string cmdText) : this(cmdText, null, null) { }

        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText, connection, null) { }

        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction)
        {
            CommandText = cmdText;
            Connection = connection;
            Transaction = transaction;
        }

        public override string CommandText
        {
            get => Inner.CommandText;
            set => Inner.CommandText = value;
        }

        public override int CommandTimeout
        {
            get => Inner.CommandTimeout;
            set => Inner.CommandTimeout = value;
        }

        public override CommandType CommandType
        {
            get => Inner.CommandType;
            set => Inner.CommandType = value;
        }

        public override bool DesignTimeVisible
        {
            get => Inner.DesignTimeVisible;
            set => Inner.DesignTimeVisible = value;
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get => Inner.UpdatedRowSource;
            set => Inner.UpdatedRowSource = value;
        }

        public new SqlConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => _connection = (SqlConnection)value;
        }

        public new SqlTransaction Transaction
        {
            get => _transaction;
            set => _transaction = value;
        }

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set => _transaction = (SqlTransaction)value;
        }

        public new SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        protected override DbParameterCollection DbParameterCollection => Parameters;

        public new SqlParameter CreateParameter() => new SqlParameter();

        protected override DbParameter CreateDbParameter() => CreateParameter();

        public override int ExecuteNonQuery() => SqlException.Run(() => Prepared().ExecuteNonQuery());

        public override object ExecuteScalar() => SqlException.Run(() => Prepared().ExecuteScalar());

        public new SqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SqlDataReader ExecuteReader(CommandBehavior behavior) =>
            new SqlDataReader(SqlException.Run(() => Prepared().ExecuteReader(behavior)));

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        public override void Prepare() => SqlException.Run(() => Prepared().Prepare());

        public override void Cancel() => Inner.Cancel();

        object ICloneable.Clone()
        {
            var clone = new SqlCommand(CommandText, Connection, Transaction)
            {
                CommandType = CommandType,
                CommandTimeout = CommandTimeout,
                UpdatedRowSource = UpdatedRowSource
            };
            foreach (SqlParameter p in Parameters)
            {
                clone.Parameters.Add((SqlParameter)((ICloneable)p).Clone());
            }
            return clone;
        }

        /// <summary>Gives the inner command this command's connection, transaction and parameters.</summary>
        private System.Data.SqlClient.SqlCommand Prepared()
        {
            Inner.Connection = _connection?.Inner;
            Inner.Transaction = _transaction?.Inner;
            Parameters.CopyInto(Inner.Parameters);
            return Inner;
        }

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
