// Stands in for SQL Server: the TDS protocol as the framework's System.Data.SqlClient speaks it (pre-login without
// encryption, login, SQL batches, RPC calls, transactions), reading requests and writing response tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    /// <summary>The type of a column or parameter as TDS describes it.</summary>
    public sealed class TypeInfo
    {
        public byte Type;
        public int MaxLen;
        public byte Precision;
        public byte Scale;
        public byte[] Collation;

        /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public bool IsPlp => MaxLen == 0xFFFF && (Type == 0xE7 || Type == 0xA7 || Type == 0xA5 || Type == 0xEF || Type == 0xAF || Type == 0xAD);

        public static TypeInfo Int(int len) => new TypeInfo { Type = 0x26, MaxLen = len };
        public static TypeInfo Bit() => new TypeInfo { Type = 0x68, MaxLen = 1 };
        public static TypeInfo Float() => new TypeInfo { Type = 0x6D, MaxLen = 8 };
        public static TypeInfo Decimal(byte precision, byte scale) => new TypeInfo { Type = 0x6A, MaxLen = 17, Precision = precision, Scale = scale };
        public static TypeInfo DateTime() => new TypeInfo { Type = 0x6F, MaxLen = 8 };
        public static TypeInfo DateTime2() => new TypeInfo { Type = 0x2A, Scale = 7 };
        public static TypeInfo Guid() => new TypeInfo { Type = 0x24, MaxLen = 16 };
        public static TypeInfo NVarChar(bool max) => new TypeInfo { Type = 0xE7, MaxLen = max ? 0xFFFF : 8000, Collation = DefaultCollation };
        public static TypeInfo VarBinary(bool max) => new TypeInfo { Type = 0xA5, MaxLen = max ? 0xFFFF : 8000 };
    }

    /// <summary>A parameter of an RPC request.</summary>
    public sealed class RpcParam
    {
        public string Name;
        public bool Output;
        public TypeInfo Type;
        public object Value;
    }

    /// <summary>The rows of a table-valued parameter; its columns have no names (they come from the table type).</summary>
    public sealed class TableValue
    {
        public List<TypeInfo> Columns = new List<TypeInfo>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>Reads the fields of one TDS message.</summary>
    public sealed class TdsReader
    {
        private readonly byte[] _b;
        public int Pos;

        public TdsReader(byte[] data) { _b = data; }

        public bool AtEnd => Pos >= _b.Length;
        public int Remaining() => _b.Length - Pos;
        public byte U8() => _b[Pos++];
        public ushort U16() { var v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
        public long I64() { var v = BitConverter.ToInt64(_b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var v = new byte[n]; Array.Copy(_b, Pos, v, 0, n); Pos += n; return v; }
        public string Unicode(int chars) { var s = Encoding.Unicode.GetString(_b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Unicode(U8());
        public string UsVarChar() => Unicode(U16());

        /// <summary>Skips ALL_HEADERS, which start every batch, RPC and transaction request.</summary>
        public void SkipAllHeaders() { int total = BitConverter.ToInt32(_b, Pos); Pos += total; }

        public TypeInfo ReadTypeInfo()
        {
            var t = new TypeInfo { Type = U8() };
            switch (t.Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    t.MaxLen = U8(); break;
                case 0x6A: case 0x6C:
                    t.MaxLen = U8(); t.Precision = U8(); t.Scale = U8(); break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B:
                    t.Scale = U8(); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                    t.MaxLen = U16(); t.Collation = Bytes(5); break;
                case 0xA5: case 0xAD:
                    t.MaxLen = U16(); break;
                case 0x63: case 0x23:
                    t.MaxLen = I32(); t.Collation = Bytes(5); break;
                case 0x22:
                    t.MaxLen = I32(); break;
                case 0xF1:
                    if (U8() != 0) { BVarChar(); BVarChar(); UsVarChar(); }
                    t.MaxLen = 0xFFFF; break;
                default:
                    throw new NotSupportedException("Parameter type 0x" + t.Type.ToString("X2") + " is not supported.");
            }
            return t;
        }

        public object ReadValue(TypeInfo t)
        {
            if (t.Type == 0xF1) return ReadPlp(t, true);
            if (t.IsPlp) return ReadPlp(t, t.Type != 0xA5 && t.Type != 0xAD);
            switch (t.Type)
            {
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int len = U16();
                    if (len == 0xFFFF) return null;
                    return Decode(t, Bytes(len));
                }
                case 0x63: case 0x23: case 0x22:
                {
                    int len = I32();
                    if (len == -1) return null;
                    return Decode(t, Bytes(len));
                }
                default:
                {
                    int len = U8();
                    if (len == 0) return null;
                    return Decode(t, Bytes(len));
                }
            }
        }

        private object ReadPlp(TypeInfo t, bool text)
        {
            long total = I64();
            if (total == -1) return null;
            var ms = new MemoryStream();
            for (int chunk = I32(); chunk != 0; chunk = I32()) ms.Write(Bytes(chunk), 0, chunk);
            return text ? Decode(t, ms.ToArray()) : ms.ToArray();
        }

        private static object Decode(TypeInfo t, byte[] v)
        {
            switch (t.Type)
            {
                case 0x26:
                    return v.Length == 1 ? v[0] : v.Length == 2 ? BitConverter.ToInt16(v, 0) : v.Length == 4 ? BitConverter.ToInt32(v, 0) : (object)BitConverter.ToInt64(v, 0);
                case 0x68: return v[0] != 0;
                case 0x6D: return v.Length == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                case 0x6E:
                    return v.Length == 4 ? BitConverter.ToInt32(v, 0) / 10000m
                        : (((long)BitConverter.ToInt32(v, 0) << 32) | BitConverter.ToUInt32(v, 4)) / 10000m;
                case 0x6F:
                    return v.Length == 4
                        ? new System.DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2))
                        : new System.DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) * 10 / 3.0));
                case 0x6A: case 0x6C:
                {
                    var mag = new byte[v.Length];
                    Array.Copy(v, 1, mag, 0, v.Length - 1);
                    var d = (decimal)new BigInteger(mag) / (decimal)BigInteger.Pow(10, t.Scale);
                    return v[0] == 1 ? d : -d;
                }
                case 0x24: return new Guid(v);
                case 0xE7: case 0xEF: case 0x63: case 0xF1: return Encoding.Unicode.GetString(v);
                case 0xA7: case 0xAF: case 0x23: return Encoding.Latin1.GetString(v);
                case 0x28: return new System.DateTime(1, 1, 1).AddDays(v[0] | v[1] << 8 | v[2] << 16);
                case 0x29: case 0x2A: case 0x2B:
                {
                    int timeLen = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5;
                    long units = 0;
                    for (int i = timeLen - 1; i >= 0; i--) units = units << 8 | v[i];
                    var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - t.Scale));
                    if (t.Type == 0x29) return time;
                    var date = new System.DateTime(1, 1, 1).AddDays(v[timeLen] | v[timeLen + 1] << 8 | v[timeLen + 2] << 16);
                    return date + time;
                }
                default: return v;
            }
        }

        /// <summary>A table-valued parameter: type name, column types, optional tokens, then the rows.</summary>
        private TableValue ReadTable()
        {
            BVarChar(); BVarChar(); BVarChar();
            var t = new TableValue();
            int count = U16();
            for (int i = 0; count != 0xFFFF && i < count; i++)
            {
                I32(); U16();
                t.Columns.Add(ReadTypeInfo());
                BVarChar();
            }
            for (byte token = U8(); token != 0; token = U8())
            {
                int n = U16();
                Pos += token == 0x10 ? n * 3 : n * 2;
            }
            while (U8() == 0x01)
            {
                var row = new object[t.Columns.Count];
                for (int i = 0; i < row.Length; i++) row[i] = ReadValue(t.Columns[i]);
                t.Rows.Add(row);
            }
            return t;
        }

        /// <summary>Reads the parameters that follow a procedure name and option flags.</summary>
        public List<RpcParam> ReadParams()
        {
            var list = new List<RpcParam>();
            while (!AtEnd && _b[Pos] != 0x80 && _b[Pos] != 0xFF)
            {
                var p = new RpcParam { Name = BVarChar() };
                p.Output = (U8() & 0x01) != 0;
                if (_b[Pos] == 0xF3)
                {
                    Pos++;
                    p.Type = new TypeInfo { Type = 0xF3 };
                    p.Value = ReadTable();
                    list.Add(p);
                    continue;
                }
                p.Type = ReadTypeInfo();
                p.Value = ReadValue(p.Type);
                list.Add(p);
            }
            return list;
        }
    }

    /// <summary>Writes response tokens; <see cref="Packets"/> cuts them into TDS packets.</summary>
    public sealed class TdsWriter
    {
        private readonly MemoryStream _ms = new MemoryStream();

        public void U8(int v) => _ms.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) => _ms.Write(BitConverter.GetBytes(v), 0, 4);
        public void I64(long v) => _ms.Write(BitConverter.GetBytes(v), 0, 8);
        public void Bytes(byte[] v) => _ms.Write(v, 0, v.Length);
        public void BVarChar(string s) { s ??= ""; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public int Length => (int)_ms.Length;

        /// <summary>Cuts the written bytes into packets of the given type, the last marked end of message.</summary>
        public static void Send(Stream stream, byte type, byte[] data)
        {
            const int size = 4096;
            int offset = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(size - 8, data.Length - offset);
                bool last = offset + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = type; packet[1] = (byte)(last ? 1 : 0); packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8); packet[6] = id++;
                Array.Copy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            }
            while (offset < data.Length);
            stream.Flush();
        }

        public byte[] ToArray() => _ms.ToArray();

        public void EnvChange(int type, string newValue, string oldValue)
        {
            var w = new TdsWriter();
            w.U8(type); w.BVarChar(newValue); w.BVarChar(oldValue);
            U8(0xE3); U16(w.Length); Bytes(w.ToArray());
        }

        public void EnvChange(int type, byte[] newValue, byte[] oldValue)
        {
            U8(0xE3); U16(3 + newValue.Length + oldValue.Length); U8(type);
            U8(newValue.Length); Bytes(newValue); U8(oldValue.Length); Bytes(oldValue);
        }

        public void LoginAck(uint tdsVersion)
        {
            var w = new TdsWriter();
            w.U8(1);
            w.U8((int)(tdsVersion >> 24)); w.U8((int)(tdsVersion >> 16)); w.U8((int)(tdsVersion >> 8)); w.U8((int)tdsVersion);
            w.BVarChar("Microsoft SQL Server");
            w.U8(16); w.U8(0); w.U8(0); w.U8(0);
            U8(0xAD); U16(w.Length); Bytes(w.ToArray());
        }

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF); the client counts rows only where the command is not a SELECT (0xC1).</summary>
        public void Done(int token, int status, long count, int command = 0xC1)
        {
            U8(token); U16(status); U16(command); I64(count);
        }

        public void Error(int number, string message, string proc)
        {
            var w = new TdsWriter();
            w.I32(number); w.U8(1); w.U8(16); w.UsVarChar(message); w.BVarChar("127.0.0.1"); w.BVarChar(proc); w.I32(1);
            U8(0xAA); U16(w.Length); Bytes(w.ToArray());
        }

        public void ColMetadata(IList<string> names, IList<TypeInfo> types)
        {
            U8(0x81); U16(names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                I32(0); U16(0x0009);
                WriteTypeInfo(types[i]);
                BVarChar(names[i]);
            }
        }

        public void Row(IList<TypeInfo> types, object[] values)
        {
            U8(0xD1);
            for (int i = 0; i < types.Count; i++) WriteValue(types[i], values[i]);
        }

        public void ReturnStatus(int status) { U8(0x79); I32(status); }

        public void ReturnValue(int ordinal, RpcParam p, object value)
        {
            U8(0xAC); U16(ordinal); BVarChar(p.Name); U8(1); I32(0); U16(0x0009);
            WriteTypeInfo(p.Type);
            WriteValue(p.Type, value);
        }

        public void WriteTypeInfo(TypeInfo t)
        {
            U8(t.Type);
            switch (t.Type)
            {
                case 0x6A: case 0x6C: U8(t.MaxLen); U8(t.Precision); U8(t.Scale); break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B: U8(t.Scale); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: U16(t.MaxLen); Bytes(t.Collation ?? TypeInfo.DefaultCollation); break;
                case 0xA5: case 0xAD: U16(t.MaxLen); break;
                default: U8(t.MaxLen); break;
            }
        }

        /// <summary>Writes a value in the given type; the value comes as SQLite or a client gave it.</summary>
        public void WriteValue(TypeInfo t, object v)
        {
            if (v is DBNull) v = null;
            switch (t.Type)
            {
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    byte[] data = v == null ? null
                        : t.Type == 0xA5 || t.Type == 0xAD ? (v as byte[] ?? Encoding.UTF8.GetBytes(Values.ToText(v)))
                        : t.Type == 0xA7 || t.Type == 0xAF ? Encoding.Latin1.GetBytes(Values.ToText(v))
                        : Encoding.Unicode.GetBytes(Values.ToText(v));
                    if (t.IsPlp)
                    {
                        if (data == null) { I64(-1); return; }
                        I64(data.Length);
                        if (data.Length > 0) { I32(data.Length); Bytes(data); }
                        I32(0);
                    }
                    else if (data == null) U16(0xFFFF);
                    else
                    {
                        if (data.Length > t.MaxLen) Array.Resize(ref data, t.MaxLen);
                        U16(data.Length); Bytes(data);
                    }
                    return;
                }
            }
            if (v == null) { U8(0); return; }
            switch (t.Type)
            {
                case 0x26:
                {
                    long n = Values.ToLong(v);
                    U8(t.MaxLen);
                    if (t.MaxLen == 1) U8((int)n);
                    else if (t.MaxLen == 2) U16((int)n);
                    else if (t.MaxLen == 4) I32((int)n);
                    else I64(n);
                    return;
                }
                case 0x68: U8(1); U8(Values.ToLong(v) != 0 ? 1 : 0); return;
                case 0x6D:
                    U8(t.MaxLen);
                    if (t.MaxLen == 4) Bytes(BitConverter.GetBytes((float)Values.ToDouble(v)));
                    else Bytes(BitConverter.GetBytes(Values.ToDouble(v)));
                    return;
                case 0x6E:
                {
                    long units = (long)Math.Round(Values.ToDecimal(v) * 10000m);
                    U8(t.MaxLen);
                    if (t.MaxLen == 4) I32((int)units);
                    else { I32((int)(units >> 32)); I32((int)units); }
                    return;
                }
                case 0x6A: case 0x6C:
                {
                    decimal d = Values.ToDecimal(v);
                    var scaled = new BigInteger(Math.Round(Math.Abs(d) * (decimal)BigInteger.Pow(10, t.Scale)));
                    var mag = new byte[16];
                    var raw = scaled.ToByteArray();
                    Array.Copy(raw, mag, Math.Min(raw.Length, 16));
                    U8(17); U8(d < 0 ? 0 : 1); Bytes(mag);
                    return;
                }
                case 0x6F:
                {
                    var dt = Values.ToDateTime(v);
                    var since = dt - new System.DateTime(1900, 1, 1);
                    U8(8); I32((int)Math.Floor(since.TotalDays));
                    I32((int)Math.Round(dt.TimeOfDay.Ticks / (TimeSpan.TicksPerMillisecond * 10 / 3.0)));
                    return;
                }
                case 0x24: U8(16); Bytes(Values.ToGuid(v).ToByteArray()); return;
                case 0x28:
                {
                    int days = (int)(Values.ToDateTime(v).Date - new System.DateTime(1, 1, 1)).TotalDays;
                    U8(3); U8(days); U8(days >> 8); U8(days >> 16);
                    return;
                }
                case 0x2A:
                {
                    var dt = Values.ToDateTime(v);
                    int timeLen = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5;
                    long units = dt.TimeOfDay.Ticks / (long)Math.Pow(10, 7 - t.Scale);
                    int days = (int)(dt.Date - new System.DateTime(1, 1, 1)).TotalDays;
                    U8(timeLen + 3);
                    for (int i = 0; i < timeLen; i++) U8((int)(units >> (8 * i)));
                    U8(days); U8(days >> 8); U8(days >> 16);
                    return;
                }
                default: throw new NotSupportedException("Output type 0x" + t.Type.ToString("X2") + " is not supported.");
            }
        }
    }
}
