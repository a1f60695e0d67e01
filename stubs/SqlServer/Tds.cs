// Part of the SQL Server stand-in: writes a result set as TDS COLMETADATA and ROW tokens
// (INTN, DECIMALN, MONEYN, FLTN, DATETIMEN, BITN, NVARCHAR(max) as PLP).
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStub
{
    static class Tds
    {
        static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        public static void Result(BinaryWriter w, Outcome o)
        {
            w.Write((byte)0x81);
            w.Write((ushort)o.Cols.Count);
            foreach (var c in o.Cols)
            {
                w.Write(0u);              // UserType
                w.Write((ushort)0x0009);  // nullable, updateable unknown
                switch (c.Type)
                {
                    case CT.Int4: w.Write((byte)0x26); w.Write((byte)4); break;
                    case CT.Int8: w.Write((byte)0x26); w.Write((byte)8); break;
                    case CT.Decimal: w.Write((byte)0x6A); w.Write(DecLen(c.Prec)); w.Write(c.Prec); w.Write(c.Scale); break;
                    case CT.Money: w.Write((byte)0x6E); w.Write((byte)8); break;
                    case CT.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    case CT.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                    case CT.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
                }
                string name = c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name;
                w.Write((byte)name.Length); w.Write(Encoding.Unicode.GetBytes(name));
            }
            foreach (var r in o.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < o.Cols.Count; i++) Value(w, o.Cols[i], r[i]);
            }
        }

        static byte DecLen(byte p) => (byte)(p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17);

        static void Value(BinaryWriter w, Col c, object v)
        {
            if (c.Type == CT.NVarChar)
            {
                if (v == null) { w.Write(ulong.MaxValue); return; }
                string s = v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
                var b = Encoding.Unicode.GetBytes(s);
                w.Write((ulong)b.Length);
                if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                w.Write(0);
                return;
            }
            if (c.Type == CT.DateTime)
            {
                var dt = Dates.From(v);
                if (dt == null) { w.Write((byte)0); return; }
                var x = dt.Value;
                if (x < new DateTime(1753, 1, 1)) x = new DateTime(1753, 1, 1);
                int days = (x.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(x.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                return;
            }
            if (c.Type == CT.Bit)
            {
                if (v == null) { w.Write((byte)0); return; }
                bool b = v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Num(v) != 0;
                w.Write((byte)1); w.Write((byte)(b ? 1 : 0));
                return;
            }
            decimal? n = v == null ? null : Num(v);
            if (n == null) { w.Write((byte)0); return; }
            switch (c.Type)
            {
                case CT.Int4: w.Write((byte)4); w.Write(unchecked((int)(long)decimal.Truncate(n.Value))); break;
                case CT.Int8: w.Write((byte)8); w.Write((long)decimal.Truncate(n.Value)); break;
                case CT.Float: w.Write((byte)8); w.Write(v is double d ? d : (double)n.Value); break;
                case CT.Money:
                    long m = (long)decimal.Round(n.Value * 10000m, MidpointRounding.AwayFromZero);
                    w.Write((byte)8); w.Write((int)(m >> 32)); w.Write((uint)m);
                    break;
                case CT.Decimal:
                    var u = BigInteger.Abs(new BigInteger(decimal.Round(n.Value * Pow10(c.Scale), MidpointRounding.AwayFromZero)));
                    int len = DecLen(c.Prec);
                    var bytes = new byte[len - 1];
                    var ub = u.ToByteArray();
                    Array.Copy(ub, bytes, Math.Min(ub.Length, bytes.Length));
                    w.Write((byte)len); w.Write((byte)(n.Value < 0 ? 0 : 1)); w.Write(bytes);
                    break;
            }
        }

        static decimal Pow10(int s) { decimal r = 1; for (int i = 0; i < s; i++) r *= 10; return r; }

        /// <summary>A SQLite value as a number; text that is no number counts as NULL.</summary>
        static decimal? Num(object v)
        {
            switch (v)
            {
                case long l: return l;
                case double d: return d > (double)decimal.MaxValue || d < (double)decimal.MinValue || double.IsNaN(d) ? 0 : (decimal)d;
                case string s:
                    if (decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var x)) return x;
                    if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1;
                    if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0;
                    return null;
                default: return null;
            }
        }
    }
}
