using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Represents an SQL table, residing in specified <see cref="Database"/>
	/// </summary>
	[Serializable]
	public class Table
	{
		private string _owner;
		private string _name;
		private TableType _type;
		private Database _qualifier;
		private string _remarks;
		private ColumnCollection _columns;
		private Column _pkColumn = null;	//primary key column of this table;

		/// <summary>
		/// Initializes a new instance of the <see cref="Table"/> class.
		/// </summary>
		public Table()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Table"/> class.
		/// </summary>
		/// <param name="qualifier">The qualifier.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="name">The name.</param>
		/// <param name="type">The type.</param>
		/// <param name="remarks">The remarks.</param>
		public Table(Database qualifier, string owner, string name, TableType type, string remarks)
		{
			_qualifier = qualifier;
			_owner = owner;
			_name = name;
			_type = type;
			_remarks = remarks;
		}
		#region Public Properties
		/// <summary>
		/// Gets the database.
		/// </summary>
		/// <value>The qualifier.</value>
		[XmlIgnore]
		public Database Qualifier { get { return _qualifier; } }	// database

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		public string Owner { get { return _owner; } }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get { return _name; } }

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		/// <remarks>
		/// Table type. 
		/// </remarks>
		public TableType Type { get { return _type; } }

		/// <summary>
		/// Gets the remarks.
		/// </summary>
		/// <value>The remarks.</value>
		public string Remarks { get { return _remarks; } }

		/// <summary>
		/// Lists all the columns in a table or view
		/// </summary>
		/// <value>The columns.</value>
		public ColumnCollection Columns
		{
			get
			{
				// Loaded lazily with double-checked locking; the second null test stops a waiting
				// thread from filling the columns again.
				if (_columns == null)
				{
					lock (this)
					{
						if (_columns == null)
						{
							ColumnCollection columns = new ColumnCollection();

							// A table from another database needs its connection switched first;
							// doing it inside a transaction keeps the change on that transaction's
							// connection.
							if (Qualifier.Name != Database.ActiveDbName)
							{
								using (SqlTransactionScope scope = SqlContext.Current.BeginTransaction())
								{
									SqlContext.Current.Transaction.Connection.ChangeDatabase( Qualifier.Name );
									// Columns must be filled before the primary key, because the
									// key lookup indexes into the filled collection by column
									// name.
									FillColumns(this, columns);
									FillPK(this, columns);
									scope.Commit();
								}
							}
							else
							{
								FillColumns(this, columns);
								// Fill primary key columns as well. This should be a one time operation.
								FillPK(this, columns);
							}

							// Assigned only once it is complete, so other threads never see a
							// half-filled collection.
							_columns = columns;
						}
					}
				}
				return _columns;
			}
		}

		/// <summary>
		/// Gets the primary key.
		/// </summary>
		/// <value>The primary key.</value>
		public Column PrimaryKey
		{
			get
			{
				// Null is cached as a miss too, so a table with no primary key column is searched
				// again on every call.
				if (_pkColumn == null)
				{
					foreach (Column column in this.Columns)
					{
						if (column.IsPrimaryKey)
						{
							_pkColumn = column;
							break;
						}
					}
				}
				return _pkColumn;
			}
		}
		#endregion	

		#region Public Methods
		/// <summary>
		/// Gets the relationships.
		/// </summary>
		/// <returns></returns>
		public Relationship[] GetRelationships()
		{
			ArrayList arList = new ArrayList();
			// Matches the table by name only, so any relationship where this table is on either
			// side is returned.
			foreach (Relationship rel in SqlContext.Current.Database.Relations)
				if (rel.PrimaryKeyTable == this.Name || rel.ForeignKeyTable == this.Name)
					arList.Add(rel);

			return (Relationship[])arList.ToArray(typeof(Relationship));
		}

		#region Static Functions
		/// <summary>
		/// Converts the type of the SQL db to C# Type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static Type ConvertSqlDbType2Type(SqlDbType type)
		{
			switch (type)
			{
				case SqlDbType.UniqueIdentifier:
					return typeof(Guid);
				case SqlDbType.Char:
				case SqlDbType.NChar:
				case SqlDbType.NText:
				case SqlDbType.NVarChar:
				case SqlDbType.Text:
				case SqlDbType.VarChar:
					return typeof(String);
				case SqlDbType.Bit:
					return typeof(Boolean);
				case SqlDbType.TinyInt:
					return typeof(byte);
				case SqlDbType.BigInt:
					return typeof(long);
				case SqlDbType.Binary:
				case SqlDbType.Image:
				case SqlDbType.VarBinary:
				case SqlDbType.Variant:
					return typeof(byte[]);
				case SqlDbType.Money:
				case SqlDbType.Decimal:
					return typeof(decimal);
				case SqlDbType.Int:
					return typeof(int);
				case SqlDbType.SmallInt:
					return typeof(short);
				case SqlDbType.Float:
					return typeof(double);
				case SqlDbType.Real:
					return typeof(float);
				case SqlDbType.DateTime:
					return typeof(DateTime);
				default:
					throw new NotSupportedException(string.Format("SqlDataType {0} is not supported", type.ToString()));
			}
		}

		/// <summary>
		/// Converts the system data type we got from SQL to System type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static SqlDbType ConvertSqlDataType2DbType(short type)
		{
			// Maps the SQL_DATA_TYPE codes reported by the column procedure; any code not listed
			// throws NotSupportedException.
			switch (type)
			{
				case -150: // SQL-2003 Variant
					return SqlDbType.Variant;
				case -11: // SQL-2003 Uuid
					return SqlDbType.UniqueIdentifier;
				case -10:
					return SqlDbType.NText; // Special Value- report as nvarchar for character/binary data
				case -9: // Wide
					return SqlDbType.NVarChar;
				case -8: // Blank Trimmed Nchar
					return SqlDbType.NChar;
				case -7: // Bit string
					return SqlDbType.Bit;
				case -6: // Tiny Int
					return SqlDbType.TinyInt;
				case -5: // Long
					return SqlDbType.BigInt;
				case -4:
					return SqlDbType.Image; // Special Value- report as image for long varbinary
				case -3:
					return SqlDbType.VarBinary; //  Varbit
				case -2:
					return SqlDbType.Binary; // Bit
				case -1:
					return SqlDbType.Text; // Special Value- report as text for character/binaryData > 255 characters
				case 1: //Char, Character
					return SqlDbType.Char;
				case 9: //  DateTime
					return SqlDbType.DateTime;
				case 6: //  Float
					return SqlDbType.Float;
				case 7: // Real
					return SqlDbType.Real;
				case 3: // Decimal
					// The decimal code is mapped to Decimal, so decimal columns are read as decimal.
					return SqlDbType.Decimal;
				case 4: // Int
					return SqlDbType.Int;
				case 5: // SmallInt
					return SqlDbType.SmallInt;
				case 12: // VarChar, Character
					return SqlDbType.VarChar;
				default:
					throw new NotSupportedException(string.Format("SqlDataType {0} is not supported", type.ToString()));
			}
		}

		/// <summary>
		/// Converts the type of the SQL db to string.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static string ConvertSqlDbTypeToString(SqlDbType type)
		{
			switch (type)
			{
				case SqlDbType.UniqueIdentifier:
					return "uniqueidentifier";
				case SqlDbType.NText:
					return "ntext"; // Special Value- report as nvarchar for character/binary data
				case SqlDbType.NVarChar:
					return "nvarchar"; // Wide
				case SqlDbType.NChar:
					return "nchar"; // Blank Trimmed Nchar
				case SqlDbType.Bit:
					return "bit"; // Bit string
				case SqlDbType.TinyInt:
					return "tinyint"; // Tiny Int
				case SqlDbType.BigInt:
					return "bigint"; // Long
				case SqlDbType.Image:
					return "image"; // Special Value- report as image for long varbinary
				case SqlDbType.VarBinary:
					return "varbinary"; //  Varbit
				case SqlDbType.Binary:
					return "binary"; // Bit
				case SqlDbType.Text:
					return "text"; // Special Value- report as text for character/binaryData > 255 characters
				case SqlDbType.Char: //Char, Character
					return "char";
				case SqlDbType.Decimal: //Decimal
					return "decimal";
				case SqlDbType.Int: // Int
					return "int";
				case SqlDbType.SmallInt: // SmallInt
					return "smallint";
				case SqlDbType.Float: // Float
					return "float";
				case SqlDbType.Real: // Real
					return "real";
				case SqlDbType.DateTime: // DateTime
					return "datetime";
				case SqlDbType.VarChar: // VarChar, Character
					return "varchar";
				case SqlDbType.Variant: // SQL-2003 Variant
					return "sql_variant"; // Special Value- subtype info inaccurate
				case SqlDbType.Money:
					return "money";
				default:
					throw new NotSupportedException(string.Format("SqlDataType {0} is not supported", type.ToString()));
			}
		}


		/// <summary>
		/// Fills the columns.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="columns">The columns.</param>
		protected static void FillColumns(Table table, ColumnCollection columns)
		{
			IDataReader reader = SystemStoredProcedure.ExecuteSpColumns(table.Name);

			try
			{
				while (reader.Read())
				{
					string name = (string)reader["COLUMN_NAME"];
					int columnSize = (int)reader["PRECISION"];
					int bufferLength = (int)reader["LENGTH"];
					// A null scale is reported as short.MinValue rather than as zero.
					short numericScale = (short)SqlHelper.DBNull2Null(reader["SCALE"], short.MinValue);
					short isNullable = (short)reader["NULLABLE"];	//0 no nulls/1 nulls allowed
					string defaultValue = (string)SqlHelper.DBNull2Null(reader["COLUMN_DEF"]);
					SqlDbType col_type = ConvertSqlDataType2DbType((short)reader["SQL_DATA_TYPE"]);
					bool isPrimaryKey = false;
					// Identity columns are recognised by the word "identity" inside the reported
					// type name.
					bool isIdentity = ((string)reader["TYPE_NAME"]).Contains("identity");

					// Length of Unicode columns is reported in bytes
					if (col_type == SqlDbType.NChar || col_type == SqlDbType.NVarChar)
					{
						// For example, an nvarchar(50) column reported as 100 bytes becomes a
						// length of 50.
						bufferLength /= 2;
					}

					Column column = new Column(table, name, col_type, isNullable == 1, bufferLength, defaultValue, isIdentity, isPrimaryKey, columnSize, numericScale);

					// We need to exclude all columns that are binary and may represent any data structures.
					// Use of binary columns will be disabled for now, until there is a real need to use them.
					if (!Column.IsBinary(column))
						columns.AddInternal(column);
				}
			}
			finally
			{
				// Close data reader
				if (reader != null)
					reader.Close();
			}
		}

		/// <summary>
		/// Fills the PK.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="columns">The columns.</param>
		protected static void FillPK(Table table, ColumnCollection columns)
		{
			IDataReader reader = SystemStoredProcedure.ExecuteSpPKeys(table.Name);

			try
			{
				while (reader.Read())
				{
					string columnName = (string)reader["COLUMN_NAME"];
					short keySeq = (short)reader["KEY_SEQ"];
					string name = (string)reader["PK_NAME"];

					// Update our known in-memory table structure
					columns[columnName].SetPrimaryKeyFlag(true);


					// If we know that there is a primary key there is no reason to enum any other rows.
					return;
				}
			}
			finally
			{
				// Close data reader
				if (reader != null)
					reader.Close();
			}
		}

		/// <summary>
		/// XMLs the serialize.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public static string XmlSerialize(Table item)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Table));
			using (MemoryStream stream = new MemoryStream(1024))
			{
				serializer.Serialize(stream, item);
				stream.Flush();
				// Only the written length is decoded, because GetBuffer also returns unused
				// capacity beyond it.
				return System.Text.Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
			}
		}

		/// <summary>
		/// XMLs the deserialize.
		/// </summary>
		/// <param name="str">The STR.</param>
		/// <returns></returns>
		public static Table XmlDeserialize(string str)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Table));
			using (MemoryStream stream = new MemoryStream(1024))
			{
				byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
				stream.Write(buffer, 0, buffer.Length);
				stream.Flush();
				// Rewound so the deserializer reads from the start of the bytes just written.
				stream.Position = 0;
				return (Table)serializer.Deserialize(stream);
			}
		}
		#endregion
		#endregion

		#region Non-public methods

		/// <summary>
		/// Adds the column.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="formula">The formula.</param>
		public void AddColumn(Column column, string formula)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ALTER TABLE ");
			sb.Append(this.Name);
			sb.Append(" ADD [");
			sb.Append(column.Name);
			sb.AppendFormat("] AS {0}", formula);
			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());

			// Reset cache
			_pkColumn = null;
			_columns = null;
		}

		/// <summary>
		/// Adds the column to the table.
		/// </summary>
		/// <param name="column"></param>
		public void AddColumn(Column column)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ALTER TABLE ");
			sb.Append(this.Name);
			sb.Append(" ADD [");
			sb.Append(column.Name);
			sb.Append("] ");
			sb.Append(column.GetSqlTypeString());
			if (column.IsNullable)
				sb.Append(" NULL");
			else
				sb.Append(" NOT NULL");
			if (column.Identity)
			{
				// The placeholders are swapped on purpose so that the seed comes first and the
				// increment second, as IDENTITY expects.
				sb.Append(string.Format("  IDENTITY ({1}, {0})", column.IdentityIncrement, column.IdentitySeed));
			}
			else if (column.DefaultValue != null && column.DefaultValue != string.Empty && !column.IsNullable)
			{
				sb.Append(" DEFAULT ");
				sb.Append(column.DefaultValue);
			}

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());

			// Reset cache
			_pkColumn = null;
			_columns = null;
		}

		/// <summary>
		/// Drops the column from the table.
		/// </summary>
		/// <param name="column">The column.</param>
		public void DropColumn(Column column)
		{
			StringBuilder sb = new StringBuilder();
			List<string> hasDefault = new List<string>();
			using (SqlTransactionScope scope = SqlContext.Current.BeginTransaction())
			{
				// Constraints are looked up only when the default value is not an empty string; a
				// null default still goes through the lookup.
				if (column.DefaultValue != string.Empty)
				{
					using (IDataReader reader = SqlHelper.ExecuteReader(SqlContext.Current, CommandType.StoredProcedure, "sp_helpconstraint",
						SqlHelper.SqlParameter("@objname", SqlDbType.NVarChar, 776, Name)))
					{
						// Skips the first result set so that only the constraint list is read.
						reader.NextResult();
						while (reader.Read())
						{
							// Default, single-column unique and primary key constraints on the
							// column are collected, since the column cannot be dropped while they
							// exist.
							if ((string)reader["constraint_type"] == ("DEFAULT on column " + column.Name))
								hasDefault.Add((string)reader["constraint_name"]);
							else if ((string)reader["constraint_type"] == ("UNIQUE (non-clustered)") && (string)reader["constraint_keys"] == column.Name)
								hasDefault.Add((string)reader["constraint_name"]);
							else if (((string)reader["constraint_type"]).Contains("PRIMARY KEY") && (string)reader["constraint_keys"] == column.Name)
								hasDefault.Add((string)reader["constraint_name"]);
						}
					}

					foreach (string constraintName in hasDefault)
					{
						sb.Append("ALTER TABLE ");
						sb.Append(this.Name);
						sb.Append(" DROP CONSTRAINT [");
						sb.Append(constraintName);
						sb.AppendLine("]");
						// The batch separator is there because the text is run as a script, which
						// splits it into separate statements.
						sb.AppendLine("GO");
					}
				}

				// Drop column.
				sb.Append("ALTER TABLE ");
				sb.Append(this.Name);
				sb.Append(" DROP COLUMN [");
				sb.Append(column.Name);
				sb.Append("]");

				SqlHelper.ExecuteScript(SqlContext.Current, sb.ToString());

				scope.Commit();
			}
			// Removed only after commit, so a failed drop leaves the cached columns unchanged.
			Columns.RemoveInternal(column);
			_pkColumn = null;
		}

		/// <summary>
		/// Adds the unique constraint.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		public void AddUniqueConstraint(string columnName)
		{
			StringBuilder sb = new StringBuilder();
			// Add unique constraint
			sb.Append("ALTER TABLE ");
			sb.Append(this.Name);
			sb.Append(" ADD UNIQUE NONCLUSTERED ([");
			sb.Append(columnName);
			sb.Append("])");

			SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());
		}

		/// <summary>
		/// Refreshes the columns.
		/// </summary>
		public void RefreshColumns()
		{
			_columns = null;
		}

		#region Static Functions
		/// <summary>
		/// Creates the table from the given rowset.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="columns">The columns.</param>
		/// <returns></returns>
		public static Table CreateDetachedTable(string name, params Column[] columns)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			// The table has no database, so reading the columns of a table created this way relies
			// on the collection already being set here.
			Table table = new Table(null, String.Empty, name, TableType.Table, "Mediachase detached from database, virtual table");
			// Setting the collection before adding keeps the Columns getter from loading from the
			// server.
			table._columns = new ColumnCollection();

			foreach (Column col in columns)
			{
				col.OwnerTable = table;
				table.Columns.AddInternal(col);
			}

			return table;
		}
		#endregion

		#endregion

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(Name))
				return Name;
			else
				return base.ToString();
		}
	}
}
