using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Xunit;

// The HTTP tests share one running site (its settings, the admin lock-out count, the application restart that
// the site makes after an error), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    // One browser for the HTTP tests: its own cookies, no automatic redirects, against the portal as start.sh serves it
    // (base URL from PORTAL_URL if set) or another site given to the constructor.
    internal class SiteBrowser
    {
        public static readonly string Portal = (Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');
        public const string WebAction = "/api/webaction.ashx", AdminAction = "/api/action.ashx";
        public const string CookieName = "xyUSERTRACK"; // <sys_cookie_name>USERTRACK, sys_cookie_name = xy in data.sql

        public readonly string Base;
        public readonly CookieContainer Jar = new CookieContainer();
        public int Status;
        public string ContentType, Referer;
        public string Host; // the Host header, when the site is asked for another name than 127.0.0.1
        public string Location, Target; // the redirect target: its path and query, and the whole URL

        public SiteBrowser(string baseUrl = null) { Base = baseUrl ?? Portal; }

        public string Get(string path) { return Send(path, null); }

        public string Post(string path, params string[] kv)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < kv.Length; i += 2)
                sb.Append(i == 0 ? "" : "&").Append(kv[i]).Append('=').Append(HttpUtility.UrlEncode(kv[i + 1]));
            return Send(path, sb.ToString());
        }

        string Send(string path, string form)
        {
            var request = (HttpWebRequest)WebRequest.Create(Base + path);
            request.AllowAutoRedirect = false;
            request.Headers["Cookie"] = Jar.GetCookieHeader(request.RequestUri);
            request.Timeout = 120000;
            if (Referer != null) request.Referer = Referer;
            if (Host != null) request.Host = Host;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                var body = Encoding.UTF8.GetBytes(form);
                using (var s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                Status = (int)response.StatusCode;
                ContentType = response.ContentType;
                // the login cookies carry "domain=" (sys_cookie_domain is empty): browsers ignore an empty
                // domain attribute, .NET's CookieContainer refuses the cookie, so it is dropped here
                string set = response.Headers["Set-Cookie"];
                if (!string.IsNullOrEmpty(set)) Jar.SetCookies(request.RequestUri, set.Replace(" domain=;", ""));
                string location = response.Headers["Location"];
                Target = location == null ? null : new Uri(request.RequestUri, location).AbsoluteUri;
                Location = location == null ? null : new Uri(Target).PathAndQuery;
                return reader.ReadToEnd().Trim();
            }
        }

        public Cookie GetCookie(string name) { return Jar.GetCookies(new Uri(Base))[name]; }

        public bool SignedIn { get { var c = GetCookie(CookieName); return c != null && c.Value != ""; } }

        // Posts to WebAction and returns the redirect target (or the body when there is none).
        public string Do(params string[] kv)
        {
            string body = Post(WebAction, kv);
            return Location ?? body;
        }

        // The front-site login form (posttype user_login or another login type); returns the handler's answer.
        public string SignIn(string name, string password, string type = "user_login", string url = WebAction)
        {
            return Post(url, "posttype", type, "username", name, "password", password);
        }

        // Registers a member in a new browser (registration signs the member in); extra fields as a link's landing page sends them.
        public static SiteBrowser Register(string name, string password, params string[] extra)
        {
            var kv = new[] { "posttype", "reg", "regtype", "station", "username", name, "password1", password, "password2", password, "CBAgree", "on" };
            var b = new SiteBrowser();
            Assert.Equal("200", b.Post(WebAction, kv.Concat(extra).ToArray()));
            return b;
        }

        // A new member with a fresh name (prefix + random, 12 characters) and password.
        public static SiteBrowser Member(string prefix, out string name, out string password)
        {
            name = prefix + Guid.NewGuid().ToString("N").Substring(0, 12 - prefix.Length);
            password = "pw" + Guid.NewGuid().ToString("N").Substring(0, 6);
            return Register(name, password);
        }

        // ---- back office ----

        public string Cmd(params string[] kv) { return Post(AdminAction, kv); }

        public string View(string view) { return Get("/master.aspx?view=" + view); }

        // Fetches the captcha image as the login page's <img> does and reads back the code cookie it set.
        public string Captcha()
        {
            Get("/api/checkcode.ashx");
            Assert.StartsWith("image/png", ContentType);
            return GetCookie("checkcode").Value;
        }

        // The back-office login (cmd=adminlogin) with the captcha code; returns the handler's answer.
        public string AdminLogin(string account = "admin", string password = "admin888")
        {
            return Cmd("cmd", "adminlogin", "account", account, "password", password, "code", Captcha());
        }
    }
}
