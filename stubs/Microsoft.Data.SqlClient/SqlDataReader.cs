// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): a reader that hands its work on to the framework's System.Data.SqlClient.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// Reads the rows a <see cref="SqlCommand"/> returns, through a <see cref="System.Data.SqlClient.SqlDataReader"/>.
    /// </summary>
    public sealed class SqlDataReader : DbDataReader
    {
        private readonly System.Data.SqlClient.SqlDataReader _inner;

        internal SqlDataReader(System.Data.SqlClient.SqlDataReader inner)
        {
            _inner = inner;
        }

        public override object this[int ordinal] => _inner[ordinal];

        public override object this[string name] => _inner[name];

        public override int Depth => _inner.Depth;

        public override int FieldCount => _inner.FieldCount;

        public override int VisibleFieldCount => _inner.VisibleFieldCount;

        public override bool HasRows => _inner.HasRows;

        public override bool IsClosed => _inner.IsClosed;

        public override int RecordsAffected => _inner.RecordsAffected;

        public override bool Read() => SqlException.Run(() => _inner.Read());

        public override bool NextResult() => SqlException.Run(() => _inner.NextResult());

        public override void Close() => SqlException.Run(() => _inner.Close());

        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();

        public override string GetName(int ordinal) => _inner.GetName(ordinal);

        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);

        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal) => _inner.GetFieldType(ordinal);

        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);

        public override object GetValue(int ordinal) => _inner.GetValue(ordinal);

        public override int GetValues(object[] values) => _inner.GetValues(values);

        public override T GetFieldValue<T>(int ordinal) => _inner.GetFieldValue<T>(ordinal);

        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);

        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);

        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);

        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);

        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);

        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);

        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);

        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);

        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);

        public override string GetString(int ordinal) => _inner.GetString(ordinal);

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
