// Stand-in for the NVelocity template engine (no registry serves it), written from the callers:
// the syntax tree of a template and the renderer that evaluates it against a context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NVelocity.Context;
using NVelocity.Exception;

namespace NVelocity
{
    abstract class Node { }
    class TextNode : Node { internal string Text; }
    class Step { internal string Name; internal List<Expr> Args; }
    class RefNode : Node
    {
        internal string Raw, Root;
        internal bool Silent, Escaped;
        internal List<Step> Steps = new List<Step>();
    }
    class IfNode : Node { internal List<Expr> Conds = new List<Expr>(); internal List<List<Node>> Blocks = new List<List<Node>>(); internal List<Node> Else; }
    class ForeachNode : Node { internal string Var; internal Expr Source; internal List<Node> Body; }
    class SetNode : Node { internal RefNode Target; internal Expr Value; }
    class ParseNode : Node { internal bool Include; internal Expr Arg; }

    abstract class Expr { }
    class LitExpr : Expr { internal object Value; }
    class RefExpr : Expr { internal RefNode Ref; }
    class StrExpr : Expr { internal List<Node> Parts; }
    class ListExpr : Expr { internal List<Expr> Items = new List<Expr>(); }
    class RangeExpr : Expr { internal Expr From, To; }
    class MapExpr : Expr { internal List<Expr> Keys = new List<Expr>(), Values = new List<Expr>(); }
    class UnExpr : Expr { internal char Op; internal Expr E; }
    class BinExpr : Expr { internal string Op; internal Expr L, R; }

    class Renderer
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        readonly ResourceLoader loader;
        readonly IContext ctx;
        TextWriter w;

        internal Renderer(ResourceLoader loader, IContext ctx, TextWriter w) { this.loader = loader; this.ctx = ctx; this.w = w; }

        internal void Render(List<Node> nodes, int depth)
        {
            foreach (var node in nodes)
            {
                switch (node)
                {
                    case TextNode t:
                        w.Write(t.Text);
                        break;
                    case RefNode r:
                        var v = EvalRef(r, r.Steps.Count);
                        if (r.Escaped) w.Write(v != null ? r.Raw : "\\" + r.Raw);
                        else w.Write(v != null ? Convert.ToString(v) : r.Silent ? "" : r.Raw);
                        break;
                    case IfNode n:
                        int i = 0;
                        while (i < n.Conds.Count && !Truthy(Eval(n.Conds[i]))) i++;
                        if (i < n.Conds.Count) Render(n.Blocks[i], depth);
                        else if (n.Else != null) Render(n.Else, depth);
                        break;
                    case ForeachNode f:
                        Foreach(f, depth);
                        break;
                    case SetNode s:
                        var val = Eval(s.Value);
                        if (val == null) break;
                        if (s.Target.Steps.Count == 0) ctx.Put(s.Target.Root, val);
                        else SetProp(EvalRef(s.Target, s.Target.Steps.Count - 1), s.Target.Steps.Last().Name, val);
                        break;
                    case ParseNode p:
                        var name = Eval(p.Arg)?.ToString();
                        if (name == null) break;
                        if (p.Include) w.Write(loader.Read(name));
                        else if (depth >= 10) throw new VelocityException("#parse nested too deeply at '" + name + "'");
                        else Render(loader.Parse(name), depth + 1);
                        break;
                }
            }
        }

        void Foreach(ForeachNode f, int depth)
        {
            var src = Eval(f.Source);
            var items = src is IDictionary d ? d.Values : src as IEnumerable;
            if (items == null) return;
            var keys = new[] { f.Var, "velocityCount", "velocityHasNext" };
            var saved = keys.Select(k => ctx.Get(k)).ToArray();
            var it = items.GetEnumerator();
            bool more = it.MoveNext();
            for (int count = 1; more; count++)
            {
                var cur = it.Current;
                more = it.MoveNext();
                ctx.Put(f.Var, cur);
                ctx.Put("velocityCount", count);
                ctx.Put("velocityHasNext", more);
                Render(f.Body, depth);
            }
            for (int k = 0; k < keys.Length; k++)
                if (saved[k] != null) ctx.Put(keys[k], saved[k]); else ctx.Remove(keys[k]);
        }

        /// <summary>Value of the reference's root and its first n steps; null when anything on the way is unresolved.</summary>
        object EvalRef(RefNode r, int n)
        {
            var cur = ctx.Get(r.Root);
            for (int i = 0; i < n && cur != null; i++)
            {
                var s = r.Steps[i];
                cur = s.Args == null ? GetProp(cur, s.Name) : Call(cur, s.Name, s.Args.Select(Eval).ToArray());
            }
            return cur;
        }

        object Eval(Expr e)
        {
            switch (e)
            {
                case LitExpr l: return l.Value;
                case RefExpr r: return EvalRef(r.Ref, r.Ref.Steps.Count);
                case StrExpr s:
                    var saved = w;
                    w = new StringWriter();
                    try { Render(s.Parts, 0); return w.ToString(); }
                    finally { w = saved; }
                case ListExpr l: return new ArrayList(l.Items.Select(Eval).ToArray());
                case MapExpr m:
                    var h = new Hashtable();
                    for (int i = 0; i < m.Keys.Count; i++) h[Eval(m.Keys[i])] = Eval(m.Values[i]);
                    return h;
                case RangeExpr g:
                    if (!ToInt(Eval(g.From), out var a) || !ToInt(Eval(g.To), out var b)) return null;
                    var list = new ArrayList();
                    for (int i = a; ; i += a <= b ? 1 : -1) { list.Add(i); if (i == b) break; }
                    return list;
                case UnExpr u:
                    var v = Eval(u.E);
                    return u.Op == '!' ? !Truthy(v) : Arith("-", 0, v);
                case BinExpr b2:
                    if (b2.Op == "&&") return Truthy(Eval(b2.L)) && Truthy(Eval(b2.R));
                    if (b2.Op == "||") return Truthy(Eval(b2.L)) || Truthy(Eval(b2.R));
                    var x = Eval(b2.L);
                    var y = Eval(b2.R);
                    switch (b2.Op)
                    {
                        case "==": return Equal(x, y);
                        case "!=": return !Equal(x, y);
                        case "<": case ">": case "<=": case ">=":
                            var c = Compare(x, y);
                            if (c == null) return false;
                            return b2.Op == "<" ? c < 0 : b2.Op == ">" ? c > 0 : b2.Op == "<=" ? c <= 0 : c >= 0;
                        default: return Arith(b2.Op, x, y);
                    }
            }
            return null;
        }

        static bool Truthy(object v) => v is bool b ? b : v != null;

        static bool IsNum(object v) => v != null && IsNumType(v.GetType());

        static bool IsNumType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
                case TypeCode.Decimal: return true;
            }
            return false;
        }

        static bool IsFloat(object v) => v is double || v is float;

        static bool ToInt(object v, out int i)
        {
            i = 0;
            if (IsNum(v)) { i = Convert.ToInt32(v); return true; }
            return v is string s && int.TryParse(s.Trim(), out i);
        }

        static bool Equal(object x, object y)
        {
            if (x == null || y == null) return x == y;
            if (IsNum(x) && IsNum(y)) return Compare(x, y) == 0;
            if (x.GetType() == y.GetType()) return x.Equals(y);
            return x.ToString() == y.ToString();
        }

        static int? Compare(object x, object y)
        {
            if (IsNum(x) && IsNum(y))
                return IsFloat(x) || IsFloat(y) ? Convert.ToDouble(x).CompareTo(Convert.ToDouble(y)) : Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
            if (x is string s && y is string t) return string.CompareOrdinal(s, t);
            if (x != null && y != null && x.GetType() == y.GetType() && x is IComparable c) return c.CompareTo(y);
            return null;
        }

        static object Arith(string op, object x, object y)
        {
            if (x == null || y == null) return null;
            if (op == "+" && (x is string || y is string)) return x.ToString() + y.ToString();
            if (!IsNum(x) || !IsNum(y)) return null;
            if (op is "/" or "%" && Convert.ToDouble(y) == 0) return null;
            if (IsFloat(x) || IsFloat(y))
            {
                double a = Convert.ToDouble(x), b = Convert.ToDouble(y);
                return op == "+" ? a + b : op == "-" ? a - b : op == "*" ? a * b : op == "/" ? a / b : a % b;
            }
            if (x is decimal || y is decimal || x is ulong || y is ulong)
            {
                decimal a = Convert.ToDecimal(x), b = Convert.ToDecimal(y);
                return op == "+" ? a + b : op == "-" ? a - b : op == "*" ? a * b : op == "/" ? a / b : a % b;
            }
            long p = Convert.ToInt64(x), q = Convert.ToInt64(y);
            long r = op == "+" ? p + q : op == "-" ? p - q : op == "*" ? p * q : op == "/" ? p / q : p % q;
            if (x is long || y is long || r < int.MinValue || r > int.MaxValue) return r;
            return (int)r;
        }

        /// <summary>$o.name: the property, else Get("name"), else the dictionary entry or string indexer.</summary>
        static object GetProp(object o, string name)
        {
            var t = o.GetType();
            var props = t.GetProperties(Members).Where(p => p.GetIndexParameters().Length == 0 && p.CanRead).ToList();
            var prop = props.FirstOrDefault(p => p.Name == name) ?? props.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (prop != null) return Invoke(o, prop.GetGetMethod(), new object[0]);
            var get = t.GetMethods(Members).FirstOrDefault(m => m.Name == "Get" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(string)));
            if (get != null) return Invoke(o, get, new object[] { name });
            if (o is IDictionary d) return d.Contains(name) ? d[name] : null;
            var idx = t.GetProperties(Members).FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.GetIndexParameters()[0].ParameterType == typeof(string))
                   ?? t.GetProperties(Members).FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.GetIndexParameters()[0].ParameterType == typeof(object));
            return idx != null ? Invoke(o, idx.GetGetMethod(), new object[] { name }) : null;
        }

        static void SetProp(object o, string name, object value)
        {
            if (o == null) return;
            var prop = o.GetType().GetProperties(Members).FirstOrDefault(p => p.GetIndexParameters().Length == 0 && p.CanWrite && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (prop != null) { if (Conv(value, prop.PropertyType, out var v) > 0) Invoke(o, prop.GetSetMethod(), new[] { v }); }
            else if (o is IDictionary d) d[name] = value;
            else Call(o, "Put", new[] { name, value });
        }

        /// <summary>$o.name(args): the public method of that name and argument count whose parameters take the arguments best.</summary>
        static object Call(object o, string name, object[] args)
        {
            var all = o.GetType().GetMethods(Members).Where(m => m.GetParameters().Length == args.Length).ToList();
            var named = all.Where(m => m.Name == name).ToList();
            if (named.Count == 0) named = all.Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            MethodInfo best = null;
            object[] bestArgs = null;
            int bestScore = 0;
            foreach (var m in named)
            {
                var ps = m.GetParameters();
                var conv = new object[args.Length];
                int score = 1;
                for (int i = 0; i < args.Length && score > 0; i++)
                {
                    int s = Conv(args[i], ps[i].ParameterType, out conv[i]);
                    score = s == 0 ? 0 : score + s;
                }
                if (score > bestScore) { best = m; bestArgs = conv; bestScore = score; }
            }
            return best == null ? null : Invoke(o, best, bestArgs);
        }

        /// <summary>How well v fits a parameter of type t (0: not at all), and v converted.</summary>
        static int Conv(object v, Type t, out object r)
        {
            r = v;
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (v == null) return !t.IsValueType || u != t ? 2 : 0;
            if (t.IsInstanceOfType(v)) return 3;
            try
            {
                if (IsNumType(u) && (IsNum(v) || v is string)) { r = Convert.ChangeType(v, u, CultureInfo.InvariantCulture); return IsNum(v) ? 2 : 1; }
                if (u == typeof(string)) { r = Convert.ToString(v); return 1; }
                if (u.IsEnum && (v is string || IsNum(v))) { r = v is string s ? Enum.Parse(u, s, true) : Enum.ToObject(u, v); return 1; }
                if (u == typeof(bool) && v is string b) { r = bool.Parse(b); return 1; }
            }
            catch (SystemException) { }
            return 0;
        }

        static object Invoke(object o, MethodInfo m, object[] args)
        {
            try { return m.Invoke(m.IsStatic ? null : o, args); }
            catch (TargetInvocationException e)
            {
                var inner = e.InnerException ?? e;
                throw new MethodInvocationException("Invocation of method '" + m.Name + "' in " + o.GetType() + " threw exception " + inner.GetType() + " : " + inner.Message, inner);
            }
        }
    }
}
