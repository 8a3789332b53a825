/*
 * Describes one SQL Server table and loads its metadata on demand: the column list, primary key
 * and unique keys are each read from system stored procedures the first time they are asked for
 * and then cached in fields. CreateColumn and DropColumn send ALTER TABLE statements through
 * SqlContext.Current. CreateColumn then discards the cached columns so the next read reloads them,
 * while DropColumn edits the cache in place. The static converters map SQL type names to SqlDbType
 * and back, and the private writers assemble the column definition for ADD. GetRelationships
 * filters the owning Database's relations by this table's name, or queries foreign keys directly.
 */
using System;
using System.Data;
using Mediachase.Data.Provider;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Text;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
    /// <summary>
    /// This class is used to represent the object wich stores the metadata about some Table in the SQL Server database.
    /// </summary>
    [Serializable]
    public class Table
    {
        #region Public Constructor
        /// <summary>
        /// Only stores the given values; no query runs here, since columns and keys are loaded
        /// lazily on first access. Database.FillTables and Database.CreateTable build tables this
        /// way.
        /// </summary>
        public Table( Database database, string schemaName, string name, TableType tableType, string description )
        {
            this._database = database;
            this._name = name;
            this._schemaName = schemaName;
            this._tableType = tableType;
            this._description = description;
        }
        #endregion

        #region Public Properties

        public Database Database
        {
            // The owning database; GetRelationships reads its cached relation list.
            get
            {
                return _database;
            }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public string Name
        {
            // Passed as is to each system stored procedure call, and through
            // Database.EscapeIdentifier when placed inside brackets in ALTER TABLE statements.
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the name of the schema that this table belongs to.
        /// </summary>
        /// <value>The name of the schema.</value>
        public string SchemaName
        {
            // Set from TABLE_OWNER by Database.FillTables, or to dbo by Database.CreateTable; no
            // method in this class uses it when building statements or calling procedures.
            get
            {
                return _schemaName;
            }
        }

        /// <summary>
        /// Gets the type of the table.
        /// </summary>
        /// <value>The type of the table.</value>
        public TableType TableType
        {
            // Chosen in Database.FillTables from the reported TABLE_TYPE; type names other than
            // TABLE and VIEW fall back to SystemTable.
            get
            {
                return _tableType;
            }
        }

        /// <summary>
        /// Gets the description of the table.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            // The REMARKS value as passed through SqlHelper.DBNull2Null; Database.CreateTable
            // passes an empty string.
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Gets the columns of this table contained in <see cref="ColumnCollection"/> collection.
        /// </summary>
        /// <value>The columns.</value>
        public ColumnCollection Columns
        {
            get
            {
                // Double-checked locking on this instance. The collection is published to _columns
                // only after FillColumns has finished, so a concurrent reader sees either null or
                // a complete list, and an exception during the fill leaves the field null so the
                // next access retries.
                if( this._columns == null )
                {
                    lock( this )
                    {
                        if( this._columns == null )
                        {
                            ColumnCollection cc = new ColumnCollection();
                            FillColumns( this, cc );
                            _columns = cc;
                        }
                    }
                }
                return _columns;
            }
        }

        /// <summary>
        /// Gets the primary key of this table.
        /// </summary>
        /// <value>The primary key.</value>
        public Column PrimaryKey
        {
            get
            {
                // Resolves and caches the key column on each call until one is found; once
                // _pkColumn is set, later reads skip all queries.
                _PrimaryKeys();
                return _pkColumn;
            }
        }

        /// <summary>
        /// Gets the collection of the unique keys of this table.
        /// </summary>
        /// <returns>Collection of unique keys</returns>
        public UniqueKeyCollection UniqueKeys
        {
            get
            {
                // Builds the unique-key collection on the first call only; later reads return the
                // cached collection, which CreateColumn and DropColumn do not refresh.
                _UniqueKeys();
                return _ukColumns;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Creates the column in this table.
        /// </summary>
        /// <param name="column">The column that is to be created.</param>
        public void CreateColumn( Column column )
        {
            if( column == null )
            {
                throw new ArgumentNullException( "column" );
            }
            // Columns loaded from the server carry this table as OwnerTable, so only a Column
            // built without an owner table passes this check.
            if( column.OwnerTable != null )
            {
                throw new InvalidOperationException( "Column already belongs to some table." );
            }

            StringBuilder query = new StringBuilder();

            // For Column.CreateInt("Age", true) on table T the statement becomes ALTER TABLE [T]
            // ADD [Age] int NULL: int gets no size suffix, no identity, formula or primary key
            // applies, and the empty default is skipped.
            query.Append( "ALTER TABLE [" );
            query.Append( Database.EscapeIdentifier( Name ) );
            query.Append( "] ADD [" );
            query.Append( Database.EscapeIdentifier( column.Name ) );
            query.Append( "] " );
            // Types are written here by WriteDataTypeClause, not by Column.GetSqlTypeString, so
            // varchar, nvarchar and varbinary lengths of int.MaxValue become max, and decimal has
            // no space after the comma.
            WriteDataTypeClause( column, query );
            WriteColumnListClause( column, query );

            SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text, query.ToString() );

            // Drops the cached list so the next Columns read reloads it with the new column as a
            // fresh Column object. The object passed in stays without an owner, and the cached
            // primary and unique keys are kept.
            this._columns = null;
        }

        /// <summary>
        /// Drops/Removes column contained in column collection at a specified index from this table.
        /// </summary>
        /// <param name="index">Index of the column that is to be removed.</param>
        public void DropColumn( int index )
        {
            // The index is applied to Columns, which loads the list from the server if it has not
            // been read yet.
            DropColumn( Columns[index] );
        }

        /// <summary>
        /// Drops/Removes specified column object from this table.
        /// </summary>
        /// <param name="column">The column that is to be removed.</param>
        public void DropColumn( Column column )
        {
            if( column == null )
            {
                throw new ArgumentNullException( "column" );
            }
            // Reference comparison: the column must come from this Table instance's own Columns,
            // not an equally named column from another Table object for the same table.
            if( column.OwnerTable != this )
            {
                throw new InvalidOperationException( "Specified column does not belong to this table." );
            }

            StringBuilder query = new StringBuilder();

            query.Append( "ALTER TABLE [" );
            query.Append( Database.EscapeIdentifier( Name ) );
            query.Append( "] DROP COLUMN [" );
            query.Append( Database.EscapeIdentifier( column.Name ) );
            query.Append( "]" );

            SqlHelper.ExecuteNonQuery( SqlContext.Current, CommandType.Text, query.ToString() );

            // Edits the cached list in place instead of reloading it; _pkColumn and _ukColumns
            // still hold whatever they held before.
            Columns.RemoveInternal( column );
        }
        #endregion

        #region Private Methods
        private void _PrimaryKeys()
        {
            // _pkColumn is set only by this method or by _UniqueKeys; while it stays null, every
            // PrimaryKey read repeats this search.
            if( _pkColumn == null )
            {
                // With columns already cached, the key is found by the IsPrimaryKey flag.
                // FillColumns creates every column with the flag cleared, so a match exists only
                // after SetPrimaryKeyFlag has marked one; otherwise _pkColumn stays null.
                if( this._columns != null )
                {
                    foreach( Column column in _columns )
                    {
                        if( column.IsPrimaryKey )
                        {
                            _pkColumn = column;
                            break;
                        }
                    }
                }
                else
                {
                    // Without cached columns, the key column name comes from the first row of the
                    // primary key procedure. Only that row is read, so a key over several columns
                    // yields just one column. Reading Columns here loads the column list.
                    using( IDataReader reader = SystemStoredProcedure.ExecuteSpPKeys( Name ) )
                    {
                        if( reader.Read() )
                        {
                            string pkColumnName = ( string )reader["COLUMN_NAME"];
                            if( Columns.Contains( pkColumnName ) )
                            {
                                _pkColumn = Columns[pkColumnName];
                                _pkColumn.SetPrimaryKeyFlag( true );
                            }
                            else
                            {
                                // A key column missing from the freshly loaded list ends in a
                                // plain Exception with no message; a table with no key row leaves
                                // _pkColumn null.
                                throw new Exception();
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Adds one Column per row returned for the table name, each owned by the given table and
        /// flagged as neither identity nor primary key; the key flag is set later by _PrimaryKeys
        /// or _UniqueKeys.
        /// </summary>
        private static void FillColumns( Table table, ColumnCollection columns )
        {
            using( IDataReader reader = SystemStoredProcedure.ExecuteSpColumns( table.Name ) )
            {
                while( reader.Read() )
                {
                    int ordinal = ( int )reader["ORDINAL_POSITION"];
                    // A type name unknown to ConvertSqlTypeStringToSqlDbType throws
                    // ArgumentOutOfRangeException and aborts the whole fill, so the Columns getter
                    // keeps _columns null.
                    SqlDbType dataType = ConvertSqlTypeStringToSqlDbType( ( string )reader["TYPE_NAME"] );
                    string name = ( string )reader["COLUMN_NAME"];
                    bool isNullable = ( ( short )reader["NULLABLE"] == 1 );
                    int length = ( int )reader["LENGTH"];
                    string defaultValue = ( string )SqlHelper.DBNull2Null( reader["COLUMN_DEF"] );
                    // PRECISION is unboxed as int and narrowed to short before being passed on,
                    // while SCALE is read directly as short; identity seed and increment keep
                    // their defaults of 1.
                    Column column = new Column( table, name, dataType, isNullable, length, defaultValue, false, false, ( ( short )( int )reader["PRECISION"] ), ( ( short )reader["SCALE"] ) );
                    columns.AddInternal( column );
                }
            }
        }

        /// <summary>
        /// Two paths fill the collection. When columns are cached, each column is probed
        /// separately; otherwise the table-wide key data is scanned. Either way the result is kept
        /// in _ukColumns and never rebuilt.
        /// </summary>
        private void _UniqueKeys()
        {
            if( _ukColumns == null )
            {
                if( this._columns != null )
                {
                    _ukColumns = new UniqueKeyCollection();
                    // Resolves the key column here as well when _PrimaryKeys has not yet done so.
                    // Only the first row is read, and a name absent from the cached columns is
                    // ignored.
                    if( _pkColumn == null )
                    {
                        using( IDataReader reader = SystemStoredProcedure.ExecuteSpPKeys( this.Name ) )
                        {
                            if( reader.Read() && _columns.Contains( ( string )reader["COLUMN_NAME"] ) )
                            {
                                _pkColumn = _columns[( string )reader["COLUMN_NAME"]];
                                _pkColumn.SetPrimaryKeyFlag( true );
                            }
                        }
                    }
                    foreach( Column column in _columns )
                    {
                        UniqueKey uk;
                        if( column.IsPrimaryKey )
                        {
                            // Each flagged column gets its own PrimaryKey entry named PK_ plus the
                            // table name, holding just that column; unflagged columns go to the
                            // per-column probe instead.
                            uk = new UniqueKey( "PK_" + this.Name, UniqueKeyType.PrimaryKey );
                            uk.Columns.AddInternal( column );
                            _ukColumns.AddInternal( uk );
                        }
                        else
                        {
                            // Probes serial numbers 1 through 15 for this column and stops at the
                            // first number with no row; the column joins at most one key.
                            for( int serialColumn = 1; serialColumn < 16; serialColumn++ )
                            {
                                using( IDataReader reader = SystemStoredProcedure.ExecuteSpPKeyfhelp( this.Name, column.Name, serialColumn ) )
                                {
                                    if( reader.Read() == false )
                                        break;

                                    uk = null;
                                    // Ordinal 9 is read as the key name and ordinal 11 as the
                                    // column's position within that key.
                                    string keyName = ( string )reader[9];
                                    short position = ( short )reader[11];
                                    if( _ukColumns.Contains( keyName ) )
                                    {
                                        uk = _ukColumns[keyName];
                                        // An existing key takes the column only when it already
                                        // holds exactly position columns, so position 1 needs one
                                        // column present and adds this one as the second. On a
                                        // mismatch, the next serial number is tried. A key seen
                                        // for the first time is created with this column
                                        // regardless of position.
                                        if( uk.Columns.Count != position )
                                        {
                                            uk = null;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        uk = new UniqueKey( keyName, UniqueKeyType.UniqueKey );
                                        _ukColumns.AddInternal( uk );
                                    }
                                    uk.Columns.AddInternal( column );
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Columns not yet cached: the primary key entry comes from the first row of
                    // the primary key procedure and keeps the server's PK_NAME rather than a built
                    // name, and reading Columns here loads the column list.
                    _ukColumns = new UniqueKeyCollection();
                    using( IDataReader reader = SystemStoredProcedure.ExecuteSpPKeys( this.Name ) )
                    {
                        if( reader.Read() )
                        {
                            string keyName = ( string )reader["PK_NAME"];
                            string columnName = ( string )reader["COLUMN_NAME"];
                            UniqueKey uk = new UniqueKey( keyName, UniqueKeyType.PrimaryKey );
                            _ukColumns.AddInternal( uk );

                            Column column = Columns[columnName];
                            uk.Columns.AddInternal( column );
                        }
                    }

                    // For each serial number from 1 to 15 the table-wide probe is read row by row.
                    // Rows whose ordinal 10 value is not 1 are skipped, and at most one column is
                    // added per serial number before the while loop exits.
                    for( int serialColumn = 1; serialColumn < 16; serialColumn++ )
                    {
                        using( IDataReader reader = SystemStoredProcedure.ExecuteSpPKeyfhelp( this.Name, null, serialColumn ) )
                        {
                            bool first = true;
                            while( reader.Read() )
                            {
                                string keyName = ( string )reader[9];
                                string columnName = ( string )reader[3];
                                bool unique = ( int )reader[10] == 1;
                                short position = ( short )reader[11];
                                if( !unique )
                                    continue;

                                UniqueKey uk = null;
                                // Only the first unique row of a serial number may create a new
                                // key; later rows can only extend a key that already exists. Both
                                // cases require the key to hold exactly position columns.
                                if( first )
                                {
                                    first = false;
                                    if( _ukColumns.Contains( keyName ) )
                                    {
                                        uk = _ukColumns[keyName];
                                        if( uk.Columns.Count != position )
                                            uk = null;
                                    }
                                    else
                                    {
                                        uk = new UniqueKey( keyName, UniqueKeyType.UniqueKey );
                                        _ukColumns.AddInternal( uk );
                                    }
                                }
                                else if( _ukColumns.Contains( keyName ) )
                                {
                                    uk = _ukColumns[keyName];
                                    if( uk.Columns.Count != position )
                                        uk = null;
                                }

                                if( uk != null )
                                {
                                    Column column = Columns[columnName];
                                    uk.Columns.AddInternal( column );
                                    break;
                                }
                            }

                            // When a serial number gave no unique row at all, no higher number is
                            // tried.
                            if( first )
                                break;
                        }
                    }
                }
            }
        }
        #endregion
        #region Public Static Methods
        /// <summary>
        /// Case-sensitive mapping of server type names. Both decimal and numeric map to Decimal, so
        /// numeric comes back as decimal through ConvertSqlDbTypeToString.
        /// </summary>
        public static SqlDbType ConvertSqlTypeStringToSqlDbType( string type )
        {
            switch( type )
            {
                case "image":
                    return SqlDbType.Image;
                case "text":
                    return SqlDbType.Text;
                case "uniqueidentifier":
                    return SqlDbType.UniqueIdentifier;
                case "datetime":
                    return SqlDbType.DateTime;
                case "int":
                    return SqlDbType.Int;
                case "smallint":
                    return SqlDbType.SmallInt;
                case "tinyint":
                    return SqlDbType.TinyInt;
                case "money":
                    return SqlDbType.Money;
                case "ntext":
                    return SqlDbType.NText;
                case "binary":
                    return SqlDbType.Binary;
                case "bit":
                    return SqlDbType.Bit;
                case "char":
                    return SqlDbType.Char;
                case "timestamp":
                    return SqlDbType.Timestamp;
                case "nchar":
                    return SqlDbType.NChar;
                case "decimal":
                case "numeric":
                    return SqlDbType.Decimal;
                case "real":
                    return SqlDbType.Real;
                case "float":
                    return SqlDbType.Float;
                case "smalldatetime":
                    return SqlDbType.SmallDateTime;
                case "varbinary":
                    return SqlDbType.VarBinary;
                case "varchar":
                    return SqlDbType.VarChar;
                case "nvarchar":
                    return SqlDbType.NVarChar;
                case "smallmoney":
                    return SqlDbType.SmallMoney;
                case "bigint":
                    return SqlDbType.BigInt;
                case "xml":
                    return SqlDbType.Xml;

            }
            // Any other name, including null or a different casing such as INT, throws, with the
            // name itself passed as the exception's parameter name.
            throw new ArgumentOutOfRangeException( type );
        }

        /// <summary>
        /// Inverse of ConvertSqlTypeStringToSqlDbType for the same 24 types; SqlDbType members
        /// outside that set, such as Variant or Date, reach the throw.
        /// </summary>
        public static string ConvertSqlDbTypeToString( SqlDbType type )
        {
            switch( type )
            {
                case SqlDbType.Timestamp:
                    return "timestamp";
                case SqlDbType.TinyInt:
                    return "tinyint";
                case SqlDbType.SmallInt:
                    return "smallint";
                case SqlDbType.Int:
                    return "int";
                case SqlDbType.BigInt:
                    return "bigint";
                case SqlDbType.UniqueIdentifier:
                    return "uniqueidentifier";
                case SqlDbType.Bit:
                    return "bit";
                case SqlDbType.SmallDateTime:
                    return "smalldatetime";
                case SqlDbType.DateTime:
                    return "datetime";
                case SqlDbType.Real:
                    return "real";
                case SqlDbType.Float:
                    return "float";
                case SqlDbType.Money:
                    return "money";
                case SqlDbType.SmallMoney:
                    return "smallmoney";
                case SqlDbType.Image:
                    return "image";
                case SqlDbType.Binary:
                    return "binary";
                case SqlDbType.VarBinary:
                    return "varbinary";
                case SqlDbType.Text:
                    return "text";
                case SqlDbType.NText:
                    return "ntext";
                case SqlDbType.Char:
                    return "char";
                case SqlDbType.NChar:
                    return "nchar";
                case SqlDbType.VarChar:
                    return "varchar";
                case SqlDbType.NVarChar:
                    return "nvarchar";
                case SqlDbType.Decimal:
                    return "decimal";
                case SqlDbType.Xml:
                    return "xml";
            }
            throw new ArgumentOutOfRangeException( "type" );
        }

        public static object ConvertStringToSqlDbType( string value, SqlDbType type )
        {
            // Delegates the parse to SqlHelper.ConvertStringToSqlDbType and returns its result
            // unchanged.
            return SqlHelper.ConvertStringToSqlDbType( value, type );
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Appends the column options after the type in a fixed order: IDENTITY(seed,increment),
        /// the computed AS expression, PRIMARY KEY, NULL or NOT NULL, then DEFAULT.
        /// </summary>
        private void WriteColumnListClause( Column column, StringBuilder builder )
        {

            if( column.Identity )
            {
                builder.Append( " IDENTITY" );
                builder.Append( "(" );
                builder.Append( column.IdentitySeed );
                builder.Append( "," );
                builder.Append( column.IdentityIncrement );
                builder.Append( ")" );
            }

            // A whitespace-only formula counts as none. One not starting with ( is wrapped, so a+b
            // becomes AS (a+b), while (a)+(b) is written as is. Both checks use the same test, so
            // the added parentheses stay paired.
            string bound = column.Formula == null ? string.Empty : column.Formula.Trim();
            if( bound.Length > 0 )
            {
                builder.Append( " AS " );

                if( !bound.StartsWith( "(" ) )
                {
                    builder.Append( "(" );
                }

                builder.Append( bound );

                if( !bound.StartsWith( "(" ) )
                {
                    builder.Append( ")" );
                }
            }

            if( column.IsPrimaryKey )
            {
                builder.Append( " PRIMARY KEY" );
            }

            WriteColumnNullable( column, builder );
            WriteColumnDefault( column, builder );
        }

        private void WriteColumnDefault( Column column, StringBuilder builder )
        {
            // need to write DEFAULT?
            string defaultValue = column.DefaultValue;
            // Null and empty defaults are skipped; anything else is appended verbatim inside
            // parentheses, so 0 becomes DEFAULT (0).
            if( ( defaultValue != null ) && ( defaultValue.Length > 0 ) )
            {
                builder.Append( " DEFAULT (" );
                builder.Append( defaultValue );
                builder.Append( ")" );
            }
        }

        private void WriteColumnNullable( Column column, StringBuilder builder )
        {
            // need to write NULL
            if( column.IsNullable )
            {
                builder.Append( " NULL" );
            }
            else
            {
                builder.Append( " NOT NULL" );
            }
        }

        private void WriteDataTypeClause( Column column, StringBuilder builder )
        {
            // Only the 24 types listed below are accepted; any other SqlDbType throws
            // ArgumentOutOfRangeException before anything is appended.
            SqlDbType type = column.SqlDbType;
            switch( type )
            {
                case SqlDbType.Timestamp:
                case SqlDbType.TinyInt:
                case SqlDbType.SmallInt:
                case SqlDbType.Int:
                case SqlDbType.BigInt:
                case SqlDbType.UniqueIdentifier:
                case SqlDbType.Bit:
                case SqlDbType.SmallDateTime:
                case SqlDbType.DateTime:
                case SqlDbType.Real:
                case SqlDbType.Float:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                case SqlDbType.Image:
                case SqlDbType.Binary:
                case SqlDbType.VarBinary:
                case SqlDbType.Text:
                case SqlDbType.NText:
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Decimal:
                case SqlDbType.Xml:
                    {
                        builder.Append( ConvertSqlDbTypeToString( type ) );
                        // Only VarBinary, VarChar and NVarChar take a length that may be max. Char,
                        // NChar and Binary take a plain length.
                        if( ( ( type == SqlDbType.VarBinary ) || ( type == SqlDbType.VarChar ) ) || ( type == SqlDbType.NVarChar ) )
                        {
                            int length = column.Length;
                            builder.Append( "(" );
                            // int.MaxValue (0x7fffffff) is written as max, so an nvarchar column
                            // of that length becomes nvarchar(max), and one of length 50 becomes
                            // nvarchar(50).
                            if( length == 0x7fffffff )
                            {
                                builder.Append( "max" );
                            }
                            else
                            {
                                builder.Append( length );
                            }
                            builder.Append( ")" );
                            return;
                        }
                        // Decimal gets precision and scale: precision 18 and scale 4 give
                        // decimal(18,4), which are the values the seven-argument Column
                        // constructor sets for Decimal.
                        if( type == SqlDbType.Decimal )
                        {
                            builder.Append( "(" );
                            builder.Append( column.Precision );
                            builder.Append( "," );
                            builder.Append( column.Scale );
                            builder.Append( ")" );
                            return;
                        }
                        // Char, NChar and Binary take Length as is, with no max handling; every
                        // other listed type gets no size suffix.
                        if( ( type == SqlDbType.Char ) || ( type == SqlDbType.NChar ) || ( type == SqlDbType.Binary ) )
                        {
                            builder.Append( "(" );
                            builder.Append( column.Length );
                            builder.Append( ")" );
                        }
                        return;
                    }
            }
            throw new ArgumentOutOfRangeException();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a fixed-size array typed as IList, so callers cannot add to it. Table names are
        /// compared case-insensitively, and a relation is included when this table is on either
        /// end.
        /// </summary>
        public IList<Relationship> GetRelationships()
        {
            ArrayList foundRelationship = new ArrayList();
            // Table may be null if table was added after last cached metadata
            if( _database.Relations != null )
            {
                // Reading Relations loads every relation of the database on first use, with one
                // foreign key query per table.
                for( int i = 0; i < _database.Relations.Count; i++ )
                {
                    Relationship rel = _database.Relations[i];
                    if( string.Compare( rel.PrimaryKeyTable, Name, true ) == 0 ||
                        string.Compare( rel.ForeignKeyTable, Name, true ) == 0 )
                    {
                        foundRelationship.Add( rel );
                    }
                }
            }

            // possibility of old metadata or no metadata
            // Table may be null if table was added after last cached metadata
            else if( _database != null )
            {
                using( IDataReader reader = SystemStoredProcedure.ExecuteSpFKeys( Name, null ) )
                {
                    while( reader.Read() )
                    {
                        // Each row becomes its own single-column Relationship here, unlike
                        // Database.FillRelations, which merges the rows of a multi-column key by
                        // KEY_SEQ. DELETE_RULE 0 is taken as cascade delete.
                        Relationship relation = new Relationship(
                            (string)reader["PKTABLE_NAME"], (string)reader["PK_NAME"], new string[] { (string)reader["PKCOLUMN_NAME"] },
                            (string)reader["FKTABLE_NAME"], (string)reader["FK_NAME"], new string[] { (string)reader["FKCOLUMN_NAME"] }, ( ((short)reader["DELETE_RULE"]) == 0) );

                        foundRelationship.Add( relation );
                    }
                }
            }

            Relationship[] relationships = new Relationship[foundRelationship.Count];
            foundRelationship.CopyTo( relationships );
            return relationships;
        }
        #endregion

        #region Private internal members
        /// <summary>
        /// Owning database, read by GetRelationships.
        /// </summary>
        private Database _database;
        private string _name;
        private TableType _tableType;
        private string _schemaName;
        private string _description;
        /// <summary>
        /// Null until Columns first loads it, and reset to null by CreateColumn.
        /// </summary>
        private ColumnCollection _columns;
        /// <summary>
        /// Cached key column, set by _PrimaryKeys or _UniqueKeys and never cleared.
        /// </summary>
        private Column _pkColumn;
        /// <summary>
        /// Cached unique keys, built once by _UniqueKeys.
        /// </summary>
        private UniqueKeyCollection _ukColumns;
        #endregion
    }
}
