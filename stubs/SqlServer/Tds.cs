// Part of the SQL Server stand-in (stubs/SqlServer): the TDS 7.4 protocol (packets, login, SQL batch, RPC, result tokens).
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStub;

/// <summary>Builds a TDS token stream.</summary>
class TdsOut
{
    public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    public const ushort MORE = 0x01, ERROR = 0x02, COUNT = 0x10;
    public record Col(string Name, SqlType Type);
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly MemoryStream ms = new();
    readonly BinaryWriter w;
    int lastDone = -1;

    public TdsOut() { w = new BinaryWriter(ms, Encoding.Unicode); }
    public byte[] ToArray() => ms.ToArray();

    void BVar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void USVar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    public void Done(byte token, ushort status, ushort cmd, long count)
    {
        lastDone = (int)ms.Position;
        w.Write(token); w.Write(status); w.Write(cmd); w.Write(count);
    }

    /// <summary>Ends a SQL batch: the last DONE loses its MORE bit, or a final DONE is added.</summary>
    public void FinishBatch(bool error)
    {
        var b = ms.GetBuffer();
        if (lastDone >= 0 && lastDone + 13 == ms.Length && b[lastDone] == DONE) b[lastDone + 1] = (byte)(b[lastDone + 1] & ~MORE | (error ? ERROR : 0));
        else Done(DONE, error ? ERROR : (ushort)0, 0, 0);
    }

    public void ReturnStatus(int v) { w.Write((byte)0x79); w.Write(v); }

    public void EnvChange(byte type, string now, string old)
    {
        w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * (now.Length + old.Length)));
        w.Write(type); BVar(now); BVar(old);
    }

    public void EnvCollation()
    {
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
    }

    public void LoginAck()
    {
        const string prog = "Microsoft SQL Server";
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
        // The TDS version and server version sent here are fixed, whatever version the client
        // asked for, whereas SQL Server answers with the TDS version it agrees on with the client.
        w.Write((byte)1); w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVar(prog); w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
    }

    public void Error(SqlErr e)
    {
        string msg = e.Message.Length > 4000 ? e.Message[..4000] : e.Message, server = "SQLSTUB", proc = e.Proc ?? "";
        w.Write((byte)0xAA); w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + proc.Length * 2 + 4));
        // The state is always 1 and the line number always 1, and the server name is fixed, where
        // SQL Server reports the real state, its own name and the line within the batch.
        w.Write(e.Number); w.Write((byte)1); w.Write((byte)e.Class); USVar(msg); BVar(server); BVar(proc); w.Write(1);
    }

    enum K { Int, Bit, Float, Dec, Money, Date, Str }

    static (K kind, int size) Kind(SqlType t) => t.Name switch
    {
        "int" => (K.Int, 4), "bigint" => (K.Int, 8), "smallint" => (K.Int, 2), "bit" => (K.Bit, 1),
        "float" => (K.Float, 8), "money" => (K.Money, 8), "decimal" or "numeric" => (K.Dec, 17),
        _ when t.IsDate => (K.Date, 8),
        _ => (K.Str, t.IsMax ? -1 : Math.Max(1, t.Len) * 2),
    };

    public void Result(List<Col> cols, List<object[]> rows)
    {
        w.Write((byte)0x81); w.Write((ushort)cols.Count);
        foreach (var c in cols)
        {
            w.Write(0); w.Write((ushort)0x0001);
            var (k, size) = Kind(c.Type);
            switch (k)
            {
                case K.Int: w.Write((byte)0x26); w.Write((byte)size); break;
                case K.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case K.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case K.Money: w.Write((byte)0x6E); w.Write((byte)8); break;
                case K.Dec: w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)Math.Clamp(c.Type.Prec, 1, 38)); w.Write((byte)c.Type.Scale); break;
                case K.Date: w.Write((byte)0x6F); w.Write((byte)8); break;
                case K.Str: w.Write((byte)0xE7); w.Write((ushort)(size < 0 ? 0xFFFF : Math.Min(size, 8000))); w.Write(Collation); break;
            }
            BVar(c.Name ?? "");
        }
        foreach (var r in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i].Type, Conv.Out(r[i], cols[i].Type));
        }
    }

    void Value(SqlType t, object v)
    {
        var (k, size) = Kind(t);
        if (v == null)
        {
            if (k is K.Str) { if (size < 0) w.Write(ulong.MaxValue); else w.Write(ushort.MaxValue); }
            else w.Write((byte)0);
            return;
        }
        switch (k)
        {
            case K.Int:
                w.Write((byte)size);
                long l = Convert.ToInt64(v);
                if (size == 2) w.Write((short)l); else if (size == 4) w.Write((int)l); else w.Write(l);
                break;
            case K.Bit: w.Write((byte)1); w.Write((bool)v ? (byte)1 : (byte)0); break;
            case K.Float: w.Write((byte)8); w.Write((double)v); break;
            case K.Money:
                var m = (long)Math.Round((decimal)v * 10000m);
                w.Write((byte)8); w.Write((int)(m >> 32)); w.Write((uint)m);
                break;
            case K.Dec:
                {
                    var d = (decimal)v;
                    var mag = BigInteger.Abs(new BigInteger(decimal.Round(d, t.Scale) * (decimal)Math.Pow(10, t.Scale)));
                    var bytes = new byte[16];
                    mag.TryWriteBytes(bytes, out _, isUnsigned: true);
                    w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1)); w.Write(bytes);
                    break;
                }
            case K.Date:
                {
                    var d = (DateTime)v;
                    int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                    long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                    break;
                }
            default:
                var data = Encoding.Unicode.GetBytes((string)v);
                if (size < 0)
                {
                    w.Write((ulong)data.Length);
                    if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                    w.Write(0);
                }
                else
                {
                    if (data.Length > size) data = data[..size];
                    w.Write((ushort)data.Length); w.Write(data);
                }
                break;
        }
    }
}

/// <summary>One client connection.</summary>
class TdsConnection(TcpClient client, int spid)
{
    readonly NetworkStream net = client.GetStream();
    readonly Session session = new();
    int packetSize = 4096;
    bool reset;   // RESETCONNECTION (a pooled connection taken again)

    public void Run()
    {
        try
        {
            client.NoDelay = true;
            while (Read() is var (type, data))
            {
                // Only the identity and the row count are cleared on reset, whereas SQL Server's
                // connection reset also drops temporary tables and restores SET options and other
                // session state.
                if (reset) { session.Identity = null; session.RowCount = 0; }
                switch (type)
                {
                    case 0x12: Send(PreLogin()); break;
                    case 0x10: Send(Login(data)); break;
                    case 0x01: Request(data, false); break;
                    case 0x03: Request(data, true); break;
                    // Attention (cancel) packets land here and close the connection, whereas SQL
                    // Server answers them with a DONE token carrying the attention flag.
                    default: throw new IOException($"unexpected TDS packet type {type}");
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException or EndOfStreamException) { }
        finally { client.Close(); }
    }

    void ReadExact(byte[] b, int n)
    {
        for (int got = 0; got < n;)
        {
            int r = net.Read(b, got, n - got);
            if (r <= 0) throw new EndOfStreamException("client closed the connection");
            got += r;
        }
    }

    /// <summary>Reads one message (packets up to end-of-message); null when the client has gone.</summary>
    (byte, byte[])? Read()
    {
        var msg = new MemoryStream();
        var h = new byte[8];
        byte type;
        while (true)
        {
            try { ReadExact(h, 8); } catch (EndOfStreamException) when (msg.Length == 0) { return null; }
            type = h[0];
            if (msg.Length == 0) reset = (h[1] & 0x18) != 0;
            int len = h[2] << 8 | h[3];
            var body = new byte[len - 8];
            ReadExact(body, body.Length);
            msg.Write(body);
            if ((h[1] & 1) != 0) return (type, msg.ToArray());
        }
    }

    void Send(byte[] data)
    {
        int max = packetSize - 8;
        byte id = 1;
        var buf = new MemoryStream();
        for (int off = 0; off < data.Length || off == 0; off += max)
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n >= data.Length;
            buf.Write([0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, id++, 0]);
            buf.Write(data, off, n);
            if (last) break;
        }
        net.Write(buf.GetBuffer(), 0, (int)buf.Length);
    }

    static byte[] PreLogin()
    {
        // VERSION, ENCRYPTION (ENCRYPT_NOT_SUP), INSTOPT, THREADID, MARS
        var opts = new (byte token, byte[] data)[] { (0, [15, 0, 0x07, 0xD0, 0, 0]), (1, [2]), (2, [0]), (3, []), (4, [0]) };
        // Unlike SQL Server, which can negotiate TLS during pre-login, this always answers that
        // encryption is not supported, and a client that requires encryption cannot go on.
        var ms = new MemoryStream();
        int off = opts.Length * 5 + 1;
        foreach (var (t, d) in opts) { ms.Write([t, (byte)(off >> 8), (byte)off, (byte)(d.Length >> 8), (byte)d.Length]); off += d.Length; }
        ms.WriteByte(0xFF);
        foreach (var (_, d) in opts) ms.Write(d);
        return ms.ToArray();
    }

    byte[] Login(byte[] d)
    {
        // User name and password are never read or checked, so every login succeeds; SQL Server
        // authenticates and rejects bad credentials with error 18456.
        int requested = BitConverter.ToInt32(d, 8);
        int dbOff = BitConverter.ToUInt16(d, 68), dbLen = BitConverter.ToUInt16(d, 70);
        // The requested database is taken as is, without the existence check by which SQL Server
        // fails the login with error 4060.
        var db = dbLen > 0 ? Encoding.Unicode.GetString(d, dbOff, dbLen * 2) : "master";
        var o = new TdsOut();
        o.EnvChange(1, db, "master");
        o.EnvCollation();
        o.EnvChange(2, "us_english", "");
        int size = requested is >= 512 and <= 32767 ? requested : 4096;
        o.EnvChange(4, size.ToString(), "4096");
        o.LoginAck();
        o.Done(TdsOut.DONE, 0, 0, 0);
        var bytes = o.ToArray();
        packetSize = size;
        return bytes;
    }

    void Request(byte[] d, bool rpc)
    {
        var o = new TdsOut();
        var r = new Reader(d);
        r.Pos = BitConverter.ToInt32(d, 0);   // skip ALL_HEADERS
        // One global lock runs every request in turn, whereas SQL Server executes sessions
        // concurrently.
        lock (Db.Lock)
        {
            Db.Current = session;
            var e = new Engine(o, session, rpc);
            try
            {
                if (!rpc) RunSafe(o, () => { e.RunBatch(Encoding.Unicode.GetString(d, r.Pos, d.Length - r.Pos), new Frame()); return 0; }, true);
                else
                    while (r.Pos < d.Length)
                    {
                        var (name, pars) = r.Rpc();
                        RunSafe(o, () =>
                        {
                            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                            {
                                if (pars.Count == 0) throw new SqlErr("Procedure expects parameter '@statement'.", 201);
                                var f = new Frame();
                                foreach (var p in pars.Skip(2)) f.Vars[Translator.VarKey(p.Name)] = new Var(p.Type, p.Value);
                                e.RunBatch(Conv.Str(pars[0].Value), f);
                                return 0;
                            }
                            var proc = name.Split('.').Last().Trim('[', ']');
                            return e.Call(proc, pars.Select(p => new Arg(p.Name == "" ? null : p.Name, p.Value, p.Default)).ToList());
                        }, false);
                        if (r.Pos < d.Length && d[r.Pos] is 0xFF or 0x80) r.Pos++;
                    }
            }
            finally { Db.Current = null; }
        }
        Send(o.ToArray());
    }

    /// <summary>Runs a batch or one RPC; a failure becomes an ERROR token; the closing DONE / RETURNSTATUS + DONEPROC follow.</summary>
    static void RunSafe(TdsOut o, Func<int> call, bool isBatch)
    {
        bool err = false;
        int ret = 0;
        try { ret = call(); }
        catch (Exception x)
        {
            var se = x as SqlErr ?? new SqlErr(x.Message);
            if (x is not SqlErr) Console.Error.WriteLine("SqlServer: " + x);
            o.Error(se);
            err = true;
        }
        if (isBatch) o.FinishBatch(err);
        else
        {
            if (!err) o.ReturnStatus(ret);
            o.Done(TdsOut.DONEPROC, err ? TdsOut.ERROR : (ushort)0, 0xE0, 0);
        }
    }

    /// <summary>Reads RPC requests.</summary>
    class Reader(byte[] d)
    {
        public int Pos;
        byte U8() => d[Pos++];
        ushort U16() { var v = BitConverter.ToUInt16(d, Pos); Pos += 2; return v; }
        int I32() { var v = BitConverter.ToInt32(d, Pos); Pos += 4; return v; }
        byte[] Bytes(int n) { var b = d[Pos..(Pos + n)]; Pos += n; return b; }
        string UStr(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

        public record Param(string Name, SqlType Type, object Value, bool Default);

        public (string, List<Param>) Rpc()
        {
            int n = U16();
            // Only procedure ID 10 is mapped; SQL Server also accepts the other well-known IDs,
            // such as those of sp_prepare and sp_execute, which here become unknown names.
            var name = n == 0xFFFF ? U16() switch { 10 => "sp_executesql", var id => "proc#" + id } : UStr(n);
            U16();   // option flags
            var pars = new List<Param>();
            while (Pos < d.Length && d[Pos] != 0xFF && d[Pos] != 0x80)
            {
                var pn = UStr(U8());
                var status = U8();
                var (t, v) = TypedValue();
                pars.Add(new Param(pn, t, v, (status & 0x02) != 0));
            }
            return (name, pars);
        }

        (SqlType, object) TypedValue()
        {
            byte type = U8();
            switch (type)
            {
                case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F:
                    {
                        U8();
                        int len = U8();
                        if (len == 0) return (type switch { 0x26 => SqlType.Int, 0x68 => SqlType.Bit, 0x6D => SqlType.Float, 0x6E => SqlType.Money, _ => SqlType.DateTime }, null);
                        var b = Bytes(len);
                        return type switch
                        {
                            0x26 => (len == 8 ? SqlType.BigInt : SqlType.Int, len switch { 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) }),
                            0x68 => (SqlType.Bit, b[0] != 0 ? 1L : 0L),
                            0x6D => (SqlType.Float, BitConverter.ToDouble(b)),
                            0x6E => (SqlType.Money, Money(b)),
                            _ => (SqlType.DateTime, DateTimeValue(b)),
                        };
                    }
                case 0x6C:
                    {
                        U8();
                        int prec = U8(), scale = U8(), len = U8();
                        var t = new SqlType("decimal", 0, prec, scale);
                        if (len == 0) return (t, null);
                        bool pos = U8() == 1;
                        var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                        // Decimal parameters become double here, where SQL Server keeps their
                        // exact decimal value.
                        return (t, (pos ? 1 : -1) * (double)mag / Math.Pow(10, scale));
                    }
                case 0xE7:
                    {
                        int max = U16();
                        Bytes(5);
                        var t = new SqlType("nvarchar", max == 0xFFFF ? -1 : max / 2);
                        byte[] data;
                        if (max == 0xFFFF)
                        {
                            ulong total = BitConverter.ToUInt64(Bytes(8));
                            if (total == ulong.MaxValue) return (t, null);
                            var ms = new MemoryStream();
                            for (int chunk; (chunk = I32()) != 0;) ms.Write(Bytes(chunk));
                            data = ms.ToArray();
                        }
                        else
                        {
                            int len = U16();
                            if (len == 0xFFFF) return (t, null);
                            data = Bytes(len);
                        }
                        return (t, Encoding.Unicode.GetString(data));
                    }
                default: throw new SqlErr($"The SQL Server stand-in cannot read RPC parameters of TDS type 0x{type:X2}.", 8016);
            }
        }

        static double Money(byte[] b) => ((long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000.0;

        static string DateTimeValue(byte[] b) =>
            Conv.Date(new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3)));
    }
}
