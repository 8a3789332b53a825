using System;
using System.Collections.Generic;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql
{
    public class DeleteCommandBuilder : SqlCommandBuilder
    {
        #region Values
        private Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public Dictionary<string, object> Values
        {
            get { return _values; }
            protected set { _values = value; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteCommandBuilder"/> class.
        /// </summary>
        /// <param name="table">The table.</param>
        public DeleteCommandBuilder(string table) : base(table)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteCommandBuilder"/> class.
        /// </summary>
        /// <param name="config">The config.</param>
        public DeleteCommandBuilder(TableConfig config)
            : base(config)
        {

        }

        #region Delete Command Builder workers
        /// <summary>
        /// Builds the script for the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        public void Build(Dictionary<string, object> values)
        {
            // The caller's dictionary is stored as given before the script is built, so it is read
            // when the key value is written.
            Values = values;
            Build();
        }
        #endregion

        #region WriteQuery
        /// <summary>
        /// Writes the query.
        /// </summary>
        protected override void WriteQuery()
        {
            // write extended tables first
            foreach (Table tab in TableConfig.Extended)
            {
                // Extension rows are written before the main row, so the script removes them
                // first, matched on the same record key.
                WriteExtendedTableDelete(tab);
            }

            // write core table
            WritePrimaryTableDelete();
        }

        /// <summary>
        /// Writes the primary table delete.
        /// </summary>
        protected virtual void WritePrimaryTableDelete()
        {
            Script.Append("DELETE FROM [");
            Script.Append(TableConfig.Primary.Name);
            Script.AppendLine("]");

            // Begin Where
            Script.AppendLine("WHERE");

            Script.Append("[");
            Script.Append(TableConfig.Primary.PrimaryKey.Name);
            Script.Append("] = ");
            WriteDeleteColumnValue(TableConfig.Primary.PrimaryKey);
            // End Where

            Script.AppendLine();
        }

        /// <summary>
        /// Writes the extended table delete.
        /// </summary>
        /// <param name="extTable">The ext table.</param>
        protected virtual void WriteExtendedTableDelete(Table extTable)
        {
            Script.Append("DELETE FROM [");
            Script.Append(extTable.Name);
            Script.AppendLine("]");
            // Begin Where
            Script.AppendLine("WHERE");

            Script.Append("[");
            Script.Append(extTable.PrimaryKey.Name);
            // The extension table's own key column is matched against the parameter named after
            // the main table's key column. This line adds no parameter; the only one shown being
            // added is the one from WriteDeleteColumnValue in WritePrimaryTableDelete.
            Script.Append("] = @");
            Script.AppendLine(TableConfig.Primary.PrimaryKey.Name);
            // End Where

            Script.AppendLine();
        }

        /// <summary>
        /// Writes the delete column value.
        /// </summary>
        /// <param name="column">The column.</param>
        protected virtual void WriteDeleteColumnValue(Column column)
        {
            object value = null;
            // If the key is absent from Values, value stays null and the parameter is still added
            // with that null value.
            if (Values.ContainsKey(column.Name))
            {
                // A null entry is passed through Null2DBNull before it becomes the parameter
                // value.
                value = SqlHelper.Null2DBNull(Values[column.Name]);
            }
            // The parameter name is "@" plus the column name. For a key column "Id" this gives
            // "@Id", the same text the extension deletes append.
            string srv = "@" + column.Name;
            Script.Append(srv);

            // For the four character types the column length is passed as the parameter size. All
            // other types go through the overload without a length.
            if ((column.SqlDbType == SqlDbType.VarChar) ||
                (column.SqlDbType == SqlDbType.NVarChar) ||
                (column.SqlDbType == SqlDbType.Char) ||
                (column.SqlDbType == SqlDbType.NChar))
                Script.AddParameter(srv, column.SqlDbType, column.Length, value);
            else
                Script.AddParameter(srv, column.SqlDbType, value);
        }
        #endregion

        #region Clear

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
    }
}
