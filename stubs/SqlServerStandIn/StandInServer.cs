/*
 * SQL Server stand-in: a TDS server on a loopback port that speaks the part of TDS that Mono's
 * SqlClient uses (prelogin, login, SQL batches, RPC) and hands each request to PostgreSQL through
 * Npgsql, in the database and with the user and password of the login. It holds no data of its
 * own; catalog.sql provides SQL Server's catalog in the database it serves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

namespace SqlServerStandIn
{
    public class StandInServer
    {
        readonly TcpListener listener;
        readonly string pgHost;
        readonly int pgPort;
        readonly List<TcpClient> clients = new List<TcpClient>();

        StandInServer(int port, string pgHost, int pgPort)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.pgHost = pgHost;
            this.pgPort = pgPort;
        }

        /// <summary>The port listened on (the one given, or the one the system chose for 0).</summary>
        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>Listens on the loopback port (0: any free one) and serves each connection on its own thread.</summary>
        public static StandInServer Start(int port, string pgHost, int pgPort)
        {
            StandInServer server = new StandInServer(port, pgHost, pgPort);
            server.listener.Start();
            new Thread(server.Accept) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients)
                foreach (TcpClient client in clients)
                    client.Close();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                lock (clients) clients.Add(client);
                new Thread(() =>
                {
                    try { new Session(client.GetStream(), pgHost, pgPort).Run(); }
                    catch (Exception ex)
                    {
                        if (!(ex is IOException || ex is ObjectDisposedException)) Console.Error.WriteLine(ex);
                    }
                    finally
                    {
                        client.Close();
                        lock (clients) clients.Remove(client);
                    }
                }) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection and the PostgreSQL connection of its login.</summary>
    class Session
    {
        const int PacketSize = 8000;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime DateTimeBase = new DateTime(1900, 1, 1);

        readonly Stream stream;
        readonly string pgHost;
        readonly int pgPort;
        NpgsqlConnection pg;

        public Session(Stream stream, string pgHost, int pgPort)
        {
            this.stream = stream;
            this.pgHost = pgHost;
            this.pgPort = pgPort;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = Read(out type)) != null)
                {
                    // Only prelogin, login, SQL batch, RPC and attention packets are answered. Any
                    // other packet type, such as a transaction manager request, ends the session
                    // here, whereas SQL Server serves it.
                    if (type == 0x12) Send(PreloginReply());
                    else if (type == 0x10) { if (!Login(message)) return; }
                    else if (type == 0x01) Send(Batch(message));
                    else if (type == 0x03) Send(Rpc(message));
                    else if (type == 0x06) Send(Done(new Tokens(), 0xFD, 0x0020, 0, 0));
                    else return;
                }
            }
            finally
            {
                if (pg != null) pg.Dispose();
            }
        }

        // A message: the payloads of its packets up to the one whose status has the end bit (0x01).
        byte[] Read(out byte type)
        {
            MemoryStream payload = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(header, 8)) return null;
                type = header[0];
                byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(data, data.Length)) return null;
                payload.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) return payload.ToArray();
            }
        }

        bool ReadFully(byte[] buffer, int count)
        {
            for (int done = 0, n; done < count; done += n)
                if ((n = stream.Read(buffer, done, count - done)) == 0) return false;
            return true;
        }

        // Replies are type 0x04, in packets no larger than the negotiated size.
        void Send(Tokens reply)
        {
            byte[] data = reply.ToArray();
            int offset = 0, packet = 1;
            do
            {
                // Replies are always cut into packets of at most 8000 bytes, and the login reply
                // announces 8000, whatever packet size the client asked for in LOGIN7. SQL Server
                // instead follows the size the client requested.
                int size = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + size == data.Length;
                int length = size + 8;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, (byte)packet++, 0 }, 0, 8);
                stream.Write(data, offset, size);
                offset += size;
            } while (offset < data.Length);
            stream.Flush();
        }

        // VERSION 14.0.1000 and ENCRYPTION 0x02 (not supported).
        static Tokens PreloginReply()
        {
            Tokens t = new Tokens();
            t.Bytes(0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 14, 0, 0x03, 0xE8, 0, 0, 0x02);
            return t;
        }

        // LOGIN7: user, password and database are at fixed offsets, each an offset and a length in characters.
        bool Login(byte[] m)
        {
            string user = LoginText(m, 40, false), password = LoginText(m, 44, true), database = LoginText(m, 68, false);
            Tokens t = new Tokens();
            try
            {
                NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder { Host = pgHost, Port = pgPort, Username = user, Password = password };
                if (database != "") csb.Database = database;
                pg = new NpgsqlConnection(csb.ConnectionString);
                pg.Open();
                PrepareCatalog();
            }
            catch (Exception ex)
            {
                PostgresException pe = ex as PostgresException;
                Error(t, 18456, 14, "Login failed for user '" + user + "'. " + (pe != null ? pe.MessageText : ex.Message));
                Send(Done(t, 0xFD, 0x0002, 0, 0));
                return false;
            }
            t.Envchange(1, pg.Database, "master");
            t.Byte(0xE3); t.UShort(8); t.Byte(7); t.Byte(5); t.Bytes(Collation); t.Byte(0);
            t.Envchange(4, PacketSize.ToString(CultureInfo.InvariantCulture), "4096");
            int start = t.Begin(0xAD);
            t.Bytes(0x01, 0x74, 0x00, 0x00, 0x04);
            t.BText("SQL Server stand-in");
            t.Bytes(14, 0, 0x03, 0xE8);
            t.End(start);
            Send(Done(t, 0xFD, 0, 0, 0));
            return true;
        }

        // The password's bytes had their nibbles swapped and were XORed with 0xA5.
        static string LoginText(byte[] m, int at, bool password)
        {
            int offset = m[at] | (m[at + 1] << 8), length = (m[at + 2] | (m[at + 3] << 8)) * 2;
            byte[] text = new byte[length];
            Array.Copy(m, offset, text, 0, length);
            if (password)
                for (int i = 0; i < length; i++)
                {
                    int b = text[i] ^ 0xA5;
                    text[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
                }
            return Encoding.Unicode.GetString(text);
        }

        // Creates the catalog (catalog.sql) one login at a time and puts sys on the search path, so
        // that OBJECT_NAME and sp_pkeys are found unqualified, as in SQL Server.
        void PrepareCatalog()
        {
            string sql;
            using (Stream s = typeof(Session).Assembly.GetManifestResourceStream("catalog.sql"))
            using (StreamReader reader = new StreamReader(s))
                sql = reader.ReadToEnd();
            using (NpgsqlTransaction tx = pg.BeginTransaction())
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT pg_advisory_xact_lock(hashtext('SQL Server stand-in catalog'))", pg, tx))
                    cmd.ExecuteNonQuery();
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg, tx))
                    cmd.ExecuteNonQuery();
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT set_config('search_path', current_setting('search_path') || ', sys', false)", pg, tx))
                    cmd.ExecuteNonQuery();
                tx.Commit();
            }
        }

        // A SQL batch: ALL_HEADERS (skipped by its length), then the text in UCS-2.
        Tokens Batch(byte[] m)
        {
            int skip = BitConverter.ToInt32(m, 0), lastDone = -1;
            Tokens t = new Tokens();
            try
            {
                bool keyInfo;
                Dictionary<string, string> aliases = new Dictionary<string, string>();
                string sql = Translate(Encoding.Unicode.GetString(m, skip, m.Length - skip), out keyInfo, aliases);
                if (sql.Trim(' ', '\t', '\r', '\n', ';') == "")
                    return Done(t, 0xFD, 0, 0, 0);
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg))
                    lastDone = Results(t, cmd, keyInfo, aliases, 0xFD);
            }
            catch (Exception ex)
            {
                return Done(Error(t, ex), 0xFD, 0x0002, 0, 0);
            }
            if (lastDone < 0) return Done(t, 0xFD, 0, 0, 0);
            t.Patch(lastDone, 0x10);
            return t;
        }

        // An RPC: the procedure's name, option flags, then each parameter (name, status, type, value);
        // it becomes a call of the PostgreSQL function of that name, with the parameters by name.
        Tokens Rpc(byte[] m)
        {
            int p = BitConverter.ToInt32(m, 0);
            Tokens t = new Tokens();
            try
            {
                int nameLength = BitConverter.ToUInt16(m, p);
                // SQL Server accepts an RPC that names a built-in procedure by its number, such as
                // sp_executesql. In this stub that form fails the whole request with an error.
                if (nameLength == 0xFFFF) throw new NotSupportedException("RPC by procedure number is not supported.");
                string procedure = Encoding.Unicode.GetString(m, p + 2, nameLength * 2);
                p += 2 + nameLength * 2 + 2;
                StringBuilder sql = new StringBuilder("SELECT * FROM ");
                foreach (string part in procedure.Split('.'))
                    sql.Append(Quote(part.Trim('[', ']'))).Append('.');
                sql.Length--;
                sql.Append('(');
                using (NpgsqlCommand cmd = new NpgsqlCommand("", pg))
                {
                    while (p < m.Length)
                    {
                        string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2).TrimStart('@');
                        p += 1 + m[p] * 2 + 1;
                        byte type = m[p++];
                        object value;
                        // Only intn (0x26) and nvarchar (0xE7) parameters are read. Any other
                        // parameter type fails the whole RPC, whereas SQL Server accepts every TDS
                        // parameter type.
                        if (type == 0x26)
                        {
                            int length = m[p + 1];
                            value = length == 0 ? null : length == 8 ? BitConverter.ToInt64(m, p + 2) : length == 4 ? BitConverter.ToInt32(m, p + 2) : length == 2 ? BitConverter.ToInt16(m, p + 2) : (object)(int)m[p + 2];
                            p += 2 + length;
                        }
                        else if (type == 0xE7)
                        {
                            int length = BitConverter.ToUInt16(m, p + 7);
                            value = length == 0xFFFF ? null : Encoding.Unicode.GetString(m, p + 9, length);
                            p += 9 + (length == 0xFFFF ? 0 : length);
                        }
                        else throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
                        string placeholder = "p" + cmd.Parameters.Count;
                        sql.Append(cmd.Parameters.Count > 0 ? ", " : "").Append(Quote(name)).Append(" => @").Append(placeholder);
                        cmd.Parameters.AddWithValue(placeholder, value ?? DBNull.Value);
                    }
                    cmd.CommandText = sql.Append(')').ToString();
                    Results(t, cmd, false, new Dictionary<string, string>(), 0xFF);
                }
            }
            catch (Exception ex)
            {
                return Done(Error(t, ex), 0xFE, 0x0002, 0xE0, 0);
            }
            // RETURNSTATUS is always 0 here, whatever the PostgreSQL function returned. SQL Server
            // instead sends the procedure's own return value.
            t.Byte(0x79); t.Int(0);
            return Done(t, 0xFE, 0, 0xE0, 0);
        }

        static string Quote(string name)
        {
            return "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
        }

        // Writes each result set as COLMETADATA (with TABNAME and COLINFO when key information was
        // asked for), ROWs and a DONE that says more follows; returns the position of the last DONE's status.
        int Results(Tokens t, NpgsqlCommand cmd, bool keyInfo, Dictionary<string, string> aliases, byte doneToken)
        {
            int lastDone = -1;
            using (NpgsqlDataReader reader = cmd.ExecuteReader(keyInfo ? CommandBehavior.KeyInfo : CommandBehavior.Default))
            {
                do
                {
                    if (reader.FieldCount == 0) continue;
                    Column[] columns = new Column[reader.FieldCount];
                    var schema = reader.GetColumnSchema();
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[columns.Length];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    for (int i = 0; i < columns.Length; i++)
                    {
                        string name = reader.GetName(i), written;
                        columns[i] = new Column(aliases.TryGetValue(name, out written) ? written : name, reader.GetFieldType(i), reader.GetDataTypeName(i), schema[i], rows, i);
                    }
                    t.Byte(0x81); t.UShort(columns.Length);
                    foreach (Column c in columns) c.WriteMetadata(t, keyInfo && c.Schema.IsAutoIncrement == true);
                    if (keyInfo) KeyInfo(t, columns);
                    foreach (object[] row in rows)
                    {
                        t.Byte(0xD1);
                        for (int i = 0; i < columns.Length; i++) columns[i].WriteValue(t, row[i]);
                    }
                    lastDone = t.Position + 1;
                    Done(t, doneToken, 0x0011, 0xC1, rows.Count);
                } while (reader.NextResult());
            }
            return lastDone;
        }

        // TABNAME lists the base tables (schema and name); COLINFO gives each column's table and
        // marks key columns (0x08) and expressions (0x04, table 0).
        static void KeyInfo(Tokens t, Column[] columns)
        {
            List<string> tables = new List<string>();
            int start = t.Begin(0xA4);
            foreach (Column c in columns)
            {
                string table = c.Schema.BaseTableName == null ? null : c.Schema.BaseSchemaName + "." + c.Schema.BaseTableName;
                if (table == null || tables.Contains(table)) continue;
                tables.Add(table);
                t.Byte(2); t.UsText(c.Schema.BaseSchemaName); t.UsText(c.Schema.BaseTableName);
            }
            t.End(start);
            start = t.Begin(0xA5);
            for (int i = 0; i < columns.Length; i++)
            {
                Npgsql.Schema.NpgsqlDbColumn s = columns[i].Schema;
                int table = s.BaseTableName == null ? 0 : tables.IndexOf(s.BaseSchemaName + "." + s.BaseTableName) + 1;
                t.Byte(i + 1); t.Byte(table); t.Byte(table == 0 ? 0x04 : s.IsKey == true ? 0x08 : 0);
            }
            t.End(start);
        }

        static Tokens Done(Tokens t, byte token, int status, int command, long count)
        {
            t.Byte(token); t.UShort(status); t.UShort(command); t.Long(count);
            return t;
        }

        // A PostgreSQL error as a SQL Server error of class 16 (undefined table: 208, as "Invalid object name").
        static Tokens Error(Tokens t, Exception ex)
        {
            PostgresException pe = ex as PostgresException;
            // Every PostgreSQL error other than an undefined table gets the single number 50000.
            // SQL Server gives each kind of error its own number.
            return Error(t, pe != null && pe.SqlState == "42P01" ? 208 : 50000, 16, pe != null ? pe.MessageText : ex.Message);
        }

        static Tokens Error(Tokens t, int number, int severity, string message)
        {
            int start = t.Begin(0xAA);
            t.Int(number); t.Byte(1); t.Byte(severity);
            t.UsText(message); t.BText("SQL Server stand-in"); t.BText(""); t.Int(1);
            t.End(start);
            return t;
        }

        /// <summary>
        /// Turns T-SQL into PostgreSQL as far as the library's statements need: SET statements are
        /// dropped (SET NO_BROWSETABLE ON asks for key information), [names] become quoted names, a
        /// select item "name = expression" becomes "expression AS name", and the case in which each
        /// alias was written is kept in aliases, to give the result columns their names as written.
        /// </summary>
        internal static string Translate(string sql, out bool keyInfo, Dictionary<string, string> aliases)
        {
            keyInfo = Regex.IsMatch(sql, @"\bSET\s+NO_BROWSETABLE\s+ON\b", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bSET\s+\w+\s+(ON|OFF|-?\d+)\b\s*;?", " ", RegexOptions.IgnoreCase);
            StringBuilder sb = new StringBuilder();
            List<int> selects = new List<int>();
            for (int i = 0, close; i < sql.Length; )
            {
                if (sql[i] == '\'' || sql[i] == '"')
                {
                    sb.Append(sql, i, Step(sql, i) - i);
                    i = Step(sql, i);
                }
                else if (sql[i] == '[' && (close = sql.IndexOf(']', i)) > 0)
                {
                    sb.Append(Quote(sql.Substring(i + 1, close - i - 1)));
                    i = close + 1;
                }
                else
                {
                    if (IsWord(sql, i, "select")) selects.Add(sb.Length);
                    sb.Append(sql[i++]);
                }
            }
            string result = sb.ToString();
            for (int k = selects.Count - 1; k >= 0; k--)
                result = RewriteSelectList(result, selects[k] + 6, aliases);
            return result;
        }

        // Index after the character at i, or after the quoted text that starts there.
        static int Step(string s, int i)
        {
            if (s[i] != '\'' && s[i] != '"') return i + 1;
            int j = s.IndexOf(s[i], i + 1);
            while (j > 0 && j + 1 < s.Length && s[j + 1] == s[i]) j = s.IndexOf(s[i], j + 2);
            return j < 0 ? s.Length : j + 1;
        }

        static bool IsWord(string s, int i, string word)
        {
            return string.Compare(s, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (i == 0 || !IsNameChar(s[i - 1])) && (i + word.Length == s.Length || !IsNameChar(s[i + word.Length]));
        }

        static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$' || c == '.';
        }

        // The select list runs from after SELECT to FROM, ';' or an unmatched ')' at its own depth.
        static string RewriteSelectList(string s, int start, Dictionary<string, string> aliases)
        {
            List<int> bounds = new List<int> { start };
            int depth = 0, i = start;
            for (; i < s.Length; i = Step(s, i))
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && depth-- == 0) break;
                else if (depth == 0 && (s[i] == ';' || IsWord(s, i, "from"))) break;
                else if (depth == 0 && s[i] == ',') bounds.Add(i + 1);
            }
            bounds.Add(i + 1);
            StringBuilder sb = new StringBuilder(s.Substring(0, start));
            for (int k = 0; k + 1 < bounds.Count; k++)
            {
                string item = s.Substring(bounds[k], bounds[k + 1] - 1 - bounds[k]);
                Match m = Regex.Match(item, @"^(\s*)(""(?:[^""]|"""")+""|\w+)\s*=(?![=<>])(.*?)(\s*)$", RegexOptions.Singleline);
                if (m.Success)
                    item = m.Groups[1].Value + m.Groups[3].Value.Trim() + " AS " + m.Groups[2].Value + m.Groups[4].Value;
                m = Regex.Match(item, @"\bAS\s+(\w+)(\s*)$", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    aliases[m.Groups[1].Value.ToLowerInvariant()] = m.Groups[1].Value;
                    item = item.Substring(0, m.Groups[1].Index) + Quote(m.Groups[1].Value) + m.Groups[2].Value;
                }
                sb.Append(item).Append(k + 2 < bounds.Count ? "," : "");
            }
            return sb.Append(s.Substring(Math.Min(i, s.Length))).ToString();
        }

        /// <summary>A result column and its TDS type, chosen from the value type Npgsql reads.</summary>
        class Column
        {
            readonly string name;
            readonly byte type;
            readonly int size;
            readonly byte precision, scale;
            public readonly Npgsql.Schema.NpgsqlDbColumn Schema;

            public Column(string name, Type clr, string pgType, Npgsql.Schema.NpgsqlDbColumn schema, List<object[]> rows, int index)
            {
                this.name = name;
                Schema = schema;
                if (clr == typeof(short) || clr == typeof(int) || clr == typeof(long)) { type = 0x26; size = clr == typeof(short) ? 2 : clr == typeof(int) ? 4 : 8; }
                else if (clr == typeof(bool)) { type = 0x68; size = 1; }
                else if (clr == typeof(float) || clr == typeof(double)) { type = 0x6D; size = clr == typeof(float) ? 4 : 8; }
                else if (clr == typeof(decimal) && pgType == "money") { type = 0x6E; size = 8; }
                else if (clr == typeof(decimal))
                {
                    type = 0x6A; size = 17;
                    precision = (byte)Math.Min(38, schema.NumericPrecision ?? 38);
                    int s = schema.NumericScale ?? -1;
                    if (s < 0)
                        foreach (object[] row in rows)
                            if (row[index] is decimal) s = Math.Max(s, (decimal.GetBits((decimal)row[index])[3] >> 16) & 0xFF);
                    scale = (byte)Math.Min(28, Math.Max(0, s));
                }
                else if (clr == typeof(DateTime)) { type = 0x6F; size = 8; }
                else if (clr == typeof(Guid)) { type = 0x24; size = 16; }
                else
                {
                    // nvarchar and varbinary: up to 8000 bytes, or (max) with PLP values when a value is longer.
                    type = clr == typeof(byte[]) ? (byte)0xA5 : (byte)0xE7;
                    int limit = clr == typeof(string) && schema.ColumnSize > 0 && schema.ColumnSize <= 4000 ? schema.ColumnSize.Value * 2 : 8000;
                    foreach (object[] row in rows)
                        if (Bytes(row[index]) != null && Bytes(row[index]).Length > limit) limit = 0xFFFF;
                    size = limit;
                }
            }

            byte[] Bytes(object value)
            {
                if (value == null || value is DBNull) return null;
                return type == 0xA5 ? (byte[])value : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
            }

            public void WriteMetadata(Tokens t, bool identity)
            {
                t.Int(0); t.UShort(0x0001 | (identity ? 0x0010 : 0));
                t.Byte(type);
                if (type == 0xE7 || type == 0xA5) { t.UShort(size); if (type == 0xE7) t.Bytes(Collation); }
                else t.Byte(size);
                if (type == 0x6A) { t.Byte(precision); t.Byte(scale); }
                t.BText(name);
            }

            public void WriteValue(Tokens t, object v)
            {
                if (type == 0xE7 || type == 0xA5)
                {
                    byte[] b = Bytes(v);
                    if (size != 0xFFFF) { t.UShort(b == null ? 0xFFFF : b.Length); if (b != null) t.Bytes(b); }
                    else if (b == null) t.Long(-1);
                    else { t.Long(b.Length); if (b.Length > 0) { t.Int(b.Length); t.Bytes(b); } t.Int(0); }
                    return;
                }
                if (v == null || v is DBNull) { t.Byte(0); return; }
                t.Byte(size);
                switch (type)
                {
                    case 0x26: if (size == 2) t.UShort((short)v); else if (size == 4) t.Int((int)v); else t.Long((long)v); break;
                    case 0x68: t.Byte((bool)v ? 1 : 0); break;
                    case 0x6D: t.Bytes(size == 4 ? BitConverter.GetBytes((float)v) : BitConverter.GetBytes((double)v)); break;
                    case 0x6E: long money = (long)decimal.Round((decimal)v * 10000); t.Int((int)(money >> 32)); t.Int((int)money); break;
                    case 0x6A:
                        decimal d = decimal.Round((decimal)v, scale);
                        decimal unscaled = Math.Abs(d);
                        for (int i = 0; i < scale; i++) unscaled *= 10;
                        int[] bits = decimal.GetBits(decimal.Truncate(unscaled));
                        t.Byte(d < 0 ? 0 : 1); t.Int(bits[0]); t.Int(bits[1]); t.Int(bits[2]); t.Int(0);
                        break;
                    case 0x6F:
                        DateTime dt = (DateTime)v;
                        long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        int days = (dt.Date - DateTimeBase).Days + (int)(ticks / (300L * 86400));
                        t.Int(days); t.Int((int)(ticks % (300L * 86400)));
                        break;
                    case 0x24: t.Bytes(((Guid)v).ToByteArray()); break;
                }
            }
        }
    }

    /// <summary>A reply's token stream, little-endian.</summary>
    class Tokens
    {
        readonly MemoryStream data = new MemoryStream();

        public int Position { get { return (int)data.Position; } }
        public byte[] ToArray() { return data.ToArray(); }
        public void Byte(int b) { data.WriteByte((byte)b); }
        public void Bytes(params byte[] b) { data.Write(b, 0, b.Length); }
        public void UShort(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
        public void BText(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsText(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Envchange(int type, string value, string old)
        {
            int start = Begin(0xE3);
            Byte(type); BText(value); BText(old);
            End(start);
        }

        // A token with a 2-byte length: Begin writes the token and room for the length, End fills it in.
        public int Begin(byte token) { Byte(token); UShort(0); return Position; }

        public void End(int start)
        {
            int length = Position - start;
            data.Position = start - 2;
            UShort(length);
            data.Position = data.Length;
        }

        public void Patch(int position, int status)
        {
            data.Position = position;
            UShort(status);
            data.Position = data.Length;
        }
    }
}
