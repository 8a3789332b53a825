using System;
using System.Collections;
using System.Data;
using Mediachase.Data.Provider;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace Mediachase.BusinessFoundation.Data.Sql.Management {
	/// <summary>
	/// This class representts the Database of some SQL server. It provides methods for working with the database management,
	/// management of tables and relation within one database.
	/// </summary>
	[Serializable]
	public class Database {
		/// <summary>
		/// Holds lazily loaded caches of tables and relations. They are reset when a registered
		/// transaction fails.
		/// </summary>
		string _name;
		TableCollection _tables;
		private RelationCollection _relations;

		/// <summary>
		/// Initializes a new instance of the <see cref="Database"/> class.
		/// </summary>
		public Database() {
			// Binds to whichever database the current SqlContext points at, resolved once at
			// construction.
			_name = ActiveDbName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Database"/> class specifying the name of the database used.
		/// </summary>
		/// <param name="name">The name of the database wich this object represents.</param>
		public Database( string name ) {
			this._name = name;
		}

		/// <summary>
		/// Gets the name of the database wich this object represents.
		/// </summary>
		/// <value>The name of the database wich this object represents.</value>
		public string Name {
			get {
				return _name;
			}
		}

		/// <summary>
		/// Gets the colection of the tables in this database.
		/// </summary>
		/// <value>The tables in <see cref="TableCollection"/>.</value>
		public TableCollection Tables {
			// Loaded on first access using double-checked locking on this instance. For another
			// database, a transaction is opened and its connection switched with ChangeDatabase so
			// that the table listing runs against that database.
			get {
				if( this._tables == null ) {
					lock( this ) {
						if( this._tables == null ) {
							TableCollection tc = new TableCollection();

							if( Name == ActiveDbName ) {
								FillTables( this, tc );
							}
							else {
								using( SqlTransactionScope scope = SqlContext.Current.BeginTransaction() ) {
									SqlContext.Current.Transaction.Connection.ChangeDatabase( Name );
									FillTables( this, tc );

									scope.Commit();
								}
							}

							// Assigned only after filling finishes, so other threads never see a
							// partly filled collection.
							this._tables = tc;
						}
					}
				}

				return _tables;
			}
		}

		/// <summary>
		/// Gets the relations in <see cref="RelationCollection"/>.
		/// </summary>
		/// <value>The relations in <see cref="RelationCollection"/>.</value>
		public RelationCollection Relations {
			get {
				if( this._relations == null ) {
					lock( this ) {
						if( this._relations == null ) {
							RelationCollection rc = new RelationCollection();
							// Reads Tables first, so the first access to Relations may also load
							// the tables.
							FillRelations( Tables, rc );
							this._relations = rc;
						}
					}
				}
				return _relations;
			}
		}

		/// <summary>
		/// Rows owned by the "sys" schema are skipped. An unrecognised TABLE_TYPE falls back to
		/// SystemTable.
		/// </summary>
		protected static void FillTables( Database database, TableCollection tables ) {

			using( IDataReader reader = SystemStoredProcedure.ExecuteSpTables() ) {
				while( reader.Read() ) {
					string schemaName = (string)reader["TABLE_OWNER"];
					if( schemaName == "sys" )
						continue;

					string tableName = (string)reader["TABLE_NAME"];

					string type = (string)reader["TABLE_TYPE"];
					string description = (string)SqlHelper.DBNull2Null( reader["REMARKS"] );

					TableType tableType = TableType.SystemTable;
					switch( type ) {
						case "SYSTEM TABLE":
							tableType = TableType.SystemTable;
							break;
						case "TABLE":
							tableType = TableType.Table;
							break;
						case "VIEW":
							tableType = TableType.View;
							break;
					}

					Table table = new Table( database, schemaName, tableName, tableType, description );
					tables.AddInternal( table );
				}
			}
		}

		protected static void FillRelations( TableCollection tables, RelationCollection relations ) {
			foreach( Table table in tables ) {
				using( IDataReader reader = SystemStoredProcedure.ExecuteSpFKeys( table.Name, null ) ) {
					while( reader.Read() ) {
						// A composite foreign key comes back as one row per column with KEY_SEQ 1,
						// 2 and so on. Rows after the first look up the relationship by FK_NAME
						// and append their columns, so the row with KEY_SEQ 1 must come first.
						short keySeq = (short)reader["KEY_SEQ"];
						string primaryTableName = (string)reader["PKTABLE_NAME"];
						string primaryKeyName = (string)reader["PK_NAME"];
						string primaryKeyColumnName = (string)reader["PKCOLUMN_NAME"];
						string foreignKeyTableName = (string)reader["FKTABLE_NAME"];
						string foreignKeyName = (string)reader["FK_NAME"];
						string foreignKeyColumnName = (string)reader["FKCOLUMN_NAME"];
						// In sp_fkeys output, a DELETE_RULE of 0 means cascade.
						bool cascadeDelete = ((short)reader["DELETE_RULE"] == 0);
						Relationship relationship;

						if( keySeq > 1 ) {
							relationship = relations[foreignKeyName];
							ArrayList pkColumnNames = new ArrayList( keySeq );
							pkColumnNames.AddRange( relationship.PrimaryKeyColumns );
							pkColumnNames.Add( primaryKeyColumnName );

							ArrayList fkColumnNames = new ArrayList( keySeq );
							fkColumnNames.AddRange( relationship.ForeignKeyColumns );
							fkColumnNames.Add( foreignKeyColumnName ); ;

							relationship.PrimaryKeyColumns = (string[])pkColumnNames.ToArray( typeof( string ) );
							relationship.ForeignKeyColumns = (string[])fkColumnNames.ToArray( typeof( string ) );
						}
						else {
							relationship = new Relationship(
								primaryTableName, primaryKeyName, new string[] { primaryKeyColumnName },
								foreignKeyTableName, foreignKeyName, new string[] { foreignKeyColumnName },
								cascadeDelete );

							relations.AddInternal( relationship );
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets a name of the currently active database (from the current context).
		/// </summary>
		/// <value>The name of the active database.</value>
		public static string ActiveDbName {
			// Inside a transaction, the transaction's connection decides the name. Otherwise the
			// name is cached per connection string in dbHash, so a connection is opened only the
			// first time each string is seen.
			get {
				if( SqlContext.Current.Transaction != null ) {
					return SqlContext.Current.Transaction.Connection.Database;
				}

				string cnnStr = SqlContext.Current.ConnectionString;
				if( !dbHash.ContainsKey( cnnStr ) ) {
					lock( typeof( Database ) ) {
						if( !dbHash.ContainsKey( cnnStr ) ) {
							using( SqlConnection cnn = new SqlConnection( cnnStr ) ) {
								cnn.Open();
								dbHash.Add( cnnStr, cnn.Database );
							}
						}
					}
				}

				return ( string )dbHash[SqlContext.Current.ConnectionString];
			}
		}

		/// <summary>
		/// Escapes a name for use inside square brackets in a SQL statement.
		/// </summary>
		/// <param name="name">The name to escape.</param>
		/// <returns>The escaped name.</returns>
		internal static string EscapeIdentifier( string name ) {
			// Doubling ']' keeps a name inside [...] from closing the bracket early. For example,
			// "a]b" becomes "a]]b". Null stays null.
			return name == null ? null : name.Replace( "]", "]]" );
		}

		/// <summary>
		/// Escapes a value for use inside single quotes in a SQL statement.
		/// </summary>
		/// <param name="value">The value to escape.</param>
		/// <returns>The escaped value.</returns>
		internal static string EscapeLiteral( string value ) {
			// Doubling quotes keeps a value inside '...' whole. For example, "O'Hara" becomes
			// "O''Hara". Null stays null.
			return value == null ? null : value.Replace( "'", "''" );
		}

		/// <summary>
		/// Builds CREATE TABLE in schema dbo with column definitions joined by ",\r". Default
		/// values are appended verbatim, so they must already be SQL expressions. For example,
		/// CreatePrimaryKey("Id") gives "[Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY".
		/// </summary>
		public static string GenerateCreateTableScript( string tableName, params Column[] columns ) {
			StringBuilder sb = new StringBuilder();

			sb.Append( "CREATE TABLE [dbo].[" );
			sb.Append( EscapeIdentifier( tableName ) );
			sb.Append( "] (\r" );

			bool first = true;
			foreach( Column column in columns ) {
				if( !first ) {
					sb.Append( ",\r" );
				}
				else {
					first = false;
				}

				sb.Append( "[" );
				sb.Append( EscapeIdentifier( column.Name ) );
				sb.Append( "] " );
				sb.Append( column.GetSqlTypeString() );
				if( column.Identity ) {
					sb.Append( " IDENTITY(" );
					sb.Append( column.IdentitySeed );
					sb.Append( "," );
					sb.Append( column.IdentityIncrement );
					sb.Append( ")" );
				}
				if( column.IsNullable ) {
					sb.Append( " NULL" );
				}
				else {
					sb.Append( " NOT NULL" );
				}
				if( column.IsPrimaryKey ) {
					sb.Append( " PRIMARY KEY" );
				}
				if( column.DefaultValue != null && column.DefaultValue != string.Empty ) {
					sb.Append( " DEFAULT " );
					sb.Append( column.DefaultValue );
				}
			}

			sb.Append( ")" );

			return sb.ToString();
		}// endGenerateCreateTableScript

		/// <summary>
		/// Drops mc_&lt;table&gt;Insert, Update, Delete and Select if they exist. GO is not T-SQL,
		/// so this script depends on the executor splitting it into batches.
		/// </summary>
		public static string GenerateTableSPCleanScript( Table table ) {
			StringBuilder buf = new StringBuilder();
			buf.Append( "IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = object_id (N'[dbo].[mc_" );
			buf.Append( EscapeLiteral( EscapeIdentifier( table.Name ) ) );
			buf.Append( "Insert]') AND OBJECTPROPERTY(id, N'IsProcedure') = 1) DROP PROCEDURE [dbo].[mc_" );
			buf.Append( EscapeIdentifier( table.Name ) );
			buf.AppendLine( "Insert]" );
			buf.AppendLine( "GO" );

			buf.Append( "IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = object_id (N'[dbo].[mc_" );
			buf.Append( EscapeLiteral( EscapeIdentifier( table.Name ) ) );
			buf.Append( "Update]') AND OBJECTPROPERTY(id, N'IsProcedure') = 1) DROP PROCEDURE [dbo].[mc_" );
			buf.Append( EscapeIdentifier( table.Name ) );
			buf.AppendLine( "Update]" );
			buf.AppendLine( "GO" );

			buf.Append( "IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = object_id (N'[dbo].[mc_" );
			buf.Append( EscapeLiteral( EscapeIdentifier( table.Name ) ) );
			buf.Append( "Delete]') AND OBJECTPROPERTY(id, N'IsProcedure') = 1) DROP PROCEDURE [dbo].[mc_" );
			buf.Append( EscapeIdentifier( table.Name ) );
			buf.AppendLine( "Delete]" );
			buf.AppendLine( "GO " );

			buf.Append( "IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = object_id (N'[dbo].[mc_" );
			buf.Append( EscapeLiteral( EscapeIdentifier( table.Name ) ) );
			buf.Append( "Select]') AND OBJECTPROPERTY(id, N'IsProcedure') = 1) DROP PROCEDURE [dbo].[mc_" );
			buf.Append( EscapeIdentifier( table.Name ) );
			buf.AppendLine( "Select]" );
			buf.AppendLine( "GO" );

			return buf.ToString();
		}// end:GenerateTableSPCleanScript
		public static string GenerateTableSPCreateScript( Table table ) {
			return GenerateTableSPCreateScript( new TableConfig( table ) );
		}


		/// <summary>
		/// Emits the Insert, Update, Delete and Select procedures in that order, separated by GO.
		/// Select takes one parameter named after the primary key and filters on equality with it.
		/// </summary>
		public static string GenerateTableSPCreateScript( TableConfig tableConfig ) {
			StringBuilder buf = new StringBuilder();

			string name = "mc_" + tableConfig.Primary.Name + "Insert";
			InsertCommandBuilder insertBuilder = new InsertCommandBuilder( tableConfig );
			insertBuilder.Build();
			buf.Append( insertBuilder.Script.GetCreateSPScript( name ) );
			buf.AppendLine();
			buf.AppendLine( "GO" );

			name = "mc_" + tableConfig.Primary.Name + "Update";
			UpdateCommandBuilder updBuilder = new UpdateCommandBuilder( tableConfig );
			updBuilder.Build();
			buf.Append( updBuilder.Script.GetCreateSPScript( name ) );
			buf.AppendLine();
			buf.AppendLine( "GO" );

			name = "mc_" + tableConfig.Primary.Name + "Delete";
			DeleteCommandBuilder delBuilder = new DeleteCommandBuilder( tableConfig );
			delBuilder.Build();
			buf.Append( delBuilder.Script.GetCreateSPScript( name ) );
			buf.AppendLine();
			buf.AppendLine( "GO" );

			name = "mc_" + tableConfig.Primary.Name + "Select";
			SelectCommandBuilder selBuilder = new SelectCommandBuilder( tableConfig );
			SelectCommandBuilderParameter parameter = new SelectCommandBuilderParameter();
			parameter.Parameters.Add( "@" + tableConfig.Primary.PrimaryKey.Name, tableConfig.Primary.PrimaryKey.SqlDbType );
			parameter.Query = "@" + tableConfig.Primary.PrimaryKey.Name;
			selBuilder.Filters.Add( FilterElement.EqualElement( tableConfig.Primary.PrimaryKey.Name, parameter ) );
			selBuilder.Build();
			buf.Append( selBuilder.Script.GetCreateSPScript( name ) );

			return buf.ToString();
		}// end:GenerateTableSPScript

		public static void ExecuteTableSPCreateScript( Table table ) {
			string buf = GenerateTableSPCreateScript( table );

			SqlHelper.ExecuteScript( SqlContext.Current, buf );
		}

		public static void ExecuteTableSPCreateScript( TableConfig tableConfig ) {
			string buf = GenerateTableSPCreateScript( tableConfig );

			SqlHelper.ExecuteScript( SqlContext.Current, buf );
		}

		public static void ExecuteTableSPCleanScript( Table table, params Table[] extended ) {
			string buf = GenerateTableSPCleanScript( table );

			SqlHelper.ExecuteScript( SqlContext.Current, buf );
		}

		public static void ExecuteTableSPCleanScript( Table table ) {
			string buf = GenerateTableSPCleanScript( table );

			SqlHelper.ExecuteScript( SqlContext.Current, buf );
		}

		/// <summary>
		/// Creates the given table with the specified columns of metadata.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="columns">The columns.</param>
		/// <returns></returns>
		public Table CreateTable( string tableName, params Column[] columns ) {
			// The DDL runs before the cache is touched, so a failure leaves Tables unchanged. The
			// returned Table is a new object even when the name was already cached.
			string query = GenerateCreateTableScript( tableName, columns );

			SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text, query );

			Table newTable = new Table( this, "dbo", tableName, TableType.Table, string.Empty );

			if( !Tables.Contains( tableName ) ) {
				Tables.AddInternal( newTable );
			}

			return newTable;
		}

		/// <summary>
		/// Drops the specified table.
		/// </summary>
		/// <param name="table"><see cref="Table"/> Object of the table that is to be dropped.</param>
		public void DropTable( Table table ) {
			StringBuilder cmdText = new StringBuilder();

			cmdText.Append( "DROP TABLE [" );
			cmdText.Append( EscapeIdentifier( table.Name ) );
			cmdText.Append( "]" );

			// The cache is updated only after the DROP succeeds.
			SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text, cmdText.ToString() );

			Tables.RemoveInternal( table );
		}

		/// <summary>
		/// Creates the relation between two tables via foreign key.
		/// </summary>
		/// <param name="primaryTable">The <see cref="Table"/> object wich representts the primary key table.</param>
		/// <param name="foreignTable">The <see cref="Table"/> object wich representts the foreign key table.</param>
		/// <param name="foreignColumn">The name of the column in foreign key table that is to be used as a foreign key.</param>
		/// <returns>The created relationship.</returns>
		public Relationship CreateRelation( Table primaryTable, Table foreignTable, string foreignColumn ) {
			return CreateRelation( primaryTable, foreignTable, foreignColumn, false );
		}

		/// <summary>
		/// Creates the relation between two tables via foreign key. This method also indicates wether the delete action
		/// of associated rows in the foreign key table should be cascade.
		/// </summary>
		/// <param name="primaryTable">The <see cref="Table"/> object wich representts the primary key table.</param>
		/// <param name="foreignTable">The <see cref="Table"/> object wich representts the foreign key table.</param>
		/// <param name="foreignColumn">The name of the column in foreign key table that is to be used as a foreign key.</param>
		/// <param name="cascadeDelete">If set to <c>true</c> then the relationship will DELETE the data in foreign table.
		/// Otherwise relationship will be created without the delete action.</param>
		/// <returns>The created relationship.</returns>
		public Relationship CreateRelation( Table primaryTable, Table foreignTable, string foreignColumn, bool cascadeDelete ) {
			if( primaryTable == null ) {
				throw new ArgumentNullException( "primaryTable" );
			}
			if( foreignTable == null ) {
				throw new ArgumentNullException( "foreignTable" );
			}
			if( foreignColumn == null ) {
				throw new ArgumentNullException( "foreignColumn" );
			}

			Relationship relation = null;
			// The foreign key, its index and the read-back share one transaction. The index name
			// IX_<table>_<column> is what DropRelation looks for.
			using( SqlTransactionScope scope = SqlContext.Current.BeginTransaction() ) {
				StringBuilder query = new StringBuilder();
				query.Append( "ALTER TABLE [" );
				query.Append( EscapeIdentifier( foreignTable.Name ) );
				query.Append( "] ADD FOREIGN KEY ([" );
				query.Append( EscapeIdentifier( foreignColumn ) );
				query.Append( "]) REFERENCES [" );
				query.Append( EscapeIdentifier( primaryTable.Name ) );
				query.Append( "] ([" );
				query.Append( EscapeIdentifier( primaryTable.PrimaryKey.Name ) );
				query.Append( "])" );

				if( cascadeDelete ) {
					query.Append( " ON DELETE CASCADE" );
				}

				SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text, query.ToString() );
				SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text,
					string.Format( "CREATE INDEX [IX_{0}_{1}] ON [{0}]([{1}])", EscapeIdentifier( foreignTable.Name ), EscapeIdentifier( foreignColumn ) ) );

				// When relations are cached, the new key is read back and added to the cache; if
				// no row matches the column, InvalidOperationException is thrown. Otherwise
				// GetRelationships loads the key fresh.
				if( this._relations != null ) {
					using( IDataReader reader = SystemStoredProcedure.ExecuteSpFKeys( primaryTable.Name, foreignTable.Name ) ) {
						while( reader.Read() ) {
							if( string.Compare( ( string )reader["FKCOLUMN_NAME"], foreignColumn, true ) == 0 ) {
								relation = new Relationship(
									(string)reader["PKTABLE_NAME"], (string)reader["PK_NAME"], new string[] { (string)reader["PKCOLUMN_NAME"] },
									(string)reader["FKTABLE_NAME"], (string)reader["FK_NAME"], new string[] { (string)reader["FKCOLUMN_NAME"] },
									((short)reader["DELETE_RULE"] == 0) );
								_relations.AddInternal( relation );

								break;
							}
						}

						if( relation == null ) {
							throw new InvalidOperationException();
						}
					}
				}
				else {
					foreach( Relationship r in primaryTable.GetRelationships() ) {
						if( r.ForeignKeyTable == foreignTable.Name && r.ForeignKeyColumns.Length == 1
							&& string.Compare( r.ForeignKeyColumns[0], foreignColumn, true ) == 0 ) {
							relation = r;
							break;
						}
					}
				}

				scope.Commit();
			}
			return relation;
		}

		/// <summary>
		/// Drops the given relationship.
		/// </summary>
		/// <param name="relation">The relation that is to be dropped.</param>
		public void DropRelation( Relationship relation ) {
			// The index is dropped first, and only if it exists, because relations made elsewhere
			// may lack it. Only the first foreign-key column is used to build the index name.
			SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text,
				string.Format( CultureInfo.InvariantCulture, "IF EXISTS (SELECT name FROM sysindexes WHERE name = 'IX_{0}_{1}') DROP INDEX [{2}].[IX_{2}_{3}]",
				EscapeLiteral( relation.ForeignKeyTable ), EscapeLiteral( relation.ForeignKeyColumns[0] ),
				EscapeIdentifier( relation.ForeignKeyTable ), EscapeIdentifier( relation.ForeignKeyColumns[0] ) ) );

			StringBuilder query = new StringBuilder();
			query.Append( "ALTER TABLE [" );
			query.Append( EscapeIdentifier( relation.ForeignKeyTable ) );
			query.Append( "] DROP CONSTRAINT [" );
			query.Append( EscapeIdentifier( relation.ForeignKeyName ) );
			query.Append( "]" );

			SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text, query.ToString() );

			if( this._relations != null ) {
				_relations.RemoveInternal( relation );
			}
		}

		internal static void RegisterResetCallback( TransactionScope scope ) {
			scope.AddCallback( OnTransactionCompleted, null );
		}

		/// <summary>
		/// On rollback, the current database's cached tables and relations are discarded so they
		/// are reloaded. On success they are kept.
		/// </summary>
		private static void OnTransactionCompleted( bool isSuccessful, object state ) {
			lock( typeof( Database ) ) {
				if( !isSuccessful && SqlContext.Current != null ) {
					SqlContext.Current.Database._tables = null;
					SqlContext.Current.Database._relations = null;
				}
			}
		}

		// Maps a connection string to its database name. It resolves concurrency issue
		// for applications with simultaneous access to multiple databases.
		static Hashtable dbHash = Hashtable.Synchronized( new Hashtable() );
	}
}
