/*
 * Generates the body of an update statement for a TableConfig: a primary table plus extended
 * tables that share its key. The primary table is updated by key when it has more columns than the
 * key alone. Every extended table then gets an IF NOT EXISTS check that inserts a row carrying the
 * primary key value, or otherwise updates the existing row. Column values appear as @name
 * parameters, registered on Script with the values taken from Values.
 * Database.GenerateTableSPCreateScript wraps the result as a procedure named mc_ plus the table
 * name plus Update.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql
{
    public class UpdateCommandBuilder : SqlCommandBuilder
    {
		/// <summary>
		/// Column values keyed by column name. A name missing from it registers its parameter with
		/// a null value, as in stored procedure generation, where Build() runs with this empty
		/// default.
		/// </summary>
		private Dictionary<string,object> _values = new Dictionary<string,object>();
		// Methods
        public UpdateCommandBuilder( string table ) : base( table )
        {
        }

        public UpdateCommandBuilder(TableConfig config)
            : base(config)
        {
        }
		public Dictionary<string,object> Values {
			get {
				return this._values;
			}
			protected set {
				this._values = value;
			}
		}

		/// <summary>
		/// Stores the caller's dictionary itself, not a copy, before building.
		/// </summary>
		public void Build(Dictionary<string, object> values)
		{
			this.Values = values;
			Build();
		}

        protected override void WriteQuery()
        {
			// A primary table holding only its key column, such as Id alone, has nothing to SET,
			// so no UPDATE is written for it.
			if (TableConfig.Primary.Columns.Count > 1)
			{
				WritePrimaryTableUpdate();
			}
			else
			{
				// The extended statements still reference the primary key parameter.
				Column pk = TableConfig.Primary.PrimaryKey;
				object pkValue = null;
				if (Values.ContainsKey(pk.Name))
				{
					pkValue = SqlHelper.Null2DBNull(Values[pk.Name]);
				}
				// Character key types are registered with their Length and other types without a
				// size, matching WriteUpdateColumnValue.
				if (pk.SqlDbType == System.Data.SqlDbType.VarChar || pk.SqlDbType == System.Data.SqlDbType.NVarChar ||
					pk.SqlDbType == System.Data.SqlDbType.Char || pk.SqlDbType == System.Data.SqlDbType.NChar)
				{
					Script.AddParameter("@" + pk.Name, pk.SqlDbType, pk.Length, pkValue);
				}
				else
				{
					Script.AddParameter("@" + pk.Name, pk.SqlDbType, pkValue);
				}
			}
			foreach (Table extTable in TableConfig.Extended)
			{
				// With primary key Id and an extended table Ext keyed on ExtId, this writes IF NOT
				// EXISTS(SELECT * FROM [Ext] WHERE[ExtId] = @Id), followed by the insert and
				// update branches.
				Script.Append("IF NOT EXISTS(SELECT * FROM [");
				Script.Append(extTable.Name);
				Script.Append("] WHERE");
				Script.Append("[");
				Script.Append(extTable.PrimaryKey.Name);
				Script.Append("] = @");
				Script.Append(TableConfig.Primary.PrimaryKey.Name);
				Script.AppendLine(")");
				Script.AppendLine("BEGIN");
				WriteExtendedTableInsert(extTable);
				Script.AppendLine("END");
				Script.AppendLine("ELSE");
				Script.AppendLine("BEGIN");
				WriteExtendedTableUpdate(extTable);
				Script.AppendLine("END");
				Script.AppendLine();
			}
		}

        protected virtual void WritePrimaryTableUpdate()
        {
            Script.Append("UPDATE [");
            Script.Append(TableConfig.Primary.Name);
            Script.AppendLine("] SET");
			WritePrimaryTableUpdateSet( TableConfig.Primary.Columns);
            Script.AppendLine(" WHERE");
            Script.Append("[");
            Script.Append(TableConfig.Primary.PrimaryKey.Name);
            Script.Append("] = ");
			WriteUpdateColumnValue(TableConfig.Primary.PrimaryKey );
            Script.AppendLine();
        }

		protected virtual void WritePrimaryTableUpdateSet( ColumnCollection columns ) {
            bool first = true;
            foreach (Column item in columns)
            {
                if (!item.IsPrimaryKey && !item.Identity)
                {
                    if (!first)
                    {
                        Script.AppendLine(",");
                    }
                    else
                    {
                        first = false;
                    }

                    Script.Append("[");
                    Script.Append(item.Name);
                    Script.Append("] = ");
                    WriteUpdateColumnValue(item);
                }
            }
        }

		protected virtual void WriteExtendedTableUpdate(Table extTable)
		{
			Script.Append("UPDATE [");
			Script.Append(extTable.Name);
			Script.AppendLine("] SET");
			WriteExtendedTableUpdateSet( extTable.Columns );
			Script.AppendLine(" WHERE");
			Script.Append("[");
			Script.Append(extTable.PrimaryKey.Name);
			Script.Append("] = @");
			Script.AppendLine(TableConfig.Primary.PrimaryKey.Name);
		}

		protected virtual void WriteExtendedTableUpdateSet( ColumnCollection columns ) {
			bool first = true;
			foreach (Column item in columns)
			{
				if (!item.IsPrimaryKey && !item.Identity)
				{
					if (!first)
					{
						Script.AppendLine(",");
					}
					else
					{
						first = false;
					}

					Script.Append("[");
					Script.Append(item.Name);
					Script.Append("] = ");
					WriteUpdateColumnValue(item);
				}
			}
		}

		protected virtual void WriteExtendedTableInsert(Table extTable)
		{
			Script.Append("INSERT INTO [");
			Script.Append(extTable.Name);
			Script.AppendLine("]");
			Script.AppendLine("(");
			WriteExtendedTableInsertColumns(extTable.Columns);
			Script.AppendLine(")");
			Script.Append("VALUES");
			Script.AppendLine("(");
			WriteExtendedTableInsertColumnValues(extTable.Columns);
			Script.AppendLine(")");
		}

		/// <summary>
		/// Lists every column, key and identity columns included, unlike the SET lists.
		/// </summary>
		protected virtual void WriteExtendedTableInsertColumns( ColumnCollection columns ) {
			bool first = true;
			foreach (Column item in columns)
			{
					if (!first)
					{
						Script.AppendLine(",");
					}
					else
					{
						first = false;
					}

					Script.Append("[");
					Script.Append(item.Name);
					Script.Append("]");
			}
		}
		protected virtual void WriteExtendedTableInsertColumnValues( ColumnCollection columns )
		{
			bool first = true;
			foreach (Column item in columns)
			{
					if (!first)
					{
						Script.AppendLine(",");
					}
					else
					{
						first = false;
					}
					// The extended table's key column takes the primary key parameter, so the
					// inserted row shares the primary row's key value.
					if (!item.IsPrimaryKey)
					{
						WriteInsertColumnValue(item);
					}
					else
					{
						// Write reference to primaryKey
						Script.Append("@");
						Script.Append(TableConfig.Primary.PrimaryKey.Name);
					}
			}
		}

		/// <summary>
		/// Only writes the parameter name. For a column that is neither key nor identity, the
		/// parameter is registered by WriteUpdateColumnValue when the same column appears in the
		/// ELSE branch's SET list.
		/// </summary>
		protected virtual void WriteInsertColumnValue(Column column)
		{
			object columnValue = null;
			if (Values.ContainsKey(column.Name))
			{
				columnValue = SqlHelper.Null2DBNull(Values[column.Name]);
			}
			string columnParameterName = "@" + column.Name;
			Script.Append(columnParameterName);
		}

		protected virtual void WriteUpdateColumnValue(Column column)
		{
			object columnValue = null;
			if (Values.ContainsKey(column.Name))
			{
				columnValue = SqlHelper.Null2DBNull(Values[column.Name]);
			}
			string columnParameterName = "@" + column.Name;
			Script.Append(columnParameterName);

			// Character-type parameters carry the column Length as their size; the rest are added
			// without one.
			if (column.SqlDbType == System.Data.SqlDbType.VarChar || column.SqlDbType == System.Data.SqlDbType.NVarChar ||
				column.SqlDbType == System.Data.SqlDbType.Char || column.SqlDbType == System.Data.SqlDbType.NChar)
			{
				Script.AddParameter(columnParameterName, column.SqlDbType, column.Length, columnValue);
			}
			else
			{
				Script.AddParameter(columnParameterName, column.SqlDbType, columnValue);
			}
		}

		public override void Clear()
		{
			base.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
