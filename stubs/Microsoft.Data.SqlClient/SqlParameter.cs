// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): a parameter that hands its work on to the framework's System.Data.SqlClient.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// A parameter of a <see cref="SqlCommand"/>, kept by a <see cref="System.Data.SqlClient.SqlParameter"/>.
    /// </summary>
    public sealed class SqlParameter : DbParameter, ICloneable
    {
        internal readonly System.Data.SqlClient.SqlParameter Inner;

        /// <summary>The command parameter list the inner parameter was last put into.</summary>
        internal System.Data.SqlClient.SqlParameterCollection Owner;

        public SqlParameter() : this(new System.Data.SqlClient.SqlParameter()) { }

        public SqlParameter(string parameterName, object value)
            : this(new System.Data.SqlClient.SqlParameter(parameterName, value)) { }

        public SqlParameter(string parameterName, SqlDbType dbType)
            : this(new System.Data.SqlClient.SqlParameter(parameterName, dbType)) { }

        public SqlParameter(string parameterName, SqlDbType dbType, int size)
            : this(new System.Data.SqlClient.SqlParameter(parameterName, dbType, size)) { }

        public SqlParameter(string parameterName, SqlDbType dbType, int size, string sourceColumn)
            : this(new System.Data.SqlClient.SqlParameter(parameterName, dbType, size, sourceColumn)) { }

        private SqlParameter(System.Data.SqlClient.SqlParameter inner)
        {
            Inner = inner;
        }

        public override DbType DbType
        {
            get => Inner.DbType;
            set => Inner.DbType = value;
        }

        public SqlDbType SqlDbType
        {
            get => Inner.SqlDbType;
            set => Inner.SqlDbType = value;
        }

        public override ParameterDirection Direction
        {
            get => Inner.Direction;
            set => Inner.Direction = value;
        }

        public override bool IsNullable
        {
            get => Inner.IsNullable;
            set => Inner.IsNullable = value;
        }

        public override string ParameterName
        {
            get => Inner.ParameterName;
            set => Inner.ParameterName = value;
        }

        public override int Size
        {
            get => Inner.Size;
            set => Inner.Size = value;
        }

        public override byte Precision
        {
            get => Inner.Precision;
            set => Inner.Precision = value;
        }

        public override byte Scale
        {
            get => Inner.Scale;
            set => Inner.Scale = value;
        }

        public override string SourceColumn
        {
            get => Inner.SourceColumn;
            set => Inner.SourceColumn = value;
        }

        public override bool SourceColumnNullMapping
        {
            get => Inner.SourceColumnNullMapping;
            set => Inner.SourceColumnNullMapping = value;
        }

        public override DataRowVersion SourceVersion
        {
            get => Inner.SourceVersion;
            set => Inner.SourceVersion = value;
        }

        public override object Value
        {
            get => Inner.Value;
            set => Inner.Value = value;
        }

        public string TypeName
        {
            get => Inner.TypeName;
            set => Inner.TypeName = value;
        }

        public override void ResetDbType() => Inner.ResetDbType();

        public void ResetSqlDbType() => Inner.ResetSqlDbType();

        object ICloneable.Clone() => new SqlParameter((System.Data.SqlClient.SqlParameter)((ICloneable)Inner).Clone());

        public override string ToString() => ParameterName;
    }
}
