// SQL Server stand-in used by ZENTEVEL's tests and example. SQL Server cannot be had on the
// machines that build and test ZENTEVEL, so this small server speaks enough TDS 7.4 for
// System.Data.SqlClient (Mono) and Entity Framework 6, and forwards every call to MariaDB.
// It does no work of its own: procedures, tables and data all live in MariaDB (db/zentevel.sql).
//
// Usage:   dotnet SqlServer.dll <port> "<MySqlConnector connection string without Database>"
//          the database is the one the client's LOGIN7 names (Initial Catalog); any login is accepted.
// Env:     ZENTEVEL_SQL_TRACE=1 writes every translated SQL statement to stderr.
//
// Mapping onto MariaDB:
// * "[EXEC] [@r =] [dbo.]Name @a [OUT], @b" (sp_executesql or a plain batch, also "Name" alone)
//   becomes CALL Name(?, @_zo1, ?, ...): arguments in the order of the text; an argument marked
//   OUT/OUTPUT is a session variable set to the sent value first, read back after the CALL and
//   returned as that parameter's output value. "exec @r = Name ..." passes @r as one more OUT
//   argument at the END of the CALL, returned as the output @r and as the return status.
// * An RPC by procedure name ([dbo].[Name], CommandType.StoredProcedure) matches its named
//   parameters to the procedure's (information_schema.PARAMETERS; "p_OldURL" matches "@OldURL");
//   unmatched procedure parameters get NULL (an unmatched OUT one a spare variable); OUT/INOUT as above.
// * A parameter sent with no value (fDefaultValue: SqlParameter.Value left null) is refused as SQL Server
//   does: "expects the parameter '@a', which was not supplied" (neither sp_executesql nor these procedures have defaults).
// * Output values go back typed as the client declared them. Counts: rows affected by a CALL (as
//   MariaDB reports them: the last statement's). A MariaDB error becomes an ERROR of class 16
//   (SIGNAL SQLSTATE '45000' as number 50000 with its MESSAGE_TEXT); the connection stays usable.
// * TM_BEGIN/COMMIT/ROLLBACK map onto the MariaDB connection's transaction; a client that goes away
//   gets a rollback and its MariaDB connection is closed (one MariaDB connection per client, no pool).
// * A table-valued parameter becomes ONE JSON text argument: an array with one array per row, the
//   column values in column order, e.g. [[3,1],[5,2]]; numbers as numbers, strings as strings,
//   bit as 1/0, uniqueidentifier as its string, datetime as "yyyy-MM-dd HH:mm:ss.fff", NULL as null.
//   Read it with JSON_TABLE(p, '$[*]' COLUMNS (a INT PATH '$[0]', b INT PATH '$[1]')).
// * Other T-SQL (EF's own SELECT TOP/INSERT/DELETE) is translated: [x] -> `x`, [dbo]. dropped,
//   TOP (n) -> LIMIT n, scope_identity() -> LAST_INSERT_ID(), @@ROWCOUNT -> ROW_COUNT(),
//   "INSERT ... VALUES (...) SELECT ..." split into two statements, @name parameters bound by value.
// * Result columns: every integer column is int (INTN 4) unless a value needs 64 bits (then bigint);
//   TINYINT(1)/BIT(1) bit; DECIMAL decimal; DATE/DATETIME/TIMESTAMP datetime; CHAR(36) (read as
//   Guid by MySqlConnector) uniqueidentifier; FLOAT real; DOUBLE float; BLOBs varbinary; everything
//   else nvarchar (nvarchar(max) when a value is longer than 4000 characters).
using System.Data.Common;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using MySqlConnector;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
        string cs = args.Length > 1 ? args[1] : "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root";
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.Error.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, forwarding to MariaDB");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, cs).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>TDS TYPE_INFO: type byte, max length, precision/scale, collation; TVP columns.</summary>
sealed class TypeInfo
{
    public byte Type; public int Len; public byte Prec, Scale; public byte[] Coll;
    public List<TypeInfo> Cols; public ushort Flags;
    public bool Plp => Len == 0xFFFF && Type is 0xE7 or 0xA7 or 0xA5 or 0xEF or 0xAF or 0xAD;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public static TypeInfo Of(byte type, int len, byte prec = 0, byte scale = 0) =>
        new() { Type = type, Len = len, Prec = prec, Scale = scale, Coll = Collation };

    /// <summary>The type used to send a value back: nullable and variable-length forms only.</summary>
    public TypeInfo ForOutput() => Type switch
    {
        0x30 or 0x34 or 0x38 or 0x7F => Of(0x26, Type == 0x30 ? 1 : Type == 0x34 ? 2 : Type == 0x38 ? 4 : 8),
        0x32 => Of(0x68, 1),
        0x3B or 0x3E => Of(0x6D, Type == 0x3B ? 4 : 8),
        0x26 or 0x68 or 0x6D or 0x24 or 0x6A or 0x6C or 0xE7 or 0xA7 or 0xA5 => this,
        0x3C or 0x7A or 0x6E => Of(0x6A, 17, 19, 4),
        0x3D or 0x3A or 0x6F or 0x28 or 0x2A => Of(0x6F, 8),
        0xEF => Of(0xE7, Len),
        0xAF or 0x23 => Of(0xA7, Type == 0xAF ? Len : 0xFFFF),
        0xAD or 0x22 => Of(0xA5, Type == 0xAD ? Len : 0xFFFF),
        _ => Of(0xE7, 0xFFFF),
    };
}

/// <summary>Reads a TDS message body.</summary>
sealed class TdsReader(byte[] b, int pos = 0)
{
    public int Pos = pos;
    public bool End => Pos >= b.Length;
    public byte U8() => b[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public uint U32() { var v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public ulong U64() { var v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = b.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Chars(int n) => Encoding.Unicode.GetString(Bytes(n * 2));
    public string BVarChar() => Chars(U8());

    public TypeInfo ReadTypeInfo()
    {
        var t = new TypeInfo { Type = U8() };
        switch (t.Type)
        {
            case 0x30: case 0x32: t.Len = 1; break;
            case 0x34: t.Len = 2; break;
            case 0x38: case 0x3B: case 0x3A: case 0x7A: t.Len = 4; break;
            case 0x7F: case 0x3E: case 0x3D: case 0x3C: t.Len = 8; break;
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24: t.Len = U8(); break;
            case 0x6A: case 0x6C: t.Len = U8(); t.Prec = U8(); t.Scale = U8(); break;
            case 0x28: t.Len = 3; break;
            case 0x2A: t.Scale = U8(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: t.Len = U16(); t.Coll = Bytes(5); break;
            case 0xA5: case 0xAD: t.Len = U16(); break;
            case 0x23: case 0x63: t.Len = (int)U32(); t.Coll = Bytes(5); break;
            case 0x22: t.Len = (int)U32(); break;
            case 0xF3:
                BVarChar(); BVarChar(); BVarChar();
                int n = U16();
                t.Cols = n == 0xFFFF ? null : new List<TypeInfo>(); // 0xFFFF: a NULL table
                for (int i = 0; t.Cols != null && i < n; i++)
                {
                    U32(); var flags = U16(); var c = ReadTypeInfo(); c.Flags = flags; BVarChar(); t.Cols.Add(c);
                }
                for (byte tok; (tok = U8()) != 0;) Pos += U16() * (tok == 0x10 ? 3 : 2); // order/unique hints
                break;
            // Parameters of other types, such as time, datetimeoffset, xml or sql_variant, end
            // here in a NotSupportedException, which Rpc turns into an error for that request; SQL
            // Server accepts them.
            default: throw new NotSupportedException($"TDS type 0x{t.Type:X2} is not supported by the stand-in");
        }
        return t;
    }

    public object ReadValue(TypeInfo t)
    {
        switch (t.Type)
        {
            case 0x30: return U8();
            case 0x32: return U8() != 0;
            case 0x34: return (short)U16();
            case 0x38: return (int)U32();
            case 0x7F: return (long)U64();
            case 0x3B: return BitConverter.ToSingle(Bytes(4));
            case 0x3E: return BitConverter.ToDouble(Bytes(8));
            case 0x3D: return Tds.DateTimeFrom((int)U32(), U32());
            case 0x3A: return new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16());
            case 0x3C: return Money(8);
            case 0x7A: return Money(4);
            case 0xF3: return ReadTvpRows(t);
        }
        if (t.Type is 0x23 or 0x63 or 0x22)
        {
            int len = (int)U32();
            return len == -1 ? DBNull.Value : Decode(t, Bytes(len));
        }
        if (t.Plp) return ReadPlp(t);
        if (t.Type is 0xA7 or 0xAF or 0xE7 or 0xEF or 0xA5 or 0xAD)
        {
            int len = U16();
            return len == 0xFFFF ? DBNull.Value : Decode(t, Bytes(len));
        }
        if (t.Type == 0x2A)
        {
            int len = U8();
            if (len == 0) return DBNull.Value;
            var raw = Bytes(len); ulong time = 0;
            for (int i = len - 4; i >= 0; i--) time = (time << 8) | raw[i];
            int days = raw[len - 3] | raw[len - 2] << 8 | raw[len - 1] << 16;
            return new DateTime(1, 1, 1).AddDays(days).AddTicks((long)(time * Math.Pow(10, 7 - t.Scale)));
        }
        int n = U8(); // one-byte length types
        if (n == 0) return DBNull.Value;
        switch (t.Type)
        {
            case 0x26: return n == 1 ? U8() : n == 2 ? (short)U16() : n == 4 ? (int)U32() : (long)U64();
            case 0x68: return U8() != 0;
            case 0x6D: return n == 4 ? BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
            case 0x6F: return n == 4 ? new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16()) : Tds.DateTimeFrom((int)U32(), U32());
            case 0x6E: return Money(n);
            case 0x24: return new Guid(Bytes(16));
            case 0x28: { var r = Bytes(3); return new DateTime(1, 1, 1).AddDays(r[0] | r[1] << 8 | r[2] << 16); }
            case 0x6A: case 0x6C:
                bool neg = U8() == 0;
                var mag = new BigInteger(Bytes(n - 1), isUnsigned: true);
                var m = mag.ToByteArray(isUnsigned: true); Array.Resize(ref m, 12);
                return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), neg, t.Scale);
        }
        throw new NotSupportedException($"TDS type 0x{t.Type:X2}");
    }

    decimal Money(int n)
    {
        long v = n == 4 ? (int)U32() : ((long)U32() << 32) | U32();
        return v / 10000m;
    }

    object ReadPlp(TypeInfo t)
    {
        if (U64() == ulong.MaxValue) return DBNull.Value;
        var ms = new MemoryStream();
        for (uint n; (n = U32()) != 0;) ms.Write(Bytes((int)n));
        return Decode(t, ms.ToArray());
    }

    static object Decode(TypeInfo t, byte[] data) => t.Type switch
    {
        0xE7 or 0xEF or 0x63 => Encoding.Unicode.GetString(data),
        0xA7 or 0xAF or 0x23 => Encoding.GetEncoding(1252).GetString(data),
        _ => data,
    };

    object ReadTvpRows(TypeInfo t)
    {
        var rows = new List<object[]>();
        while (U8() == 0x01) // fDefault (0x0200) columns carry no value
            rows.Add(t.Cols.Select(c => (c.Flags & 0x0200) != 0 ? DBNull.Value : ReadValue(c)).ToArray());
        return t.Cols == null ? DBNull.Value : rows;
    }
}

/// <summary>Writes TDS tokens into a buffer.</summary>
sealed class TdsWriter
{
    public readonly MemoryStream Ms = new();
    int lastDone = -1;
    public void U8(int v) => Ms.WriteByte((byte)v);
    public void U16(int v) => Ms.Write(BitConverter.GetBytes((ushort)v));
    public void U32(uint v) => Ms.Write(BitConverter.GetBytes(v));
    public void I32(int v) => Ms.Write(BitConverter.GetBytes(v));
    public void U64(ulong v) => Ms.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => Ms.Write(b);
    public void BVarChar(string s) { s ??= ""; if (s.Length > 255) s = s[..255]; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>DONE (0xFD), DONEINPROC (0xFF) or DONEPROC (0xFE); DONE_MORE is set here and cleared on the last one by Finish.</summary>
    public void Done(int token, int status, int curcmd, long count)
    {
        U8(token); lastDone = (int)Ms.Position; U16(status | 0x01); U16(curcmd); U64((ulong)count);
    }
    public byte[] Finish()
    {
        var b = Ms.ToArray();
        if (lastDone >= 0) b[lastDone] &= 0xFE;
        return b;
    }

    public void EnvChange(int type, byte[] newValue, byte[] oldValue)
    {
        U8(0xE3); U16(3 + newValue.Length + oldValue.Length); U8(type);
        U8(newValue.Length); Bytes(newValue); U8(oldValue.Length); Bytes(oldValue);
    }
    public void EnvChange(int type, string newValue, string oldValue)
    {
        U8(0xE3); U16(3 + 2 * (newValue.Length + oldValue.Length)); U8(type); BVarChar(newValue); BVarChar(oldValue);
    }

    public void Error(int number, string message, int cls = 16)
    {
        var body = new TdsWriter();
        body.I32(number); body.U8(1); body.U8(cls); body.UsVarChar(message); body.BVarChar("ZENTEVEL-STANDIN"); body.BVarChar(""); body.I32(1);
        U8(0xAA); U16((int)body.Ms.Length); Bytes(body.Ms.ToArray());
    }

    public void WriteType(TypeInfo t)
    {
        U8(t.Type);
        switch (t.Type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24: U8(t.Len); break;
            case 0x6A: case 0x6C: U8(17); U8(t.Prec); U8(t.Scale); break;
            case 0xE7: case 0xA7: U16(t.Len); Bytes(t.Coll ?? TypeInfo.Collation); break;
            case 0xA5: U16(t.Len); break;
        }
    }

    /// <summary>Writes a value of a type made by TypeInfo.ForOutput, converting it first.</summary>
    public void Value(TypeInfo t, object v)
    {
        if (v is null or DBNull)
        {
            if (t.Plp) U64(ulong.MaxValue);
            else if (t.Type is 0xE7 or 0xA7 or 0xA5) U16(0xFFFF);
            else U8(0);
            return;
        }
        var ci = CultureInfo.InvariantCulture;
        switch (t.Type)
        {
            case 0x26:
                long l = v is string s0 ? long.Parse(s0, ci) : v is byte[] b0 ? long.Parse(Encoding.UTF8.GetString(b0), ci) : Convert.ToInt64(v, ci);
                U8(t.Len);
                if (t.Len == 1) U8((byte)l); else if (t.Len == 2) U16((ushort)l); else if (t.Len == 4) I32((int)l); else U64((ulong)l);
                return;
            case 0x68: U8(1); U8(Tds.ToBool(v) ? 1 : 0); return;
            case 0x6D:
                double d = Convert.ToDouble(v is byte[] b1 ? Encoding.UTF8.GetString(b1) : v, ci);
                U8(t.Len); if (t.Len == 4) Bytes(BitConverter.GetBytes((float)d)); else Bytes(BitConverter.GetBytes(d));
                return;
            case 0x6A: case 0x6C:
                decimal m = decimal.Round(Convert.ToDecimal(v is byte[] b2 ? Encoding.UTF8.GetString(b2) : v, ci), t.Scale, MidpointRounding.AwayFromZero);
                int[] bits = decimal.GetBits(m);
                var mag = new BigInteger(MemoryMarshalBytes(bits), isUnsigned: true) * BigInteger.Pow(10, t.Scale - ((bits[3] >> 16) & 0xFF));
                var mb = mag.ToByteArray(isUnsigned: true); Array.Resize(ref mb, 16);
                U8(17); U8(m < 0 ? 0 : 1); Bytes(mb);
                return;
            case 0x6F:
                var dt = v is DateTime x ? x : DateTime.Parse(Tds.Text(v), ci);
                var (days, ticks) = Tds.DateTimeTo(dt);
                U8(8); I32(days); U32(ticks);
                return;
            case 0x24:
                var g = v is Guid gg ? gg : v is byte[] gb && gb.Length == 16 ? new Guid(gb) : Guid.Parse(Tds.Text(v));
                U8(16); Bytes(g.ToByteArray());
                return;
        }
        byte[] data = t.Type == 0xA5 ? (v as byte[] ?? Encoding.UTF8.GetBytes(Tds.Text(v)))
            : t.Type == 0xA7 ? Encoding.GetEncoding(1252).GetBytes(Tds.Text(v)) : Encoding.Unicode.GetBytes(Tds.Text(v));
        if (!t.Plp) { U16(data.Length); Bytes(data); return; }
        U64((ulong)data.Length);
        if (data.Length > 0) { U32((uint)data.Length); Bytes(data); }
        U32(0);
    }

    static byte[] MemoryMarshalBytes(int[] bits)
    {
        var b = new byte[12];
        for (int i = 0; i < 3; i++) BitConverter.GetBytes(bits[i]).CopyTo(b, i * 4);
        return b;
    }
}

static class Tds
{
    static readonly DateTime Base1900 = new(1900, 1, 1);
    public static DateTime DateTimeFrom(int days, uint ticks300) =>
        Base1900.AddDays(days).AddTicks((long)Math.Round(ticks300 * (TimeSpan.TicksPerSecond / 300.0)));
    public static (int, uint) DateTimeTo(DateTime dt)
    {
        int days = (dt.Date - Base1900).Days;
        var t = (uint)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
        if (t >= 300u * 86400) { days++; t = 0; }
        return (days, t);
    }
    public static string Text(object v) => v switch
    {
        byte[] b => Encoding.UTF8.GetString(b),
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.'),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };
    public static bool ToBool(object v) => v switch
    {
        bool b => b,
        string or byte[] => Text(v).Trim() is var s && (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)),
        _ => Convert.ToDecimal(v, CultureInfo.InvariantCulture) != 0,
    };
}

/// <summary>An RPC or sp_executesql parameter as received.</summary>
sealed record Param(string Name, bool Output, TypeInfo Type, object Value, int Ordinal)
{
    public string Key => Name.Trim().TrimStart('@').Trim();
}

/// <summary>One argument of a procedure call: a parameter, a literal, or NULL; maybe OUT.</summary>
sealed record Arg(Param P, string Literal, bool Out);

/// <summary>One client connection and its own MariaDB connection.</summary>
sealed class Session(TcpClient client, string baseCs)
{
    static readonly bool Trace = Environment.GetEnvironmentVariable("ZENTEVEL_SQL_TRACE") == "1";
    static readonly Regex CallRx = new(@"^\s*(?:exec(?:ute)?\s+)?(?:(@[\w@#$]+)\s*=\s*)?((?:\[[^\]]+\]|[\w$#]+)(?:\s*\.\s*(?:\[[^\]]+\]|[\w$#]+))*)(?:\s+(.*?))?\s*;?\s*$",
        RegexOptions.Singleline | RegexOptions.IgnoreCase);
    static readonly HashSet<string> SqlWords = new(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "INSERT", "UPDATE", "DELETE", "WITH", "SET", "DECLARE", "BEGIN", "IF", "MERGE", "TRUNCATE", "CREATE",
          "DROP", "ALTER", "USE", "CALL", "SHOW", "COMMIT", "ROLLBACK", "PRINT", "WHILE", "RETURN", "SAVE" };

    NetworkStream ns;
    MySqlConnection db;
    int packetSize = 4096;
    bool inTran;
    long tranId;
    TdsWriter w;

    public void Run()
    {
        try
        {
            ns = client.GetStream();
            while (ReadMessage() is var (type, status, body) && body != null)
            {
                // On a reset-connection flag only an open transaction is rolled back. SQL Server's
                // reset also clears session state such as temporary tables and SET options, but
                // here the MariaDB session, its user variables included, carries on unchanged.
                if ((status & 0x08) != 0 && inTran) { Exec("ROLLBACK"); inTran = false; }
                w = new TdsWriter();
                switch (type)
                {
                    case 0x12: Send(PreLoginReply()); continue;
                    case 0x10: if (!Login(body)) { Send(w.Finish()); return; } break;
                    case 0x01: Batch(body); break;
                    case 0x03: Rpc(body); break;
                    case 0x0E: TransactionManager(body); break;
                    // An attention is answered with a DONE that acknowledges it, but nothing is
                    // cancelled: each request has already run to the end before the next message
                    // is read.
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                    // Bulk load, as SqlBulkCopy sends it, and every other message type not listed
                    // above get an error here, where SQL Server would serve them.
                    default: w.Error(50000, $"TDS message type 0x{type:X2} is not supported by the stand-in"); w.Done(0xFD, 0x02, 0, 0); break;
                }
                Send(w.Finish());
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine($"stand-in: connection dropped: {e}"); }
        finally
        {
            if (inTran) try { Exec("ROLLBACK"); } catch { }
            db?.Dispose();
            client.Close();
        }
    }

    #region Packets and handshake
    (byte, byte, byte[]) ReadMessage()
    {
        var ms = new MemoryStream(); var head = new byte[8]; byte type = 0, status = 0;
        do
        {
            try { ns.ReadExactly(head); } catch (EndOfStreamException) { return (0, 0, null); }
            if (ms.Length == 0) type = head[0];
            status = head[1];
            var payload = new byte[((head[2] << 8) | head[3]) - 8];
            ns.ReadExactly(payload);
            ms.Write(payload);
        } while ((status & 0x01) == 0);
        return (type, status, ms.ToArray());
    }

    void Send(byte[] data)
    {
        int max = packetSize - 8, id = 1, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var pkt = new byte[n + 8];
            pkt[0] = 0x04; pkt[1] = (byte)(off + n >= data.Length ? 0x01 : 0x00);
            pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8); pkt[5] = 0x33; pkt[6] = (byte)id++;
            Array.Copy(data, off, pkt, 8, n);
            ns.Write(pkt);
            off += n;
        } while (off < data.Length);
    }

    /// <summary>
    /// The reply is the same fixed bytes whatever options the client's PRELOGIN carries. SQL
    /// Server's reply depends on what the client asks for, encryption above all.
    /// </summary>
    static byte[] PreLoginReply()
    {
        // VERSION (10.50.1600), ENCRYPTION 0x02 = not supported (so no TLS), INSTOPT, THREADID (empty), MARS off
        byte[] opts = { 0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF };
        return [.. opts, 10, 50, 0x06, 0x40, 0, 0, 0x02, 0x00, 0x00];
    }

    bool Login(byte[] body)
    {
        var r = new TdsReader(body);
        r.Pos = 8; int wanted = (int)r.U32();
        r.Pos = 68; int dbOff = r.U16(), dbLen = r.U16();
        string database = Encoding.Unicode.GetString(body, dbOff, dbLen * 2);
        var csb = new MySqlConnectionStringBuilder(baseCs)
        { Database = database, AllowUserVariables = true, Pooling = false, ConvertZeroDateTime = true };
        try
        {
            db = new MySqlConnection(csb.ConnectionString);
            db.Open();
        }
        catch (Exception e)
        {
            w.Error(4060, $"Cannot open database \"{database}\" requested by the login: {e.Message}", 11);
            w.Done(0xFD, 0x02, 0, 0);
            return false;
        }
        packetSize = wanted is >= 512 and <= 32767 ? wanted : 4096;
        w.EnvChange(1, database, "master");
        w.EnvChange(7, TypeInfo.Collation, []);
        w.EnvChange(4, packetSize.ToString(), "4096");
        var ack = new TdsWriter();
        // The acknowledgement always names TDS 7.4 and a fixed server version, whatever TDS
        // version the LOGIN7 requests. SQL Server answers with a version both sides support.
        ack.U8(1); ack.Bytes([0x74, 0x00, 0x00, 0x04]); ack.BVarChar("Microsoft SQL Server"); ack.Bytes([10, 50, 0x06, 0x40]);
        w.U8(0xAD); w.U16((int)ack.Ms.Length); w.Bytes(ack.Ms.ToArray());
        w.Done(0xFD, 0, 0, 0);
        return true;
    }
    #endregion

    #region Requests
    static TdsReader SkipHeaders(byte[] body) => new(body, (int)BitConverter.ToUInt32(body, 0));

    void Batch(byte[] body)
    {
        var r = SkipHeaders(body);
        string text = Encoding.Unicode.GetString(body, r.Pos, body.Length - r.Pos);
        Execute(0xFD, () => RunText(text, [], 0xFD), null, null);
    }

    void Rpc(byte[] body)
    {
        var r = SkipHeaders(body);
        while (!r.End)
        {
            int nameLen = r.U16();
            string name = nameLen == 0xFFFF ? null : r.Chars(nameLen);
            int procId = nameLen == 0xFFFF ? r.U16() : 0;
            r.U16(); // option flags
            var ps = new List<Param>();
            Exception bad = null; string notSupplied = null;
            while (!r.End && r.U8() is var len && len is not (0x80 or 0xFF))
            {
                string pname = r.Chars(len);
                byte status = r.U8();
                if ((status & 0x03) == 0x02) notSupplied ??= pname; // fDefaultValue: the client sent no value (C# null)
                try
                {
                    var t = r.ReadTypeInfo();
                    ps.Add(new Param(pname, (status & 0x01) != 0, t, r.ReadValue(t), ps.Count));
                }
                catch (NotSupportedException e) { bad = e; r.Pos = body.Length; }
            }
            var outs = new Dictionary<Param, object>();
            if (notSupplied != null && (procId == 10 || string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))) bad = new InvalidOperationException($"The parameterized query '({(ps.Count > 1 ? Tds.Text(ps[1].Value) : "")}){(ps.Count > 0 ? Tds.Text(ps[0].Value) : "")}' expects the parameter '{notSupplied}', which was not supplied.");
            else if (notSupplied != null) bad = new InvalidOperationException($"Procedure or function '{ProcName(name ?? "")}' expects parameter '{notSupplied}', which was not supplied.");
            if (bad != null) Execute(0xFF, () => throw bad, ps, outs);
            else if (procId == 10 || string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
                Execute(0xFF, () => RunText(ps.Count > 0 ? Tds.Text(ps[0].Value) : "", ps.Skip(2).ToList(), 0xFF, outs), ps, outs);
            else
                Execute(0xFF, () => RunNamed(name ?? $"proc{procId}", ps, outs), ps, outs);
        }
    }

    /// <summary>Runs one request; a failure becomes an ERROR token. RPCs end with RETURNSTATUS, RETURNVALUEs and DONEPROC.</summary>
    void Execute(int doneToken, Func<int> run, List<Param> ps, Dictionary<Param, object> outs)
    {
        int ret = 0; bool failed = false;
        try { ret = run(); }
        catch (MySqlException e) { failed = true; w.Error(e.Number == 1644 ? 50000 : e.Number, e.Message); }
        catch (Exception e) { failed = true; w.Error(50000, e.Message); }
        if (ps == null)
        {
            if (failed || w.Ms.Length == 0) w.Done(0xFD, failed ? 0x02 : 0, 0xC1, 0);
            return;
        }
        w.U8(0x79); w.I32(ret);
        if (!failed)
            foreach (var (p, v) in outs)
            {
                var t = p.Type.ForOutput();
                if (v is string s && !t.Plp && t.Type is 0xE7 or 0xA7 && s.Length * 2 > t.Len) t = TypeInfo.Of(t.Type, 0xFFFF);
                var value = new TdsWriter();
                // An output value that cannot be converted to its declared type goes back as NULL
                // and no error is sent. In SQL Server the value is converted to the parameter's
                // type inside the server, and a value that does not convert raises an error there.
                try { value.Value(t, v); } catch (Exception) { value = new TdsWriter(); value.Value(t, DBNull.Value); } // not convertible: NULL
                w.U8(0xAC); w.U16(p.Ordinal); w.BVarChar(p.Name); w.U8(0x01); w.U32(0); w.U16(0x0001);
                w.WriteType(t); w.Bytes(value.Ms.ToArray());
            }
        w.Done(0xFE, failed ? 0x02 : 0, 0xE0, 0);
    }

    void TransactionManager(byte[] body)
    {
        var r = SkipHeaders(body);
        // Only begin, commit and rollback are served; save points and distributed-transaction
        // requests get an error. The isolation level and name of a begin, and the name and
        // chained-begin flag of a commit or rollback, which follow the request type, are never
        // read, so MariaDB's default isolation applies.
        int req = r.U16();
        var cur = BitConverter.GetBytes(tranId);
        try
        {
            switch (req)
            {
                case 5: Exec("START TRANSACTION"); inTran = true; w.EnvChange(8, BitConverter.GetBytes(++tranId), []); break;
                case 7: Exec("COMMIT"); inTran = false; w.EnvChange(9, [], cur); break;
                case 8: Exec("ROLLBACK"); inTran = false; w.EnvChange(10, [], cur); break;
                default: throw new NotSupportedException($"transaction request {req} is not supported by the stand-in");
            }
            w.Done(0xFD, 0, 0, 0);
        }
        catch (Exception e)
        {
            w.Error(e is MySqlException me ? me.Number : 50000, e.Message);
            w.Done(0xFD, 0x02, 0, 0);
        }
    }
    #endregion

    #region Calls and SQL
    /// <summary>A statement text: a procedure call ("[EXEC] [@r =] Name args") or other T-SQL.</summary>
    int RunText(string text, List<Param> ps, int doneToken, Dictionary<Param, object> outs = null)
    {
        var m = CallRx.Match(text);
        bool hasExec = Regex.IsMatch(text, @"^\s*exec(ute)?\s", RegexOptions.IgnoreCase);
        if (!m.Success || (!hasExec && SqlWords.Contains(Regex.Match(m.Groups[2].Value, @"^\w+").Value)))
        {
            RunSql(text, ps, doneToken);
            return 0;
        }
        var args = new List<Arg>();
        foreach (var raw in SplitArgs(m.Groups[3].Value))
        {
            var am = Regex.Match(raw, @"^(.*?)(?:\s+(OUT|OUTPUT))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string a = am.Groups[1].Value.Trim();
            bool isOut = am.Groups[2].Success;
            if (a.StartsWith('@')) args.Add(new Arg(Find(ps, a), null, isOut));
            else args.Add(new Arg(null, Regex.Replace(a, @"^N'", "'", RegexOptions.IgnoreCase), false));
        }
        Param retParam = m.Groups[1].Success ? Find(ps, m.Groups[1].Value) : null;
        if (retParam != null) args.Add(new Arg(retParam, null, true));
        var results = Call(ProcName(m.Groups[2].Value), args, doneToken);
        object ret = 0;
        foreach (var (arg, v) in results)
        {
            if (arg.P.Output && outs != null) outs[arg.P] = v; // P is never null here
            if (arg.P == retParam) ret = v;
        }
        return ret is null or DBNull ? 0 : Convert.ToInt32(ret is byte[] ? Tds.Text(ret) : ret, CultureInfo.InvariantCulture);
    }

    static Param Find(List<Param> ps, string name) =>
        ps.FirstOrDefault(p => p.Key.Equals(name.Trim().TrimStart('@'), StringComparison.OrdinalIgnoreCase))
        ?? throw new InvalidOperationException($"Must declare the scalar variable \"{name.Trim()}\".");

    static string ProcName(string name) => name.Split('.').Last().Trim().Trim('[', ']');

    static IEnumerable<string> SplitArgs(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) yield break;
        var sb = new StringBuilder(); bool quoted = false;
        foreach (char c in s)
        {
            if (c == '\'') quoted = !quoted;
            if (c == ',' && !quoted) { yield return sb.ToString().Trim(); sb.Clear(); } else sb.Append(c);
        }
        yield return sb.ToString().Trim();
    }

    /// <summary>An RPC by procedure name: named parameters matched to the procedure's (p_ prefix stripped).</summary>
    int RunNamed(string name, List<Param> ps, Dictionary<Param, object> outs)
    {
        string proc = ProcName(name);
        var decl = new List<(string Name, string Mode)>();
        using (var cmd = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() " +
            "AND SPECIFIC_NAME = @n AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db))
        {
            cmd.Parameters.AddWithValue("@n", proc);
            using var r = cmd.ExecuteReader();
            while (r.Read()) decl.Add((r.GetString(0), r.GetString(1)));
        }
        var args = decl.Select(d =>
        {
            string key = Regex.Replace(d.Name, "^p_", "", RegexOptions.IgnoreCase);
            var p = ps.FirstOrDefault(x => x.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                 ?? ps.FirstOrDefault(x => x.Key.Equals(d.Name, StringComparison.OrdinalIgnoreCase));
            return new Arg(p, p == null && d.Mode == "IN" ? "NULL" : null, d.Mode != "IN"); // an unmatched OUT gets a spare variable
        }).ToList();
        foreach (var (arg, v) in Call(proc, args, 0xFF))
            if (arg.P is { Output: true }) outs[arg.P] = v;
        return 0;
    }

    /// <summary>CALL proc(args): OUT arguments through session variables; returns their values after the call.</summary>
    List<(Arg, object)> Call(string proc, List<Arg> args, int doneToken)
    {
        var sql = new StringBuilder($"CALL `{proc.Replace("`", "``")}`(");
        var values = new List<object>();
        var outVars = new List<(Arg, string)>();
        for (int i = 0; i < args.Count; i++)
        {
            var a = args[i];
            if (i > 0) sql.Append(", ");
            if (a.Out) { string v = "@_zo" + i; outVars.Add((a, v)); sql.Append(v); }
            else if (a.P == null) sql.Append(a.Literal);
            else { sql.Append('?'); values.Add(a.P.Value); }
        }
        sql.Append(')');
        if (outVars.Count > 0)
            Exec("SET " + string.Join(", ", outVars.Select(o => o.Item2 + " = ?")), outVars.Select(o => o.Item1.P?.Value ?? DBNull.Value).ToArray());
        using (var cmd = Command(sql.ToString(), values))
        using (var r = cmd.ExecuteReader())
        {
            SendResults(r, doneToken);
            if (r.RecordsAffected > 0) w.Done(doneToken, 0x10, 0xC5, r.RecordsAffected);
        }
        var results = new List<(Arg, object)>();
        if (outVars.Count == 0) return results;
        using (var cmd = Command("SELECT " + string.Join(", ", outVars.Select(o => o.Item2)), []))
        using (var r = cmd.ExecuteReader())
        {
            r.Read();
            for (int i = 0; i < outVars.Count; i++) results.Add((outVars[i].Item1, r.GetValue(i)));
        }
        return results;
    }

    /// <summary>T-SQL (EF's generated statements) translated to MariaDB and run statement by statement.</summary>
    void RunSql(string text, List<Param> ps, int doneToken)
    {
        foreach (var (sql, values) in Translate(text, ps))
        {
            string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
            using var cmd = Command(sql, values);
            using var r = cmd.ExecuteReader();
            SendResults(r, doneToken);
            int curcmd = verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
            if (curcmd != 0) w.Done(doneToken, 0x10, curcmd, Math.Max(0, r.RecordsAffected));
        }
    }

    static readonly Regex TokenRx = new(@"N?'(?:[^']|'')*'|\[(?:[^\]]|\]\])*\]|@@\w+|@[\w@#$]+|\w+|\s+|.", RegexOptions.Singleline);

    static List<(string, List<object>)> Translate(string text, List<Param> ps)
    {
        var stmts = new List<(string, List<object>)>();
        var sb = new StringBuilder(); var values = new List<object>();
        string limit = null, prev = ""; int depth = 0;
        var toks = TokenRx.Matches(text).Select(x => x.Value).ToList();
        void Flush()
        {
            if (sb.ToString().Trim().Length > 0) stmts.Add((sb.ToString().Trim() + (limit != null ? " LIMIT " + limit : ""), values));
            sb.Clear(); values = new List<object>(); limit = null;
        }
        for (int i = 0; i < toks.Count; i++)
        {
            string t = toks[i], u = t.ToUpperInvariant();
            if (string.IsNullOrWhiteSpace(t)) { sb.Append(' '); continue; }
            if (depth == 0 && (t == ";" || (prev == ")" && u is "SELECT" or "INSERT" or "UPDATE" or "DELETE"))) { Flush(); if (t == ";") { prev = ""; continue; } }
            prev = t;
            if (t == "(") depth++;
            if (t == ")") depth--;
            int Next(int j) { while (j < toks.Count && string.IsNullOrWhiteSpace(toks[j])) j++; return j; }
            if (t.StartsWith("N'", StringComparison.OrdinalIgnoreCase)) sb.Append(t[1..]);
            else if (t.StartsWith('\'')) sb.Append(t);
            else if (t.StartsWith('['))
            {
                string id = t[1..^1].Replace("]]", "]");
                int j = Next(i + 1);
                if (id.Equals("dbo", StringComparison.OrdinalIgnoreCase) && j < toks.Count && toks[j] == ".") { i = j; continue; }
                sb.Append('`').Append(id.Replace("`", "``")).Append('`');
            }
            else if (u == "@@ROWCOUNT") sb.Append("ROW_COUNT()");
            else if (u == "@@IDENTITY") sb.Append("LAST_INSERT_ID()");
            else if (t.StartsWith('@') && ps.FirstOrDefault(p => p.Key.Equals(t[1..], StringComparison.OrdinalIgnoreCase)) is { } p)
            { sb.Append('?'); values.Add(p.Value); }
            else if (u == "SCOPE_IDENTITY") sb.Append("LAST_INSERT_ID");
            else if (u == "DBO" && Next(i + 1) is var k && k < toks.Count && toks[k] == ".") i = k;
            else if (u == "TOP")
            {
                int j = Next(i + 1);
                if (toks[j] == "(") { limit = toks[Next(j + 1)]; i = Next(Next(j + 1) + 1); }
                else { limit = toks[j]; i = j; }
            }
            else if (u == "DELETE" && Next(i + 1) is var d && d < toks.Count && !toks[d].Equals("FROM", StringComparison.OrdinalIgnoreCase)) sb.Append("DELETE FROM");
            else sb.Append(t);
        }
        Flush();
        return stmts;
    }

    MySqlCommand Command(string sql, IEnumerable<object> values)
    {
        if (Trace) Console.Error.WriteLine($"[{db.Database}] {sql}");
        if (db.State != System.Data.ConnectionState.Open) { db.Close(); db.Open(); inTran = false; } // MariaDB went away
        var cmd = new MySqlCommand(sql, db) { CommandTimeout = 0 };
        foreach (var v in values) cmd.Parameters.Add(new MySqlParameter { Value = ToMySql(v) });
        return cmd;
    }

    void Exec(string sql, params object[] values)
    {
        using var cmd = Command(sql, values);
        cmd.ExecuteNonQuery();
    }

    static readonly JsonWriterOptions JsonOpts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>A received value as MySqlConnector takes it; a TVP becomes its JSON text (see the header).</summary>
    static object ToMySql(object v)
    {
        switch (v)
        {
            case Guid g: return g.ToString();
            case List<object[]> rows:
                var ms = new MemoryStream();
                using (var j = new Utf8JsonWriter(ms, JsonOpts))
                {
                    j.WriteStartArray();
                    foreach (var row in rows)
                    {
                        j.WriteStartArray();
                        foreach (var c in row)
                            switch (c)
                            {
                                case DBNull: j.WriteNullValue(); break;
                                case bool b: j.WriteNumberValue(b ? 1 : 0); break;
                                case byte or short or int or long: j.WriteNumberValue(Convert.ToInt64(c)); break;
                                case decimal m: j.WriteNumberValue(m); break;
                                case float or double: j.WriteNumberValue(Convert.ToDouble(c)); break;
                                case DateTime d: j.WriteStringValue(d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)); break;
                                case byte[] b: j.WriteStringValue(Convert.ToHexString(b)); break;
                                default: j.WriteStringValue(Tds.Text(c)); break;
                            }
                        j.WriteEndArray();
                    }
                    j.WriteEndArray();
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            default: return v;
        }
    }

    /// <summary>Every result set of a reader: COLMETADATA, ROWs, DONE(INPROC) with the row count.</summary>
    void SendResults(MySqlDataReader r, int doneToken)
    {
        do
        {
            if (r.FieldCount == 0) continue;
            int n = r.FieldCount;
            var rows = new List<object[]>();
            while (r.Read()) { var row = new object[n]; r.GetValues(row); rows.Add(row); }
            var schema = r.GetColumnSchema();
            var types = new TypeInfo[n];
            for (int i = 0; i < n; i++) types[i] = ColumnType(r.GetFieldType(i), schema[i], rows.Select(x => x[i]));
            w.U8(0x81); w.U16(n);
            // Every column is declared nullable, with user type 0, whatever MariaDB reports about
            // it; SQL Server sends each column's real nullability.
            for (int i = 0; i < n; i++) { w.U32(0); w.U16(0x0001); w.WriteType(types[i]); w.BVarChar(r.GetName(i)); }
            foreach (var row in rows)
            {
                w.U8(0xD1);
                for (int i = 0; i < n; i++) w.Value(types[i], row[i]);
            }
            w.Done(doneToken, 0x10, 0xC1, rows.Count);
        } while (r.NextResult());
    }

    static TypeInfo ColumnType(Type t, DbColumn c, IEnumerable<object> values)
    {
        var present = values.Where(v => v is not DBNull);
        if (t == typeof(bool) || (t == typeof(ulong) && c.DataTypeName?.ToUpperInvariant() == "BIT" && c.ColumnSize == 1))
            return TypeInfo.Of(0x68, 1);
        if (t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int) ||
            t == typeof(uint) || t == typeof(long) || t == typeof(ulong))
            return TypeInfo.Of(0x26, present.All(v => Convert.ToDecimal(v) is >= int.MinValue and <= int.MaxValue) ? 4 : 8);
        if (t == typeof(decimal))
        {
            int prec = Math.Clamp(c.NumericPrecision ?? 18, 1, 38), scale = Math.Clamp(c.NumericScale ?? 0, 0, Math.Min(prec, 28));
            return TypeInfo.Of(0x6A, 17, (byte)prec, (byte)scale);
        }
        if (t == typeof(double)) return TypeInfo.Of(0x6D, 8);
        if (t == typeof(float)) return TypeInfo.Of(0x6D, 4);
        if (t == typeof(DateTime)) return TypeInfo.Of(0x6F, 8);
        if (t == typeof(Guid)) return TypeInfo.Of(0x24, 16);
        if (t == typeof(byte[])) return TypeInfo.Of(0xA5, present.Any(v => ((byte[])v).Length > 8000) ? 0xFFFF : 8000);
        return TypeInfo.Of(0xE7, present.Any(v => Tds.Text(v).Length > 4000) ? 0xFFFF : 8000);
    }
    #endregion
}
