// Stand-in for SQL Server (not part of the product): the TDS 7.4 side of one client connection, as much as
// System.Data.SqlClient (Mono) uses: prelogin without TLS, login, SQL batches, RPC (sp_executesql and the
// built-in va_Pager201301), transaction manager requests and attention.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    class W
    {
        readonly MemoryStream m = new MemoryStream();
        public void B(int v) { m.WriteByte((byte)v); }
        public void U16(int v) { B(v); B(v >> 8); }
        public void I32(int v) { U16(v); U16(v >> 16); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Bytes(byte[] b) { m.Write(b, 0, b.Length); }
        public void BVar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public byte[] ToArray() { return m.ToArray(); }

        public void Done(int token, int status, int cmd, long count) { B(token); U16(status); U16(cmd); I64(count); }

        public void Token(int token, W body) { var a = body.ToArray(); B(token); U16(a.Length); Bytes(a); }

        public void Env(int type, byte[] newValue, byte[] oldValue, bool chars)
        {
            var b = new W();
            b.B(type);
            b.B(chars ? newValue.Length / 2 : newValue.Length); b.Bytes(newValue);
            b.B(chars ? oldValue.Length / 2 : oldValue.Length); b.Bytes(oldValue);
            Token(0xE3, b);
        }

        public void Error(string msg)
        {
            var b = new W();
            b.I32(50000); b.B(1); b.B(16); b.USVar(msg); b.BVar("SqlServer"); b.BVar(""); b.I32(1);
            Token(0xAA, b);
        }
    }

    class Session
    {
        // Chinese_PRC_CI_AS: case-insensitive, code page 936 for varchar parameters.
        static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
        static long lastTx;
        readonly TcpClient tcp;
        readonly Stream s;
        readonly Engine eng;
        int size = 4096;
        bool inTx;
        byte[] tx = new byte[8];

        public Session(TcpClient tcp, string dbPath)
        {
            this.tcp = tcp;
            s = tcp.GetStream();
            eng = new Engine(dbPath);
        }

        public void Run()
        {
            try
            {
                byte[] data;
                byte type, status;
                while ((data = Read(out type, out status)) != null)
                {
                    if ((status & 0x08) != 0 && inTx) Rollback();
                    switch (type)
                    {
                        case 0x12: Send(PreLogin()); break;
                        case 0x10: Login(data); break;
                        case 0x01:
                            int hl = BitConverter.ToInt32(data, 0);
                            string sql = Encoding.Unicode.GetString(data, hl, data.Length - hl);
                            Send(Respond(() => eng.Run(sql, new Dictionary<string, object>()), false, status));
                            break;
                        case 0x03: Send(Rpc(data, status)); break;
                        case 0x0E: Send(Tm(data)); break;
                        // Acknowledges the attention at once. Each request has already been
                        // answered in full before the next packet is read, so nothing is
                        // cancelled, unlike SQL Server, which stops the batch still running.
                        case 0x06: var w = new W(); w.Done(0xFD, 0x20, 0, 0); Send(w.ToArray()); break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine("session: " + e); }
            finally
            {
                if (inTx) Rollback();
                eng.Dispose();
                tcp.Close();
            }
        }

        byte[] Read(out byte type, out byte status)
        {
            var ms = new MemoryStream();
            var h = new byte[8];
            type = status = 0;
            for (bool first = true; ; first = false)
            {
                if (!Fill(h)) return null;
                var b = new byte[((h[2] << 8) | h[3]) - 8];
                if (!Fill(b)) return null;
                if (first) { type = h[0]; status = h[1]; }
                ms.Write(b, 0, b.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool Fill(byte[] b)
        {
            for (int o = 0, n; o < b.Length; o += n)
                if ((n = s.Read(b, o, b.Length - o)) <= 0) return false;
            return true;
        }

        void Send(byte[] data)
        {
            int max = size - 8, off = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                // The SPID bytes of every outgoing header are fixed at 51 for all sessions,
                // whereas SQL Server puts each session's own SPID there.
                s.Write(new byte[] { 4, (byte)(off + n >= data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 51, id++, 0 }, 0, 8);
                s.Write(data, off, n);
                off += n;
            } while (off < data.Length);
            s.Flush();
        }

        /// <summary>
        /// Always answers ENCRYPTION = NOT_SUP, so no TLS handshake ever follows. SQL Server, by
        /// contrast, can offer and negotiate TLS during prelogin.
        /// </summary>
        static byte[] PreLogin()
        {
            // VERSION, ENCRYPTION = NOT_SUP, INSTOPT = 0, MARS = 0
            return new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 11, 0, 0x08, 0x34, 0, 0, 2, 0, 0 };
        }

        /// <summary>
        /// Reads only the database name and the requested packet size. The user name and password
        /// are never checked, and the database name is echoed back without checking that it exists,
        /// while SQL Server rejects logins it cannot authenticate or databases it cannot open.
        /// </summary>
        void Login(byte[] d)
        {
            int ib = BitConverter.ToUInt16(d, 68), cch = BitConverter.ToUInt16(d, 70);
            string dbName = cch > 0 ? Encoding.Unicode.GetString(d, ib, cch * 2) : "master";
            var w = new W();
            w.Env(1, Encoding.Unicode.GetBytes(dbName), Encoding.Unicode.GetBytes("master"), true);
            w.Env(7, Collation, new byte[0], false);
            var ack = new W();
            ack.B(1); ack.Bytes(new byte[] { 0x74, 0, 0, 4 }); ack.BVar("SqlServer stand-in"); ack.Bytes(new byte[] { 11, 0, 0x08, 0x34 });
            w.Token(0xAD, ack);
            int want = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(d, 8)));
            w.Env(4, Encoding.Unicode.GetBytes(want.ToString()), Encoding.Unicode.GetBytes("4096"), true);
            w.Done(0xFD, 0, 0, 0);
            Send(w.ToArray());
            size = want;
        }

        byte[] Respond(Func<IEnumerable<Result>> run, bool rpc, byte status)
        {
            var w = new W();
            if ((status & 0x08) != 0) w.Env(18, new byte[0], new byte[0], false);
            try
            {
                foreach (var r in run()) Write(w, r, rpc);
                if (rpc) { w.B(0x79); w.I32(0); }
                w.Done(rpc ? 0xFE : 0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                w.Error(e.Message);
                w.Done(rpc ? 0xFE : 0xFD, 0x02, 0, 0);
            }
            return w.ToArray();
        }

        static void Write(W w, Result r, bool rpc)
        {
            if (r.Cols != null)
            {
                w.B(0x81); w.U16(r.Cols.Length);
                foreach (var c in r.Cols)
                {
                    w.I32(0); w.U16(0x0001);
                    switch (c.Type)
                    {
                        case T.Int1: w.B(0x26); w.B(1); break;
                        case T.Int2: w.B(0x26); w.B(2); break;
                        case T.Int4: w.B(0x26); w.B(4); break;
                        case T.Int8: w.B(0x26); w.B(8); break;
                        case T.Bit: w.B(0x68); w.B(1); break;
                        case T.Dec: w.B(0x6A); w.B(17); w.B(c.Prec); w.B(c.Scale); break;
                        case T.Date: w.B(0x6F); w.B(8); break;
                        default: w.B(0xE7); w.U16(c.Plp ? 0xFFFF : 8000); w.Bytes(Collation); break;
                    }
                    w.BVar(c.Name);
                }
                foreach (var row in r.Rows)
                {
                    w.B(0xD1);
                    for (int i = 0; i < row.Length; i++) Value(w, r.Cols[i], row[i]);
                }
            }
            w.Done(rpc ? 0xFF : 0xFD, 0x01 | (r.Count >= 0 ? 0x10 : 0), r.CurCmd, Math.Max(0, r.Count));
        }

        static void Value(W w, Col c, object v)
        {
            if (v == null)
            {
                if (c.Type != T.Str) w.B(0);
                else if (c.Plp) w.I64(-1);
                else w.U16(0xFFFF);
                return;
            }
            switch (c.Type)
            {
                case T.Int1: w.B(1); w.B((int)(long)v); break;
                case T.Int2: w.B(2); w.U16((int)(long)v); break;
                case T.Int4: w.B(4); w.I32((int)(long)v); break;
                case T.Int8: w.B(8); w.I64((long)v); break;
                case T.Bit: w.B(1); w.B((bool)v ? 1 : 0); break;
                case T.Dec:
                    var bits = decimal.GetBits((decimal)v);
                    var mag = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    mag *= BigInteger.Pow(10, c.Scale - ((bits[3] >> 16) & 0xFF));
                    var mb = mag.ToByteArray(true, false);
                    w.B(17); w.B(bits[3] < 0 ? 0 : 1); w.Bytes(mb); w.Bytes(new byte[16 - mb.Length]);
                    break;
                case T.Date:
                    var dt = (DateTime)v;
                    int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    w.B(8); w.I32(days); w.I32((int)ticks);
                    break;
                default:
                    var b = Encoding.Unicode.GetBytes((string)v);
                    if (!c.Plp) { w.U16(b.Length); w.Bytes(b); break; }
                    w.I64(b.Length);
                    if (b.Length > 0) { w.I32(b.Length); w.Bytes(b); }
                    w.I32(0);
                    break;
            }
        }

        byte[] Rpc(byte[] d, byte status)
        {
            int p = BitConverter.ToInt32(d, 0);
            int nl = BitConverter.ToUInt16(d, p);
            p += 2;
            string proc;
            if (nl == 0xFFFF) { proc = BitConverter.ToUInt16(d, p) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(d, p); p += 2; }
            else { proc = Encoding.Unicode.GetString(d, p, nl * 2); p += nl * 2; }
            p += 2;
            var args = new List<KeyValuePair<string, object>>();
            try
            {
                while (p < d.Length && d[p] != 0xFF && d[p] != 0x80) args.Add(Param(d, ref p));
            }
            catch (Exception e) { return Respond(() => throw e, true, status); }
            proc = proc.Split('.').Last().Trim('[', ']');
            var named = args.Skip(proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) ? 2 : 0)
                .ToDictionary(a => a.Key.TrimStart('@').ToLowerInvariant(), a => a.Value);
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                return Respond(() => eng.Run((string)args[0].Value, named), true, status);
            if (proc.Equals("va_Pager201301", StringComparison.OrdinalIgnoreCase))
                return Respond(() => eng.Pager(named), true, status);
            // Only sp_executesql and va_Pager201301 are handled; any other name gets this error.
            // SQL Server, in contrast, runs every stored procedure defined in the database as well
            // as system procedures such as sp_prepare.
            return Respond(() => throw new Exception("Could not find stored procedure '" + proc + "'."), true, status);
        }

        static KeyValuePair<string, object> Param(byte[] d, ref int p)
        {
            string name = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
            p += 1 + d[p] * 2 + 1;
            byte t = d[p++];
            object v = null;
            int l;
            switch (t)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    p++;
                    l = d[p++];
                    if (l > 0) v = Fixed(t, d, p, l);
                    p += l;
                    break;
                case 0x6A: case 0x6C:
                    p += 2;
                    int scale = d[p++];
                    l = d[p++];
                    if (l > 0)
                    {
                        if (l > 13 && d.Skip(p + 13).Take(l - 13).Any(x => x != 0)) throw new OverflowException("Arithmetic overflow converting a decimal parameter.");
                        var m = new byte[12];
                        Array.Copy(d, p + 1, m, 0, Math.Min(12, l - 1));
                        v = new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), d[p] == 0, (byte)scale);
                    }
                    p += l;
                    break;
                case 0x28: case 0x29: case 0x2A:
                    int sc = t == 0x28 ? 0 : d[p++];
                    l = d[p++];
                    if (l > 0)
                    {
                        long time = 0, days = 0;
                        int tl = t == 0x28 ? 0 : t == 0x29 ? l : l - 3;
                        for (int i = tl - 1; i >= 0; i--) time = (time << 8) | d[p + i];
                        for (int i = 2; i >= 0 && t != 0x29; i--) days = (days << 8) | d[p + tl + i];
                        var ts = new TimeSpan(time * (long)Math.Pow(10, 7 - sc));
                        v = t == 0x29 ? (object)ts.ToString() : new DateTime(1, 1, 1).AddDays(days) + ts;
                    }
                    p += l;
                    break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    int max = BitConverter.ToUInt16(d, p);
                    p += 2;
                    bool chars = t != 0xA5 && t != 0xAD;
                    int lcid = chars ? BitConverter.ToInt32(d, p) & 0xFFFFF : 0;
                    if (chars) p += 5;
                    byte[] b = null;
                    if (max == 0xFFFF)
                    {
                        if (BitConverter.ToInt64(d, p) != -1)
                        {
                            var ms = new MemoryStream();
                            for (p += 8; (l = BitConverter.ToInt32(d, p)) != 0; p += 4 + l) ms.Write(d, p + 4, l);
                            b = ms.ToArray();
                        }
                        p += 4 + (b == null ? 4 : 0);
                    }
                    else
                    {
                        l = BitConverter.ToUInt16(d, p);
                        p += 2;
                        if (l != 0xFFFF) { b = new byte[l]; Array.Copy(d, p, b, 0, l); p += l; }
                    }
                    if (b != null) v = t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(b) : chars ? Ansi(lcid).GetString(b) : (object)b;
                    break;
                case 0x63: case 0x23:
                    p += 4 + 5;
                    l = BitConverter.ToInt32(d, p);
                    p += 4;
                    if (l >= 0) { v = t == 0x63 ? Encoding.Unicode.GetString(d, p, l) : Ansi(BitConverter.ToInt32(d, p - 9) & 0xFFFFF).GetString(d, p, l); p += l; }
                    break;
                default:
                    // Parameter types outside the ones listed above are refused here. SQL Server,
                    // by contrast, accepts every TDS parameter type.
                    throw new NotSupportedException("Parameter type 0x" + t.ToString("X2") + " is not supported.");
            }
            return new KeyValuePair<string, object>(name, v);
        }

        static Encoding Ansi(int lcid)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(lcid == 0x0804 ? 936 : 1252);
        }

        static object Fixed(byte t, byte[] d, int p, int l)
        {
            switch (t)
            {
                case 0x26: return l == 1 ? d[p] : l == 2 ? BitConverter.ToInt16(d, p) : l == 4 ? BitConverter.ToInt32(d, p) : BitConverter.ToInt64(d, p);
                case 0x68: return d[p] != 0 ? 1L : 0L;
                case 0x6D: return l == 4 ? BitConverter.ToSingle(d, p) : BitConverter.ToDouble(d, p);
                case 0x6E: return (l == 4 ? BitConverter.ToInt32(d, p) : ((long)BitConverter.ToInt32(d, p) << 32) | BitConverter.ToUInt32(d, p + 4)) / 10000m;
                case 0x6F:
                    if (l == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, p)).AddMinutes(BitConverter.ToUInt16(d, p + 2));
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, p)).AddTicks((long)Math.Round(BitConverter.ToUInt32(d, p + 4) * (TimeSpan.TicksPerSecond / 300.0)));
                default: return new Guid(d.Skip(p).Take(16).ToArray()).ToString();
            }
        }

        /// <summary>
        /// Reads only the request type and ignores the isolation level carried by a begin request.
        /// Only begin (5), commit (7) and rollback (8) are served, and the rest (such as save point
        /// or promote) return an error, while SQL Server honours the isolation level and supports
        /// those requests.
        /// </summary>
        byte[] Tm(byte[] d)
        {
            int req = BitConverter.ToUInt16(d, BitConverter.ToInt32(d, 0));
            var w = new W();
            try
            {
                if (req == 5)
                {
                    eng.Exec0("BEGIN IMMEDIATE");
                    inTx = true;
                    tx = BitConverter.GetBytes(Interlocked.Increment(ref lastTx));
                    w.Env(8, tx, new byte[0], false);
                }
                else if (req == 7 || req == 8)
                {
                    if (req == 7) eng.Exec0("COMMIT"); else Rollback();
                    inTx = false;
                    w.Env(req == 7 ? 9 : 10, new byte[0], tx, false);
                }
                else throw new NotSupportedException("Transaction request " + req + " is not supported.");
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                w.Error(e.Message);
                w.Done(0xFD, 0x02, 0, 0);
            }
            return w.ToArray();
        }

        void Rollback()
        {
            try { eng.Exec0("ROLLBACK"); } catch (Exception) { }
            inTx = false;
        }
    }
}
