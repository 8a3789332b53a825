// Stands in for SQL Server: runs T-SQL batches and stored procedures on SQLite. Statements are split at ';' and
// at a statement keyword that starts a line; IF/ELSE, WHILE and BEGIN...END group them; DECLARE, SET @v and
// SELECT @v = ... keep variables between statements; EXEC, RETURN, RAISERROR/THROW and BEGIN/COMMIT/ROLLBACK TRAN
// are run here; everything else is rewritten into SQLite's dialect only as far as needed (see Rewrite) and run there.
// Stored procedures are kept as their text and run on their parameters; a table-valued parameter becomes a temporary
// table made from its CREATE TYPE ... AS TABLE, as is a table variable declared of such a type (DECLARE @t [dbo].[udtt...]),
// which EXEC hands on as a table-valued parameter; EXEC (@sql) runs dynamic SQL. Not covered: TRY/CATCH, cursors, temp
// tables, table variables declared with their columns, MERGE.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>An error sent to the client with its SQL Server error number.</summary>
    public sealed class SqlError : Exception
    {
        public readonly int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    /// <summary>RETURN ends a procedure or batch with a status.</summary>
    internal sealed class ReturnSignal : Exception
    {
        public readonly int Status;
        public ReturnSignal(int status) { Status = status; }
    }

    /// <summary>A stored procedure as its CREATE PROCEDURE text gave it.</summary>
    public sealed class Procedure
    {
        public string Name;
        public List<(string Name, string Default, bool Output, string Type)> Params = new List<(string, string, bool, string)>();
        public string Body;
        public DateTime Created = DateTime.Now;
    }

    /// <summary>The SQLite file behind the server and the stored procedures, shared by all sessions.</summary>
    public sealed class Database
    {
        public readonly string ConnectionString;
        public readonly ConcurrentDictionary<string, Procedure> Procedures = new ConcurrentDictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The column definitions of each table type (CREATE TYPE ... AS TABLE), by name.</summary>
        public readonly ConcurrentDictionary<string, string> TableTypes = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The session whose transaction holds SQLite's write lock, if any.</summary>
        public volatile Engine WriteHolder;

        public Database(string path)
        {
            foreach (var f in new[] { path, path + "-wal", path + "-shm" }) File.Delete(f);
            ConnectionString = "Data Source=" + path + ";Pooling=False;Default Timeout=30";
            using var c = new SqliteConnection(ConnectionString);
            c.Open();
            using var cmd = c.CreateCommand();
            cmd.CommandText = "PRAGMA journal_mode=WAL";
            cmd.ExecuteNonQuery();
            cmd.CommandText = Engine.FullTextTables;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the scripts of every NNN_Folder/Sql/ folder under root, in file name order and, for equal names, folder
        /// order, so that a part's script named to come later (010_Orders.sql) runs after the schema it stands on (001_...).
        /// </summary>
        public void LoadScripts(string root)
        {
            var files = Directory.GetDirectories(root)
                .Where(d => Regex.IsMatch(Path.GetFileName(d), @"^\d{3}_") && Directory.Exists(Path.Combine(d, "Sql")))
                .OrderBy(d => d, StringComparer.Ordinal)
                .SelectMany(d => Directory.GetFiles(Path.Combine(d, "Sql"), "*.sql"))
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).ThenBy(f => f, StringComparer.Ordinal);
            using var engine = new Engine(this);
            foreach (var file in files)
            {
                foreach (var batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length == 0) continue;
                    engine.Out = new TdsWriter();
                    try
                    {
                        engine.RunBatch(batch, Engine.NewVars());
                    }
                    catch (Exception e) when (e is SqlError || e is SqliteException)
                    {
                        Console.Error.WriteLine(file + ": " + e.Message);
                    }
                }
                Console.WriteLine("Loaded " + file);
            }
        }

        public SqliteConnection Open()
        {
            var c = new SqliteConnection(ConnectionString);
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA foreign_keys=ON";
                cmd.ExecuteNonQuery();
                cmd.CommandText = Engine.CatalogViews;
                cmd.ExecuteNonQuery();
            }
            c.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
            c.CreateFunction<object, long?>("datalength", v => v switch { null => null, byte[] b => b.Length, string t => 2L * t.Length, _ => 8 }, true);
            c.CreateFunction<string, string>("quotename", name => name == null ? null : "[" + name.Replace("]", "]]") + "]", true);
            c.CreateFunction<string, object, object, string>("dateadd", (part, n, d) =>
                d == null || n == null ? null : Values.ToText(DateAdd(part, Values.ToDateTime(d), Values.ToDouble(n))), true);
            c.CreateFunction<string, object, object, long?>("datediff", (part, a, b) =>
                a == null || b == null ? null : DateDiff(part, Values.ToDateTime(a), Values.ToDateTime(b)), true);
            c.CreateFunction<object, long?>("month", d => d == null ? null : Values.ToDateTime(d).Month, true);
            Engine.FullTextFunctions(c);
            return c;
        }

        private static DateTime DateAdd(string part, DateTime d, double n)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return d.AddYears((int)n);
                case "month": case "mm": case "m": return d.AddMonths((int)n);
                case "week": case "wk": case "ww": return d.AddDays(7 * (int)n);
                case "hour": case "hh": return d.AddHours((int)n);
                case "minute": case "mi": case "n": return d.AddMinutes((int)n);
                case "second": case "ss": case "s": return d.AddSeconds((int)n);
                case "millisecond": case "ms": return d.AddMilliseconds((int)n);
                default: return d.AddDays((int)n);
            }
        }

        private static long DateDiff(string part, DateTime a, DateTime b)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return b.Year - a.Year;
                case "month": case "mm": case "m": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "hour": case "hh": return (long)(b.Date.AddHours(b.Hour) - a.Date.AddHours(a.Hour)).TotalHours;
                case "minute": case "mi": case "n": return (long)(b.Date.AddHours(b.Hour).AddMinutes(b.Minute) - a.Date.AddHours(a.Hour).AddMinutes(a.Minute)).TotalMinutes;
                case "second": case "ss": case "s": return (long)Math.Floor((b - a).TotalSeconds);
                case "millisecond": case "ms": return (long)(b - a).TotalMilliseconds;
                default: return (long)(b.Date - a.Date).TotalDays;
            }
        }
    }

    /// <summary>One session's work: its SQLite connection, transaction and the tokens of the current answer.</summary>
    public sealed partial class Engine : IDisposable
    {
        private const int DoneMore = 0x01, DoneCount = 0x10;
        private static long _lastTransaction;
        private static readonly HashSet<string> StartWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "RETURN", "IF", "ELSE", "WHILE", "BEGIN", "END",
            "EXEC", "EXECUTE", "CREATE", "DROP", "ALTER", "PRINT", "RAISERROR", "THROW", "TRUNCATE", "USE", "COMMIT",
            "ROLLBACK", "WITH", "GO"
        };

        private readonly Database _db;
        private SqliteConnection _conn;
        private readonly SqliteConnection _own;
        private readonly object _gate = new object();
        private volatile bool _busy;
        private DateTime _idleSince = DateTime.UtcNow;
        private Engine _joined;
        private long _joinedTransaction;
        private object _joinedGate;
        private int _doneToken = 0xFD;
        private bool _noCount;
        private long _rowCount;
        private long _transaction;
        private int _tranCount;
        private bool _writeLock;
        private static long _lastTable;
        private readonly List<string> _tempTables = new List<string>();

        /// <summary>SQLSERVER_TRACE=1 prints each statement as SQLite gets it.</summary>
        private static readonly bool Trace = Environment.GetEnvironmentVariable("SQLSERVER_TRACE") == "1";

        public TdsWriter Out;
        public string DatabaseName = "master";

        public Engine(Database db)
        {
            _db = db;
            _conn = _own = db.Open();
        }

        public static Dictionary<string, object> NewVars() => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void Dispose()
        {
            if (_db.WriteHolder == this) _db.WriteHolder = null;
            _own.Dispose();
        }

        #region Requests

        /// <summary>Runs one request; an error goes to the client as an ERROR token and ends the request.</summary>
        public void RunRequest(Action action, bool rpc)
        {
            object gate = (_joined ?? this)._gate;
            Monitor.Enter(gate);
            _busy = true;
            try
            {
                action();
                if (!rpc) Out.Done(0xFD, 0, 0);
            }
            catch (Exception e)
            {
                if (!(e is SqlError || e is SqliteException)) Console.Error.WriteLine(e);
                var error = e as SqlError ?? (e is SqliteException se ? MapError(se) : new SqlError(50000, e.Message));
                Out.Error(error.Number, error.Message, "");
                Out.Done(rpc ? 0xFE : 0xFD, 0x02, 0);
            }
            finally
            {
                _doneToken = 0xFD;
                foreach (var table in _tempTables) NonQuery("DROP TABLE IF EXISTS temp." + table);
                _tempTables.Clear();
                _idleSince = DateTime.UtcNow;
                _busy = false;
                if (_joinedGate != null) Monitor.Exit(_joinedGate);
                _joinedGate = null;
                Monitor.Exit(gate);
            }
        }

        public void RunBatch(string sql, Dictionary<string, object> vars)
        {
            try
            {
                foreach (var node in Parse(sql)) Exec(node, vars);
            }
            catch (ReturnSignal)
            {
            }
        }

        /// <summary>An RPC: a named stored procedure or sp_executesql, then its status and output parameters.</summary>
        public void CallRpc(string name, List<RpcParam> ps)
        {
            var vars = NewVars();
            int status = 0;
            if (Trace) Console.Error.WriteLine("rpc> " + name + " " + string.Join(", ", ps.Select(p => p.Name + "=" + new string((Values.ToText(p.Value) ?? "NULL").Take(80).ToArray()) + (p.Output ? " OUTPUT" : ""))));
            if (NameKey(name) == "sp_executesql")
            {
                foreach (var p in ps.Skip(2)) vars["@" + p.Name.TrimStart('@')] = p.Value;
                _doneToken = 0xFF;
                RunBatch((string)ps[0].Value, vars);
            }
            else
            {
                var args = ps.Select(p => (p.Name, p.Value)).ToList();
                status = RunProc(name, args, vars);
            }
            Out.ReturnStatus(status);
            for (int i = 0; i < ps.Count; i++)
            {
                if (ps[i].Output) Out.ReturnValue(i, ps[i], vars.TryGetValue("@" + ps[i].Name.TrimStart('@'), out var v) ? v : null);
            }
            Out.Done(0xFE, 0, 0);
        }

        private int RunProc(string name, List<(string Name, object Value)> args, Dictionary<string, object> vars)
        {
            if (!_db.Procedures.TryGetValue(NameKey(name), out var proc))
            {
                if (SystemProcedure(NameKey(name), args)) return 0;
                throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            }
            foreach (var a in args)
            {
                if (a.Name != null && a.Name.Length > 0 && !proc.Params.Any(p => Same(p.Name, a.Name)))
                {
                    throw new SqlError(8145, a.Name + " is not a parameter for procedure " + proc.Name + ".");
                }
            }
            for (int i = 0; i < proc.Params.Count; i++)
            {
                var p = proc.Params[i];
                int k = args.FindIndex(a => Same(a.Name, p.Name));
                if (k < 0 && i < args.Count && string.IsNullOrEmpty(args[i].Name)) k = i;
                if (k >= 0) vars[p.Name] = args[k].Value is TableValue tv ? FillTable(p.Type, tv) : args[k].Value;
                else if (p.Default != null) vars[p.Name] = Scalar("SELECT " + p.Default, vars);
                else throw new SqlError(201, "Procedure or function '" + proc.Name + "' expects parameter '" + p.Name + "', which was not supplied.");
            }
            int savedToken = _doneToken;
            bool savedNoCount = _noCount;
            _doneToken = 0xFF;
            try
            {
                foreach (var node in Parse(proc.Body)) Exec(node, vars);
                return 0;
            }
            catch (ReturnSignal r)
            {
                return r.Status;
            }
            finally
            {
                _doneToken = savedToken;
                _noCount = savedNoCount;
            }
        }

        #endregion

        /// <summary>A table-valued parameter: a temporary table made from its table type and filled with its rows.</summary>
        private TableRef FillTable(string typeName, TableValue value)
        {
            if (!_db.TableTypes.TryGetValue(NameKey(Regex.Replace(typeName, @"\s+READONLY\b", "", RegexOptions.IgnoreCase)), out var columns))
            {
                throw new SqlError(2715, "Column, parameter, or variable: cannot find data type " + typeName + ".");
            }
            var table = new TableRef { Name = "tvp_" + System.Threading.Interlocked.Increment(ref _lastTable) };
            NonQuery(Rewrite("CREATE TEMP TABLE " + table.Name + " (" + columns + ")"));
            var names = SplitTop(columns, ',').Where(d => !Regex.IsMatch(d, @"^(CONSTRAINT|PRIMARY|UNIQUE|INDEX)\b", RegexOptions.IgnoreCase))
                .Select(d => Regex.Match(d, @"^(\[[^\]]+\]|\w+)").Value).ToList();
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = "INSERT INTO " + table.Name + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", names.Select((n, i) => "$p" + i)) + ")";
            foreach (var row in value.Rows)
            {
                cmd.Parameters.Clear();
                for (int i = 0; i < names.Count; i++) cmd.Parameters.AddWithValue("$p" + i, Values.ToSqlite(i < row.Length ? row[i] : null));
                cmd.ExecuteNonQuery();
            }
            _tempTables.Add(table.Name);
            return table;
        }

        private sealed class TableRef
        {
            public string Name;
        }

        #region Transactions

        public void Begin()
        {
            if (_tranCount++ > 0) return;
            _transaction = System.Threading.Interlocked.Increment(ref _lastTransaction);
            Out.EnvChange(8, BitConverter.GetBytes(_transaction), new byte[0]);
        }

        public void Commit()
        {
            if (_tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--_tranCount > 0) return;
            if (_joined != null) Leave("RELEASE joined" + _transaction);
            else if (_writeLock) NonQuery("COMMIT");
            if (_db.WriteHolder == this) _db.WriteHolder = null;
            _writeLock = false;
            Out.EnvChange(9, new byte[0], BitConverter.GetBytes(_transaction));
            _transaction = 0;
        }

        public void Rollback()
        {
            if (_tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            _tranCount = 0;
            if (_joined != null) Leave("ROLLBACK TO joined" + _transaction + "; RELEASE joined" + _transaction);
            else if (_writeLock) NonQuery("ROLLBACK");
            if (_db.WriteHolder == this) _db.WriteHolder = null;
            _writeLock = false;
            Out.EnvChange(10, new byte[0], BitConverter.GetBytes(_transaction));
            _transaction = 0;
        }

        /// <summary>
        /// In a transaction, takes SQLite's write lock (BEGIN IMMEDIATE) at the first statement that may write, not at BEGIN
        /// TRAN: until then the transaction's reads see what is committed, and another session may write meanwhile, as SQL
        /// Server's row locks let it (a transaction that reads and then calls a second connection that writes would
        /// otherwise wait on its own lock).
        /// </summary>
        private void BeforeStatement(string sql)
        {
            if (_tranCount == 0 || _writeLock || ReadOnlyStatement.IsMatch(Mask(sql))) return;
            var holder = IdleHolder();
            if (holder != null)
            {
                Monitor.Enter(_joinedGate = holder._gate);
                _joined = holder;
                _joinedTransaction = holder._transaction;
                _conn = holder._conn;
                NonQuery("SAVEPOINT joined" + _transaction);
            }
            else
            {
                NonQuery("BEGIN IMMEDIATE");
                _db.WriteHolder = this;
            }
            _writeLock = true;
        }

        /// <summary>
        /// The session whose transaction holds the write lock when its client has sent nothing for two seconds while this
        /// session waits for the lock: that client most likely waits on this session (one thread with two connections, the
        /// second writing rows the first has not locked), which SQL Server's row locks let through. This session's
        /// transaction then runs inside that one as a savepoint, on its connection. Null once the lock is free.
        /// </summary>
        private Engine IdleHolder()
        {
            for (int i = 0; i < 600; i++, Thread.Sleep(50))
            {
                var holder = _db.WriteHolder;
                if (holder == null || holder == this) return null;
                if (!holder._busy && DateTime.UtcNow - holder._idleSince > TimeSpan.FromSeconds(2)) return holder;
            }
            return null;
        }

        /// <summary>Ends this session's savepoint in the transaction it joined, unless that transaction has ended.</summary>
        private void Leave(string sql)
        {
            if (_joined._writeLock && _joined._transaction == _joinedTransaction) NonQuery(sql);
            _conn = _own;
            _joined = null;
        }

        private static readonly Regex ReadOnlyStatement = new Regex(@"^\s*(SELECT|WITH)\b(?!.*\b(INSERT|UPDATE|DELETE|REPLACE|CREATE|DROP|ALTER)\b)",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private void NonQuery(string sql)
        {
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        #endregion

        #region Parsing

        private sealed class Node
        {
            public string Text;
            public string Kind;
            public string Cond;
            public List<Node> Block;
            public Node Body;
            public Node Else;
        }

        /// <summary>
        /// The text with string literals, quoted names and comments blanked out, so that keywords, parentheses and
        /// separators can be found at the same positions as in the text.
        /// </summary>
        private static string Mask(string sql)
        {
            var m = sql.ToCharArray();
            for (int i = 0; i < m.Length; i++)
            {
                char c = m[i];
                int end = -1;
                if (c == '\'') end = LiteralEnd(sql, i);
                else if (c == '[') end = sql.IndexOf(']', i);
                else if (c == '"') end = sql.IndexOf('"', i + 1);
                else if (c == '-' && i + 1 < m.Length && m[i + 1] == '-') { end = sql.IndexOf('\n', i); if (end < 0) end = m.Length - 1; }
                else if (c == '/' && i + 1 < m.Length && m[i + 1] == '*') { end = sql.IndexOf("*/", i + 2); end = end < 0 ? m.Length - 1 : end + 1; }
                if (end < 0) continue;
                end = Math.Min(end, m.Length - 1);
                for (int k = i; k <= end; k++) if (m[k] != '\n') m[k] = c == '-' || c == '/' ? ' ' : '_';
                i = end;
            }
            return new string(m);
        }

        /// <summary>The position of the quote that closes the string literal opened at <paramref name="i"/>.</summary>
        private static int LiteralEnd(string s, int i)
        {
            for (int j = i + 1; j < s.Length; j++)
            {
                if (s[j] != '\'') continue;
                if (j + 1 < s.Length && s[j + 1] == '\'') { j++; continue; }
                return j;
            }
            return s.Length - 1;
        }

        private static bool AtLineStart(string mask, int pos)
        {
            for (int k = pos - 1; k >= 0; k--)
            {
                if (mask[k] == '\n') return true;
                if (!char.IsWhiteSpace(mask[k])) return false;
            }
            return true;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

        /// <summary>The words outside literals at parenthesis depth 0: (position, upper-case word).</summary>
        private static IEnumerable<(int Pos, string Word)> TopWords(string mask)
        {
            int depth = 0;
            for (int i = 0; i < mask.Length; i++)
            {
                char c = mask[i];
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (char.IsLetter(c) && (i == 0 || !IsWordChar(mask[i - 1]) && mask[i - 1] != '.'))
                {
                    int j = i;
                    while (j < mask.Length && IsWordChar(mask[j])) j++;
                    if (depth == 0) yield return (i, mask.Substring(i, j - i).ToUpperInvariant());
                    i = j - 1;
                }
            }
        }

        private static string FirstWord(string s)
        {
            var m = Regex.Match(s, @"^\s*([A-Za-z_]+)");
            return m.Success ? m.Groups[1].Value.ToUpperInvariant() : "";
        }

        /// <summary>Splits text into statements at ';' and at statement keywords (at a line start, unless anywhere).</summary>
        private static List<string> Split(string sql, bool anywhere)
        {
            var list = new List<string>();
            string mask = Mask(sql);
            int start = 0, caseDepth = 0;
            string prev = "", first = "";
            bool seenSet = false, seenSource = false, seenMain = false;
            void Cut(int at, int next)
            {
                int a = start, b = at;
                while (a < b && char.IsWhiteSpace(mask[a])) a++;
                while (b > a && char.IsWhiteSpace(mask[b - 1])) b--;
                if (b > a) list.Add(sql.Substring(a, b - a));
                start = next;
                caseDepth = 0;
                seenSet = seenSource = seenMain = false;
                first = prev = "";
            }
            var words = TopWords(mask).ToList();
            var semis = new List<int>();
            for (int i = 0, depth = 0; i < mask.Length; i++)
            {
                if (mask[i] == '(') depth++;
                else if (mask[i] == ')') depth--;
                else if (mask[i] == ';' && depth == 0) semis.Add(i);
            }
            int si = 0;
            for (int wi = 0; wi < words.Count; wi++)
            {
                var (pos, w) = words[wi];
                while (si < semis.Count && semis[si] < pos)
                {
                    Cut(semis[si], semis[si] + 1);
                    si++;
                }
                bool split = false;
                if (w == "CASE") caseDepth++;
                else if (caseDepth > 0 && (w == "END" || w == "ELSE" || w == "WHEN" || w == "THEN"))
                {
                    if (w == "END") caseDepth--;
                }
                else if (StartWords.Contains(w) && first != "")
                {
                    split = w == "BEGIN" || w == "END" || w == "ELSE" || anywhere || AtLineStart(mask, pos);
                    if (prev == "UNION" || prev == "ALL" || prev == "EXCEPT" || prev == "INTERSECT" || prev == "ON" && first != "SET" && (w == "DELETE" || w == "UPDATE")) split = false;
                    if (first == "INSERT" && w == "SELECT" && !seenSource) split = false;
                    if (first == "UPDATE" && w == "SET" && !seenSet) split = false;
                    if (first == "WITH" && (w == "SELECT" || w == "INSERT" || w == "UPDATE" || w == "DELETE") && !seenMain) split = false;
                    if (w == "WITH" && Regex.IsMatch(mask.Substring(pos + 4), @"^\s*\(")) split = false;
                    if (first == "BEGIN" || first == "END" || first == "ELSE") split = true;
                }
                if (split) Cut(pos, pos);
                if (first == "")
                {
                    first = w;
                    if (IsProcedureStart(words, wi))
                    {
                        Cut(sql.Length, sql.Length);
                        return list;
                    }
                }
                if (w == "SET") seenSet = true;
                if (w == "VALUES" || w == "SELECT") seenSource = true;
                if (w == "SELECT" || w == "INSERT" || w == "UPDATE" || w == "DELETE") seenMain = true;
                prev = w;
            }
            for (; si < semis.Count; si++) Cut(semis[si], semis[si] + 1);
            Cut(sql.Length, sql.Length);
            return list;
        }

        private static bool IsTranWord(string w) => w == "TRAN" || w == "TRANSACTION" || w == "DISTRIBUTED";

        private static bool IsProcedureStart(List<(int Pos, string Word)> words, int i)
        {
            string Word(int k) => k < words.Count ? words[k].Word : "";
            if (Word(i) == "CREATE" && Word(i + 1) == "OR" && Word(i + 2) == "ALTER") i += 2;
            return (Word(i) == "CREATE" || Word(i) == "ALTER") && (Word(i + 1) == "PROC" || Word(i + 1) == "PROCEDURE");
        }

        private static List<Node> Parse(string sql)
        {
            var stmts = Split(sql, false);
            int i = 0;
            return ParseList(stmts, ref i, false);
        }

        private static List<Node> ParseList(List<string> s, ref int i, bool block)
        {
            var list = new List<Node>();
            while (i < s.Count)
            {
                if (FirstWord(s[i]) == "END" && s[i].Trim().Length == 3)
                {
                    i++;
                    if (block) return list;
                    continue;
                }
                list.Add(ParseOne(s, ref i));
            }
            return list;
        }

        private static Node ParseOne(List<string> s, ref int i)
        {
            string t = s[i];
            string w = FirstWord(t);
            if (w == "BEGIN" && !IsTranWord(FirstWord(t.Substring(5))))
            {
                i++;
                return new Node { Block = ParseList(s, ref i, true) };
            }
            if (w == "IF" || w == "WHILE")
            {
                string rest = t.Substring(t.IndexOf(w, StringComparison.OrdinalIgnoreCase) + w.Length);
                var body = TopWords(Mask(rest)).FirstOrDefault(x => StartWords.Contains(x.Word) && x.Word != "END" && x.Word != "ELSE");
                var node = new Node { Kind = w, Cond = body.Word == null ? rest : rest.Substring(0, body.Pos) };
                i++;
                if (body.Word != null) s.InsertRange(i, Split(rest.Substring(body.Pos), true));
                if (i < s.Count) node.Body = ParseOne(s, ref i);
                if (w == "IF" && i < s.Count && FirstWord(s[i]) == "ELSE")
                {
                    string after = s[i].Trim().Substring(4).Trim();
                    if (after.Length > 0) s[i] = after; else i++;
                    if (i < s.Count) node.Else = ParseOne(s, ref i);
                }
                return node;
            }
            i++;
            return new Node { Text = t };
        }

        #endregion

        #region Statements

        private void Exec(Node n, Dictionary<string, object> vars)
        {
            if (n == null) return;
            if (n.Block != null)
            {
                foreach (var c in n.Block) Exec(c, vars);
            }
            else if (n.Kind == "IF")
            {
                if (Condition(n.Cond, vars)) Exec(n.Body, vars);
                else Exec(n.Else, vars);
            }
            else if (n.Kind == "WHILE")
            {
                while (Condition(n.Cond, vars)) Exec(n.Body, vars);
            }
            else
            {
                Statement(n.Text, vars);
            }
        }

        private bool Condition(string cond, Dictionary<string, object> vars) =>
            Values.ToLong(Scalar("SELECT CASE WHEN " + cond + " THEN 1 ELSE 0 END", vars)) == 1;

        private void Statement(string t, Dictionary<string, object> vars)
        {
            string w = FirstWord(t);
            string rest = t.Trim().Substring(w.Length).Trim();
            string w2 = FirstWord(rest);
            switch (w)
            {
                case "SET":
                    if (rest.StartsWith("@", StringComparison.Ordinal)) { SetVariable(rest, vars); return; }
                    if (w2 == "NOCOUNT") _noCount = Regex.IsMatch(rest, @"\bON\b", RegexOptions.IgnoreCase);
                    return;
                case "DECLARE":
                    foreach (var d in SplitTop(rest, ','))
                    {
                        // A table variable of a table type (CREATE TYPE ... AS TABLE) is an empty temporary table.
                        var table = Regex.Match(d, @"^\s*(@\w+)\s+(?:AS\s+)?([\w.\[\]]+)\s*$", RegexOptions.IgnoreCase);
                        if (table.Success && _db.TableTypes.ContainsKey(NameKey(table.Groups[2].Value)))
                        {
                            vars[table.Groups[1].Value] = FillTable(table.Groups[2].Value, new TableValue());
                            continue;
                        }
                        var m = Regex.Match(d, @"^\s*(@\w+)[^=]*?(=\s*(.*))?$", RegexOptions.Singleline);
                        vars[m.Groups[1].Value] = m.Groups[3].Success ? Scalar("SELECT " + m.Groups[3].Value, vars) : null;
                    }
                    return;
                case "SELECT":
                    if (SelectAssign(t, vars)) return;
                    break;
                case "RETURN":
                    throw new ReturnSignal(rest.Length == 0 ? 0 : (int)Values.ToLong(Scalar("SELECT " + rest, vars)));
                case "BEGIN":
                    Begin();
                    return;
                case "COMMIT":
                    Commit();
                    return;
                case "ROLLBACK":
                    Rollback();
                    return;
                case "EXEC":
                case "EXECUTE":
                    ExecProcedure(rest, vars);
                    return;
                case "CREATE":
                case "ALTER":
                    if (Regex.IsMatch(t, @"^\s*(CREATE\s+OR\s+ALTER|CREATE|ALTER)\s+PROC(EDURE)?\b", RegexOptions.IgnoreCase))
                    {
                        CreateProcedure(t);
                        return;
                    }
                    var constraint = Regex.Match(t, @"^\s*ALTER\s+TABLE\s+([\w.\[\]]+)\s+(?:WITH\s+(?:NO)?CHECK\s+)?ADD\s+((?:CONSTRAINT\s+\S+\s+)?(?:FOREIGN\s+KEY|PRIMARY\s+KEY|UNIQUE)\b.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (constraint.Success)
                    {
                        AddConstraint(NameKey(constraint.Groups[1].Value), constraint.Groups[2].Value);
                        return;
                    }
                    var called = Regex.Match(t, @"^\s*ALTER\s+TABLE\s+([\w.\[\]]+)\s+ADD\s+((?:\[[^\]]+\]|\w+)\s+.*?)\s+DEFAULT\s+\(?\s*(\w+\s*\(\s*\))\s*\)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (called.Success)
                    {
                        AddColumnWithCalledDefault(NameKey(called.Groups[1].Value), called.Groups[2].Value, called.Groups[3].Value);
                        return;
                    }
                    var drop = Regex.Match(t, @"^\s*ALTER\s+TABLE\s+([\w.\[\]]+)\s+DROP\s+CONSTRAINT\s+(\[[^\]]+\]|\w+)\s*$", RegexOptions.IgnoreCase);
                    if (drop.Success)
                    {
                        DropConstraint(NameKey(drop.Groups[1].Value), drop.Groups[2].Value.Trim('[', ']'));
                        return;
                    }
                    var type = Regex.Match(t, @"^\s*CREATE\s+TYPE\s+([\w.\[\]]+)\s+AS\s+TABLE\s*\((.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (type.Success)
                    {
                        _db.TableTypes[NameKey(type.Groups[1].Value)] = type.Groups[2].Value;
                        return;
                    }
                    break;
                case "DROP":
                    var index = Regex.Match(rest, @"^INDEX\s+(?:\[[^\]]+\]|\w+)\s*\.\s*(\[[^\]]+\]|\w+)\s*$", RegexOptions.IgnoreCase);
                    if (index.Success)
                    {
                        Run("DROP INDEX " + index.Groups[1].Value, vars, false);
                        return;
                    }
                    if (w2 == "PROC" || w2 == "PROCEDURE")
                    {
                        foreach (var name in SplitTop(Regex.Replace(rest, @"^\s*PROC(EDURE)?\s+(IF\s+EXISTS\s+)?", "", RegexOptions.IgnoreCase), ','))
                            _db.Procedures.TryRemove(NameKey(name), out _);
                        return;
                    }
                    break;
                case "PRINT":
                case "GO":
                    return;
                case "RAISERROR":
                {
                    var a = SplitTop(Unwrap(rest), ',');
                    if (a.Count > 1 && Values.ToLong(Scalar("SELECT " + a[1], vars)) <= 10) return;
                    string text = Values.ToText(Scalar("SELECT " + a[0], vars));
                    int arg = 3;
                    text = Regex.Replace(text, "%[dis]", x => arg < a.Count ? Values.ToText(Scalar("SELECT " + a[arg++], vars)) : x.Value);
                    throw new SqlError(50000, text);
                }
                case "THROW":
                {
                    var a = SplitTop(rest, ',');
                    throw new SqlError((int)Values.ToLong(Scalar("SELECT " + a[0], vars)), Values.ToText(Scalar("SELECT " + a[1], vars)));
                }
                case "USE":
                    string old = DatabaseName;
                    DatabaseName = rest.Trim('[', ']', ' ');
                    Out.EnvChange(1, DatabaseName, old);
                    return;
            }
            Run(t, vars, w == "INSERT" || w == "UPDATE" || w == "DELETE");
        }

        private void SetVariable(string rest, Dictionary<string, object> vars)
        {
            var m = Regex.Match(rest, @"^(@\w+)\s*([-+*/]?)=\s*(.*)$", RegexOptions.Singleline);
            string name = m.Groups[1].Value;
            string expr = m.Groups[2].Value.Length == 0 ? m.Groups[3].Value : name + " " + m.Groups[2].Value + " (" + m.Groups[3].Value + ")";
            vars[name] = Scalar("SELECT " + expr, vars);
        }

        /// <summary>SELECT @a = x, @b = y FROM ...: runs SELECT x, y FROM ... and keeps the last row's values.</summary>
        private bool SelectAssign(string t, Dictionary<string, object> vars)
        {
            var head = Regex.Match(t, @"^\s*SELECT\s+(TOP\s*(\(\s*[^)]*\)|\d+)\s+)?", RegexOptions.IgnoreCase);
            string list = t.Substring(head.Length);
            if (!Regex.IsMatch(list, @"^@\w+\s*=[^=]")) return false;
            var end = TopWords(Mask(list)).FirstOrDefault(x => x.Word == "FROM" || x.Word == "WHERE" || x.Word == "ORDER" || x.Word == "GROUP");
            string items = end.Word == null ? list : list.Substring(0, end.Pos);
            string tail = end.Word == null ? "" : list.Substring(end.Pos);
            var names = new List<string>();
            var exprs = new List<string>();
            foreach (var item in SplitTop(items, ','))
            {
                var m = Regex.Match(item, @"^\s*(@\w+)\s*=\s*(.*)$", RegexOptions.Singleline);
                names.Add(m.Groups[1].Value);
                exprs.Add(m.Groups[2].Value);
            }
            using var cmd = Command(head.Value + string.Join(", ", exprs) + " " + tail, vars);
            using var r = cmd.ExecuteReader();
            long rows = 0;
            while (r.Read())
            {
                rows++;
                for (int i = 0; i < names.Count; i++) vars[names[i]] = r.IsDBNull(i) ? null : r.GetValue(i);
            }
            _rowCount = rows;
            return true;
        }

        /// <summary>EXEC [@rc =] name [@p =] value [OUTPUT], ...</summary>
        private void ExecProcedure(string rest, Dictionary<string, object> vars)
        {
            if (rest.StartsWith("(", StringComparison.Ordinal))
            {
                RunBatch(Values.ToText(Scalar("SELECT " + rest, vars)), NewVars());
                return;
            }
            var m = Regex.Match(rest, @"^(?:(@\w+)\s*=\s*)?([\w.\[\]#]+)\s*(.*)$", RegexOptions.Singleline);
            string name = m.Groups[2].Value;
            var args = new List<(string Name, object Value)>();
            var outputs = new List<(string Param, string Var)>();
            foreach (var a in SplitTop(m.Groups[3].Value, ','))
            {
                var am = Regex.Match(a, @"^\s*(?:(@\w+)\s*=\s*)?(.*?)(\s+OUT(PUT)?)?\s*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                string value = am.Groups[2].Value;
                // A table variable goes on as the table-valued parameter it is.
                args.Add((am.Groups[1].Value, vars.TryGetValue(value.Trim(), out var tv) && tv is TableRef ? tv : Scalar("SELECT " + value, vars)));
                if (am.Groups[3].Success) outputs.Add((am.Groups[1].Success ? am.Groups[1].Value : null, value.Trim()));
            }
            var inner = NewVars();
            if (NameKey(name) == "sp_executesql")
            {
                foreach (var a in args.Skip(2)) inner[a.Name] = a.Value;
                RunBatch(Values.ToText(args[0].Value), inner);
            }
            else
            {
                int status = RunProc(name, args, inner);
                if (m.Groups[1].Success) vars[m.Groups[1].Value] = (long)status;
            }
            foreach (var (param, variable) in outputs)
            {
                if (param != null && inner.TryGetValue(param, out var v)) vars[variable] = v;
            }
        }

        /// <summary>CREATE PROCEDURE name [(]@p type [= default] [OUTPUT], ...[)] [WITH ...] AS body</summary>
        private void CreateProcedure(string t)
        {
            string mask = Mask(t);
            var words = TopWords(mask).ToList();
            int p = words.FindIndex(x => x.Word == "PROC" || x.Word == "PROCEDURE");
            var nameMatch = Regex.Match(t.Substring(words[p].Pos + words[p].Word.Length), @"^\s*([\w.\[\]]+)");
            int headStart = words[p].Pos + words[p].Word.Length + nameMatch.Length;
            var asWord = words.First(x => x.Word == "AS" && x.Pos > headStart);
            string head = t.Substring(headStart, asWord.Pos - headStart).Trim();
            head = Regex.Replace(head, @"\bWITH\s+\w+(\s*,\s*\w+)*\s*$", "", RegexOptions.IgnoreCase).Trim();
            var proc = new Procedure { Name = nameMatch.Groups[1].Value, Body = t.Substring(asWord.Pos + 2) };
            foreach (var d in SplitTop(Unwrap(head), ','))
            {
                var m = Regex.Match(d, @"^\s*(@\w+)(.*?)(?:=\s*(.*?))?(\s+(OUT|OUTPUT)\b)?(\s+READONLY)?\s*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (m.Success) proc.Params.Add((m.Groups[1].Value, m.Groups[3].Success ? m.Groups[3].Value : null, m.Groups[4].Success, m.Groups[2].Value.Trim()));
            }
            _db.Procedures[NameKey(proc.Name)] = proc;
        }

        #endregion

        #region SQLite

        /// <summary>Runs a statement on SQLite; rows go to the client as a result set.</summary>
        private void Run(string tsql, Dictionary<string, object> vars, bool dml)
        {
            using var cmd = Command(tsql, vars);
            using var r = cmd.ExecuteReader();
            if (r.FieldCount == 0)
            {
                if (!dml) return;
                _rowCount = Math.Max(r.RecordsAffected, 0);
                Out.Done(_doneToken, DoneMore | (_noCount ? 0 : DoneCount), _rowCount, 0xC3);
                return;
            }
            var names = new List<string>();
            var sources = new List<(string Table, string Column)>();
            foreach (System.Data.DataRow c in r.GetSchemaTable().Rows)
            {
                names.Add((string)c["ColumnName"]);
                sources.Add((c["BaseTableName"] as string, c["BaseColumnName"] as string));
            }
            var rows = new List<object[]>();
            while (r.Read())
            {
                var row = new object[names.Count];
                r.GetValues(row);
                rows.Add(row);
            }
            r.Close();
            var types = new List<TypeInfo>();
            for (int i = 0; i < names.Count; i++) types.Add(Values.ColumnType(sources[i].Table == null ? BitCast(tsql, i) : DeclaredType(sources[i].Table, sources[i].Column), rows.Select(x => x[i])));
            Out.ColMetadata(names, types);
            foreach (var row in rows) Out.Row(types, row);
            _rowCount = rows.Count;
            Out.Done(_doneToken, DoneMore | (_noCount ? 0 : DoneCount), rows.Count);
        }

        /// <summary>"bit" for a computed column whose results are all CAST(... AS BIT), as SQL Server types it; else "".</summary>
        private static string BitCast(string tsql, int index)
        {
            var head = Regex.Match(tsql, @"^\s*SELECT\s+(TOP\s*(\(\s*[^)]*\)|\d+)\s+)?", RegexOptions.IgnoreCase);
            if (!head.Success) return "";
            string list = tsql.Substring(head.Length);
            var end = TopWords(Mask(list)).FirstOrDefault(x => x.Word == "FROM" || x.Word == "WHERE" || x.Word == "ORDER" || x.Word == "GROUP");
            var items = SplitTop(end.Word == null ? list : list.Substring(0, end.Pos), ',');
            if (index >= items.Count) return "";
            var casts = Regex.Matches(items[index], @"\bAS\s+(\w+)\s*\)", RegexOptions.IgnoreCase).Select(m => m.Groups[1].Value.ToLowerInvariant()).ToList();
            return casts.Count > 0 && casts.All(c => c == "bit") ? "bit" : "";
        }

        /// <summary>The T-SQL type a table column was created with ("" for computed columns).</summary>
        private string DeclaredType(string table, string column)
        {
            if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(column)) return "";
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = "SELECT type FROM pragma_table_info($t) WHERE name = $c";
            cmd.Parameters.AddWithValue("$t", table);
            cmd.Parameters.AddWithValue("$c", column);
            return cmd.ExecuteScalar() as string ?? "";
        }

        private object Scalar(string tsql, Dictionary<string, object> vars)
        {
            using var cmd = Command(tsql, vars);
            object v = cmd.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        /// <summary>A SQLite command for the rewritten statement with its @variables bound.</summary>
        private SqliteCommand Command(string tsql, Dictionary<string, object> vars)
        {
            string sql = Rewrite(tsql);
            sql = Regex.Replace(sql, @"(?<![\w@])@\w+", m => vars.TryGetValue(m.Value, out var v) && v is TableRef t ? t.Name : m.Value);
            if (Trace) Console.Error.WriteLine("sqlite> " + sql);
            ListProcedures(sql);
            BeforeStatement(sql);
            var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            foreach (Match m in Regex.Matches(Mask(sql), @"(?<![\w@])@\w+"))
            {
                string name = m.Value;
                if (cmd.Parameters.Contains(name)) continue;
                object value;
                if (name == "@__rowcount") value = _rowCount;
                else if (name == "@__trancount") value = (long)_tranCount;
                else if (!vars.TryGetValue(name, out value)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
                cmd.Parameters.AddWithValue(name, Values.ToSqlite(value));
                if (Trace) Console.Error.WriteLine("    " + name + " = " + Values.ToText(value) + " (" + value?.GetType().Name + ")");
            }
            return cmd;
        }

        /// <summary>Gives SQLite's errors the SQL Server error numbers and messages that callers check.</summary>
        private SqlError MapError(SqliteException e)
        {
            string msg = e.Message;
            Match m;
            if ((m = Regex.Match(msg, @"no such table: ([\w.\[\]#]+)")).Success) return new SqlError(208, "Invalid object name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(msg, @"no such column: ([\w.\[\]#]+)")).Success) return new SqlError(207, "Invalid column name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
                return new SqlError(515, "Cannot insert the value NULL into column '" + m.Groups[2].Value + "', table '" + m.Groups[1].Value + "'; column does not allow nulls.");
            if ((m = Regex.Match(msg, @"(table|index) (\S+) already exists")).Success) return new SqlError(2714, "There is already an object named '" + m.Groups[2].Value + "' in the database.");
            if (msg.Contains("FOREIGN KEY constraint failed")) return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint.");
            if ((m = Regex.Match(msg, @"UNIQUE constraint failed: (\w+)\.")).Success)
            {
                string table = m.Groups[1].Value;
                var cols = Regex.Matches(msg, @"\w+\.(\w+)").Select(x => x.Groups[1].Value).ToList();
                using var cmd = _conn.CreateCommand();
                cmd.CommandText = "SELECT l.name, l.origin FROM pragma_index_list($t) l WHERE l.[unique] = 1 AND " +
                                  "(SELECT group_concat(name, ',') FROM (SELECT name FROM pragma_index_info(l.name) ORDER BY seqno)) = $c";
                cmd.Parameters.AddWithValue("$t", table);
                cmd.Parameters.AddWithValue("$c", string.Join(",", cols));
                using var r = cmd.ExecuteReader();
                string index = r.Read() ? r.GetString(0) : "";
                if (index.Length > 0 && r.GetString(1) != "pk" && !index.StartsWith("sqlite_autoindex", StringComparison.Ordinal))
                    return new SqlError(2601, "Cannot insert duplicate key row in object 'dbo." + table + "' with unique index '" + index + "'.");
                return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint on '" + table + "'. Cannot insert duplicate key in object 'dbo." + table + "'.");
            }
            if (msg.Contains("syntax error")) return new SqlError(102, "Incorrect syntax: " + msg);
            return new SqlError(50000, msg);
        }

        #endregion

        #region Rewriting

        /// <summary>Rewrites a T-SQL statement into SQLite's dialect, as far as the product's SQL needs.</summary>
        public static string Rewrite(string tsql)
        {
            var literals = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < tsql.Length; i++)
            {
                char c = tsql[i];
                char next = i + 1 < tsql.Length ? tsql[i + 1] : ' ';
                int end = -1;
                if (c == '\'')
                {
                    end = LiteralEnd(tsql, i);
                    if (sb.Length > 0 && char.ToUpperInvariant(sb[sb.Length - 1]) == 'N' && (sb.Length == 1 || !IsWordChar(sb[sb.Length - 2]))) sb.Length--;
                    sb.Append('\u0001').Append(literals.Count).Append('\u0001');
                    literals.Add(tsql.Substring(i, end - i + 1));
                }
                else if (c == '[')
                {
                    end = tsql.IndexOf(']', i);
                    if (end < 0) end = tsql.Length - 1;
                    sb.Append(tsql, i, end - i + 1);
                }
                else if (c == '-' && next == '-')
                {
                    end = tsql.IndexOf('\n', i);
                    if (end < 0) end = tsql.Length;
                    sb.Append(' ');
                    end--;
                }
                else if (c == '/' && next == '*')
                {
                    end = tsql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? tsql.Length - 1 : end + 1;
                    sb.Append(' ');
                }
                else sb.Append(c);
                if (end >= 0) i = end;
            }
            string s = sb.ToString();
            const RegexOptions I = RegexOptions.IgnoreCase;
            s = Regex.Replace(s, @"(\[dbo\]|\bdbo)\s*\.\s*(?=[\[\w#])", "", I);
            s = Regex.Replace(s, @"\bWITH\s*\(\s*(NOLOCK|ROWLOCK|UPDLOCK|READPAST|HOLDLOCK|TABLOCKX?|PAGLOCK|XLOCK|NOWAIT|READCOMMITTED|READUNCOMMITTED|REPEATABLEREAD|SERIALIZABLE)(\s*,\s*\w+)*\s*\)", "", I);
            s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "last_insert_rowid()", I);
            s = Regex.Replace(s, @"@@ROWCOUNT\b", "@__rowcount", I);
            s = Regex.Replace(s, @"@@TRANCOUNT\b", "@__trancount", I);
            s = Regex.Replace(s, @"@@ERROR\b", "0", I);
            s = Regex.Replace(s, @"\b(GETDATE|SYSDATETIME)\s*\(\s*\)|\bCURRENT_TIMESTAMP\b", "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", I);
            s = Regex.Replace(s, @"\b(GETUTCDATE|SYSUTCDATETIME)\s*\(\s*\)", "strftime('%Y-%m-%d %H:%M:%f','now')", I);
            s = Regex.Replace(s, @"\bNEWSEQUENTIALID\s*\(", "newid(", I);
            s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
            s = Regex.Replace(s, @"\bLEN\s*\(", "LENGTH(", I);
            s = Regex.Replace(s, @"\b(DATEADD|DATEDIFF)\s*\(\s*(\w+)\s*,", "$1('$2',", I);
            s = Regex.Replace(s, @"(\b(n?varchar|varbinary)\]?\s*)\(\s*max\s*\)", "$1(2147483647)", I);
            s = Regex.Replace(s, @"\s+COLLATE\s+\w+", " COLLATE NOCASE", I);
            s = RewriteCall(s, "CONVERT", a => "CAST(" + a[1] + " AS " + a[0] + ")");
            s = RewriteCall(s, "CHARINDEX", a => "INSTR(" + a[1] + ", " + a[0] + ")");
            s = Regex.Replace(s, @"(\u0001\d+\u0001)\s*\+(?!=)", "$1 ||");
            s = Regex.Replace(s, @"(?<![+\-*/=<>])\+\s*(\u0001\d+\u0001)", "|| $1");
            s = RewriteTop(s);
            s = Regex.Replace(s, @"\bOFFSET\s+(.+?)\s+ROWS?\s+FETCH\s+(NEXT|FIRST)\s+(.+?)\s+ROWS?\s+ONLY\b", "LIMIT $3 OFFSET $1", I);
            if (Regex.IsMatch(s, @"^\s*CREATE\s+TABLE\b", I)) s = RewriteCreateTable(s);
            // A text or uniqueidentifier column added to a table (a business-foundation field) compares without case too.
            s = Regex.Replace(s, @"^(\s*ALTER\s+TABLE\s+\S+\s+ADD\s+(\[[^\]]+\]|\w+)\s+\[?(n?(var)?char|n?text|sysname|xml|uniqueidentifier)\]?\s*(\([^)]*\))?)(?!.*\bCOLLATE\b)", "$1 COLLATE NOCASE ", I | RegexOptions.Singleline);
            if (Regex.IsMatch(s, @"^\s*CREATE\s+(UNIQUE\s+)?((NON)?CLUSTERED\s+)?INDEX\b", I))
            {
                s = Regex.Replace(s, @"\b(NON)?CLUSTERED\b", "", I);
                s = Regex.Replace(s, @"\bINCLUDE\s*\([^)]*\)", "", I);
            }
            s = Regex.Replace(s, @"\)\s*WITH\s*\([^)]*\)", ")", I);
            s = Regex.Replace(s, @"\b(TEXTIMAGE_)?ON\s+\[?PRIMARY\]?", "", I);
            return Regex.Replace(s, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>SELECT TOP n ...: LIMIT n at the end of the statement or of the parenthesized subquery.</summary>
        private static string RewriteTop(string s)
        {
            var re = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s*(\(\s*([^)]*?)\s*\)|(\d+))", RegexOptions.IgnoreCase);
            for (var m = re.Match(s); m.Success; m = re.Match(s))
            {
                string limit = " LIMIT " + (m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value) + " ";
                int end = s.Length;
                if (Regex.IsMatch(s.Substring(0, m.Index), @"\(\s*$"))
                {
                    for (int depth = 1, k = m.Index; k < s.Length; k++)
                    {
                        if (s[k] == '(') depth++;
                        else if (s[k] == ')' && --depth == 0) { end = k; break; }
                    }
                }
                s = s.Substring(0, m.Index) + "SELECT " + m.Groups[1].Value + s.Substring(m.Index + m.Length, end - m.Index - m.Length) + limit + s.Substring(end);
            }
            return s;
        }

        /// <summary>Replaces each call NAME(a, b, ...) with what <paramref name="make"/> builds from its arguments.</summary>
        private static string RewriteCall(string s, string name, Func<List<string>, string> make)
        {
            for (var m = Regex.Match(s, @"\b" + name + @"\s*\(", RegexOptions.IgnoreCase); m.Success; m = Regex.Match(s, @"\b" + name + @"\s*\(", RegexOptions.IgnoreCase))
            {
                int open = m.Index + m.Length - 1, depth = 0, close = open;
                for (; close < s.Length; close++)
                {
                    if (s[close] == '(') depth++;
                    else if (s[close] == ')' && --depth == 0) break;
                }
                var args = SplitTop(s.Substring(open + 1, close - open - 1), ',');
                s = s.Substring(0, m.Index) + make(args) + s.Substring(close + 1);
            }
            return s;
        }

        /// <summary>
        /// CREATE TABLE: an IDENTITY column becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT (a separate primary key
        /// on it is dropped); text and uniqueidentifier columns compare without case as SQL Server's default collation does.
        /// </summary>
        private static string RewriteCreateTable(string s)
        {
            int open = s.IndexOf('(');
            int depth = 0, close = open;
            for (; close < s.Length; close++)
            {
                if (s[close] == '(') depth++;
                else if (s[close] == ')' && --depth == 0) break;
            }
            var defs = SplitTop(s.Substring(open + 1, close - open - 1), ',');
            string identity = null;
            const RegexOptions I = RegexOptions.IgnoreCase;
            for (int i = 0; i < defs.Count; i++)
            {
                string d = Regex.Replace(defs[i], @"\b(NON)?CLUSTERED\b|\bROWGUIDCOL\b", "", I).Trim();
                if (Regex.IsMatch(d, @"\bIDENTITY\b", I))
                {
                    identity = Regex.Match(d, @"^(\[[^\]]+\]|\w+)").Value;
                    d = identity + " integer PRIMARY KEY AUTOINCREMENT";
                }
                else if (!Regex.IsMatch(d, @"^(CONSTRAINT|PRIMARY|UNIQUE|FOREIGN|CHECK)\b", I)
                         && Regex.IsMatch(d, @"^(\[[^\]]+\]|\w+)\s+\[?(n?(var)?char|n?text|sysname|xml|uniqueidentifier)\b", I) && !Regex.IsMatch(d, @"\bCOLLATE\b", I))
                {
                    var m = Regex.Match(d, @"^(\[[^\]]+\]|\w+)\s+\[?\w+\]?\s*(\([^)]*\))?");
                    d = m.Value.TrimEnd() + " COLLATE NOCASE " + d.Substring(m.Length);
                }
                defs[i] = d;
            }
            if (identity != null)
            {
                string col = identity.Trim('[', ']');
                defs.RemoveAll(d => Regex.IsMatch(d, @"^(CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\(\s*\[?" + Regex.Escape(col) + @"\]?(\s+(ASC|DESC))?\s*\)\s*$", I));
            }
            return s.Substring(0, open + 1) + string.Join(", ", defs) + s.Substring(close);
        }

        #endregion

        #region Helpers

        /// <summary>Splits at separators outside parentheses and literals.</summary>
        private static List<string> SplitTop(string s, char sep)
        {
            var list = new List<string>();
            string mask = Mask(s);
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (mask[i] == '(') depth++;
                else if (mask[i] == ')') depth--;
                else if (mask[i] == sep && depth == 0)
                {
                    list.Add(s.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            if (s.Substring(start).Trim().Length > 0) list.Add(s.Substring(start).Trim());
            return list;
        }

        /// <summary>Drops one pair of parentheses around the whole text.</summary>
        private static string Unwrap(string s)
        {
            s = s.Trim();
            if (s.StartsWith("(") && s.EndsWith(")") && SplitTop(s, ',').Count == 1) return s.Substring(1, s.Length - 2);
            return s;
        }

        /// <summary>A procedure name without brackets and dbo schema, for lookup.</summary>
        private static string NameKey(string name)
        {
            string n = name.Replace("[", "").Replace("]", "").Trim();
            if (n.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) n = n.Substring(4);
            return n.ToLowerInvariant();
        }

        private static bool Same(string a, string b) =>
            !string.IsNullOrEmpty(a) && !string.IsNullOrEmpty(b) && string.Equals(a.TrimStart('@'), b.TrimStart('@'), StringComparison.OrdinalIgnoreCase);

        #endregion
    }

    /// <summary>Conversions between the values of SQLite, of the client and of TDS columns.</summary>
    public static class Values
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case DateTime d: return ToText(d);
                case Guid g: return ToText(g);
                case decimal m: return (double)m;
                case float f: return (double)f;
                case TimeSpan t: return t.ToString();
                case byte or short or int: return Convert.ToInt64(v);
                default: return v;
            }
        }

        public static string ToText(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return s;
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
                case Guid g: return g.ToString().ToUpperInvariant();
                case bool b: return b ? "1" : "0";
                case byte[] a: return Encoding.UTF8.GetString(a);
                case double x: return x.ToString("R", Inv);
                default: return Convert.ToString(v, Inv);
            }
        }

        public static long ToLong(object v) => v switch
        {
            string s => long.TryParse(s, NumberStyles.Integer, Inv, out long n) ? n : (long)double.Parse(s, Inv),
            bool b => b ? 1 : 0,
            double d => (long)d,
            _ => Convert.ToInt64(v, Inv)
        };

        public static double ToDouble(object v) => v is string s ? double.Parse(s, Inv) : Convert.ToDouble(v, Inv);

        public static decimal ToDecimal(object v) => v switch
        {
            string s => decimal.Parse(s, NumberStyles.Float, Inv),
            double d => (decimal)d,
            _ => Convert.ToDecimal(v, Inv)
        };

        public static DateTime ToDateTime(object v) => v switch
        {
            DateTime d => d,
            string s => DateTime.Parse(s, Inv, DateTimeStyles.AllowWhiteSpaces),
            _ => new DateTime(1900, 1, 1).AddDays(ToDouble(v))
        };

        public static Guid ToGuid(object v) => v switch
        {
            Guid g => g,
            byte[] b => new Guid(b),
            _ => Guid.Parse(ToText(v))
        };

        /// <summary>
        /// The TDS type of a result column: from the T-SQL type the table declares, else from the values
        /// (integers as int unless one does not fit).
        /// </summary>
        public static TypeInfo ColumnType(string decl, IEnumerable<object> values)
        {
            var vs = values.Where(x => x != null && !(x is DBNull)).ToList();
            bool fitsInt = vs.All(x => !(x is long n) || n >= int.MinValue && n <= int.MaxValue);
            string d = (decl ?? "").Replace("[", "").Replace("]", "").ToLowerInvariant();
            string baseType = Regex.Match(d, @"^\s*(\w+)").Groups[1].Value;
            var args = Regex.Matches(d, @"\d+").Select(m => int.Parse(m.Value)).ToList();
            bool longText = vs.Any(x => x is string s && s.Length > 4000) || vs.Any(x => x is byte[] b && b.Length > 8000);
            switch (baseType)
            {
                case "bigint": return TypeInfo.Int(8);
                case "smallint": return TypeInfo.Int(2);
                case "tinyint": return TypeInfo.Int(1);
                case "int": case "integer": return TypeInfo.Int(fitsInt ? 4 : 8);
                case "bit": return TypeInfo.Bit();
                case "decimal": case "numeric":
                    return TypeInfo.Decimal((byte)(args.Count > 0 ? args[0] : 18), (byte)(args.Count > 1 ? args[1] : 0));
                case "money": case "smallmoney": return TypeInfo.Decimal(19, 4);
                case "float": case "double": return TypeInfo.Float();
                case "datetime": case "smalldatetime": case "date": return TypeInfo.DateTime();
                case "datetime2": return TypeInfo.DateTime2();
                case "uniqueidentifier": return TypeInfo.Guid();
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion":
                    return TypeInfo.VarBinary(longText || baseType == "image" || args.Any(a => a > 8000));
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": case "xml": case "sysname":
                    return TypeInfo.NVarChar(longText || baseType.EndsWith("text") || baseType == "xml" || args.Any(a => a > 4000));
            }
            if (vs.Count > 0 && vs.All(x => x is long)) return TypeInfo.Int(fitsInt ? 4 : 8);
            if (vs.Count > 0 && vs.All(x => x is long || x is double)) return TypeInfo.Float();
            if (vs.Count > 0 && vs.All(x => x is byte[])) return TypeInfo.VarBinary(longText);
            return TypeInfo.NVarChar(longText);
        }
    }
}
