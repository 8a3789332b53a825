// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): fills data sets through this package's SqlCommand, which hands on to System.Data.SqlClient.
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// Fills a DataSet from a <see cref="SqlCommand"/> and sends its changes back.
    /// </summary>
    public sealed class SqlDataAdapter : DbDataAdapter
    {
        public SqlDataAdapter() { }

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
            : this(new SqlCommand(selectCommandText, selectConnection)) { }

        public SqlDataAdapter(string selectCommandText, string selectConnectionString)
            : this(new SqlCommand(selectCommandText, new SqlConnection(selectConnectionString))) { }

        public new SqlCommand SelectCommand
        {
            get => (SqlCommand)base.SelectCommand;
            set => base.SelectCommand = value;
        }

        public new SqlCommand InsertCommand
        {
            get => (SqlCommand)base.InsertCommand;
            set => base.InsertCommand = value;
        }

        public new SqlCommand UpdateCommand
        {
            get => (SqlCommand)base.UpdateCommand;
            set => base.UpdateCommand = value;
        }

        public new SqlCommand DeleteCommand
        {
            get => (SqlCommand)base.DeleteCommand;
            set => base.DeleteCommand = value;
        }
    }
}
