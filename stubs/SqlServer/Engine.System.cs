// Stands in for SQL Server: the catalog procedures that report tables, columns and keys (sp_tables, sp_columns,
// sp_pkeys, sp_fkeys, sp_helpindex, sp_helpconstraint) and the views sysindexes and sysobjects (with the procedures), answered from SQLite's own schema in the columns and types SQL Server gives; the
// full-text administration (sp_fulltext_catalog, sp_fulltext_table, sp_fulltext_column and the property functions),
// kept in SQLite tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public sealed partial class Engine
    {
        /// <summary>Runs a system procedure; false when there is none of the name.</summary>
        private bool SystemProcedure(string name, List<(string Name, object Value)> args)
        {
            string Arg(string param, int position)
            {
                int k = args.FindIndex(a => Same(a.Name, param));
                if (k < 0 && position < args.Count && string.IsNullOrEmpty(args[position].Name)) k = position;
                return k < 0 ? null : Values.ToText(args[k].Value);
            }
            switch (name)
            {
                case "sp_tables": SpTables(Arg("table_name", 0)); return true;
                case "sp_columns": SpColumns(Arg("table_name", 0)); return true;
                case "sp_pkeys": SpPKeys(Arg("table_name", 0)); return true;
                case "sp_fkeys": SpFKeys(Arg("pktable_name", 0), Arg("fktable_name", 3)); return true;
                case "sp_helpindex": SpHelpIndex(Arg("objname", 0)); return true;
                case "sp_helpconstraint": SpHelpConstraint(Arg("objname", 0)); return true;
                case "sp_fulltext_catalog": SpFullTextCatalog(Arg("ftcat", 0), Arg("action", 1)); return true;
                case "sp_fulltext_table": SpFullTextTable(Arg("tabname", 0), Arg("action", 1), Arg("ftcat", 2), Arg("keyname", 3)); return true;
                case "sp_fulltext_column": SpFullTextColumn(Arg("tabname", 0), Arg("colname", 1), Arg("action", 2), Arg("type_colname", 4)); return true;
                default: return false;
            }
        }

        private List<object[]> Query(string sql, params object[] values)
        {
            BeforeStatement(sql);
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
            using var r = cmd.ExecuteReader();
            var rows = new List<object[]>();
            while (r.Read())
            {
                var row = new object[r.FieldCount];
                r.GetValues(row);
                rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
            }
            return rows;
        }

        /// <summary>The user tables and views (not SQLite's own or temporary ones), optionally one by name.</summary>
        private List<(string Name, string Type, string Sql)> Tables(string name) =>
            Query("SELECT name, type, sql FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%' AND ($0 IS NULL OR name = $0 COLLATE NOCASE) ORDER BY name", name)
                .Select(r => ((string)r[0], (string)r[1], (string)r[2])).ToList();

        private void Result(string[] names, TypeInfo[] types, List<object[]> rows)
        {
            Out.ColMetadata(names, types);
            foreach (var row in rows) Out.Row(types, row);
            Out.Done(0xFF, 0x01 | 0x10, rows.Count);
        }

        private static TypeInfo Text => TypeInfo.NVarChar(false);
        private static TypeInfo Short => TypeInfo.Int(2);

        private void SpTables(string name)
        {
            var rows = Tables(name).Select(t => new object[] { DatabaseName, "dbo", t.Name, t.Type == "view" ? "VIEW" : "TABLE", null }).ToList();
            Result(new[] { "TABLE_QUALIFIER", "TABLE_OWNER", "TABLE_NAME", "TABLE_TYPE", "REMARKS" }, new[] { Text, Text, Text, Text, Text }, rows);
        }

        private void SpColumns(string table)
        {
            var rows = new List<object[]>();
            foreach (var t in Tables(table))
            {
                bool autoIncrement = t.Sql != null && Regex.IsMatch(t.Sql, @"\bAUTOINCREMENT\b", RegexOptions.IgnoreCase);
                foreach (var c in Query("SELECT name, type, [notnull], dflt_value, pk FROM pragma_table_info($0)", t.Name))
                {
                    string decl = ((string)c[1] ?? "").ToLowerInvariant();
                    bool identity = autoIncrement && Values.ToLong(c[4]) > 0 && decl.StartsWith("integer");
                    var (code, typeName, precision, length, scale) = OdbcType(decl);
                    rows.Add(new object[] { DatabaseName, "dbo", t.Name, c[0], (long)code, identity ? typeName + " identity" : typeName, precision, length, scale,
                        null, Values.ToLong(c[2]) == 0 ? 1L : 0L, null, c[3] == null ? null : "(" + c[3] + ")", (long)code });
                }
            }
            Result(new[] { "TABLE_QUALIFIER", "TABLE_OWNER", "TABLE_NAME", "COLUMN_NAME", "DATA_TYPE", "TYPE_NAME", "PRECISION", "LENGTH", "SCALE", "RADIX",
                "NULLABLE", "REMARKS", "COLUMN_DEF", "SQL_DATA_TYPE" },
                new[] { Text, Text, Text, Text, Short, Text, TypeInfo.Int(4), TypeInfo.Int(4), Short, Short, Short, Text, Text, Short }, rows);
        }

        /// <summary>The ODBC type code, type name, precision, length in bytes and scale that sp_columns reports for a declared type.</summary>
        private static (int Code, string Name, long Precision, long Length, long? Scale) OdbcType(string decl)
        {
            string name = Regex.Match(decl, @"^\s*(\w+)").Groups[1].Value;
            var sizes = Regex.Matches(decl, @"\d+").Select(m => long.Parse(m.Value)).ToList();
            long size = sizes.Count > 0 ? sizes[0] : 0;
            bool max = size >= 2147483647 || size == 0 && (name == "nvarchar" || name == "varchar" || name == "varbinary");
            switch (name)
            {
                case "int": case "integer": return (4, "int", 10, 4, 0);
                case "bigint": return (-5, "bigint", 19, 8, 0);
                case "smallint": return (5, "smallint", 5, 2, 0);
                case "tinyint": return (-6, "tinyint", 3, 1, 0);
                case "bit": return (-7, "bit", 1, 1, null);
                case "float": return (6, "float", 53, 8, null);
                case "real": return (7, "real", 24, 4, null);
                case "money": return (3, "money", 19, 21, 4);
                case "decimal": case "numeric": return (3, name, sizes.Count > 0 ? sizes[0] : 18, (sizes.Count > 0 ? sizes[0] : 18) + 2, sizes.Count > 1 ? sizes[1] : 0);
                case "datetime": case "smalldatetime": case "date": case "datetime2": return (9, name, 23, 16, 3);
                case "uniqueidentifier": return (-11, "uniqueidentifier", 36, 16, null);
                case "nvarchar": return max ? (-10, "nvarchar", 1073741823, 2147483646, null) : (-9, "nvarchar", size, size * 2, null);
                case "nchar": return (-8, "nchar", size, size * 2, null);
                case "varchar": return max ? (-1, "varchar", 2147483647, 2147483647, null) : (12, "varchar", size, size, null);
                case "char": return (1, "char", size, size, null);
                case "ntext": case "xml": return (-10, name, 1073741823, 2147483646, null);
                case "text": return (-1, "text", 2147483647, 2147483647, null);
                case "varbinary": return max ? (-4, "varbinary", 2147483647, 2147483647, null) : (-3, "varbinary", size, size, null);
                case "binary": return (-2, "binary", size, size, null);
                case "image": case "timestamp": case "rowversion": return (-4, name, 2147483647, 2147483647, null);
                default: return (-9, "nvarchar", 4000, 8000, null);
            }
        }

        private void SpPKeys(string table)
        {
            var rows = new List<object[]>();
            foreach (var t in Tables(table))
            {
                foreach (var c in Query("SELECT name, pk FROM pragma_table_info($0) WHERE pk > 0 ORDER BY pk", t.Name))
                    rows.Add(new object[] { DatabaseName, "dbo", t.Name, c[0], c[1], "PK_" + t.Name });
            }
            Result(new[] { "TABLE_QUALIFIER", "TABLE_OWNER", "TABLE_NAME", "COLUMN_NAME", "KEY_SEQ", "PK_NAME" }, new[] { Text, Text, Text, Text, Short, Text }, rows);
        }

        /// <summary>The foreign keys from the tables that reference <paramref name="pkTable"/> and those of <paramref name="fkTable"/>.</summary>
        private void SpFKeys(string pkTable, string fkTable)
        {
            var rows = new List<object[]>();
            foreach (var t in Tables(fkTable).Where(x => x.Type == "table"))
            {
                foreach (var k in Query("SELECT id, seq, [table], [from], [to], on_update, on_delete FROM pragma_foreign_key_list($0) ORDER BY id, seq", t.Name))
                {
                    string primary = (string)k[2];
                    if (pkTable != null && !string.Equals(primary, pkTable, StringComparison.OrdinalIgnoreCase)) continue;
                    string to = (string)k[4] ?? Query("SELECT name FROM pragma_table_info($0) WHERE pk > 0 ORDER BY pk", primary).Select(r => (string)r[0]).FirstOrDefault();
                    long Rule(object rule) => string.Equals((string)rule, "CASCADE", StringComparison.OrdinalIgnoreCase) ? 0 : 1;
                    rows.Add(new object[] { DatabaseName, "dbo", primary, to, DatabaseName, "dbo", t.Name, k[3], Values.ToLong(k[1]) + 1, Rule(k[5]), Rule(k[6]),
                        "FK_" + t.Name + "_" + primary + "_" + k[3], "PK_" + primary, 7L });
                }
            }
            Result(new[] { "PKTABLE_QUALIFIER", "PKTABLE_OWNER", "PKTABLE_NAME", "PKCOLUMN_NAME", "FKTABLE_QUALIFIER", "FKTABLE_OWNER", "FKTABLE_NAME", "FKCOLUMN_NAME",
                "KEY_SEQ", "UPDATE_RULE", "DELETE_RULE", "FK_NAME", "PK_NAME", "DEFERRABILITY" },
                new[] { Text, Text, Text, Text, Text, Text, Text, Text, Short, Short, Short, Text, Text, Short }, rows);
        }

        /// <summary>
        /// The catalog views sysindexes (each index's name and its table's id) and sysobjects (the tables and views, by the
        /// ids OBJECT_ID gives; procedures, kept as their text, have none, with the time each was created), as far as the
        /// meta model and the business foundation's temporary procedures read them.
        /// </summary>
        public const string CatalogViews =
            "CREATE TEMP VIEW sysindexes AS SELECT t.rowid AS id, i.name AS name FROM main.sqlite_master i " +
            "JOIN main.sqlite_master t ON t.type = 'table' AND t.name = i.tbl_name WHERE i.type = 'index';" +
            "CREATE TEMP TABLE sysprocedures (name TEXT, crdate TEXT);" +
            "CREATE TEMP VIEW sysobjects AS SELECT rowid AS id, name, CASE type WHEN 'view' THEN 'V' ELSE 'U' END AS xtype, NULL AS crdate " +
            "FROM main.sqlite_master WHERE type IN ('table', 'view') UNION ALL SELECT NULL, name, 'P', crdate FROM sysprocedures;";

        /// <summary>Lists the procedures in sysobjects' table before a statement that reads it.</summary>
        private void ListProcedures(string sql)
        {
            if (sql.IndexOf("sysobjects", StringComparison.OrdinalIgnoreCase) < 0) return;
            NonQuery("DELETE FROM temp.sysprocedures");
            foreach (var proc in _db.Procedures.Values)
            {
                using var cmd = _conn.CreateCommand();
                cmd.CommandText = "INSERT INTO temp.sysprocedures (name, crdate) VALUES ($0, $1)";
                cmd.Parameters.AddWithValue("$0", Regex.Replace(proc.Name, @"^(\[dbo\]|dbo)\.", "", RegexOptions.IgnoreCase).Trim('[', ']'));
                cmd.Parameters.AddWithValue("$1", Values.ToText(proc.Created));
                cmd.ExecuteNonQuery();
            }
        }

        private void SpHelpIndex(string table)
        {
            var rows = Query("SELECT l.name, l.[unique], (SELECT group_concat(name, ', ') FROM (SELECT name FROM pragma_index_info(l.name) ORDER BY seqno)) " +
                             "FROM pragma_index_list($0) l ORDER BY l.seq", table)
                .Select(r => new object[] { r[0], (Values.ToLong(r[1]) == 1 ? "nonclustered, unique" : "nonclustered") + " located on PRIMARY", ((string)r[2] ?? "").Replace(" ", "") })
                .ToList();
            Result(new[] { "index_name", "index_description", "index_keys" }, new[] { Text, Text, Text }, rows);
        }

        /// <summary>
        /// The table's name, then its named constraints: none, as SQLite keeps defaults, keys and uniqueness as column
        /// and index properties that go with the column (an index is reported by sp_helpindex).
        /// </summary>
        private void SpHelpConstraint(string table)
        {
            if (Tables(table).Count == 0) throw new SqlError(15009, "The object '" + table + "' does not exist in database 'Commerce' or is invalid for this operation.");
            Result(new[] { "Object Name" }, new[] { Text }, new List<object[]> { new object[] { table } });
            Result(new[] { "constraint_type", "constraint_name", "delete_action", "update_action", "status_enabled", "status_for_replication", "constraint_keys" },
                new[] { Text, Text, Text, Text, Text, Text, Text }, new List<object[]>());
        }
    }
}

namespace SqlServer
{
    public sealed partial class Engine
    {
        /// <summary>
        /// ALTER TABLE ... ADD a foreign key, primary key or unique constraint, which SQLite cannot add to a table: the
        /// table is made anew with the constraint.
        /// </summary>
        private void AddConstraint(string table, string constraint)
        {
            string definition = Regex.Replace(Rewrite(constraint), @"\b(NON)?CLUSTERED\b", "", RegexOptions.IgnoreCase);
            RebuildTable(table, (name, body) => body + ", " + definition, "");
        }

        /// <summary>
        /// ALTER TABLE ... DROP CONSTRAINT of a constraint that the table's definition names, or of a foreign key by the name
        /// sp_fkeys gives it, which SQLite cannot drop from a table: the table is made anew without it.
        /// </summary>
        private void DropConstraint(string table, string constraint)
        {
            RebuildTable(table, (name, body) =>
            {
                var defs = SplitTop(body, ',');
                int k = defs.FindIndex(d =>
                {
                    var m = Regex.Match(d, @"^(?:CONSTRAINT\s+\[?([^\]\s]+)\]?\s+)?(?:FOREIGN\s+KEY\s*\(\s*\[?([^\]\s)]+)\]?\s*\)\s*REFERENCES\s+\[?([^\]\s(]+))?", RegexOptions.IgnoreCase);
                    return string.Equals(m.Groups[1].Value, constraint, StringComparison.OrdinalIgnoreCase) || m.Groups[2].Success &&
                        string.Equals("FK_" + name + "_" + m.Groups[3].Value + "_" + m.Groups[2].Value, constraint, StringComparison.OrdinalIgnoreCase);
                });
                if (k < 0) throw new SqlError(3728, "'" + constraint + "' is not a constraint.");
                defs.RemoveAt(k);
                return string.Join(", ", defs);
            }, "");
        }

        /// <summary>
        /// ALTER TABLE ... ADD a column whose default is a function call (NEWID()), which SQLite's ADD COLUMN refuses: the
        /// table is made anew with the column, its rows copied over with the default worked out for each.
        /// </summary>
        private void AddColumnWithCalledDefault(string table, string column, string call)
        {
            string def = Rewrite("CREATE TABLE t (" + column + " DEFAULT (" + call + "))");
            def = def.Substring(def.IndexOf('(') + 1, def.LastIndexOf(')') - def.IndexOf('(') - 1);
            RebuildTable(table, (name, body) => body + ", " + def, ", " + Rewrite(call));
        }

        /// <summary>
        /// Makes a table anew, as SQLite alters a table's constraints: the new table's column and constraint list is what
        /// <paramref name="define"/> makes of the table's name and its present list, its rows are copied over (with the
        /// values of <paramref name="extra"/> after each row's own) and its indexes made again. As a writing statement, it
        /// takes a transaction's write lock first.
        /// </summary>
        private void RebuildTable(string table, Func<string, string, string> define, string extra)
        {
            BeforeStatement("ALTER TABLE");
            var create = Query("SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name = $0 COLLATE NOCASE", table).FirstOrDefault();
            if (create == null) throw new SqlError(4902, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions.");
            string name = (string)create[0], sql = (string)create[1];
            var indexes = Query("SELECT sql FROM sqlite_master WHERE type = 'index' AND tbl_name = $0 AND sql IS NOT NULL", name).Select(r => (string)r[0]).ToList();
            int open = sql.IndexOf('('), close = sql.LastIndexOf(')');
            string definition = define(name, sql.Substring(open + 1, close - open - 1));
            string copy = "rebuilt_" + System.Threading.Interlocked.Increment(ref _lastTable);
            NonQuery("CREATE TABLE [" + copy + "] (" + definition + ")");
            NonQuery("INSERT INTO [" + copy + "] SELECT *" + extra + " FROM [" + name + "]");
            NonQuery("DROP TABLE [" + name + "]");
            NonQuery("ALTER TABLE [" + copy + "] RENAME TO [" + name + "]");
            foreach (var index in indexes) NonQuery(index);
        }
    }
}

namespace SqlServer
{
    public sealed partial class Engine
    {
        /// <summary>The full-text catalogs, the tables indexed in them and their indexed columns.</summary>
        public const string FullTextTables =
            "CREATE TABLE sysfulltextcatalogs (ftcatid INTEGER PRIMARY KEY AUTOINCREMENT, name nvarchar(128) NOT NULL UNIQUE COLLATE NOCASE);" +
            "CREATE TABLE sysfulltextindexes (table_name nvarchar(128) NOT NULL PRIMARY KEY COLLATE NOCASE, ftcatid int NOT NULL, keyname nvarchar(128), is_active int NOT NULL DEFAULT 0, change_tracking int NOT NULL DEFAULT 0);" +
            "CREATE TABLE sysfulltextcolumns (table_name nvarchar(128) NOT NULL COLLATE NOCASE, column_name nvarchar(128) NOT NULL COLLATE NOCASE, type_column nvarchar(128), PRIMARY KEY (table_name, column_name));";

        private void SpFullTextCatalog(string catalog, string action)
        {
            long id = Values.ToLong(Query("SELECT COUNT(*) FROM sysfulltextcatalogs WHERE name = $0", catalog)[0][0]);
            switch ((action ?? "").ToLowerInvariant())
            {
                case "create":
                    if (id > 0) throw new SqlError(7642, "A full-text catalog named '" + catalog + "' already exists in this database.");
                    Query("INSERT INTO sysfulltextcatalogs (name) VALUES ($0)", catalog);
                    return;
                case "drop":
                    if (id == 0) throw new SqlError(7641, "Full-text catalog '" + catalog + "' does not exist.");
                    Query("DELETE FROM sysfulltextcolumns WHERE table_name IN (SELECT i.table_name FROM sysfulltextindexes i JOIN sysfulltextcatalogs c ON c.ftcatid = i.ftcatid WHERE c.name = $0)", catalog);
                    Query("DELETE FROM sysfulltextindexes WHERE ftcatid IN (SELECT ftcatid FROM sysfulltextcatalogs WHERE name = $0)", catalog);
                    Query("DELETE FROM sysfulltextcatalogs WHERE name = $0", catalog);
                    return;
                default:
                    throw new SqlError(15600, "An invalid parameter or option was specified for procedure 'sp_fulltext_catalog'.");
            }
        }

        private void SpFullTextTable(string table, string action, string catalog, string keyName)
        {
            if (Tables(table).Count == 0) throw new SqlError(15009, "The object '" + table + "' does not exist in database '" + DatabaseName + "' or is invalid for this operation.");
            bool indexed = Query("SELECT 1 FROM sysfulltextindexes WHERE table_name = $0", table).Count > 0;
            string a = (action ?? "").ToLowerInvariant();
            if (a != "create" && !indexed) throw new SqlError(7653, "Table or indexed view '" + table + "' does not have a full-text index.");
            switch (a)
            {
                case "create":
                    var id = Query("SELECT ftcatid FROM sysfulltextcatalogs WHERE name = $0", catalog);
                    if (id.Count == 0) throw new SqlError(7641, "Full-text catalog '" + catalog + "' does not exist.");
                    if (indexed) throw new SqlError(7652, "A full-text index for table or indexed view '" + table + "' has already been created.");
                    Query("INSERT INTO sysfulltextindexes (table_name, ftcatid, keyname) VALUES ($0, $1, $2)", table, id[0][0], keyName);
                    return;
                case "drop":
                    Query("DELETE FROM sysfulltextcolumns WHERE table_name = $0", table);
                    Query("DELETE FROM sysfulltextindexes WHERE table_name = $0", table);
                    return;
                case "activate": Query("UPDATE sysfulltextindexes SET is_active = 1 WHERE table_name = $0", table); return;
                case "deactivate": Query("UPDATE sysfulltextindexes SET is_active = 0 WHERE table_name = $0", table); return;
                case "start_change_tracking": Query("UPDATE sysfulltextindexes SET change_tracking = 1 WHERE table_name = $0", table); return;
                case "stop_change_tracking": Query("UPDATE sysfulltextindexes SET change_tracking = 0 WHERE table_name = $0", table); return;
                case "start_background_updateindex": return;
                default:
                    throw new SqlError(15600, "An invalid parameter or option was specified for procedure 'sp_fulltext_table'.");
            }
        }

        private void SpFullTextColumn(string table, string column, string action, string typeColumn)
        {
            if (Query("SELECT 1 FROM sysfulltextindexes WHERE table_name = $0", table).Count == 0)
                throw new SqlError(7653, "Table or indexed view '" + table + "' does not have a full-text index.");
            if (Query("SELECT 1 FROM pragma_table_info($0) WHERE name = $1 COLLATE NOCASE", table, column).Count == 0)
                throw new SqlError(15600, "Column '" + column + "' does not exist in table '" + table + "'.");
            if ((action ?? "").ToLowerInvariant() == "drop") Query("DELETE FROM sysfulltextcolumns WHERE table_name = $0 AND column_name = $1", table, column);
            else Query("INSERT OR REPLACE INTO sysfulltextcolumns (table_name, column_name, type_column) VALUES ($0, $1, $2)", table, column, typeColumn);
        }

        /// <summary>
        /// OBJECT_ID, DB_ID, DB_NAME, DATABASEPROPERTY, FULLTEXTSERVICEPROPERTY, OBJECTPROPERTYEX, COLUMNPROPERTY and
        /// FULLTEXTCATALOGPROPERTY as far as the full-text administration asks them, answered from SQLite's schema and
        /// the full-text tables; OBJECTPROPERTY(id, 'IsProcedure') as the meta model asks it of a table's procedures.
        /// </summary>
        public static void FullTextFunctions(SqliteConnection c)
        {
            object One(string sql, params object[] values)
            {
                using var cmd = c.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
            string TableOf(object id) => id == null ? null : One("SELECT name FROM sqlite_master WHERE rowid = $0 AND type IN ('table', 'view')", id) as string;
            c.CreateFunction<string, long?>("object_id", name => name == null ? null :
                One("SELECT rowid FROM sqlite_master WHERE type IN ('table', 'view') AND name = $0 COLLATE NOCASE", NameKey(name)) as long?, false);
            c.CreateFunction("db_id", () => 1L, true);
            c.CreateFunction<object, string>("db_name", id => "master", true);
            c.CreateFunction<string, string, long?>("databaseproperty", (db, property) =>
                string.Equals(property, "IsFulltextEnabled", StringComparison.OrdinalIgnoreCase) ? 1 : null, true);
            c.CreateFunction<string, long?>("fulltextserviceproperty", property => (property ?? "").ToLowerInvariant() switch
            {
                "isfulltextinstalled" => 1, "resourceusage" => 3, "loadossresources" => 0, "verifysignature" => 1, _ => null
            }, true);
            c.CreateFunction<object, string, long?>("objectproperty", (id, property) =>
                TableOf(id) != null && string.Equals(property, "IsProcedure", StringComparison.OrdinalIgnoreCase) ? 0 : null, false);
            c.CreateFunction<object, string, long?>("objectpropertyex", (id, property) =>
            {
                string table = TableOf(id);
                if (table == null || !string.Equals(property, "TableFulltextCatalogId", StringComparison.OrdinalIgnoreCase)) return null;
                return One("SELECT ftcatid FROM sysfulltextindexes WHERE table_name = $0", table) as long? ?? 0;
            }, false);
            c.CreateFunction<object, string, string, long?>("columnproperty", (id, column, property) =>
            {
                string table = TableOf(id);
                if (table == null || One("SELECT 1 FROM pragma_table_info($0) WHERE name = $1 COLLATE NOCASE", table, column) == null) return null;
                if (!string.Equals(property, "IsFulltextIndexed", StringComparison.OrdinalIgnoreCase)) return null;
                return One("SELECT 1 FROM sysfulltextcolumns WHERE table_name = $0 AND column_name = $1", table, column) == null ? 0 : 1;
            }, false);
            c.CreateFunction<string, string, long?>("fulltextcatalogproperty", (catalog, property) =>
            {
                var id = One("SELECT ftcatid FROM sysfulltextcatalogs WHERE name = $0", catalog);
                if (id == null) return null;
                var columns = new List<(string Table, string Column)>();
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT i.table_name, f.column_name FROM sysfulltextindexes i JOIN sysfulltextcolumns f ON f.table_name = i.table_name WHERE i.ftcatid = $0 AND i.is_active = 1";
                    cmd.Parameters.AddWithValue("$0", id);
                    using var r = cmd.ExecuteReader();
                    while (r.Read()) columns.Add((r.GetString(0), r.GetString(1)));
                }
                switch ((property ?? "").ToLowerInvariant())
                {
                    case "populatestatus": return 0;
                    case "itemcount":
                        return columns.Select(x => x.Table).Distinct(StringComparer.OrdinalIgnoreCase).Sum(t => (long)One("SELECT COUNT(*) FROM [" + t + "]"));
                    case "uniquekeycount":
                    case "indexsize":
                        var words = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        long bytes = 0;
                        foreach (var (table, column) in columns)
                        {
                            using var cmd = c.CreateCommand();
                            cmd.CommandText = "SELECT [" + column + "] FROM [" + table + "] WHERE [" + column + "] IS NOT NULL";
                            using var r = cmd.ExecuteReader();
                            while (r.Read())
                            {
                                object v = r.GetValue(0);
                                string text = v is byte[] b ? System.Text.Encoding.UTF8.GetString(b) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                                bytes += text.Length;
                                foreach (Match m in Regex.Matches(text, @"[\p{L}\p{Nd}]+")) words.Add(m.Value);
                            }
                        }
                        return property.ToLowerInvariant() == "indexsize" ? bytes / (1024 * 1024) : words.Count;
                    default: return null;
                }
            }, false);
        }
    }
}
