using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using Newtonsoft.Json;

namespace com.ixvavia
{
    /// <summary>
    /// 全局公用函数 (the project's shared helpers; every part calls them as XY.*)
    /// </summary>
    public static partial class XY
    {
        /// <summary>
        /// 缓存 (process-wide, on HttpRuntime.Cache; an expiry is absolute from the time of Add)
        /// </summary>
        public static class Cache
        {
            public static void Add(string key, object value, TimeSpan expire)
            {
                if (value == null) return;
                HttpRuntime.Cache.Insert(key, value, null, DateTime.Now.Add(expire), System.Web.Caching.Cache.NoSlidingExpiration);
            }

            public static void Add(string key, object value)
            {
                if (value == null) return;
                HttpRuntime.Cache.Insert(key, value);
            }

            public static object Get(string key)
            {
                return HttpRuntime.Cache.Get(key);
            }

            public static void Delete(string key)
            {
                HttpRuntime.Cache.Remove(key);
            }

            public static void Clear()
            {
                var keys = new List<string>();
                var e = HttpRuntime.Cache.GetEnumerator();
                while (e.MoveNext()) { var k = e.Key; if (k != null) keys.Add(k.ToString()); } // Mono yields emptied entries while others remove
                foreach (var k in keys) HttpRuntime.Cache.Remove(k);
            }
        }

        #region 数据库连接信息 (set by the engine after each command)
        public static string ServerVersion { get; set; } = "";
        public static string Database { get; set; } = "";
        public static string DataSource { get; set; } = "";
        public static string WorkstationId { get; set; } = "";
        public static int PacketSize { get; set; }
        public static string ConnectionString { get; set; } = "";
        #endregion

        /// <summary>
        /// 游戏接口调试值: a game-interface (.eng) script records here the string it hashed, the sign
        /// and the address it calls, and the interface tool site shows them.
        /// </summary>
        public static string GAME_PAY_MD5 = "";
        public static string GAME_PAY_SIGN = "";
        public static string GAME_PAY_ACTION = "";

        /// <summary>
        /// 32 upper-case hex digits of the MD5 of the string's UTF-8 bytes.
        /// </summary>
        public static string MD5(this string s)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s ?? ""));
                var sb = new StringBuilder(32);
                foreach (var b in hash) sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        public static int ToInt(this object value)
        {
            return ToInt(value, 0);
        }

        /// <summary>
        /// The value as int; the default when it is null or not a whole number.
        /// </summary>
        public static int ToInt(this object value, int defaultValue)
        {
            if (value == null || value is DBNull) return defaultValue;
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToInt32(value); }
                catch { return defaultValue; }
            }
            int r;
            return int.TryParse(value.ToString().Trim(), out r) ? r : defaultValue;
        }

        /// <summary>
        /// 反转表单字符 (undoes sdk.Form)
        /// </summary>
        public static string UnHtml(this string s)
        {
            if (s == null) return null;
            return s.Replace("&#39;", "'").Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">");
        }

        /// <summary>
        /// The value as a date; the current time when it is not one.
        /// </summary>
        public static DateTime ToDateTime(object value)
        {
            if (value is DateTime) return (DateTime)value;
            DateTime d;
            return value != null && DateTime.TryParse(value.ToString(), out d) ? d : DateTime.Now;
        }

        public static DateTime ToDateTime(string value, string defaultValue)
        {
            DateTime d;
            if (DateTime.TryParse(value, out d)) return d;
            return DateTime.Parse(defaultValue);
        }

        public static DateTime NowTime
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// 时间戳: seconds since 1970-01-01 UTC.
        /// </summary>
        public static long TimeSpan
        {
            get { return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
        }

        /// <summary>
        /// 客户端IP (the first address of X-Forwarded-For when a proxy set it)
        /// </summary>
        public static string ClientIp
        {
            get
            {
                var ctx = HttpContext.Current;
                if (ctx == null) return "";
                string ip = ctx.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (!string.IsNullOrEmpty(ip)) return ip.Split(',')[0].Trim();
                return ctx.Request.UserHostAddress ?? "";
            }
        }

        /// <summary>
        /// 请求值 (query string, form, cookies or server variables); null when absent.
        /// </summary>
        public static string Q(string name)
        {
            return HttpContext.Current.Request[name];
        }

        public static object Browser
        {
            get { return HttpContext.Current.Request.Browser; }
        }

        #region Cookie
        /// <summary>
        /// Domain given to the cookies written after it is set (empty: the request's host).
        /// </summary>
        public static string CookieDomain { get; set; }

        public static string Cookie(string name)
        {
            var c = HttpContext.Current.Request.Cookies[name];
            return c == null ? null : c.Value;
        }

        /// <summary>
        /// Writes a cookie that lasts the given number of days (a negative number removes it).
        /// </summary>
        public static void Cookie(string name, string value, int expires)
        {
            var c = new HttpCookie(name, value) { Expires = DateTime.Now.AddDays(expires), Path = "/" };
            if (!string.IsNullOrEmpty(CookieDomain)) c.Domain = CookieDomain;
            HttpContext.Current.Response.Cookies.Set(c);
        }

        public static void CookieDelete(string name)
        {
            Cookie(name, "", -1);
        }
        #endregion

        #region 3DES (key: MD5 of the key text; ECB, PKCS7; text UTF-8, cipher Base64)
        private static TripleDES TripleDes(string key)
        {
            var des = TripleDES.Create();
            using (var md5 = System.Security.Cryptography.MD5.Create())
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }

        public static string Encrypt3DES(string s, string key)
        {
            using (var des = TripleDes(key))
            {
                var data = Encoding.UTF8.GetBytes(s ?? "");
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// The plain text; empty when the text was not made with this key.
        /// </summary>
        public static string Decrypt3DES(string s, string key)
        {
            try
            {
                using (var des = TripleDes(key))
                {
                    var data = Convert.FromBase64String(s);
                    return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion

        #region JSON
        public static string JToJson(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static T JToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        #endregion

        #region HTTP
        /// <summary>
        /// GET the address and read the answer in the given encoding.
        /// </summary>
        public static string GetUrlByStream(string url, string encoding)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";
            using (var res = req.GetResponse())
            using (var reader = new StreamReader(res.GetResponseStream(), Encoding.GetEncoding(encoding)))
                return reader.ReadToEnd();
        }

        public static string GetUrlByWebClient(string url, string data)
        {
            return GetUrlByWebClient(url, data, "utf-8");
        }

        /// <summary>
        /// POST the data as a form body and read the answer, both in the given encoding.
        /// </summary>
        public static string GetUrlByWebClient(string url, string data, string encoding)
        {
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.GetEncoding(encoding);
                wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return wc.UploadString(url, "POST", data ?? "");
            }
        }

        public static string UrlEncode(string s)
        {
            return HttpUtility.UrlEncode(s);
        }

        public static string UrlEncode(string s, Encoding e)
        {
            return HttpUtility.UrlEncode(s, e);
        }

        public static string UrlDecode(string s)
        {
            return HttpUtility.UrlDecode(s);
        }
        #endregion

        public static bool ValidationRegX(string input, string pattern)
        {
            return Regex.IsMatch(input ?? "", pattern);
        }

        /// <summary>
        /// True when the text is made of Chinese characters only.
        /// </summary>
        public static bool IsChinese(string s)
        {
            return !string.IsNullOrEmpty(s) && Regex.IsMatch(s, "^[\u4e00-\u9fa5]+$");
        }

        public static string StringToUnicode(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s ?? "") sb.Append("\\u").Append(((int)c).ToString("x4"));
            return sb.ToString();
        }

        public static string UnicodeToString(string s)
        {
            return Regex.Replace(s ?? "", @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }

        /// <summary>
        /// Copies a file of the site (paths from the site root) over the target; returns the target,
        /// or empty when it could not be copied.
        /// </summary>
        public static string CopyFle(string src, string dest)
        {
            try
            {
                var server = HttpContext.Current.Server;
                string to = server.MapPath(dest);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(server.MapPath(src), to, true);
                return dest;
            }
            catch (IOException)
            {
                return "";
            }
        }
    }
}
