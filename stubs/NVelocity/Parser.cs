// Stand-in for the NVelocity template engine (no registry serves it), written from the callers:
// the file resource loader and the template parser (text, $references, #directives, expressions).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using NVelocity.Exception;

namespace NVelocity
{
    /// <summary>Reads templates from the configured loader paths with the configured input encoding.</summary>
    class ResourceLoader
    {
        readonly List<string> paths;
        internal readonly string Encoding;

        internal ResourceLoader(List<string> paths, string encoding) { this.paths = paths; Encoding = encoding; }

        internal string Read(string name)
        {
            foreach (var p in paths)
            {
                var file = Path.Combine(p, name.TrimStart('/', '\\'));
                if (File.Exists(file)) return File.ReadAllText(file, System.Text.Encoding.GetEncoding(Encoding));
            }
            throw new ResourceNotFoundException("Unable to find resource '" + name + "'");
        }

        internal List<Node> Parse(string name) => new Parser(Read(name), name).ParseTemplate();
    }

    class Parser
    {
        readonly string src, name;
        int pos, lastDirective;
        Expr pendingCond;
        static readonly HashSet<string> Directives = new HashSet<string> { "if", "elseif", "else", "end", "foreach", "set", "parse", "include" };
        static readonly HashSet<string> WithArgs = new HashSet<string> { "if", "elseif", "foreach", "set", "parse", "include" };

        internal Parser(string src, string name) { this.src = src; this.name = name; }

        internal List<Node> ParseTemplate()
        {
            var nodes = ParseBlock(out var term);
            if (term != null) throw Err("#" + term + " without a matching #if or #foreach", lastDirective);
            return nodes;
        }

        char At(int p) => p < src.Length ? src[p] : '\0';
        static bool IdStart(char c) => char.IsLetter(c) || c == '_';
        static bool IdChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '-';

        ParseErrorException Err(string msg, int at)
        {
            int line = 1, col = 1;
            for (int i = 0; i < at && i < src.Length; i++) { if (src[i] == '\n') { line++; col = 1; } else col++; }
            var near = at < src.Length ? src.Substring(at, System.Math.Min(20, src.Length - at)) : "<EOF>";
            return new ParseErrorException("Encountered \"" + near + "\" at " + name + "[line " + line + ", column " + col + "]: " + msg);
        }

        /// <summary>Text up to the end of input (term null) or up to #end / #else / #elseif (term names it).</summary>
        List<Node> ParseBlock(out string term)
        {
            var nodes = new List<Node>();
            var sb = new StringBuilder();
            void Flush() { if (sb.Length > 0) nodes.Add(new TextNode { Text = sb.ToString() }); sb.Clear(); }
            while (pos < src.Length)
            {
                char c = src[pos];
                if (c == '\\')
                {
                    int n = 0;
                    while (At(pos + n) == '\\') n++;
                    int save = pos;
                    pos += n;
                    if (At(pos) == '$')
                    {
                        var r = TryRef();
                        if (r != null) { sb.Append('\\', n / 2); Flush(); r.Escaped = n % 2 == 1; nodes.Add(r); continue; }
                    }
                    else if (At(pos) == '#' && DirectiveAt(pos, out var len) != null)
                    {
                        sb.Append('\\', n / 2);
                        if (n % 2 == 1) { sb.Append(src, pos, len); pos += len; }
                        continue;
                    }
                    pos = save;
                    sb.Append(src, pos, n);
                    pos += n;
                    continue;
                }
                if (c == '$')
                {
                    var r = TryRef();
                    if (r != null) { Flush(); nodes.Add(r); } else { sb.Append('$'); pos++; }
                    continue;
                }
                if (c != '#') { sb.Append(c); pos++; continue; }
                if (At(pos + 1) == '#')
                {
                    int e = src.IndexOf('\n', pos);
                    pos = e < 0 ? src.Length : e + 1;
                    continue;
                }
                if (At(pos + 1) == '*')
                {
                    int e = src.IndexOf("*#", pos + 2, System.StringComparison.Ordinal);
                    if (e < 0) throw Err("unclosed comment", pos);
                    pos = e + 2;
                    continue;
                }
                if (At(pos + 1) == '[' && At(pos + 2) == '[')
                {
                    int e = src.IndexOf("]]#", pos + 3, System.StringComparison.Ordinal);
                    if (e < 0) throw Err("unclosed #[[", pos);
                    sb.Append(src, pos + 3, e - pos - 3);
                    pos = e + 3;
                    continue;
                }
                var kw = DirectiveAt(pos, out var klen);
                if (kw == null || WithArgs.Contains(kw) && !ParenFollows(pos + klen)) { sb.Append('#'); pos++; continue; }
                int dpos = lastDirective = pos;
                bool lineStart = OnlyWsBefore(pos);
                pos += klen;
                Expr arg = null;
                string var = null;
                RefNode target = null;
                if (kw == "foreach")
                {
                    Expect("(");
                    SkipWs();
                    var v = At(pos) == '$' ? TryRef() : null;
                    if (v == null || v.Steps.Count > 0) throw Err("expected a $variable", pos);
                    var = v.Root;
                    if (!MatchWord("in")) throw Err("expected 'in'", pos);
                    arg = ParseExpr();
                    Expect(")");
                }
                else if (kw == "set")
                {
                    Expect("(");
                    SkipWs();
                    target = At(pos) == '$' ? TryRef() : null;
                    if (target == null) throw Err("expected a $reference", pos);
                    Expect("=");
                    arg = ParseExpr();
                    Expect(")");
                }
                else if (WithArgs.Contains(kw)) arg = ParseArgs();
                EndDirective(lineStart, sb);
                Flush();
                switch (kw)
                {
                    case "end":
                    case "else":
                    case "elseif":
                        term = kw;
                        pendingCond = arg;
                        return nodes;
                    case "if":
                        nodes.Add(ParseIf(arg, dpos));
                        break;
                    case "foreach":
                        var body = ParseBlock(out var t);
                        if (t != "end") throw Err(t == null ? "#foreach without #end" : "#" + t + " inside #foreach", t == null ? dpos : lastDirective);
                        nodes.Add(new ForeachNode { Var = var, Source = arg, Body = body });
                        break;
                    case "set":
                        nodes.Add(new SetNode { Target = target, Value = arg });
                        break;
                    default:
                        nodes.Add(new ParseNode { Include = kw == "include", Arg = arg });
                        break;
                }
            }
            Flush();
            term = null;
            return nodes;
        }

        IfNode ParseIf(Expr cond, int dpos)
        {
            var n = new IfNode();
            while (true)
            {
                var block = ParseBlock(out var t);
                if (t == null) throw Err("#if without #end", dpos);
                n.Conds.Add(cond);
                n.Blocks.Add(block);
                if (t == "elseif") { cond = pendingCond; continue; }
                if (t == "else")
                {
                    n.Else = ParseBlock(out t);
                    if (t != "end") throw Err(t == null ? "#if without #end" : "#" + t + " after #else", t == null ? dpos : lastDirective);
                }
                return n;
            }
        }

        /// <summary>"#kw" or "#{kw}" at p naming a directive; len is its length.</summary>
        string DirectiveAt(int p, out int len)
        {
            len = 0;
            int q = p + 1;
            bool formal = At(q) == '{';
            if (formal) q++;
            int s = q;
            while (At(q) < 128 && (char.IsLetterOrDigit(At(q)) || At(q) == '_')) q++;
            var kw = src.Substring(s, q - s);
            if (!Directives.Contains(kw)) return null;
            if (formal) { if (At(q) != '}') return null; q++; }
            len = q - p;
            return kw;
        }

        bool ParenFollows(int p)
        {
            while (At(p) == ' ' || At(p) == '\t') p++;
            return At(p) == '(';
        }

        bool OnlyWsBefore(int p)
        {
            while (p > 0 && (src[p - 1] == ' ' || src[p - 1] == '\t')) p--;
            return p == 0 || src[p - 1] == '\n';
        }

        /// <summary>A directive alone on its line takes the line's indentation and line break with it.</summary>
        void EndDirective(bool lineStart, StringBuilder sb)
        {
            if (!lineStart) return;
            int p = pos;
            while (At(p) == ' ' || At(p) == '\t') p++;
            if (p < src.Length && At(p) != '\n' && !(At(p) == '\r' && At(p + 1) == '\n')) return;
            pos = p == src.Length ? p : p + (At(p) == '\r' ? 2 : 1);
            int k = sb.Length;
            while (k > 0 && (sb[k - 1] == ' ' || sb[k - 1] == '\t')) k--;
            sb.Length = k;
        }

        /// <summary>A reference at pos ('$'): $x, $!x, ${x}, $!{x}, with .prop and .method(args) steps; null if none.</summary>
        RefNode TryRef()
        {
            int start = pos, p = pos + 1;
            var r = new RefNode();
            if (At(p) == '!') { r.Silent = true; p++; }
            bool formal = At(p) == '{';
            if (formal) p++;
            if (!IdStart(At(p))) return null;
            pos = p;
            r.Root = Ident();
            while (At(pos) == '.' && IdStart(At(pos + 1)))
            {
                pos++;
                var step = new Step { Name = Ident() };
                if (At(pos) == '(')
                {
                    pos++;
                    step.Args = new List<Expr>();
                    if (!Match(")"))
                        do step.Args.Add(ParseExpr()); while (Match(","));
                    Expect(")");
                }
                r.Steps.Add(step);
            }
            if (formal)
            {
                if (At(pos) != '}') { pos = start; return null; }
                pos++;
            }
            r.Raw = src.Substring(start, pos - start);
            return r;
        }

        string Ident()
        {
            int s = pos;
            while (IdChar(At(pos))) pos++;
            return src.Substring(s, pos - s);
        }

        void SkipWs() { while (pos < src.Length && char.IsWhiteSpace(src[pos])) pos++; }

        bool Match(string s)
        {
            SkipWs();
            if (string.CompareOrdinal(src, pos, s, 0, s.Length) != 0) return false;
            pos += s.Length;
            return true;
        }

        bool MatchWord(string w)
        {
            SkipWs();
            if (string.CompareOrdinal(src, pos, w, 0, w.Length) != 0 || IdChar(At(pos + w.Length))) return false;
            pos += w.Length;
            return true;
        }

        void Expect(string s) { if (!Match(s)) throw Err("expected '" + s + "'", pos); }

        Expr ParseArgs()
        {
            Expect("(");
            var e = ParseExpr();
            Expect(")");
            return e;
        }

        Expr ParseExpr() => ParseOr();

        Expr ParseOr()
        {
            var l = ParseAnd();
            while (Match("||") || MatchWord("or")) l = new BinExpr { Op = "||", L = l, R = ParseAnd() };
            return l;
        }

        Expr ParseAnd()
        {
            var l = ParseEq();
            while (Match("&&") || MatchWord("and")) l = new BinExpr { Op = "&&", L = l, R = ParseEq() };
            return l;
        }

        Expr ParseEq()
        {
            var l = ParseRel();
            while (true)
            {
                string op = Match("==") || MatchWord("eq") ? "==" : Match("!=") || MatchWord("ne") ? "!=" : null;
                if (op == null) return l;
                l = new BinExpr { Op = op, L = l, R = ParseRel() };
            }
        }

        Expr ParseRel()
        {
            var l = ParseAdd();
            while (true)
            {
                string op = Match("<=") || MatchWord("le") ? "<=" : Match(">=") || MatchWord("ge") ? ">="
                    : Match("<") || MatchWord("lt") ? "<" : Match(">") || MatchWord("gt") ? ">" : null;
                if (op == null) return l;
                l = new BinExpr { Op = op, L = l, R = ParseAdd() };
            }
        }

        Expr ParseAdd()
        {
            var l = ParseMul();
            while (true)
            {
                string op = Match("+") ? "+" : Match("-") ? "-" : null;
                if (op == null) return l;
                l = new BinExpr { Op = op, L = l, R = ParseMul() };
            }
        }

        Expr ParseMul()
        {
            var l = ParseUnary();
            while (true)
            {
                string op = Match("*") ? "*" : Match("/") ? "/" : Match("%") ? "%" : null;
                if (op == null) return l;
                l = new BinExpr { Op = op, L = l, R = ParseUnary() };
            }
        }

        Expr ParseUnary()
        {
            if (Match("!") || MatchWord("not")) return new UnExpr { Op = '!', E = ParseUnary() };
            if (Match("-")) return new UnExpr { Op = '-', E = ParseUnary() };
            return ParsePrimary();
        }

        Expr ParsePrimary()
        {
            SkipWs();
            char c = At(pos);
            if (c == '(')
            {
                pos++;
                var e = ParseExpr();
                Expect(")");
                return e;
            }
            if (c == '\'' || c == '"') return ParseString(c);
            if (char.IsDigit(c))
            {
                int s = pos;
                while (char.IsDigit(At(pos))) pos++;
                if (At(pos) == '.' && char.IsDigit(At(pos + 1)))
                {
                    pos++;
                    while (char.IsDigit(At(pos))) pos++;
                    return new LitExpr { Value = double.Parse(src.Substring(s, pos - s), CultureInfo.InvariantCulture) };
                }
                var digits = src.Substring(s, pos - s);
                return new LitExpr { Value = int.TryParse(digits, out var i) ? i : (object)long.Parse(digits) };
            }
            if (c == '$')
            {
                var r = TryRef();
                if (r == null) throw Err("expected a reference", pos);
                return new RefExpr { Ref = r };
            }
            if (c == '[')
            {
                pos++;
                var list = new ListExpr();
                if (Match("]")) return list;
                var first = ParseExpr();
                if (Match("..")) { var to = ParseExpr(); Expect("]"); return new RangeExpr { From = first, To = to }; }
                list.Items.Add(first);
                while (Match(",")) list.Items.Add(ParseExpr());
                Expect("]");
                return list;
            }
            if (c == '{')
            {
                pos++;
                var map = new MapExpr();
                if (Match("}")) return map;
                do { map.Keys.Add(ParseExpr()); Expect(":"); map.Values.Add(ParseExpr()); } while (Match(","));
                Expect("}");
                return map;
            }
            if (MatchWord("true")) return new LitExpr { Value = true };
            if (MatchWord("false")) return new LitExpr { Value = false };
            throw Err("unexpected input in expression", pos);
        }

        /// <summary>'text' is literal; "text" is a template itself ($refs and directives inside are rendered).</summary>
        Expr ParseString(char q)
        {
            int start = pos++;
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= src.Length) throw Err("unterminated string", start);
                char c = src[pos++];
                if (c == q) { if (At(pos) != q) break; pos++; }
                else if (c == '\\' && At(pos) == q) { c = q; pos++; }
                sb.Append(c);
            }
            var text = sb.ToString();
            if (q == '\'' || text.IndexOf('$') < 0 && text.IndexOf('#') < 0) return new LitExpr { Value = text };
            return new StrExpr { Parts = new Parser(text, name).ParseTemplate() };
        }
    }
}
