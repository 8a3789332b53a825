using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// Helpers for reading result sets into DataSets and writing DataSet changes back to their tables.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// Maps the result sets of a command, in order, to the named tables: the first result set
        /// ("Table") to the first name, the second ("Table1") to the second, and so on.
        /// </summary>
        public static DataTableMapping[] MapTables(params string[] tableNames)
        {
            return tableNames.Select((name, index) => new DataTableMapping(index == 0 ? "Table" : "Table" + index, name)).ToArray();
        }

        /// <summary>
        /// Gets the rows of the table that match the filter expression.
        /// </summary>
        public static DataRow[] GetDataRows(DataTable table, string filter)
        {
            return table.Select(filter);
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of the named tables back to the database tables of
        /// the same names, one parameterized statement a row, on the connection of the command; rows are
        /// found by the table's primary key, or else by its auto-increment column, whose value a new row
        /// takes from the database. The tables' changes are accepted afterwards.
        /// </summary>
        public static void SaveDataSetSimple(DataCommand command, DataSet dataSet, params string[] tableNames)
        {
            foreach (var tableName in tableNames)
            {
                var table = dataSet.Tables[tableName];
                if (table == null)
                {
                    continue;
                }

                var identity = table.Columns.Cast<DataColumn>().FirstOrDefault(column => column.AutoIncrement);
                var keys = table.PrimaryKey.Length > 0 ? table.PrimaryKey : identity != null ? new[] { identity } : null;
                if (keys == null)
                {
                    throw new InvalidOperationException($"Table {tableName} has no primary key or auto-increment column to save its rows by.");
                }

                foreach (DataRow row in table.Rows.Cast<DataRow>().ToList())
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            Insert(command, table, row, identity);
                            break;
                        case DataRowState.Modified:
                            Update(command, table, row, keys);
                            break;
                        case DataRowState.Deleted:
                            Delete(command, table, row, keys);
                            break;
                    }
                }

                table.AcceptChanges();
            }
        }

        private static void Insert(DataCommand command, DataTable table, DataRow row, DataColumn identity)
        {
            var columns = table.Columns.Cast<DataColumn>().Where(column => column != identity).ToList();
            var parameters = new DataParameters();
            var sql = new StringBuilder($"INSERT INTO [{table.TableName}] (");
            sql.Append(string.Join(", ", columns.Select(column => $"[{column.ColumnName}]")));
            sql.Append(") VALUES (");
            sql.Append(string.Join(", ", columns.Select(column => AddParameter(parameters, row[column]))));
            sql.Append(")");

            if (identity == null)
            {
                DataService.ExecuteNonExec(CreateCommand(command, sql.ToString(), parameters));
                return;
            }

            sql.Append("; SELECT CAST(SCOPE_IDENTITY() AS int)");
            var id = DataService.ExecuteScalar(CreateCommand(command, sql.ToString(), parameters)).Scalar;
            var readOnly = identity.ReadOnly;
            identity.ReadOnly = false;
            row[identity] = Convert.ChangeType(id, identity.DataType);
            identity.ReadOnly = readOnly;
        }

        private static void Update(DataCommand command, DataTable table, DataRow row, DataColumn[] keys)
        {
            var parameters = new DataParameters();
            // A key column is set only where it changed (such as an SEO row's URL), as an identity key cannot be set.
            var columns = table.Columns.Cast<DataColumn>().Where(column => !column.AutoIncrement
                && (!keys.Contains(column) || !Equals(row[column], row[column, DataRowVersion.Original]))).ToList();
            if (columns.Count == 0)
            {
                return;
            }

            var sql = $"UPDATE [{table.TableName}] SET "
                + string.Join(", ", columns.Select(column => $"[{column.ColumnName}] = {AddParameter(parameters, row[column])}"))
                + Where(parameters, row, keys);
            DataService.ExecuteNonExec(CreateCommand(command, sql, parameters));
        }

        private static void Delete(DataCommand command, DataTable table, DataRow row, DataColumn[] keys)
        {
            var parameters = new DataParameters();
            var sql = $"DELETE FROM [{table.TableName}]" + Where(parameters, row, keys);
            DataService.ExecuteNonExec(CreateCommand(command, sql, parameters));
        }

        private static string Where(DataParameters parameters, DataRow row, DataColumn[] keys)
        {
            // Keys are matched on their original values, so a changed or deleted row is still found.
            return " WHERE " + string.Join(" AND ", keys.Select(key => $"[{key.ColumnName}] = {AddParameter(parameters, row[key, DataRowVersion.Original])}"));
        }

        private static string AddParameter(DataParameters parameters, object value)
        {
            var name = "p" + parameters.Count;
            parameters.Add(new DataParameter(name, value ?? DBNull.Value));
            return "@" + name;
        }

        private static DataCommand CreateCommand(DataCommand command, string sql, DataParameters parameters)
        {
            return new DataCommand
            {
                ConnectionString = command.ConnectionString,
                CommandTimeout = command.CommandTimeout,
                CommandText = sql,
                CommandType = CommandType.Text,
                Parameters = parameters
            };
        }
    }
}
