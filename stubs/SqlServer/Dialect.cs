// Part of the SQL Server stand-in: a tokenizer and the rewrite of the T-SQL the portal sends into
// SQLite SQL (TOP, DELETE without FROM, dbo., ISNULL, DATEDIFF/CONVERT/CAST, 'true'/'false' against
// bit columns, select X='v', date literals, CREATE TABLE with IDENTITY). See /work/shared/sql-dialect.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub
{
    enum K { Ident, Str, Num, Op }

    sealed class Tok
    {
        public K Kind;
        public string Text;
        public Tok(K kind, string text) { Kind = kind; Text = text; }
        /// <summary>Identifier without brackets/quotes, lower case; "" for other kinds.</summary>
        public string Name => Kind != K.Ident ? "" :
            (Text.Length > 1 && (Text[0] == '[' || Text[0] == '"') ? Text.Substring(1, Text.Length - 2) : Text).ToLowerInvariant();
        public bool Is(string s) => Kind == K.Ident ? Text.Equals(s, StringComparison.OrdinalIgnoreCase) && Text[0] != '[' : Kind == K.Op && Text == s;
        /// <summary>Contents of a string literal.</summary>
        public string Value => Text.Substring(1, Text.Length - 2).Replace("''", "'");
        public static Tok Lit(string v) => new Tok(K.Str, "'" + v.Replace("'", "''") + "'");
        public override string ToString() => Text;
    }

    static class Dialect
    {
        /// <summary>Splits SQL into significant tokens (whitespace and comments dropped, N'' becomes '').</summary>
        public static List<Tok> Tokenize(string sql)
        {
            var list = new List<Tok>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*') { int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
                if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'')
                {
                    var sb = new StringBuilder("'");
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == '\'') { if (i + 1 < n && sql[i + 1] == '\'') { sb.Append("''"); i += 2; continue; } i++; break; }
                        sb.Append(sql[i++]);
                    }
                    list.Add(new Tok(K.Str, sb.Append('\'').ToString()));
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    int e = sql.IndexOf(close, i + 1);
                    if (e < 0) e = n - 1;
                    list.Add(new Tok(K.Ident, "[" + sql.Substring(i + 1, e - i - 1) + "]"));
                    i = e + 1;
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    int s = i;
                    while (i < n && char.IsDigit(sql[i])) i++;
                    if (i < n && sql[i] == '.') { i++; while (i < n && char.IsDigit(sql[i])) i++; }
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E'))
                    {
                        int j = i + 1;
                        if (j < n && (sql[j] == '+' || sql[j] == '-')) j++;
                        if (j < n && char.IsDigit(sql[j])) { i = j; while (i < n && char.IsDigit(sql[i])) i++; }
                    }
                    list.Add(new Tok(K.Num, sql.Substring(s, i - s)));
                    continue;
                }
                if (IsIdentChar(c) && !char.IsDigit(c))
                {
                    int s = i;
                    while (i < n && IsIdentChar(sql[i])) i++;
                    list.Add(new Tok(K.Ident, sql.Substring(s, i - s)));
                    continue;
                }
                if (i + 1 < n)
                {
                    string two = sql.Substring(i, 2);
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "!<" || two == "!>")
                    {
                        list.Add(new Tok(K.Op, two == "!<" ? ">=" : two == "!>" ? "<=" : two));
                        i += 2;
                        continue;
                    }
                }
                list.Add(new Tok(K.Op, c.ToString()));
                i++;
            }
            return list;
        }

        static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$' || (c > 127 && !char.IsWhiteSpace(c) && !char.IsPunctuation(c) && !char.IsSymbol(c));

        public static string Join(IEnumerable<Tok> toks) => string.Join(" ", toks.Select(t => t.Text));

        /// <summary>Splits a token list into statements on ';' (literals are single tokens, so never split).</summary>
        public static List<List<Tok>> SplitStatements(List<Tok> toks)
        {
            var res = new List<List<Tok>>();
            var cur = new List<Tok>();
            foreach (var t in toks)
            {
                if (t.Is(";")) { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); }
                else cur.Add(t);
            }
            if (cur.Count > 0) res.Add(cur);
            return res;
        }

        /// <summary>Splits a script on lines that hold only GO.</summary>
        public static IEnumerable<string> SplitGo(string script) =>
            Regex.Split(script, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(s => s.Trim().Length > 0);

        /// <summary>Index of the ')' matching the '(' at i (or the last index).</summary>
        public static int Match(List<Tok> t, int i)
        {
            int d = 0;
            for (int j = i; j < t.Count; j++)
            {
                if (t[j].Is("(")) d++;
                else if (t[j].Is(")") && --d == 0) return j;
            }
            return t.Count - 1;
        }

        /// <summary>Rewrites one T-SQL statement into SQLite SQL, in place.</summary>
        public static void Rewrite(List<Tok> t, Schema schema)
        {
            // dbo. / [dbo]. prefixes
            for (int i = 0; i + 1 < t.Count; i++)
                if (t[i].Name == "dbo" && t[i + 1].Is(".") && (i == 0 || !t[i - 1].Is("."))) { t.RemoveRange(i, 2); i--; }

            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                bool call = i + 1 < t.Count && t[i + 1].Is("(") && x.Kind == K.Ident && x.Text[0] != '[';
                if (call && x.Is("isnull")) t[i] = new Tok(K.Ident, "ifnull");
                else if (call && x.Is("len")) t[i] = new Tok(K.Ident, "length");
                else if (call && x.Is("substring")) t[i] = new Tok(K.Ident, "substr");
                else if (x.Is("@@identity")) t[i] = new Tok(K.Ident, "last_insert_rowid()");
                else if (call && x.Is("scope_identity")) { t[i] = new Tok(K.Ident, "last_insert_rowid"); }
                else if (call && (x.Is("datediff") || x.Is("dateadd") || x.Is("datepart")) && i + 3 < t.Count && t[i + 2].Kind == K.Ident && t[i + 3].Is(","))
                    t[i + 2] = Tok.Lit(t[i + 2].Name);
                else if (call && x.Is("convert"))
                {
                    // convert(type, x) -> convert('type', x)
                    int e = i + 2, d = 0;
                    for (; e < t.Count; e++)
                    {
                        if (t[e].Is("(")) d++;
                        else if (t[e].Is(")")) d--;
                        else if (t[e].Is(",") && d == 0) break;
                    }
                    if (e < t.Count && e > i + 2 && t[i + 2].Kind == K.Ident)
                    {
                        string type = string.Concat(t.Skip(i + 2).Take(e - i - 2).Select(k => k.Text)).ToLowerInvariant();
                        t.RemoveRange(i + 2, e - i - 2);
                        t.Insert(i + 2, Tok.Lit(type));
                    }
                }
                else if (call && x.Is("cast"))
                {
                    // cast(x as type) -> convert('type', x)
                    int close = Match(t, i + 1), d = 0, asAt = -1;
                    for (int j = i + 2; j < close; j++)
                    {
                        if (t[j].Is("(")) d++;
                        else if (t[j].Is(")")) d--;
                        else if (d == 0 && t[j].Is("as")) asAt = j;
                    }
                    if (asAt > 0)
                    {
                        string type = string.Concat(t.Skip(asAt + 1).Take(close - asAt - 1).Select(k => k.Text)).ToLowerInvariant();
                        t.RemoveRange(asAt, close - asAt);
                        t[i] = new Tok(K.Ident, "convert");
                        t.Insert(i + 2, Tok.Lit(type));
                        t.Insert(i + 3, new Tok(K.Op, ","));
                    }
                }
            }

            // DELETE t -> DELETE FROM t
            if (t.Count > 1 && t[0].Is("delete") && !t[1].Is("from")) t.Insert(1, new Tok(K.Ident, "from"));

            // TOP n / TOP (expr) -> LIMIT, innermost (last) first
            for (int i = t.Count - 1; i >= 0; i--)
            {
                if (!t[i].Is("select")) continue;
                int p = i + 1;
                if (p < t.Count && (t[p].Is("distinct") || t[p].Is("all"))) p++;
                if (p + 1 >= t.Count || !t[p].Is("top")) continue;
                int e = t[p + 1].Is("(") ? Match(t, p + 1) : p + 1;
                var limit = t.GetRange(p + 1, e - p);
                t.RemoveRange(p, e - p + 1);
                int end = ScopeEnd(t, i);
                var add = new List<Tok>();
                if (!TopLevelName(t, i, end, "order"))
                {
                    string alias = RowNumberAlias(t, i, end);
                    if (alias != null && TopLevelName(t, i, end, alias)) add.AddRange(new[] { new Tok(K.Ident, "order"), new Tok(K.Ident, "by"), new Tok(K.Ident, "[" + alias + "]") });
                }
                add.Add(new Tok(K.Ident, "limit"));
                add.AddRange(limit);
                t.InsertRange(end, add);
            }

            // ORDER BY N where the select list has q.N: T-SQL takes the output column, SQLite finds N ambiguous
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("select")) continue;
                int end = ScopeEnd(t, i), d = 0, from = -1;
                for (int j = i + 1; j < end; j++)
                {
                    if (t[j].Is("(")) d++;
                    else if (t[j].Is(")")) d--;
                    else if (d == 0 && from < 0 && t[j].Is("from")) from = j;
                    else if (d == 0 && from > 0 && t[j].Is("order") && j + 1 < end && t[j + 1].Is("by"))
                    {
                        for (int k = j + 2; k < end && !t[k].Is("limit"); k++)
                        {
                            bool single = t[k].Kind == K.Ident && (t[k - 1].Is(",") || t[k - 1].Is("by")) && (k + 1 >= end || !t[k + 1].Is(".") && !t[k + 1].Is("("));
                            if (!single) continue;
                            var q = Enumerable.Range(i + 1, Math.Max(0, from - i - 3)).Where(m => t[m + 1].Is(".") && t[m + 2].Name == t[k].Name
                                && (t[m - 1].Is(",") || t[m - 1].Is("select") || t[m - 1].Is("distinct")) && (t[m + 3].Is(",") || m + 3 == from)).ToList();
                            if (q.Count == 1) { t.InsertRange(k, new[] { t[q[0]], new Tok(K.Op, ".") }); end += 2; }
                        }
                        break;
                    }
                }
            }

            // select X='v' -> select 'v' as X
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("select")) continue;
                int end = ScopeEnd(t, i), d = 0;
                for (int j = i + 1; j < end; j++)
                {
                    if (t[j].Is("(")) d++;
                    else if (t[j].Is(")")) d--;
                    if (d != 0) continue;
                    if (t[j].Is("from") || t[j].Is("union")) break;
                    bool start = t[j - 1].Is("select") || t[j - 1].Is(",") || t[j - 1].Is("distinct");
                    if (start && t[j].Kind == K.Ident && j + 2 < t.Count && t[j + 1].Is("=") && (t[j + 2].Kind == K.Str || t[j + 2].Kind == K.Num)
                        && (j + 3 >= end || t[j + 3].Is(",") || t[j + 3].Is("from") || t[j + 3].Is("union") || t[j + 3].Is(")")))
                    {
                        var name = t[j];
                        t[j] = t[j + 2];
                        t[j + 1] = new Tok(K.Ident, "as");
                        t[j + 2] = name;
                    }
                }
            }

            // 'true'/'false' compared with (or assigned to) a bit column, and in CASE x WHEN 'true'
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind != K.Str) continue;
                string v = t[i].Value.ToLowerInvariant();
                if (v != "true" && v != "false") continue;
                bool bit = i >= 1 && t[i - 1].Is("when")
                    || i >= 2 && IsCmp(t[i - 1]) && schema.IsBit(t[i - 2].Name)
                    || i + 2 < t.Count && IsCmp(t[i + 1]) && schema.IsBit(t[i + 2].Name);
                if (bit) t[i] = new Tok(K.Num, v == "true" ? "1" : "0");
            }

            // date literals in the formats the code writes -> canonical text
            // (a bare 'yyyyMMdd' only where it is compared with a datetime column)
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind != K.Str) continue;
                bool dateCol = i >= 2 && IsCmp(t[i - 1]) && IsDate(schema, t[i - 2]) || i + 2 < t.Count && IsCmp(t[i + 1]) && IsDate(schema, t[i + 2]);
                if (Dates.TryParse(t[i].Value, out var dt, dateCol)) t[i] = Tok.Lit(Dates.Canon(dt));
            }

            if (t.Count > 2 && t[0].Is("create") && t[1].Is("table")) RewriteCreate(t, schema);
        }

        static bool IsCmp(Tok t) => t.Is("=") || t.Is("<>") || t.Is("!=") || t.Is("<") || t.Is(">") || t.Is("<=") || t.Is(">=");
        static bool IsDate(Schema s, Tok t) => s.TypeOf(t.Name) is string d && (d.StartsWith("datetime") || d == "date" || d == "smalldatetime");

        /// <summary>Index where the select starting at i ends: the ')' closing its parenthesis, or the end.</summary>
        public static int ScopeEnd(List<Tok> t, int i)
        {
            int d = 0;
            for (int j = i; j < t.Count; j++)
            {
                if (t[j].Is("(")) d++;
                else if (t[j].Is(")") && --d < 0) return j;
            }
            return t.Count;
        }

        static bool TopLevelName(List<Tok> t, int from, int to, string name)
        {
            int d = 0;
            for (int j = from; j < to; j++)
            {
                if (t[j].Is("(")) d++;
                else if (t[j].Is(")")) d--;
                else if (d == 0 && t[j].Kind == K.Ident && t[j].Name == name) return true;
            }
            return false;
        }

        /// <summary>The alias of a ROW_NUMBER() OVER (...) column inside the range, if any.</summary>
        static string RowNumberAlias(List<Tok> t, int from, int to)
        {
            for (int j = from; j + 3 < to; j++)
            {
                if (!t[j].Is("row_number") || !t[j + 3].Is("over")) continue;
                int k = Match(t, j + 4) + 1;
                if (k < to && t[k].Is("as")) k++;
                return k < to && t[k].Kind == K.Ident ? t[k].Name : null;
            }
            return null;
        }

        /// <summary>CREATE TABLE: IDENTITY(1,1) -> INTEGER PRIMARY KEY AUTOINCREMENT, nvarchar(max), text columns case-insensitive.</summary>
        static void RewriteCreate(List<Tok> t, Schema schema)
        {
            string table = null;
            for (int i = 2; i < t.Count; i++)
            {
                if (t[i].Is("(")) { table = t[i - 1].Name; break; }
            }
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("clustered") || t[i].Is("nonclustered")) { t.RemoveAt(i--); continue; }
                if (t[i].Is("max") && i > 0 && t[i - 1].Is("(")) { t[i] = new Tok(K.Num, "-1"); continue; }
                if (t[i].Is("identity"))
                {
                    int e = i + 1 < t.Count && t[i + 1].Is("(") ? Match(t, i + 1) : i;
                    t.RemoveRange(i, e - i + 1);
                    // the column: name type ... ; the type token is the one after the name
                    int s = i - 1;
                    while (s > 0 && !t[s - 1].Is(",") && !(t[s - 1].Is("(") && s - 2 >= 0 && t[s - 2].Name == table)) s--;
                    if (t[s + 1].Name == "bigint") schema.MarkBigIdentity(table, t[s].Name);
                    t[s + 1] = new Tok(K.Ident, "INTEGER");
                    int c = i, depth = 0;
                    for (; c < t.Count; c++)
                    {
                        if (t[c].Is("(")) depth++;
                        else if (t[c].Is(")") && --depth < 0) break;
                        else if (depth == 0 && t[c].Is(",")) break;
                    }
                    int pk = -1;
                    for (int j = i; j < c; j++) if (t[j].Is("key") && t[j - 1].Is("primary")) pk = j;
                    if (pk > 0) t.Insert(pk + 1, new Tok(K.Ident, "AUTOINCREMENT"));
                    else t.InsertRange(c, new[] { new Tok(K.Ident, "PRIMARY"), new Tok(K.Ident, "KEY"), new Tok(K.Ident, "AUTOINCREMENT") });
                    continue;
                }
                // text types get COLLATE NOCASE (SQL Server's usual case-insensitive collation)
                string n = t[i].Name;
                if ((n == "nvarchar" || n == "varchar" || n == "nchar" || n == "char" || n == "ntext" || n == "text") && i > 0 && t[i - 1].Kind == K.Ident
                    && (i < 2 || t[i - 2].Is(",") || t[i - 2].Is("(")))
                {
                    int e = i + 1 < t.Count && t[i + 1].Is("(") ? Match(t, i + 1) : i;
                    t.InsertRange(e + 1, new[] { new Tok(K.Ident, "COLLATE"), new Tok(K.Ident, "NOCASE") });
                }
            }
            // trailing ON [PRIMARY] / TEXTIMAGE_ON [PRIMARY]
            for (int i = t.Count - 2; i > 0; i--)
                if ((t[i].Is("on") || t[i].Is("textimage_on")) && t[i + 1].Name == "primary" && t[i - 1].Is(")")) t.RemoveRange(i, 2);
        }
    }

    /// <summary>Parsing and formatting of the date strings the code writes (sql-dialect.md §2.4).</summary>
    static class Dates
    {
        static readonly Regex Ymd = new Regex(@"^\s*(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[ T]+(.*))?$");
        static readonly Regex Mdy = new Regex(@"^\s*(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(.*))?$");
        static readonly Regex Compact = new Regex(@"^\s*(\d{4})(\d{2})(\d{2})(?:\s+(.*))?$");
        static readonly Regex Time = new Regex(@"^(?:(上午|下午|AM|PM)\s*)?(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,7}))?)?\s*(AM|PM|上午|下午)?\s*$", RegexOptions.IgnoreCase);

        public static bool TryParse(string s, out DateTime dt, bool compact = false)
        {
            dt = default;
            if (s.Length < 6 || s.Length > 40) return false;
            int y, mo, d;
            string rest;
            Match m;
            if ((m = Ymd.Match(s)).Success) { y = int.Parse(m.Groups[1].Value); mo = int.Parse(m.Groups[2].Value); d = int.Parse(m.Groups[3].Value); }
            else if ((m = Mdy.Match(s)).Success) { mo = int.Parse(m.Groups[1].Value); d = int.Parse(m.Groups[2].Value); y = int.Parse(m.Groups[3].Value); }
            else if ((m = Compact.Match(s)).Success && (compact || m.Groups[4].Success)) { y = int.Parse(m.Groups[1].Value); mo = int.Parse(m.Groups[2].Value); d = int.Parse(m.Groups[3].Value); }
            else return false;
            rest = m.Groups[4].Success ? m.Groups[4].Value.Trim() : "";
            if (y < 1 || mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(y, mo)) return false;
            int h = 0, mi = 0, sec = 0;
            double frac = 0;
            if (rest.Length > 0)
            {
                var tm = Time.Match(rest);
                if (!tm.Success) return false;
                h = int.Parse(tm.Groups[2].Value); mi = int.Parse(tm.Groups[3].Value);
                if (tm.Groups[4].Success) sec = int.Parse(tm.Groups[4].Value);
                if (tm.Groups[5].Success) frac = double.Parse("0." + tm.Groups[5].Value, CultureInfo.InvariantCulture);
                string ap = (tm.Groups[1].Success ? tm.Groups[1].Value : tm.Groups[6].Value).ToUpperInvariant();
                if ((ap == "PM" || ap == "下午") && h < 12) h += 12;
                if ((ap == "AM" || ap == "上午") && h == 12) h = 0;
                if (h > 23 || mi > 59 || sec > 59) return false;
            }
            dt = new DateTime(y, mo, d, h, mi, sec).AddMilliseconds(Math.Round(frac * 1000));
            return true;
        }

        /// <summary>The stored form: yyyy-MM-dd HH:mm:ss, with .fff when there are milliseconds.</summary>
        public static string Canon(DateTime d) =>
            d.ToString(d.Millisecond != 0 ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>A SQLite value (text, or number of days since 1900-01-01 as T-SQL does) as a date.</summary>
        public static DateTime? From(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return TryParse(s, out var d) ? d : (DateTime?)null;
                case long l: return From((double)l);
                case double x: return x > -693000 && x < 2900000 ? new DateTime(1900, 1, 1).AddDays(x) : (DateTime?)null;
                default: return null;
            }
        }

        /// <summary>T-SQL DATEDIFF: the number of unit boundaries crossed from a to b.</summary>
        public static long? DateDiff(string unit, object a, object b)
        {
            var x = From(a); var y = From(b);
            if (x == null || y == null) return null;
            DateTime p = x.Value, q = y.Value;
            switch (unit.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return q.Year - p.Year;
                case "quarter": case "qq": case "q": return (q.Year * 4 + (q.Month - 1) / 3) - (p.Year * 4 + (p.Month - 1) / 3);
                case "month": case "mm": case "m": return (q.Year * 12 + q.Month) - (p.Year * 12 + p.Month);
                case "day": case "dd": case "d": case "dayofyear": case "dy": case "y": return (long)(q.Date - p.Date).TotalDays;
                case "week": case "wk": case "ww":
                    return (long)Math.Floor((q.Date - Sunday).TotalDays / 7) - (long)Math.Floor((p.Date - Sunday).TotalDays / 7);
                case "hour": case "hh": return (long)(Trunc(q, TimeSpan.TicksPerHour) - Trunc(p, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": case "mi": case "n": return (long)(Trunc(q, TimeSpan.TicksPerMinute) - Trunc(p, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": case "ss": case "s": return (long)(Trunc(q, TimeSpan.TicksPerSecond) - Trunc(p, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                default: return (long)(q - p).TotalMilliseconds;
            }
        }

        static readonly DateTime Sunday = new DateTime(1899, 12, 31);
        static long Trunc(DateTime d, long unit) => d.Ticks - d.Ticks % unit;

        public static string DateAdd(string unit, long n, object v)
        {
            var x = From(v);
            if (x == null) return null;
            var d = x.Value;
            switch (unit.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": d = d.AddYears((int)n); break;
                case "month": case "mm": case "m": d = d.AddMonths((int)n); break;
                case "week": case "wk": case "ww": d = d.AddDays(7 * n); break;
                case "hour": case "hh": d = d.AddHours(n); break;
                case "minute": case "mi": case "n": d = d.AddMinutes(n); break;
                case "second": case "ss": case "s": d = d.AddSeconds(n); break;
                default: d = d.AddDays(n); break;
            }
            return Canon(d);
        }
    }
}
