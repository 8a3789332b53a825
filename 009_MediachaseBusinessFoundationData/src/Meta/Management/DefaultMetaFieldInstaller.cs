/*
 * Creates and removes the SQL storage and the validators for a single meta field. AssignDataSource
 * maps the field's data type to a new SQL column through CreateSqlColumn. It puts the column in
 * the meta class's primary table or, when the estimated row size would reach the limit, in the
 * first extended table with room or in a newly created "_ExN" table. It then adds any foreign key
 * or unique constraint and regenerates the table's stored procedures, all inside one transaction.
 * RemoveDataSource reverses this by dropping the column's relations, deleting dependent rows in
 * shared side tables, dropping the column and any extended table left with only its key, and
 * regenerating the procedures. Validators live in the meta class's Validators collection and are
 * matched by their FieldName parameter, so UpdateValidators removes a field's validators and then
 * adds them again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Microsoft.Data.Sql;
using Microsoft.Data.SqlTypes;


namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Provides methods for meta field installing.
    /// </summary>
    public class DefaultMetaFieldInstaller : IMetaFieldInstaller
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultMetaFieldInstaller"/> class.
        /// </summary>
        public DefaultMetaFieldInstaller() { }

        #region Private methods
        /// <summary>
        /// Calculates the size of the column. http://msdn.microsoft.com/en-us/library/ms175010.aspx
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        private static int CalculateColumnLength(Column column)
        {
            // Gets an estimated byte width per column: fixed-size types return a constant,
            // Binary/Char/VarBinary/VarChar return column.Length, and the Unicode types double it,
            // so NVarChar(50) counts 100. Image, NText and Text count a fixed 16 whatever they
            // hold. Decimal counts 9 whatever its precision. Any other SqlDbType throws
            // NotSupportedException.
            switch (column.SqlDbType)
            {
                case SqlDbType.BigInt:
                    return 8;
                case SqlDbType.Binary:
                    return column.Length;
                case SqlDbType.Bit:
                    return 1;
                case SqlDbType.Char:
                    return column.Length;
                case SqlDbType.DateTime:
                    return 8;
                case SqlDbType.Decimal:
                    return 9;
                case SqlDbType.Float:
                    return 8;
                case SqlDbType.Image:
                    return 16;
                case SqlDbType.Int:
                    return 4;
                case SqlDbType.Money:
                    return 8;
                case SqlDbType.NChar:
                    return 2 * column.Length;
                case SqlDbType.NText:
                    return 16;
                case SqlDbType.NVarChar:
                    return 2 * column.Length;
                case SqlDbType.Real:
                    return 4;
                case SqlDbType.SmallDateTime:
                    return 4;
                case SqlDbType.SmallInt:
                    return 2;
                case SqlDbType.SmallMoney:
                    return 4;
                case SqlDbType.Text:
                    return 16;
                case SqlDbType.Timestamp:
                    return 8;
                case SqlDbType.TinyInt:
                    return 1;
                case SqlDbType.UniqueIdentifier:
                    return 16;
                case SqlDbType.VarBinary:
                    return column.Length;
                case SqlDbType.VarChar:
                    return column.Length;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The method doesn't support SqlDbType '{0}'.", column.SqlDbType));

            }
        }

        /// <summary>
        /// Calculates the length of the table row.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns></returns>
        private static int CalculateTableRowLength(Table table)
        {
            // The sum includes every column, the primary key too; a table with no columns gives 0.
            int length = 0;
            foreach (Column column in table.Columns)
            {
                // A single column of an unsupported type makes the whole estimate throw, which
                // aborts AssignDataSource before any column is added.
                length += CalculateColumnLength(column);
            }

            return length;
        }

        /// <summary>
        /// The test is strictly less than 8094. For example, a row estimated at 8000 bytes plus an
        /// NVarChar(50) column (100 bytes) gives 8100, so the column does not fit.
        /// </summary>
        private static bool CanAddColumn(Table table, Column column)
        {
            return (CalculateTableRowLength(table) + CalculateColumnLength(column)) < 8094;
        }

        /// <summary>
        /// Doubles each closing bracket so the name can sit inside [...] in the SQL text built by
        /// the CleanUp methods, e.g. "a]b" becomes "a]]b". A null name is returned as null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }
        #endregion

        #region Public methods

        #region AssignDataSource
        /// <summary>
        /// Adds storage for a new field. When the field has no Expression, it creates a column and
        /// picks a table for it. When it has an Expression, it only marks the field as a read-only
        /// expression. In both cases it regenerates the stored procedures and commits.
        /// </summary>
        public void AssignDataSource(MetaField field)
        {
            // Commit is called only as the last step, so the column, the relations, the extended
            // tables and the procedure scripts are committed together.
            using (TransactionScope ts = DataContext.Current.BeginTransaction())
            {
                // Check if Expression property is filled, then ignore creation of columns.
                if (field.Expression == string.Empty)
                {
                    // Retrieve a primary table for this MetaClass
                    string primaryTableName = field.MetaClass.DataSource.PrimaryTable;

                    // The column takes the field's name, and the same name is stored in
                    // DataSource.Columns, where RemoveDataSource later reads it back.
                    string newColumnName = field.Name;

                    // Table objects are loaded for the primary table and each extended table so
                    // their row sizes can be estimated before a table is chosen.
                    Table primaryTable = SqlContext.Current.GetTable(primaryTableName);
                    List<Table> extendedTables = new List<Table>();

                    foreach (string exTableName in field.MetaClass.DataSource.ExtendedTables)
                    {
                        extendedTables.Add(SqlContext.Current.GetTable(exTableName));
                    }

                    // Null means the type stores no column of its own (ReferencedField,
                    // BackReference, Aggregation, or a type with no case). Then nothing is added,
                    // but the procedures are still regenerated.
                    Column newColumn = CreateSqlColumn(field, newColumnName);

                    if (newColumn != null)
                    {
                        // The primary table is preferred; extended tables are searched only when
                        // the new column would push its estimate to 8094 or more.
                        if (!CanAddColumn(primaryTable, newColumn))
                        {
                            Table table = null;
                            // Let's try to find apriorite extended table
                            foreach (Table exTable in extendedTables)
                            {
                                // Extended tables are tried in the order of
                                // DataSource.ExtendedTables, and the first one with room wins.
                                if (CanAddColumn(exTable, newColumn))
                                {
                                    table = exTable;
                                    break;
                                }
                            }

                            if (table == null)
                                table = CreateNewExtendedTable(field, primaryTable, extendedTables);


                            // The column is added before CreateSqlRelation, because the relation
                            // or constraint refers to the column by name.
                            table.AddColumn(newColumn);
                            CreateSqlRelation(field, table, newColumn);

                            // Set
                            field.DataSource.Table = table.Name;
                            // Recording the extended table's name in DataSource.Table lets
                            // RemoveDataSource find the column outside the primary table.
                            field.DataSource.Columns.Add(newColumnName);
                        }
                        else
                        {
                            // Save to data base store
                            primaryTable.AddColumn(newColumn);

                            // Create a relation to target table if required
                            CreateSqlRelation(field, primaryTable, newColumn);

                            // Update field's dataSource
                            field.DataSource.Table = primaryTable.Name;
                            // DataSource.Table is set explicitly here as well, so a field in the
                            // primary table also carries its table name.
                            field.DataSource.Columns.Add(newColumnName);
                        }

                    }
                }
                else
                {
                    // Bind expression
                    field.DataSource.Type = MetaFieldDataSourceType.Expression;
                    // An expression field gets no column and cannot be written.
                    field.ReadOnly = true;
                }

                // Update and execute SP
                Database.ExecuteTableSPCreateScript(field.MetaClass.GetTableConfig());

                // For a card meta class, the card owner's table config is reset and its procedures
                // are regenerated as well, after the card's own procedures.
                if (field.MetaClass.IsCard)
                {
                    field.MetaClass.CardOwner.ResetTableConfig();
                    Database.ExecuteTableSPCreateScript(field.MetaClass.CardOwner.GetTableConfig());
                }

                // Reached only if every step above succeeded.
                ts.Commit();
            }
        }

        /// <summary>
        /// Maps the field's original meta type to a Column definition. Value types take their
        /// nullability and default from the field. File, Identifier, Reference and Link columns are
        /// always nullable with an empty default. Some cases set DataSource or ReadOnly on the
        /// field as a side effect.
        /// </summary>
        private Column CreateSqlColumn(MetaField field, string newColumnName)
        {
            Column newColumn = null;
            switch (field.GetOriginalMetaType().McDataType)
            {
                case McDataType.Boolean:
                    // Boolean becomes a bit column of length 1.
                    newColumn = new Column(newColumnName, SqlDbType.Bit, field.IsNullable,
                        1, field.DefaultValue, false, false, 0, 0);
                    break;
                case McDataType.Currency:
                    // Currency is a fixed decimal(19,4) with length 9, unlike McDataType.Decimal,
                    // which reads precision and scale from attributes.
                    newColumn = new Column(newColumnName, SqlDbType.Decimal, field.IsNullable,
                        9, field.DefaultValue, false, false, 19, 4);
                    break;
                case McDataType.DateTime:
                    newColumn = Column.CreateDateTime(newColumnName, field.IsNullable, field.DefaultValue);
                    break;
                case McDataType.Double:
                    // Double becomes float with precision 53 and length 8.
                    newColumn = new Column(newColumnName, SqlDbType.Float, field.IsNullable, 8,
                        field.DefaultValue, false, false, 53, 0);
                    break;
                case McDataType.Guid:
                    newColumn = new Column(newColumnName, SqlDbType.UniqueIdentifier,
                        field.IsNullable, 16, field.DefaultValue, false, false, 0, 0);
                    break;
                case McDataType.Integer:
                    newColumn = Column.CreateInt(newColumnName, field.IsNullable, field.DefaultValue);
                    break;
                case McDataType.String:
                    {
                        newColumn = CreateStringColumn(field, newColumnName);
                        break;
                    }
                case McDataType.File:
                    {
                        // Create INT column. It's just File Id, not blob content.
                        newColumn = Column.CreateInt(newColumnName, true, string.Empty);
                        break;
                    }
                case McDataType.Enum:
                    {
                        newColumn = CreateEnumColumn(field, newColumnName);
                        break;
                    }
                case McDataType.Reference:
                    {
                        newColumn = CreateReferenceColumn(field, newColumnName);
                        break;
                    }
                case McDataType.ReferencedField:
                    {
                        newColumn = CreateReferencedFieldColumn(field);
                        break;
                    }
                case McDataType.BackReference:
                    {
                        newColumn = CreateBackReferenceColumn(field);
                        break;
                    }
                case McDataType.Card:
                    {
                        newColumn = CreateCardColumn(field, newColumnName);
                        break;
                    }
                case McDataType.Identifier:
                    {
                        // Identifier is stored as a nullable int; CreateSqlRelation later links it
                        // to mcmd_MetaIdentifier.
                        newColumn = Column.CreateInt(newColumnName, true, string.Empty);
                        break;
                    }
                case McDataType.Link:
                    {
                        newColumn = CreateLinkColumn(field, newColumnName);
                        break;
                    }
                case McDataType.Aggregation:
                    {
                        // Aggregation gets no column, and its data source is marked NotSet.
                        field.DataSource.Type = MetaFieldDataSourceType.NotSet;
                        break;
                    }
                case McDataType.Decimal:
                    {
                        // Missing attributes default to precision 38 and scale 9; the scale is
                        // narrowed to short for the Column constructor.
                        int precision = field.Attributes.GetValue<int>("Precision", 38);
                        short scale = (short)field.Attributes.GetValue<int>("Scale", 9);
                        // Calculate storage size
                        int size;

                        // The storage size is chosen by precision band: up to 9 gives 5 bytes, up
                        // to 19 gives 9, up to 28 gives 13, and anything above gives 17. For
                        // example, precision 12 gives 9 bytes, and the default 38 gives 17.
                        if (precision <= 9)
                            size = 5;
                        else if (precision <= 19)
                            size = 9;
                        else if (precision <= 28)
                            size = 13;
                        else
                            size = 17;

                        // Create DECIMAL column
                        newColumn = new Column(newColumnName, SqlDbType.Decimal, field.IsNullable, size,
                                                field.DefaultValue, false, false, precision, scale);

                        break;
                    }
            }

            // Null for any McDataType with no case above, and for the cases that create no column.
            return newColumn;
        }

        private Column CreateCardColumn(MetaField field, string newColumnName)
        {
            // A card column is always a nullable nvarchar(50) with an empty default; the field's
            // own nullability and default are not used.
            return new Column(newColumnName, SqlDbType.NVarChar, true, 50, string.Empty, false, false, 0, 0);
        }

        private Column CreateBackReferenceColumn(MetaField field)
        {
            // Both attributes must hold strings, and the named meta class and field must already
            // exist with a filled DataSource, because their table and columns are copied.
            string refMetaClass = (string)field.Attributes["MetaClassName"];
            string refMetaField = (string)field.Attributes["MetaFieldName"];

            // Set datasource as BackReference
            field.DataSource.Type = MetaFieldDataSourceType.BackReference;
            field.ReadOnly = true;

            // No column is created: the field reads the origin field's table and columns as a
            // read-only back reference. Returning null makes AssignDataSource skip table
            // placement.
            MetaClass originMetaClass = DataContext.Current.GetMetaClass(refMetaClass);

            MetaField originMetaField = originMetaClass.Fields[refMetaField];
            field.DataSource.Table = originMetaField.DataSource.Table;

            foreach (string _s in originMetaField.DataSource.Columns)
            {
                field.DataSource.Columns.Add(_s);
            }

            return null;
        }

        private Column CreateReferencedFieldColumn(MetaField field)
        {
            // Same as the back reference case, but the data source type is Reference; the field
            // shares the origin field's table and columns and is read-only.
            string refMetaClass = (string)field.Attributes["MetaClassName"];
            string refMetaField = (string)field.Attributes["MetaFieldName"];

            // Set datasource as Reference
            field.DataSource.Type = MetaFieldDataSourceType.Reference;
            field.ReadOnly = true;

            MetaClass originMetaClass = DataContext.Current.GetMetaClass(refMetaClass);

            MetaField originMetaField = originMetaClass.Fields[refMetaField];
            field.DataSource.Table = originMetaField.DataSource.Table;

            foreach (string _s in originMetaField.DataSource.Columns)
            {
                field.DataSource.Columns.Add(_s);
            }

            return null;
        }

        private Column CreateReferenceColumn(MetaField reference, string newColumnName)
        {
            Column newColumn = null;
            // The column type follows the target class's primary key type: Integer gives int and
            // Guid gives uniqueidentifier. Any other value leaves the column null, so nothing is
            // stored.
            switch (reference.ReferenceToMetaClass.PrimaryKeyType)
            {
                case PrimaryKeyIdValueType.Integer:
                    newColumn = Column.CreateInt(newColumnName, true, string.Empty);
                    break;
                case PrimaryKeyIdValueType.Guid:
                    newColumn = Column.CreateUniqueIdentifier(newColumnName, true, string.Empty);
                    break;
            }

            return newColumn;
        }

        private Column CreateEnumColumn(MetaField field, string newColumnName)
        {
            Column newColumn = null;
            // A multi-value enum gets a uniqueidentifier column that defaults to NewId(), so each
            // row has its own key. CleanUpSelectedMultiEnumTable later matches that key against
            // [Key] in mcmd_SelectedEnumValue.
            if (field.Attributes.ContainsKey("MultiValue") && field.Attributes.GetValue<bool>("MultiValue"))
            {
                newColumn = new Column(newColumnName, SqlDbType.UniqueIdentifier, field.IsNullable,
                    16, "NewId()", false, false, 0, 0);
            }
            else
            {
                // A single-value enum is stored as an int and uses the field's nullability and
                // default.
                newColumn = Column.CreateInt(newColumnName, field.IsNullable, field.DefaultValue);
            }

            return newColumn;
        }

        private Column CreateStringColumn(MetaField field, string newColumnName)
        {
            Column newColumn = null;

            // A non-nullable string with no default is given the SQL literal '' as its default, so
            // the new NOT NULL column has a value for existing rows. The change is written to
            // field.DefaultValue itself.
            if (!field.IsNullable && string.IsNullOrEmpty(field.DefaultValue))
                field.DefaultValue = "''";

            // The LongText key alone selects ntext; its value is not read.
            if (field.Attributes.ContainsKey("LongText"))
            {
                // NText
                newColumn = new Column(newColumnName, SqlDbType.NText, field.IsNullable, 16,
                    field.DefaultValue, false, false, 0, 0);
            }
            else
            {
                // A missing MaxLength gives nvarchar(50); AssignValidators uses the same 50 so the
                // validator matches the column.
                int maxLength = 50; // Default value
                if (field.Attributes.ContainsKey("MaxLength"))
                {
                    maxLength = field.Attributes.GetValue<int>("MaxLength");
                }

                newColumn = new Column(newColumnName, SqlDbType.NVarChar, field.IsNullable,
                    maxLength, field.DefaultValue, false, false, 0, 0);
            }

            return newColumn;
        }

        private Column CreateLinkColumn(MetaField field, string newColumnName)
        {
            // A link field is made read-only, and its value is an int key into mcmd_MetaLink.
            field.ReadOnly = true;
            return Column.CreateInt(newColumnName, true, string.Empty);
        }

        private void CreateSqlRelation(MetaField field, Table srcTable, Column newColumn)
        {
            // Adds the constraints that belong to the column's type after the column exists in
            // srcTable; the other types get none.
            switch (field.GetOriginalMetaType().McDataType)
            {
                case McDataType.Reference:
                    // The target class is looked up by the MetaClassName attribute, and the
                    // foreign key runs from the new column to the target class's primary table.
                    MetaClass referenceToMetaClass = DataContext.Current.GetMetaClass((string)field.Attributes["MetaClassName"]);
                    Table referenceToTable = SqlContext.Current.GetTable(referenceToMetaClass.DataSource.PrimaryTable);

                    // Deletes cascade when the owning meta class has an IsCard attribute, or when
                    // the field's CascadeDelete attribute is true; CascadeDelete defaults to
                    // false.
                    bool cascadeDelete = field.MetaClass.Attributes.ContainsKey("IsCard") || field.Attributes.GetValue<bool>("CascadeDelete", false);

                    SqlContext.Current.Database.CreateRelation(referenceToTable, srcTable, newColumn.Name, cascadeDelete);

                    break;
                case McDataType.String:
                    {
                        // If it's Unique, create unique constraint
                        if (field.Attributes.ContainsKey("IsUnique") && field.Attributes.GetValue<bool>("IsUnique"))
                        {
                            // The unique constraint is added only when IsUnique is present and
                            // true.
                            srcTable.AddUniqueConstraint(newColumn.Name);
                        }
                        break;
                    }
                case McDataType.Identifier:
                    {
                        // Create a relation to mcmd_MetaIdentifier
                        Table identifierTable = SqlContext.Current.GetTable("mcmd_MetaIdentifier");

                        // Identifier columns reference mcmd_MetaIdentifier without cascading
                        // deletes.
                        SqlContext.Current.Database.CreateRelation(identifierTable, srcTable, newColumn.Name, false);

                        // Determine if this Identifier has a ReadOnly flag
                        if (field.Attributes.ContainsKey("ReadOnly"))
                        {
                            // The presence of a ReadOnly attribute is enough; its value is not
                            // examined.
                            field.ReadOnly = true;
                        }

                        break;
                    }
                case McDataType.Link:
                    {
                        // Create a relation to mcmd_MetaLink
                        Table linkTable = SqlContext.Current.GetTable("mcmd_MetaLink");

                        SqlContext.Current.Database.CreateRelation(linkTable, srcTable, newColumn.Name, false);

                        // Determine if this Link has a ReadOnly flag
                        if (field.Attributes.ContainsKey("ReadOnly"))
                        {
                            field.ReadOnly = true;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Creates the next free "_ExN" extended table for the field's meta class, keyed by a copy
        /// of the primary key and related to the primary table.
        /// </summary>
        private Table CreateNewExtendedTable(MetaField field, Table primaryTable, List<Table> exTables)
        {
            Table newTable = null;
            string primaryKeyName = MetaClassManager.GetPrimaryKeyName(field.MetaClass.Name);

            string newTableName;
            bool isExisted = false;
            // The counter starts at -1 so the first candidate is _Ex0. For example, with primary
            // table "T" and ExtendedTables ["T_Ex0"], "T_Ex0" is taken and "T_Ex1" is used.
            int iCount = -1;

            // Find available name
            do
            {
                isExisted = false;
                iCount++;
                newTableName = string.Format(CultureInfo.InvariantCulture, "{0}_Ex{1}", field.MetaClass.DataSource.PrimaryTable, iCount);
                // Only names listed in DataSource.ExtendedTables are checked for conflicts.
                foreach (string st in field.MetaClass.DataSource.ExtendedTables)
                {
                    if (string.Compare(newTableName, st) == 0)
                    {
                        isExisted = true;
                        break;
                    }
                }
            } while (isExisted);

            // The new table's only column is a primary key with the primary class's key name and
            // the SQL type of the primary table's key. The relation created next ties each
            // extended row to its primary row.
            newTable = SqlContext.Current.Database.CreateTable(newTableName,
                new Column[] { Column.CreatePrimaryKey(primaryKeyName, primaryTable.PrimaryKey.SqlDbType, false) });

            // Create a relation to parent table
            SqlContext.Current.Database.CreateRelation(primaryTable, newTable, primaryKeyName);

            // Registering the name in the meta class's list lets later calls find this table, and
            // lets RemoveDataSource drop it; adding it to exTables keeps the caller's list in
            // step.
            field.MetaClass.DataSource.ExtendedTables.Add(newTableName);
            exTables.Add(newTable);
            return newTable;
        }
        #endregion

        #region AssignValidators

        /// <summary>
        /// Assigns the validators.
        /// </summary>
        /// <param name="field">The field.</param>
        public void AssignValidators(MetaField field)
        {
            // Adds at most one validator per call, chosen by the original meta type. Each
            // validator gets FieldName and AllowNull as strings, where AllowNull is "True" or
            // "False". ReferencedField, BackReference, Aggregation, Identifier and Link get no
            // validator.
            MetaClass parent = field.MetaClass;
            switch (field.GetOriginalMetaType().McDataType)
            {
                case McDataType.Boolean:
                    {
                        Validator validator = new Validator(typeof(BooleanFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Currency:
                    {
                        Validator validator = new Validator(typeof(CurrencyFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.DateTime:
                    {
                        Validator validator = new Validator(typeof(DateTimeFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        // MaxValue and MinValue are passed only when present, as the ToString of
                        // the attribute values.
                        if (field.Attributes.ContainsKey("MaxValue"))
                        {
                            validator.Params.Add("MaxValue", field.Attributes["MaxValue"].ToString());
                        }

                        if (field.Attributes.ContainsKey("MinValue"))
                        {
                            validator.Params.Add("MinValue", field.Attributes["MinValue"].ToString());
                        }

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Enum:
                    {
                        Validator validator = new Validator(typeof(EnumFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        // The enum validator gets the meta type's name so it knows which enum to
                        // check values against.
                        validator.Params.Add("EnumTypeName", field.GetOriginalMetaType().Name);
                        if (field.Attributes.ContainsKey("MultiValue"))
                        {
                            // IsMultivalue is added only when the MultiValue attribute exists,
                            // again as a string.
                            validator.Params.Add("IsMultivalue", field.Attributes["MultiValue"].ToString());
                        }

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Double:
                    {
                        Validator validator = new Validator(typeof(DoubleFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        if (field.Attributes.ContainsKey("MaxValue"))
                        {
                            validator.Params.Add("MaxValue", field.Attributes["MaxValue"].ToString());
                        }

                        if (field.Attributes.ContainsKey("MinValue"))
                        {
                            validator.Params.Add("MinValue", field.Attributes["MinValue"].ToString());
                        }

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Guid:
                    {
                        Validator validator = new Validator(typeof(GuidFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Integer:
                    {
                        Validator validator = new Validator(typeof(IntegerFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        if (field.Attributes.ContainsKey("MaxValue"))
                        {
                            validator.Params.Add("MaxValue", field.Attributes["MaxValue"].ToString());
                        }

                        if (field.Attributes.ContainsKey("MinValue"))
                        {
                            validator.Params.Add("MinValue", field.Attributes["MinValue"].ToString());
                        }

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.String:
                    {
                        Validator validator = new Validator(typeof(StringFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        // MaxLength comes from the attribute. Without one, 50 is used, matching
                        // CreateStringColumn's default, unless LongText is set, in which case no
                        // length limit is passed.
                        if (field.Attributes.ContainsKey("MaxLength"))
                        {
                            validator.Params.Add("MaxLength", field.Attributes["MaxLength"].ToString());
                        }
                        else
                            if (!field.Attributes.ContainsKey("LongText"))
                                validator.Params.Add("MaxLength", 50.ToString());

                        if (field.Attributes.ContainsKey("RegexPattern"))
                        {
                            validator.Params.Add("RegexPattern", field.Attributes["RegexPattern"].ToString());
                        }
                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.File:
                    {
                        Validator validator = new Validator(typeof(FileFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        if (field.Attributes.ContainsKey("NameRegexPattern"))
                        {
                            // The file name pattern is passed under the key ValidationExpression
                            // rather than under its attribute name.
                            validator.Params.Add("ValidationExpression", field.Attributes["NameRegexPattern"].ToString());
                        }

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Reference:
                    {
                        Validator validator = new Validator(typeof(ReferenceFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Card:
                    {
                        Validator validator = new Validator(typeof(CardFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());

                        parent.Validators.Add(validator);
                        break;
                    }
                case McDataType.Decimal:
                    {
                        Validator validator = new Validator(typeof(DecimalFieldValidator));
                        validator.Params.Add("FieldName", field.Name);
                        validator.Params.Add("AllowNull", field.IsNullable.ToString());
                        if (field.Attributes.ContainsKey("MaxValue"))
                        {
                            validator.Params.Add("MaxValue", field.Attributes["MaxValue"].ToString());
                        }

                        if (field.Attributes.ContainsKey("MinValue"))
                        {
                            validator.Params.Add("MinValue", field.Attributes["MinValue"].ToString());
                        }

                        parent.Validators.Add(validator);
                        break;
                    }
            }
        }

        #endregion

        #region RemoveDataSource
        /// <summary>
        /// Removes the data source.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="field">The field.</param>
        public void RemoveDataSource(MetaClass owner, MetaField field)
        {
            // Only table-backed fields are touched; expression, reference, back-reference and
            // NotSet fields have no column of their own to drop.
            if (field.DataSource.Type == MetaFieldDataSourceType.Table)
            {
                using (TransactionScope ts = DataContext.Current.BeginTransaction())
                {
                    // If no table is recorded, the primary table is used; if no column is
                    // recorded, the field name is used. These match the names AssignDataSource
                    // gives.
                    string sourceTableName = field.DataSource.Table == string.Empty ? owner.DataSource.PrimaryTable : field.DataSource.Table;
                    string sourceColumnName = field.DataSource.Columns.Count == 0 ? field.Name : field.DataSource.Columns[0];

                    Table primaryTable = SqlContext.Current.GetTable(owner.DataSource.PrimaryTable);
                    Table tableSource = SqlContext.Current.GetTable(sourceTableName);

                    // Preload extended tables
                    List<Table> extendedTables = new List<Table>();
                    foreach (string st in owner.DataSource.ExtendedTables)
                    {
                        extendedTables.Add(SqlContext.Current.GetTable(st));
                    }

                    // Remove corresponding relation
                    foreach (Relationship r in tableSource.GetRelationships())
                    {
                        // Only single-column foreign keys on exactly this column are dropped;
                        // relationships with several key columns are left alone.
                        if (r.ForeignKeyColumns.Length == 1 &&
                            r.ForeignKeyColumns[0] == sourceColumnName)
                        {
                            // Relations are dropped before CleanUpData and DropColumn, because a
                            // column still covered by a foreign key constraint cannot be dropped.
                            SqlContext.Current.Database.DropRelation(r);
                        }
                    }

                    // Clean up data
                    CleanUpData(field, sourceTableName, sourceColumnName);

                    // Remove column
                    tableSource.DropColumn(tableSource.Columns[sourceColumnName]);

                    // Determine if it is ExtendedTable and we need to remove it
                    if (tableSource.Name.StartsWith(string.Format(CultureInfo.InvariantCulture, "{0}_Ex", owner.DataSource.PrimaryTable)) &&
                        tableSource.Columns.Count == 1)
                    {
                        // Remove relations
                        foreach (Relationship r in tableSource.GetRelationships())
                        {
                            // A table counts as extended when its name starts with the primary
                            // table name plus "_Ex" and only the key column is left; its relations
                            // are dropped before the table itself.
                            SqlContext.Current.Database.DropRelation(r);
                        }

                        // Corresponding table doesn't contain anymore columns
                        SqlContext.Current.Database.DropTable(tableSource);

                        // Remove extended table from collection
                        owner.DataSource.ExtendedTables.Remove(tableSource.Name);
                        // Here we need to remove extended table form collection because
                        // the table was dropped.

                        // Remove table from cache
                        foreach (Table t in extendedTables)
                        {
                            // Only the first match is removed, and the loop stops so the list is
                            // not changed during further iteration.
                            if (tableSource.Name == t.Name)
                            {
                                extendedTables.Remove(t);
                                break;
                            }
                        }

                    }

                    // Update and execute SP
                    Database.ExecuteTableSPCreateScript(owner.GetTableConfig());
                    // For a card meta class, the owner's procedures are regenerated too, as in
                    // AssignDataSource.
                    if (owner.IsCard)
                    {
                        owner.CardOwner.ResetTableConfig();
                        Database.ExecuteTableSPCreateScript(owner.CardOwner.GetTableConfig());
                    }


                    // The relation drops, data cleanup, column and table drops and procedure
                    // scripts are committed together.
                    ts.Commit();
                }
            }
        }
        #endregion

        #region CleanUp...
        /// <summary>
        /// Deletes rows in shared side tables whose keys are held in the column, while the column
        /// still exists to supply those keys. A multi-value enum is cleaned only when the original
        /// meta type has a MultiValue attribute and the field's MultiValue value is true.
        /// </summary>
        private void CleanUpData(MetaField field, string tableSourceName, string columnSourceName)
        {
            switch (field.GetOriginalMetaType().McDataType)
            {
                case McDataType.File:
                    CleanUpFileTable(tableSourceName, columnSourceName);
                    break;
                case McDataType.Enum:
                    if (field.GetOriginalMetaType().Attributes.ContainsKey("MultiValue") &&
                        field.Attributes.GetValue<bool>("MultiValue"))
                    {
                        CleanUpSelectedMultiEnumTable(tableSourceName, columnSourceName);
                    }
                    break;
                case McDataType.Identifier:
                    CleanUpIdentifierTable(tableSourceName, columnSourceName);
                    break;
                case McDataType.Link:
                    CleanUpLinkTable(tableSourceName, columnSourceName);
                    break;
                default:
                    break;
            }
        }

        private void CleanUpLinkTable(string tableSourceName, string columnSourceName)
        {
            StringBuilder sb = new StringBuilder(255);

            // For table "T" and column "C", this builds DELETE FROM [mcmd_MetaLink] WHERE [LinkId]
            // IN (SELECT [C] FROM [T]). The table and column names are escaped, and the target
            // table name is fixed.
            sb.AppendFormat("DELETE FROM [mcmd_MetaLink] WHERE [LinkId] IN (SELECT [{1}] FROM [{0}])",
                EscapeIdentifier(tableSourceName), EscapeIdentifier(columnSourceName));

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());
        }

        private void CleanUpIdentifierTable(string tableSourceName, string columnSourceName)
        {
            StringBuilder sb = new StringBuilder(255);

            // Removes the mcmd_MetaIdentifier rows whose Id is stored in the column being dropped.
            sb.AppendFormat("DELETE FROM [mcmd_MetaIdentifier] WHERE [Id] IN (SELECT [{1}] FROM [{0}])",
                EscapeIdentifier(tableSourceName), EscapeIdentifier(columnSourceName));

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());
        }

        private void CleanUpSelectedMultiEnumTable(string tableSourceName, string columnSourceName)
        {
            StringBuilder sb = new StringBuilder(255);

            // Deletes the selected enum values whose Key matches the per-row uniqueidentifier that
            // CreateEnumColumn gives multi-value columns.
            sb.AppendFormat("DELETE FROM [mcmd_SelectedEnumValue] WHERE [Key] IN (SELECT [{1}] FROM [{0}])",
                EscapeIdentifier(tableSourceName), EscapeIdentifier(columnSourceName));

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());
        }

        private void CleanUpFileTable(string tableSourceName, string columnSourceName)
        {
            StringBuilder sb = new StringBuilder(255);

            // Deletes stored file records whose FileId appears in the column; the column holds
            // only these ids.
            sb.AppendFormat("DELETE FROM [mcmd_MetaFile] WHERE [FileId] IN (SELECT [{1}] FROM [{0}])",
                EscapeIdentifier(tableSourceName), EscapeIdentifier(columnSourceName));

            SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.Text, sb.ToString());
        }
        #endregion

        #region RemoveValidators
        /// <summary>
        /// Removes the validators.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="field">The field.</param>
        public void RemoveValidators(MetaClass owner, MetaField field)
        {
            // Walks backwards so RemoveAt does not shift unvisited entries. Every validator whose
            // FieldName equals the field's name is removed, so duplicates go too. For example,
            // with validators for A, B and A, both A entries are removed.
            for (int i = owner.Validators.Count - 1; i >= 0; i--)
            {
                if (owner.Validators[i].Params["FieldName"] == field.Name)
                {
                    owner.Validators.RemoveAt(i);
                }
            }
        }
        #endregion

        #region UpdateDataSource
        public void UpdateDataSource(MetaField field)
        {
        }
        #endregion

        #region UpdateValidators
        /// <summary>
        /// Updates the validators.
        /// </summary>
        /// <param name="field">The field.</param>
        public void UpdateValidators(MetaField field)
        {
            // First, remove existing, then assign new.
            RemoveValidators(field.MetaClass, field);
            // Runs after RemoveValidators, so the field ends with one fresh validator (or none)
            // instead of gaining duplicates.
            AssignValidators(field);
        }
        #endregion

        #endregion


    }
}
