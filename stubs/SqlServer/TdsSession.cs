// Stand-in for SQL Server: one client connection speaking TDS 7.4 without TLS (prelogin, login,
// SQL batches, RPC sp_executesql, transaction manager requests, attention). Statements go to
// PostgreSQL through Npgsql; rows come back as TDS tokens with SQL Server's types.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    internal sealed class TdsSession
    {
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        private static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        private readonly TcpClient client;
        private readonly NetworkStream net;
        private readonly MemoryStream o = new MemoryStream();
        private int packetSize = 4096;
        private NpgsqlConnection pg;
        private NpgsqlTransaction tx;
        private string database;
        private bool noCount, fmtOnly;
        private long txId;

        public TdsSession(TcpClient client)
        {
            this.client = client;
            net = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte[] d = Read(out byte type, out bool reset);
                    if (d == null) break;
                    if (reset)
                    {
                        tx?.Rollback();
                        tx = null;
                        noCount = fmtOnly = false;
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10:
                            if (!Login(d)) { Send(); return; }
                            break;
                        case 0x01:
                            bool ok = Execute(Encoding.Unicode.GetString(d, I32(d, 0), d.Length - I32(d, 0)), new List<NpgsqlParameter>(), 0xFD);
                            Done(0xFD, ok ? 0 : 2, 0, 0);
                            break;
                        case 0x03: Rpc(d); break;
                        case 0x0E: Tm(d); break;
                        case 0x06: Done(0xFD, 0x20, 0, 0); break;
                    }
                    Send();
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally
            {
                pg?.Dispose();
                client.Close();
            }
        }

        // ---- packets and token writing ----

        private byte[] Read(out byte type, out bool reset)
        {
            var ms = new MemoryStream();
            type = 0;
            reset = false;
            while (true)
            {
                byte[] h = ReadExact(8);
                if (h == null) return null;
                type = h[0];
                reset |= (h[1] & 0x08) != 0;
                byte[] body = ReadExact(((h[2] << 8) | h[3]) - 8);
                if (body == null) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        private byte[] ReadExact(int n)
        {
            var b = new byte[n];
            for (int r = 0; r < n;)
            {
                int k = net.Read(b, r, n - r);
                if (k <= 0) return null;
                r += k;
            }
            return b;
        }

        // The whole reply goes out in one write: Mono's client reads a packet's body right after its
        // header and fails when the body comes later.
        private void Send()
        {
            byte[] d = o.ToArray();
            o.SetLength(0);
            int max = packetSize - 8;
            var all = new MemoryStream();
            byte id = 1;
            for (int pos = 0; ; pos += max)
            {
                int n = Math.Min(max, d.Length - pos);
                bool last = pos + n >= d.Length;
                all.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 }, 0, 8);
                all.Write(d, pos, n);
                if (last) break;
            }
            net.Write(all.GetBuffer(), 0, (int)all.Length);
        }

        private void W(params byte[] b) => o.Write(b, 0, b.Length);
        private void W16(int v) => W((byte)v, (byte)(v >> 8));
        private void W32(long v) => W(BitConverter.GetBytes((int)v));
        private void W64(long v) => W(BitConverter.GetBytes(v));
        private void BVarChar(string s) { W((byte)s.Length); W(Encoding.Unicode.GetBytes(s)); }
        private void UsVarChar(string s) { W16(s.Length); W(Encoding.Unicode.GetBytes(s)); }
        private static int U16(byte[] d, int p) => d[p] | (d[p + 1] << 8);
        private static int I32(byte[] d, int p) => BitConverter.ToInt32(d, p);

        private void Done(byte token, int status, int curCmd, long count)
        {
            W(token);
            W16(status);
            W16(curCmd);
            W64(count);
        }

        private void Error(int number, byte cls, string message)
        {
            W(0xAA);
            W16(4 + 1 + 1 + 2 + message.Length * 2 + 1 + 1 + 4);
            W32(number);
            W(1, cls);
            UsVarChar(message);
            BVarChar("");
            BVarChar("");
            W32(1);
        }

        private void EnvChange(byte type, string now, string old)
        {
            W(0xE3);
            W16(3 + 2 * (now.Length + old.Length));
            W(type);
            BVarChar(now);
            BVarChar(old);
        }

        private void EnvChange(byte type, byte[] now, byte[] old)
        {
            W(0xE3);
            W16(3 + now.Length + old.Length);
            W(type, (byte)now.Length);
            W(now);
            W((byte)old.Length);
            W(old);
        }

        // ---- login ----

        private void PreLogin()
        {
            // VERSION, ENCRYPTION = not supported, INSTOPT, THREADID (empty), MARS off.
            W(0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF);
            W(15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0);
        }

        private bool Login(byte[] d)
        {
            packetSize = Math.Max(512, Math.Min(32767, I32(d, 8)));
            string db = Encoding.Unicode.GetString(d, U16(d, 68), U16(d, 70) * 2);
            if (db.Length == 0) db = "master";
            if (!Program.DatabaseExists(db))
            {
                Error(4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
                Done(0xFD, 2, 0, 0);
                return false;
            }
            Open(db);
            EnvChange(1, db, "master");
            EnvChange(7, Collation, new byte[0]);
            EnvChange(4, packetSize.ToString(), "4096");
            const string name = "SQL Server stand-in";
            W(0xAD);
            W16(1 + 4 + 1 + name.Length * 2 + 4);
            W(1, 0x74, 0, 0, 0x04);
            BVarChar(name);
            W(15, 0, 0x07, 0xD0);
            Done(0xFD, 0, 0, 0);
            return true;
        }

        private void Open(string db)
        {
            pg?.Dispose();
            pg = new NpgsqlConnection(Program.ConnectionString(db));
            pg.Open();
            database = db;
        }

        // ---- transactions ----

        private void Tm(byte[] d)
        {
            int p = I32(d, 0);
            int request = U16(d, p);
            p += 2;
            if (request == 5) Begin();
            else if (request == 7) Commit();
            else if (request == 8 && d[p] > 0) tx?.Rollback(Encoding.Unicode.GetString(d, p + 1, d[p] * 2));
            else if (request == 8) Rollback();
            else if (request == 9) tx?.Save(Encoding.Unicode.GetString(d, p + 1, d[p] * 2));
            Done(0xFD, 0, 0, 0);
        }

        private void Begin()
        {
            // A second BEGIN TRAN while a transaction is open does nothing here, so transactions
            // never nest. SQL Server nests them and raises @@TRANCOUNT, and an inner COMMIT only
            // lowers that count. Here the first COMMIT always ends the whole transaction.
            if (tx != null) return;
            tx = pg.BeginTransaction();
            EnvChange(8, BitConverter.GetBytes(++txId), new byte[0]);
        }

        private void Commit()
        {
            // With no open transaction, COMMIT still sends a commit ENVCHANGE and raises no error.
            // SQL Server instead raises error 3902 because the COMMIT has no matching BEGIN
            // TRANSACTION.
            tx?.Commit();
            tx = null;
            EnvChange(9, new byte[0], BitConverter.GetBytes(txId));
        }

        private void Rollback()
        {
            // With no open transaction, ROLLBACK still sends a rollback ENVCHANGE without an
            // error. SQL Server instead raises error 3903 because the ROLLBACK has no matching
            // BEGIN TRANSACTION.
            tx?.Rollback();
            tx = null;
            EnvChange(10, new byte[0], BitConverter.GetBytes(txId));
        }

        // ---- statements ----

        private static int Number(string sqlState)
        {
            switch (sqlState)
            {
                case "42601": return 102;
                case "42P01": return 208;
                case "42703": return 207;
                case "23505": return 2627;
                case "23502": return 515;
                case "23503": return 547;
                case "22012": return 8134;
                case "42883": return 195;
                case "3D000": return 4060;
                case "42P04": return 1801;
                case "42P07": return 2714;
                case "22001": return 8152;
                default: return 50000;
            }
        }

        // Runs a batch statement by statement and stops at the first error, as a batch abort.
        private bool Execute(string sql, List<NpgsqlParameter> ps, byte doneToken)
        {
            // Here any error ends the rest of the batch. In SQL Server, many errors end only the
            // failing statement unless XACT_ABORT is on, such as a duplicate key or a NOT NULL
            // violation, and the batch then goes on with the next statement.
            try
            {
                foreach (Statement st in TSqlTranslator.Translate(sql))
                {
                    if (!Special(st)) Run(st, ps, doneToken);
                    else Done(doneToken, 1, 0, 0);
                }
                return true;
            }
            catch (PostgresException e)
            {
                Error(Number(e.SqlState), 16, e.MessageText);
            }
            catch (Exception e) when (!(e is IOException))
            {
                Error(50000, 16, e.Message);
            }
            Done(doneToken, 3, 0, 0);
            return false;
        }

        // SET options, transaction statements, CREATE/DROP DATABASE and USE are the stand-in's own.
        private bool Special(Statement st)
        {
            var w = st.Words;
            string a = w[0], b = w.Count > 1 ? w[1] : "";
            if (a == "set" && b.StartsWith("@")) throw new NotSupportedException("Variables are not supported by the SQL Server stand-in.");
            // Only NOCOUNT and FMTONLY are kept. Every other SET option is accepted and ignored,
            // so XACT_ABORT, ANSI_NULLS and similar options change nothing here, unlike in SQL
            // Server.
            if (a == "set" && b == "nocount") noCount = w[2] == "on";
            else if (a == "set" && b == "fmtonly") fmtOnly = w[2] == "on";
            else if (a == "set") { }
            else if (a == "begin" && b.StartsWith("tran")) Begin();
            else if (a == "commit" && (b == "" || b.StartsWith("tran") || b == "work")) Commit();
            else if (a == "rollback" && (b == "" || b.StartsWith("tran") || b == "work")) Rollback();
            else if (a == "create" && b == "database") Program.CreateDatabase(w[2]);
            else if (a == "drop" && b == "database")
            {
                if (!w.Contains("exists") || Program.DatabaseExists(w[w.Count - 1])) Program.DropDatabase(w[w.Count - 1]);
            }
            else if (a == "use")
            {
                string old = database;
                Open(b);
                EnvChange(1, b, old);
            }
            else return false;
            return true;
        }

        private void Run(Statement st, List<NpgsqlParameter> ps, byte doneToken)
        {
            using (var cmd = new NpgsqlCommand(st.Sql, pg, tx))
            {
                foreach (var p in ps) cmd.Parameters.Add(p.Clone());
                tx?.Save("stmt");
                try
                {
                    bool results = false;
                    using (var r = cmd.ExecuteReader(fmtOnly ? CommandBehavior.SchemaOnly : CommandBehavior.Default))
                    {
                        do
                        {
                            if (r.FieldCount > 0)
                            {
                                SendResult(r, doneToken, st.Names);
                                results = true;
                            }
                        } while (r.NextResult());
                        string a = st.Words[0];
                        if (a == "insert" || a == "update" || a == "delete" || a == "merge")
                            Done(doneToken, noCount ? 1 : 0x11, 0xC3, Math.Max(0, r.RecordsAffected));
                        else if (!results)
                            Done(doneToken, 1, 0, 0);
                    }
                    tx?.Release("stmt");
                }
                catch (PostgresException)
                {
                    tx?.Rollback("stmt");
                    throw;
                }
            }
        }

        // ---- result sets ----

        private sealed class Column
        {
            public string Name;
            public Type Type;
            public int Length, Precision = 38, Scale;
            public bool Date, Plp;
        }

        private void SendResult(NpgsqlDataReader r, byte doneToken, Dictionary<string, string> names)
        {
            int n = r.FieldCount;
            var rows = new List<object[]>();
            while (r.Read())
            {
                var v = new object[n];
                r.GetValues(v);
                rows.Add(v);
            }
            var cols = new Column[n];
            for (int i = 0; i < n; i++)
            {
                string name = r.GetName(i), dt = r.GetDataTypeName(i);
                var c = cols[i] = new Column { Name = name == "?column?" ? "" : names.TryGetValue(name, out var nm) || TSqlTranslator.NameCase.TryGetValue(name, out nm) ? nm : name, Type = r.GetFieldType(i) };
                c.Date = dt == "date";
                int open = dt.IndexOf('('), comma = dt.IndexOf(',');
                if (open > 0 && c.Type == typeof(decimal) && comma > 0)
                {
                    c.Precision = int.Parse(dt.Substring(open + 1, comma - open - 1));
                    c.Scale = int.Parse(dt.Substring(comma + 1, dt.IndexOf(')') - comma - 1));
                }
                else if (c.Type == typeof(decimal))
                    c.Scale = rows.Select(row => row[i] is decimal m ? (decimal.GetBits(m)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
                else if (c.Type == typeof(byte[]))
                    c.Plp = rows.Any(row => row[i] is byte[] b && b.Length > 8000);
                else if (c.Type != typeof(bool) && c.Type != typeof(short) && c.Type != typeof(int) && c.Type != typeof(long) && c.Type != typeof(float)
                         && c.Type != typeof(double) && c.Type != typeof(DateTime) && c.Type != typeof(Guid))
                {
                    c.Type = typeof(string);
                    c.Length = open > 0 ? int.Parse(dt.Substring(open + 1, dt.IndexOf(')') - open - 1)) : 4000;
                    c.Plp = c.Length > 4000 || rows.Any(row => row[i] != null && !(row[i] is DBNull) && row[i].ToString().Length > 4000);
                }
            }

            W(0x81);
            W16(n);
            foreach (var c in cols)
            {
                W32(0);
                W16(0x09); // nullable, updatable unknown
                WriteTypeInfo(c);
                BVarChar(c.Name);
            }
            foreach (var row in rows)
            {
                W(0xD1);
                for (int i = 0; i < n; i++) WriteValue(cols[i], row[i]);
            }
            Done(doneToken, noCount ? 1 : 0x11, 0xC1, rows.Count);
        }

        private void WriteTypeInfo(Column c)
        {
            Type t = c.Type;
            if (t == typeof(int)) W(0x26, 4);
            else if (t == typeof(long)) W(0x26, 8);
            else if (t == typeof(short)) W(0x26, 2);
            else if (t == typeof(bool)) W(0x68, 1);
            else if (t == typeof(double)) W(0x6D, 8);
            else if (t == typeof(float)) W(0x6D, 4);
            else if (t == typeof(decimal)) W(0x6C, 17, (byte)c.Precision, (byte)c.Scale);
            else if (t == typeof(DateTime) && c.Date) W(0x28);
            else if (t == typeof(DateTime)) W(0x6F, 8);
            else if (t == typeof(Guid)) W(0x24, 16);
            else if (t == typeof(byte[])) { W(0xA5); W16(c.Plp ? 0xFFFF : 8000); }
            else { W(0xE7); W16(c.Plp ? 0xFFFF : c.Length * 2); W(Collation); }
        }

        private void WriteValue(Column c, object v)
        {
            Type t = c.Type;
            bool isNull = v == null || v is DBNull;
            if (t == typeof(string) || t == typeof(byte[]))
            {
                byte[] b = isNull ? null : v as byte[] ?? Encoding.Unicode.GetBytes(v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff") : v.ToString());
                if (!c.Plp)
                {
                    W16(isNull ? 0xFFFF : b.Length);
                    if (!isNull) W(b);
                }
                else if (isNull) W64(-1);
                else
                {
                    W64(b.Length);
                    if (b.Length > 0) { W32(b.Length); W(b); }
                    W32(0);
                }
                return;
            }
            if (isNull) { W(0); return; }
            if (t == typeof(int)) { W(4); W32((int)v); }
            else if (t == typeof(long)) { W(8); W64((long)v); }
            else if (t == typeof(short)) { W(2); W16((short)v); }
            else if (t == typeof(bool)) W(1, (byte)((bool)v ? 1 : 0));
            else if (t == typeof(double)) { W(8); W(BitConverter.GetBytes((double)v)); }
            else if (t == typeof(float)) { W(4); W(BitConverter.GetBytes((float)v)); }
            else if (t == typeof(Guid)) { W(16); W(((Guid)v).ToByteArray()); }
            else if (t == typeof(decimal))
            {
                decimal m = (decimal)v;
                int[] bits = decimal.GetBits(m);
                int scale = (bits[3] >> 16) & 0xFF;
                var mant = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
                mant = scale <= c.Scale ? mant * BigInteger.Pow(10, c.Scale - scale) : mant / BigInteger.Pow(10, scale - c.Scale);
                var mag = new byte[16];
                byte[] raw = mant.ToByteArray();
                Array.Copy(raw, mag, Math.Min(16, raw.Length));
                W(17, (byte)(bits[3] < 0 ? 0 : 1));
                W(mag);
            }
            else if (c.Date)
            {
                int days = (((DateTime)v).Date - DateTime.MinValue).Days;
                W(3, (byte)days, (byte)(days >> 8), (byte)(days >> 16));
            }
            else
            {
                var d = (DateTime)v;
                int days = (d.Date - Base1900).Days;
                long ticks = (long)Math.Round(d.TimeOfDay.Ticks / 10000.0 * 0.3);
                if (ticks >= 25920000) { days++; ticks = 0; }
                W(8);
                W32(days);
                W32(ticks);
            }
        }

        // ---- RPC: sp_executesql ----

        private void Rpc(byte[] d)
        {
            int p = I32(d, 0);
            while (p < d.Length)
            {
                int nameLength = U16(d, p), procId = -1;
                string name = null;
                p += 2;
                if (nameLength == 0xFFFF) { procId = U16(d, p); p += 2; }
                else { name = Encoding.Unicode.GetString(d, p, nameLength * 2); p += nameLength * 2; }
                p += 2;
                var ps = new List<NpgsqlParameter>();
                while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF)
                {
                    int nl = d[p++];
                    string pn = Encoding.Unicode.GetString(d, p, nl * 2);
                    p += nl * 2 + 1;
                    var prm = ReadParameter(d, ref p);
                    prm.ParameterName = pn.TrimStart('@');
                    ps.Add(prm);
                }
                bool more = p < d.Length;
                if (more) p++;
                // Only sp_executesql is run, named or given as procedure id 10. SQL Server also
                // runs other procedures by id, such as sp_prepare and sp_execute, but here those
                // and any named procedure get error 2812. The second parameter, the declaration
                // string, is skipped, so each value keeps the type from its own TDS type info. SQL
                // Server would convert it to the declared type.
                bool ok = false;
                if (procId == 10 || string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
                    ok = Execute((string)ps[0].Value, ps.Skip(2).ToList(), 0xFF);
                else
                    Error(2812, 16, "Could not find stored procedure '" + (name ?? procId.ToString()) + "'.");
                W(0x79);
                W32(0);
                Done(0xFE, (more ? 1 : 0) | (ok ? 0 : 2), 0, 0);
            }
        }

        private static NpgsqlParameter ReadParameter(byte[] d, ref int p)
        {
            byte t = d[p++];
            int len, scale = 0, fixedLen = -1, maxLen = 0;
            object v;
            NpgsqlDbType type;
            switch (t)
            {
                case 0x30: case 0x34: case 0x38: case 0x7F: case 0x32: case 0x3B: case 0x3E: case 0x3C: case 0x7A: case 0x3D:
                    // Fixed-length types carry no length; they are read as their nullable forms.
                    maxLen = fixedLen = t == 0x30 || t == 0x32 ? 1 : t == 0x34 ? 2 : t == 0x38 || t == 0x3B || t == 0x7A ? 4 : 8;
                    t = t == 0x32 ? (byte)0x68 : t == 0x3B || t == 0x3E ? (byte)0x6D : t == 0x3C || t == 0x7A ? (byte)0x6E : t == 0x3D ? (byte)0x6F : (byte)0x26;
                    break;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    maxLen = d[p++];
                    break;
                case 0x6A: case 0x6C:
                    scale = d[p + 2];
                    p += 3;
                    break;
                case 0x29: case 0x2A:
                    scale = d[p++];
                    break;
            }
            int ValueLength(ref int q) => fixedLen >= 0 ? fixedLen : d[q++];
            switch (t)
            {
                case 0x26:
                    len = ValueLength(ref p);
                    type = maxLen == 8 ? NpgsqlDbType.Bigint : maxLen == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
                    v = len == 0 ? null : len == 1 ? d[p] : len == 2 ? BitConverter.ToInt16(d, p) : len == 4 ? BitConverter.ToInt32(d, p) : (object)BitConverter.ToInt64(d, p);
                    if (len == 1) v = (short)(byte)v;
                    break;
                case 0x68:
                    len = ValueLength(ref p);
                    type = NpgsqlDbType.Boolean;
                    v = len == 0 ? null : (object)(d[p] != 0);
                    break;
                case 0x6D:
                    len = ValueLength(ref p);
                    type = maxLen == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double;
                    v = len == 0 ? null : len == 4 ? BitConverter.ToSingle(d, p) : (object)BitConverter.ToDouble(d, p);
                    break;
                case 0x6E:
                    len = ValueLength(ref p);
                    type = NpgsqlDbType.Numeric;
                    v = len == 0 ? null : len == 4 ? BitConverter.ToInt32(d, p) / 10000m : (object)(((long)BitConverter.ToInt32(d, p) << 32 | BitConverter.ToUInt32(d, p + 4)) / 10000m);
                    break;
                case 0x6F:
                    len = ValueLength(ref p);
                    type = NpgsqlDbType.Timestamp;
                    v = len == 0 ? null : len == 4
                        ? Base1900.AddDays(U16(d, p)).AddMinutes(U16(d, p + 2))
                        : (object)Base1900.AddDays(BitConverter.ToInt32(d, p)).AddTicks((long)Math.Round(BitConverter.ToUInt32(d, p + 4) / 0.3) * 10000);
                    break;
                case 0x24:
                    len = ValueLength(ref p);
                    type = NpgsqlDbType.Uuid;
                    v = len == 0 ? null : (object)new Guid(d.Skip(p).Take(16).ToArray());
                    break;
                case 0x6A: case 0x6C:
                    len = ValueLength(ref p);
                    type = NpgsqlDbType.Numeric;
                    v = null;
                    if (len > 0)
                    {
                        var mag = new BigInteger(d.Skip(p + 1).Take(len - 1).Concat(new byte[] { 0 }).ToArray());
                        decimal m = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                        v = d[p] == 0 ? -m : m;
                    }
                    break;
                case 0x28: case 0x29: case 0x2A:
                    len = ValueLength(ref p);
                    type = t == 0x28 ? NpgsqlDbType.Date : t == 0x29 ? NpgsqlDbType.Time : NpgsqlDbType.Timestamp;
                    v = null;
                    if (len > 0)
                    {
                        int tl = t == 0x28 ? 0 : len - (t == 0x29 ? 0 : 3);
                        long time = 0;
                        for (int k = tl - 1; k >= 0; k--) time = time << 8 | d[p + k];
                        var ts = TimeSpan.FromTicks(time * (long)Math.Pow(10, 7 - scale));
                        int days = t == 0x29 ? 0 : d[p + tl] | d[p + tl + 1] << 8 | d[p + tl + 2] << 16;
                        v = t == 0x29 ? ts : (object)DateTime.MinValue.AddDays(days).Add(ts);
                    }
                    break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: case 0x63: case 0x23: case 0x22:
                    bool longLen = t == 0x63 || t == 0x23 || t == 0x22, plp = !longLen && U16(d, p) == 0xFFFF;
                    p += longLen ? 4 : 2;
                    if (t != 0xA5 && t != 0xAD && t != 0x22) p += 5;
                    byte[] b = null;
                    if (plp)
                    {
                        long total = BitConverter.ToInt64(d, p);
                        p += 8;
                        if (total != -1)
                        {
                            var ms = new MemoryStream();
                            for (int chunk; (chunk = I32(d, p)) != 0; p += chunk) { p += 4; ms.Write(d, p, chunk); }
                            p += 4;
                            b = ms.ToArray();
                        }
                    }
                    else
                    {
                        len = longLen ? I32(d, p) : U16(d, p);
                        p += longLen ? 4 : 2;
                        if (len != -1 && !(len == 0xFFFF && !longLen)) { b = d.Skip(p).Take(len).ToArray(); p += len; }
                    }
                    bool binary = t == 0xA5 || t == 0xAD || t == 0x22, unicode = t == 0xE7 || t == 0xEF || t == 0x63;
                    type = binary ? NpgsqlDbType.Bytea : NpgsqlDbType.Varchar;
                    v = b == null ? null : binary ? b : (object)(unicode ? Encoding.Unicode : Ansi).GetString(b);
                    return new NpgsqlParameter { NpgsqlDbType = type, Value = v ?? DBNull.Value };
                default:
                    throw new NotSupportedException("Parameter type 0x" + t.ToString("X2") + " is not supported by the SQL Server stand-in.");
            }
            p += len;
            return new NpgsqlParameter { NpgsqlDbType = type, Value = v ?? DBNull.Value };
        }
    }
}
