// Stands in for SQL Server: listens on 127.0.0.1, speaks TDS to System.Data.SqlClient and runs each request's
// T-SQL on SQLite (see Engine.cs), after loading the T-SQL scripts of the parts' Sql/ folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SqlServer
{
    public static class Program
    {
        /// <summary>
        /// Usage: SqlServer [--port N] [--scripts DIR]. The port also comes from SQLSERVER_PORT (default 1433),
        /// the folder holding the NNN_Folder/Sql/*.sql scripts from SQLSERVER_SCRIPTS (default: the current folder).
        /// </summary>
        public static int Main(string[] args)
        {
            int port = int.Parse(Setting(args, "--port", "SQLSERVER_PORT") ?? "1433");
            string scripts = Setting(args, "--scripts", "SQLSERVER_SCRIPTS") ?? Directory.GetCurrentDirectory();

            var db = new Database(Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + port + ".db"));
            db.LoadScripts(scripts);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => new Session(db, client).Run());
            }
        }

        private static string Setting(string[] args, string flag, string env)
        {
            int i = Array.IndexOf(args, flag);
            if (i >= 0 && i + 1 < args.Length) return args[i + 1];
            return Environment.GetEnvironmentVariable(env);
        }
    }

    /// <summary>One client connection: reads TDS messages and answers them.</summary>
    public sealed class Session
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly Engine _engine;

        public Session(Database db, TcpClient client)
        {
            _client = client;
            _client.NoDelay = true;
            _stream = client.GetStream();
            _engine = new Engine(db);
        }

        public void Run()
        {
            try
            {
                while (ReadMessage(out byte type, out byte[] data))
                {
                    var w = new TdsWriter();
                    _engine.Out = w;
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: Login(new TdsReader(data), w); break;
                        case 0x01: Batch(new TdsReader(data), w); break;
                        case 0x03: Rpc(new TdsReader(data), w); break;
                        case 0x0E: TransactionRequest(new TdsReader(data), w); break;
                        case 0x06: w.Done(0xFD, 0x20, 0); break;
                        default: throw new NotSupportedException("TDS message type " + type);
                    }
                    TdsWriter.Send(_stream, 0x04, w.ToArray());
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                _engine.Dispose();
                _client.Dispose();
            }
        }

        private bool ReadMessage(out byte type, out byte[] data)
        {
            var ms = new MemoryStream();
            type = 0;
            var header = new byte[8];
            while (true)
            {
                if (!ReadFull(header, 8))
                {
                    data = null;
                    return false;
                }
                type = header[0];
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFull(body, body.Length))
                {
                    data = null;
                    return false;
                }
                ms.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            data = ms.ToArray();
            return true;
        }

        private bool ReadFull(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>Version 16.0, no encryption (with any other answer the client tries TLS), no MARS.</summary>
        private static void PreLogin(TdsWriter w)
        {
            byte[] options = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF };
            w.Bytes(options);
            w.Bytes(new byte[] { 16, 0, 0, 0, 0, 0 });
            w.U8(2); w.U8(0); w.U8(0);
        }

        /// <summary>Takes any login; answers with the database asked for, the collation and a login acknowledgement.</summary>
        private void Login(TdsReader r, TdsWriter w)
        {
            r.Pos = 68;
            int offset = r.U16(), length = r.U16();
            r.Pos = offset;
            string database = r.Unicode(length);
            if (database.Length > 0) _engine.DatabaseName = database;
            w.EnvChange(1, _engine.DatabaseName, "master");
            w.EnvChange(7, TypeInfo.DefaultCollation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            w.LoginAck(0x74000004);
            w.EnvChange(4, "4096", "4096");
            w.Done(0xFD, 0, 0);
        }

        private void Batch(TdsReader r, TdsWriter w)
        {
            r.SkipAllHeaders();
            string sql = r.Unicode((r.Remaining()) / 2);
            _engine.RunRequest(() => _engine.RunBatch(sql, Engine.NewVars()), false);
        }

        private void Rpc(TdsReader r, TdsWriter w)
        {
            r.SkipAllHeaders();
            _engine.RunRequest(() =>
            {
                while (!r.AtEnd)
                {
                    int nameLength = r.U16();
                    string name = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "sp_unknown") : r.Unicode(nameLength);
                    r.U16();
                    List<RpcParam> ps = r.ReadParams();
                    _engine.CallRpc(name, ps);
                    if (!r.AtEnd) r.U8();
                }
            }, true);
        }

        /// <summary>Begin (5), commit (7) and roll back (8) a transaction.</summary>
        private void TransactionRequest(TdsReader r, TdsWriter w)
        {
            r.SkipAllHeaders();
            int request = r.U16();
            _engine.RunRequest(() =>
            {
                if (request == 5) _engine.Begin();
                else if (request == 7 || request == 8)
                {
                    r.BVarChar();
                    bool beginAgain = !r.AtEnd && (r.U8() & 1) != 0;
                    if (request == 7) _engine.Commit(); else _engine.Rollback();
                    if (beginAgain) _engine.Begin();
                }
                else throw new SqlError(50000, "Transaction request " + request + " is not supported.");
            }, false);
        }
    }
}
