// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): the error that the framework's System.Data.SqlClient reports, under this package's type.
using System;
using System.Collections;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// The error SQL Server returned, taken from a <see cref="System.Data.SqlClient.SqlException"/>.
    /// </summary>
    public sealed class SqlException : DbException
    {
        private readonly System.Data.SqlClient.SqlException _inner;

        internal SqlException(System.Data.SqlClient.SqlException inner)
            : base(inner.Message, inner)
        {
            _inner = inner;
            HResult = inner.HResult;
            Errors = new SqlErrorCollection(inner.Errors);
        }

        public SqlErrorCollection Errors { get; }

        public int Number => _inner.Number;

        public byte Class => _inner.Class;

        public byte State => _inner.State;

        public int LineNumber => _inner.LineNumber;

        public string Procedure => _inner.Procedure;

        public string Server => _inner.Server;

        public Guid ClientConnectionId => _inner.ClientConnectionId;

        /// <summary>Runs <paramref name="action"/>, giving its SqlClient errors this package's type.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                throw new SqlException(e);
            }
        }

        /// <summary>Runs <paramref name="func"/>, giving its SqlClient errors this package's type.</summary>
        internal static T Run<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                throw new SqlException(e);
            }
        }
    }

    /// <summary>
    /// One error or warning from SQL Server.
    /// </summary>
    public sealed class SqlError
    {
        private readonly System.Data.SqlClient.SqlError _inner;

        internal SqlError(System.Data.SqlClient.SqlError inner)
        {
            _inner = inner;
        }

        public int Number => _inner.Number;

        public byte Class => _inner.Class;

        public byte State => _inner.State;

        public int LineNumber => _inner.LineNumber;

        public string Message => _inner.Message;

        public string Procedure => _inner.Procedure;

        public string Server => _inner.Server;

        public string Source => _inner.Source;

        public override string ToString() => _inner.ToString();
    }

    /// <summary>
    /// The errors of a <see cref="SqlException"/>.
    /// </summary>
    public sealed class SqlErrorCollection : ICollection
    {
        private readonly ArrayList _errors = new ArrayList();

        internal SqlErrorCollection(System.Data.SqlClient.SqlErrorCollection inner)
        {
            foreach (System.Data.SqlClient.SqlError error in inner)
            {
                _errors.Add(new SqlError(error));
            }
        }

        public SqlError this[int index] => (SqlError)_errors[index];

        public int Count => _errors.Count;

        object ICollection.SyncRoot => this;

        bool ICollection.IsSynchronized => false;

        public void CopyTo(Array array, int index) => _errors.CopyTo(array, index);

        public IEnumerator GetEnumerator() => _errors.GetEnumerator();
    }
}
