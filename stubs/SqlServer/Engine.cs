// Part of the SQL Server stand-in: runs the rewritten batches on SQLite and gives back result sets,
// row counts and errors, with SQL Server column types taken from the declared column types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStub
{
    enum CT { Int4, Int8, Decimal, Money, Float, DateTime, Bit, NVarChar }

    sealed class Col
    {
        public string Name; public CT Type; public byte Prec = 18, Scale;
    }

    /// <summary>One statement's outcome: a result set (Cols != null), a row count (Count >= 0) or neither.</summary>
    sealed class Outcome
    {
        public List<Col> Cols; public List<object[]> Rows; public long Count = -1; public ushort Cmd;
    }

    sealed class SqlError : Exception
    {
        public int Number;
        public List<Outcome> Done;
        public SqlError(string msg, int number = 50000) : base(msg) { Number = number; }
    }

    /// <summary>Declared column types of the tables, for the bit rewrite and the type of expression columns.</summary>
    sealed class Schema
    {
        readonly SqliteConnection _db;
        Dictionary<string, string> _types = new Dictionary<string, string>();
        HashSet<string> _big = new HashSet<string>();
        public Schema(SqliteConnection db) { _db = db; Load(); }

        public void Load()
        {
            var all = new List<(string tbl, string col, string type)>();
            Exec("CREATE TABLE IF NOT EXISTS _tsql_bigid (tbl TEXT, col TEXT)");
            var tables = Query("SELECT name FROM sqlite_master WHERE type='table'").Select(r => (string)r[0]).ToList();
            foreach (var tb in tables)
                foreach (var r in Query("PRAGMA table_info([" + tb + "])"))
                    all.Add((tb.ToLowerInvariant(), ((string)r[1]).ToLowerInvariant(), ((r[2] as string) ?? "").ToLowerInvariant()));
            _types = all.GroupBy(a => a.col).ToDictionary(g => g.Key, g => g.GroupBy(a => a.type).OrderByDescending(x => x.Count()).First().Key);
            _big = new HashSet<string>(Query("SELECT tbl, col FROM _tsql_bigid").Select(r => ((string)r[0] + "." + (string)r[1]).ToLowerInvariant()));
        }

        public string TypeOf(string col) => _types.TryGetValue(col ?? "", out var t) ? t : null;
        public bool IsBit(string col) => TypeOf(col) == "bit";
        public bool IsBigIdentity(string tbl, string col) => _big.Contains((tbl + "." + col).ToLowerInvariant());
        public void MarkBigIdentity(string tbl, string col)
        {
            using var c = _db.CreateCommand();
            c.CommandText = "INSERT INTO _tsql_bigid VALUES ($t, $c)";
            c.Parameters.AddWithValue("$t", tbl); c.Parameters.AddWithValue("$c", col);
            c.ExecuteNonQuery();
        }

        void Exec(string sql) { using var c = _db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }
        List<object[]> Query(string sql)
        {
            var res = new List<object[]>();
            using var c = _db.CreateCommand();
            c.CommandText = sql;
            using var r = c.ExecuteReader();
            while (r.Read()) { var a = new object[r.FieldCount]; r.GetValues(a); res.Add(a.Select(x => x is DBNull ? null : x).ToArray()); }
            return res;
        }
    }

    sealed class Engine
    {
        readonly SqliteConnection _db;
        readonly string _path;
        public readonly Schema Schema;
        /// <summary>One transaction (or one batch outside a transaction) at a time.</summary>
        public readonly SemaphoreSlim Gate = new SemaphoreSlim(1, 1);

        public Engine(string path)
        {
            _path = path;
            _db = new SqliteConnection("Data Source=" + path);
            _db.Open();
            raw.sqlite3_busy_timeout(_db.Handle, 30000);
            Functions();
            Schema = new Schema(_db);
        }

        void Functions()
        {
            _db.CreateFunction("getdate", () => Dates.Canon(DateTime.Now), false);
            _db.CreateFunction("datediff", (string u, object a, object b) => Dates.DateDiff(u, N(a), N(b)), true);
            _db.CreateFunction("dateadd", (string u, long n, object d) => Dates.DateAdd(u, n, N(d)), true);
            _db.CreateFunction("datepart", (string u, object d) => DatePart(u, N(d)), true);
            _db.CreateFunction("convert", (string type, object v) => Convert(type, N(v)), true);
        }

        static object N(object v) => v is DBNull ? null : v;

        static long? DatePart(string u, object v)
        {
            var d = Dates.From(v);
            if (d == null) return null;
            switch (u)
            {
                case "year": case "yy": case "yyyy": return d.Value.Year;
                case "month": case "mm": case "m": return d.Value.Month;
                case "hour": case "hh": return d.Value.Hour;
                case "minute": case "mi": case "n": return d.Value.Minute;
                case "second": case "ss": case "s": return d.Value.Second;
                case "weekday": case "dw": return (int)d.Value.DayOfWeek + 1;
                default: return d.Value.Day;
            }
        }

        /// <summary>T-SQL CONVERT(type, value) over SQLite values.</summary>
        static object Convert(string type, object v)
        {
            if (v == null) return null;
            var (name, p, s) = ParseType(type);
            switch (name)
            {
                case "datetime": case "date": case "smalldatetime": case "datetime2":
                    var d = Dates.From(v) ?? throw new Exception("Conversion failed when converting date and/or time from character string.");
                    return Dates.Canon(name == "date" ? d.Date : d);
                case "decimal": case "numeric": case "money": case "smallmoney":
                    double x = Num(v);
                    x = Math.Round(x, name.EndsWith("money") ? 4 : s, MidpointRounding.AwayFromZero);
                    return s == 0 && !name.EndsWith("money") ? (object)(long)x : x;
                case "int": case "bigint": case "smallint": case "tinyint":
                    return v is long l ? l : (long)Math.Truncate(Num(v));
                case "float": case "real": return Num(v);
                case "bit": return v is string b ? (b.Equals("true", StringComparison.OrdinalIgnoreCase) || b == "1" ? 1L : 0L) : Num(v) != 0 ? 1L : 0L;
                default: return v is double f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        static double Num(object v)
        {
            if (v is long l) return l;
            if (v is double d) return d;
            if (double.TryParse(v.ToString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            throw new Exception("Error converting data type nvarchar to numeric.");
        }

        public static (string name, int p, int s) ParseType(string type)
        {
            type = type.Trim().Trim('[', ']').ToLowerInvariant();
            int i = type.IndexOf('(');
            string name = (i < 0 ? type : type.Substring(0, i)).Trim();
            int p = 18, s = 0;
            if (i >= 0)
            {
                var args = type.Substring(i + 1).TrimEnd(')').Split(',');
                int.TryParse(args[0].Trim(), out p);
                if (args.Length > 1) int.TryParse(args[1].Trim(), out s);
            }
            return (name, p, s);
        }

        /// <summary>Runs an --init script, batch by batch (GO lines).</summary>
        public void RunScript(string script)
        {
            foreach (var batch in Dialect.SplitGo(script)) Execute(batch);
        }

        public void Close() { _db.Dispose(); SqliteConnection.ClearAllPools(); }

        public void Raw(string sql) { using var c = _db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }

        /// <summary>Executes a T-SQL batch; throws SqlError (with the outcomes so far) on the first failing statement.</summary>
        public List<Outcome> Execute(string batch)
        {
            var outs = new List<Outcome>();
            try
            {
                foreach (var st in Dialect.SplitStatements(Dialect.Tokenize(batch))) Statement(st, outs);
            }
            catch (SqlError e) { e.Done = outs; throw; }
            catch (Exception e) { throw new SqlError(e.Message) { Done = outs }; }
            return outs;
        }

        void Statement(List<Tok> t, List<Outcome> outs)
        {
            if (t.Count == 0) return;
            string first = t[0].Name;
            if (first == "if") { If(t, outs); return; }
            if (first == "set" || first == "use" || first == "print" || first == "begin" || first == "commit" || first == "rollback") { outs.Add(new Outcome()); return; }
            if (first == "backup") { Backup(t); outs.Add(new Outcome()); return; }
            Dialect.Rewrite(t, Schema);
            outs.Add(Run(t));
            if (first == "create" || first == "alter" || first == "drop") Schema.Load();
        }

        /// <summary>IF [NOT] EXISTS (subquery) stmt [ELSE stmt]</summary>
        void If(List<Tok> t, List<Outcome> outs)
        {
            int i = 1;
            bool not = t[i].Is("not");
            if (not) i++;
            if (!t[i].Is("exists") || !t[i + 1].Is("(")) throw new SqlError("Incorrect syntax near 'IF'.", 102);
            int close = Dialect.Match(t, i + 1);
            var cond = new List<Tok> { new Tok(K.Ident, "select"), new Tok(K.Ident, "exists") };
            cond.AddRange(t.GetRange(i + 1, close - i));
            Dialect.Rewrite(cond, Schema);
            bool yes = (long)Run(cond).Rows[0][0] != 0;
            if (not) yes = !yes;
            // the ELSE of this IF: depth 0, not inside CASE ... END
            int els = -1, cases = 0, d = 0;
            for (int j = close + 1; j < t.Count; j++)
            {
                if (t[j].Is("(")) d++;
                else if (t[j].Is(")")) d--;
                else if (t[j].Is("case")) cases++;
                else if (t[j].Is("end")) cases--;
                else if (d == 0 && cases == 0 && t[j].Is("else")) { els = j; break; }
            }
            var branch = yes ? t.GetRange(close + 1, (els < 0 ? t.Count : els) - close - 1) : els < 0 ? new List<Tok>() : t.GetRange(els + 1, t.Count - els - 1);
            if (branch.Count > 0) Statement(branch, outs);
            else outs.Add(new Outcome());
        }

        /// <summary>backup database X to disk = 'file': copies the SQLite file there when the folder exists.</summary>
        void Backup(List<Tok> t)
        {
            var file = t.LastOrDefault(x => x.Kind == K.Str)?.Value;
            if (string.IsNullOrEmpty(file)) return;
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!Directory.Exists(dir)) return;
            if (File.Exists(file)) File.Delete(file);
            using var c = _db.CreateCommand();
            c.CommandText = "VACUUM INTO $f";
            c.Parameters.AddWithValue("$f", file);
            c.ExecuteNonQuery();
        }

        Outcome Run(List<Tok> t)
        {
            string sql = Dialect.Join(t);
            var db = _db.Handle;
            int rc = raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt);
            if (rc != raw.SQLITE_OK) throw Fail(db, sql);
            using (stmt)
            {
                int n = raw.sqlite3_column_count(stmt);
                var res = new Outcome();
                if (n > 0) { res.Rows = new List<object[]>(); res.Cmd = 0xC1; }
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    if (n == 0) continue;
                    var row = new object[n];
                    for (int i = 0; i < n; i++)
                    {
                        switch (raw.sqlite3_column_type(stmt, i))
                        {
                            case raw.SQLITE_INTEGER: row[i] = raw.sqlite3_column_int64(stmt, i); break;
                            case raw.SQLITE_FLOAT: row[i] = raw.sqlite3_column_double(stmt, i); break;
                            case raw.SQLITE_NULL: row[i] = null; break;
                            default: row[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string(); break;
                        }
                    }
                    res.Rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Fail(db, sql);
                if (n > 0)
                {
                    res.Cols = Columns(stmt, t, res.Rows);
                    res.Count = res.Rows.Count;
                }
                else
                {
                    string f = t[0].Name;
                    if (f == "insert" || f == "update" || f == "delete" || f == "replace")
                    {
                        res.Count = raw.sqlite3_changes(db);
                        res.Cmd = (ushort)(f == "insert" ? 0xC3 : f == "delete" ? 0xC4 : 0xC5);
                    }
                }
                return res;
            }
        }

        static SqlError Fail(sqlite3 db, string sql)
        {
            string m = raw.sqlite3_errmsg(db).utf8_to_string();
            Console.Error.WriteLine("error: " + m + " in: " + sql);
            return new SqlError(m, m.StartsWith("no such table") ? 208 : m.StartsWith("no such column") ? 207 : m.Contains("syntax error") ? 102 : 50000);
        }

        List<Col> Columns(sqlite3_stmt stmt, List<Tok> t, List<object[]> rows)
        {
            int n = raw.sqlite3_column_count(stmt);
            var aliased = Enumerable.Repeat(true, n).ToArray();
            var hints = Hints(t, n, aliased);
            var cols = new List<Col>();
            for (int i = 0; i < n; i++)
            {
                var c = new Col { Name = raw.sqlite3_column_name(stmt, i).utf8_to_string() ?? "" };
                // SQL Server gives an expression without alias no name
                if (raw.sqlite3_column_origin_name(stmt, i).utf8_to_string() == null && !aliased[i]) c.Name = "";
                string decl = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                if (decl != null && decl.Equals("integer", StringComparison.OrdinalIgnoreCase))
                {
                    var tb = raw.sqlite3_column_table_name(stmt, i).utf8_to_string();
                    var cn = raw.sqlite3_column_origin_name(stmt, i).utf8_to_string();
                    if (tb != null && Schema.IsBigIdentity(tb, cn)) decl = "bigint";
                }
                if (decl == null || !FromDecl(decl, c)) decl = hints[i];
                if (decl == null || !FromDecl(decl, c)) FromValues(rows, i, c);
                // an int column holding values that do not fit int goes out as bigint
                if (c.Type == CT.Int4 && rows.Any(r => r[i] is long l && (l > int.MaxValue || l < int.MinValue))) c.Type = CT.Int8;
                cols.Add(c);
            }
            return cols;
        }

        static bool FromDecl(string decl, Col c)
        {
            var (name, p, s) = ParseType(decl);
            switch (name)
            {
                case "int": case "integer": case "smallint": case "tinyint": c.Type = CT.Int4; return true;
                case "bigint": c.Type = CT.Int8; return true;
                case "decimal": case "numeric": c.Type = CT.Decimal; c.Prec = (byte)Math.Clamp(p, 1, 38); c.Scale = (byte)Math.Clamp(s, 0, c.Prec); return true;
                case "money": case "smallmoney": c.Type = CT.Money; return true;
                case "float": case "real": case "double": c.Type = CT.Float; return true;
                case "datetime": case "date": case "smalldatetime": case "datetime2": c.Type = CT.DateTime; return true;
                case "bit": case "boolean": c.Type = CT.Bit; return true;
                case "nvarchar": case "varchar": case "nchar": case "char": case "text": case "ntext": c.Type = CT.NVarChar; return true;
                default: return false;
            }
        }

        static void FromValues(List<object[]> rows, int i, Col c)
        {
            bool anyInt = false, anyReal = false, anyText = false;
            foreach (var r in rows)
            {
                if (r[i] is long) anyInt = true;
                else if (r[i] is double) anyReal = true;
                else if (r[i] != null) anyText = true;
            }
            c.Type = anyText || !(anyInt || anyReal) ? CT.NVarChar : anyReal ? CT.Float : CT.Int4;
        }

        /// <summary>
        /// Type names for the columns of a SELECT's outermost list whose type SQLite does not declare:
        /// convert(type, …), count(…) → int, sum/max/min/ifnull(x) → the type of x, a column → its declared type.
        /// Items after a * are matched from the end.
        /// </summary>
        string[] Hints(List<Tok> t, int n, bool[] aliased = null)
        {
            var res = new string[n];
            int s = t.FindIndex(x => x.Is("select"));
            if (s < 0) return res;
            var items = new List<List<Tok>>();
            var cur = new List<Tok>();
            int d = 0, j = s + 1;
            if (j < t.Count && (t[j].Is("distinct") || t[j].Is("all"))) j++;
            for (; j < t.Count; j++)
            {
                if (t[j].Is("(")) d++;
                else if (t[j].Is(")")) { if (--d < 0) break; }
                else if (d == 0 && (t[j].Is("from") || t[j].Is("union") || t[j].Is("order") || t[j].Is("limit") || t[j].Is("where"))) break;
                if (d == 0 && t[j].Is(",")) { items.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(t[j]);
            }
            items.Add(cur);
            int star = items.FindIndex(it => it.Count > 0 && it[it.Count - 1].Is("*"));
            for (int k = 0; k < items.Count; k++)
            {
                if (k == star) continue;
                int col = star < 0 || k < star ? k : n - (items.Count - k);
                if (col < 0 || col >= n) continue;
                var e = StripAlias(items[k]);
                res[col] = Hint(e);
                if (aliased != null) aliased[col] = e.Count < items[k].Count || e.Count == 1 && e[0].Kind == K.Ident || e.Count == 3 && e[1].Is(".") && e[2].Kind == K.Ident; // a column reference keeps its name
            }
            return res;
        }

        static List<Tok> StripAlias(List<Tok> it)
        {
            int c = it.Count;
            if (c >= 3 && it[c - 2].Is("as")) return it.GetRange(0, c - 2);
            if (c >= 2 && it[c - 1].Kind == K.Ident && (it[c - 2].Kind != K.Op || it[c - 2].Is(")")) && !it[c - 2].Is("."))
                return it.GetRange(0, c - 1);
            return it;
        }

        string Hint(List<Tok> e)
        {
            if (e.Count == 0) return null;
            if (e.Count == 1 && e[0].Kind == K.Ident) return Schema.TypeOf(e[0].Name);
            if (e.Count == 3 && e[1].Is(".") && e[2].Kind == K.Ident) return Schema.TypeOf(e[2].Name);
            if (e[0].Is("(") && Dialect.Match(e, 0) == e.Count - 1)
            {
                var inner = e.GetRange(1, e.Count - 2);
                if (inner.Count > 0 && inner[0].Is("select"))
                {
                    var h = Hints(inner, 1);
                    return h[0];
                }
                return Hint(inner);
            }
            if (e.Count >= 3 && e[0].Kind == K.Ident && e[1].Is("(") && Dialect.Match(e, 1) == e.Count - 1)
            {
                var args = e.GetRange(2, e.Count - 3);
                if (args.Count > 0 && args[0].Is("distinct")) args.RemoveAt(0);
                switch (e[0].Name)
                {
                    case "convert": return args.Count > 0 && args[0].Kind == K.Str ? args[0].Value : null;
                    case "count": return "int";
                    case "sum":
                        var h = FirstArg(args);
                        if (h == null) return null;
                        var (name, _, sc) = ParseType(h);
                        return name == "decimal" || name == "numeric" ? "decimal(38," + sc + ")" : h;
                    case "max": case "min": case "ifnull": case "coalesce": case "nullif": return FirstArg(args);
                }
            }
            return null;
        }

        string FirstArg(List<Tok> args)
        {
            int d = 0, k = 0;
            for (; k < args.Count; k++)
            {
                if (args[k].Is("(")) d++;
                else if (args[k].Is(")")) d--;
                else if (d == 0 && args[k].Is(",")) break;
            }
            return Hint(args.GetRange(0, k));
        }
    }
}
