// Stand-in for the missing files of the Tenpay (财付通) merchant SDK, namespace tenpayApp (its
// MD5Util.cs is vendored in 002): the request/response handlers sign and verify on our side as the
// SDK does (parameters sorted by name, "k=v&...&key=<key>", MD5 upper-case); TenpayHttpClient
// reaches no server (call() fails as an unreachable gateway would, so a notify-id check is never
// taken as paid). Keys come from the settings tenpay_key, tenpay_bargainor_id, tenpay_return,
// tenpay_notify. Compiled into 002 by 002_comixvavia.csproj.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml;
using com.ixvavia;

namespace tenpayApp
{
    public class TenpayUtil
    {
        public static string tenpay_key { get { return app.Setting("tenpay_key"); } }
        public static string bargainor_id { get { return app.Setting("tenpay_bargainor_id"); } }
        public static string tenpay_return { get { return app.Setting("tenpay_return"); } }
        public static string tenpay_notify { get { return app.Setting("tenpay_notify"); } }

        internal static string Sign(IDictionary<string, string> parameters, string key, string charset)
        {
            var sb = new StringBuilder();
            foreach (var k in new SortedDictionary<string, string>(new Dictionary<string, string>(parameters), StringComparer.Ordinal))
            {
                if (k.Key != "sign" && !string.IsNullOrEmpty(k.Value))
                    sb.Append(k.Key).Append('=').Append(k.Value).Append('&');
            }
            sb.Append("key=").Append(key);
            return MD5Util.GetMD5(sb.ToString(), charset);
        }
    }

    /// <summary>Reads a notification (query string and form) and checks its sign.</summary>
    public class ResponseHandler
    {
        protected readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        private string key = "";
        protected string charset = "utf-8";

        public ResponseHandler()
        {
        }

        public ResponseHandler(HttpContext context)
        {
            HttpRequest request = context.Request;
            foreach (string k in request.QueryString) if (k != null) parameters[k] = request.QueryString[k];
            foreach (string k in request.Form) if (k != null) parameters[k] = request.Form[k];
            if (request.ContentEncoding != null) charset = request.ContentEncoding.BodyName;
        }

        public void setKey(string key)
        {
            this.key = key ?? "";
        }

        public string getParameter(string name)
        {
            string v;
            return parameters.TryGetValue(name, out v) && v != null ? v : "";
        }

        public bool isTenpaySign()
        {
            string sign = getParameter("sign");
            return sign != "" && TenpayUtil.Sign(parameters, key, charset).Equals(sign, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Reads the XML answer of a back-end query (&lt;root&gt;&lt;name&gt;value&lt;/name&gt;...).</summary>
    public class ClientResponseHandler : ResponseHandler
    {
        public void setContent(string content)
        {
            parameters.Clear();
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(content);
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                if (n.NodeType == XmlNodeType.Element) parameters[n.Name] = n.InnerText;
        }
    }

    /// <summary>Builds a signed request URL for a Tenpay gateway.</summary>
    public class RequestHandler
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        private string gateUrl = "";
        private string key = "";
        private readonly string charset = "utf-8";

        public RequestHandler(HttpContext context)
        {
        }

        public void init()
        {
            parameters.Clear();
        }

        public void setKey(string key)
        {
            this.key = key ?? "";
        }

        public void setGateUrl(string url)
        {
            gateUrl = url;
        }

        public void setParameter(string name, string value)
        {
            parameters[name] = value ?? "";
        }

        public string getRequestURL()
        {
            parameters["sign"] = TenpayUtil.Sign(parameters, key, charset).ToLower();
            var sb = new StringBuilder();
            foreach (var p in new SortedDictionary<string, string>(parameters, StringComparer.Ordinal))
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(p.Key).Append('=').Append(HttpUtility.UrlEncode(p.Value, Encoding.GetEncoding(charset)));
            }
            return gateUrl + "?" + sb;
        }
    }

    /// <summary>Back-end HTTP call to Tenpay: no outside server is reached, so every call fails.</summary>
    public class TenpayHttpClient
    {
        private string reqContent = "";
        private int timeOut = 60;
        private string errInfo = "";

        public void setTimeOut(int seconds)
        {
            timeOut = seconds;
        }

        public void setReqContent(string url)
        {
            reqContent = url;
        }

        public bool call()
        {
            errInfo = "gateway not reachable: " + reqContent;
            return false;
        }

        public string getResContent()
        {
            return "";
        }

        public string getErrInfo()
        {
            return errInfo;
        }

        public int getResponseCode()
        {
            return 0;
        }
    }
}
