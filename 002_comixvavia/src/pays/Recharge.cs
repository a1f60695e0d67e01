using System.Collections.Generic;
using System.Text;
using System.Web;
using com.ixvavia.common.Enums;
using com.yeepay.Utils;

namespace com.ixvavia.pays
{
    /// <summary>
    /// 支付请求: builds the request that sends the player to a payment gateway, as an
    /// auto-submitting form. The callers hand in the provider's own address (post_url, posturl or
    /// payUrl) and key (key, paykey, pay_key, payKey, PayKey or boof_key) with the request's
    /// parameters; a channel that hands in no address uses the settings pay_&lt;gateway&gt;_url,
    /// pay_&lt;gateway&gt;_merid, pay_&lt;gateway&gt;_key and pay_&lt;gateway&gt;_notify (the gateway
    /// name in lower case, e.g. pay_yeepay_key).
    /// </summary>
    public class Recharge
    {
        static readonly string[] UrlNames = { "post_url", "posturl", "payUrl" };
        static readonly string[] KeyNames = { "key", "paykey", "pay_key", "payKey", "PayKey", "boof_key" };

        /// <summary>
        /// Handed-in address: the parameters handed in, without the address, key and debug entries,
        /// signed MD5("k=v&amp;..." in name order + "key=" + key), upper-case, in "sign". Otherwise the
        /// Yeepay gateways get Yeepay's "Buy" request signed with its HMAC-MD5, and every other gateway
        /// merchant, order, amount, bank, notify address and the parameters, signed as above.
        /// </summary>
        public string CreatePay(PayGateway gateway, string orderId, decimal money, string bankCode, Dictionary<string, string> param)
        {
            string name = gateway.ToString().ToLower();
            param = param ?? new Dictionary<string, string>();
            string url = Named(param, UrlNames);
            string key = Named(param, KeyNames);
            bool settings = url == null;
            if (settings)
            {
                url = app.Setting("pay_" + name + "_url");
                key = app.Setting("pay_" + name + "_key");
            }
            string merId = settings ? app.Setting("pay_" + name + "_merid") : null;
            string notify = settings ? app.Setting("pay_" + name + "_notify") : null;
            var fields = new List<KeyValuePair<string, string>>();
            if (settings && (name == "yeepay" || name == "yeepay_re" || name == "yeepost"))
            {
                fields.Add(new KeyValuePair<string, string>("p0_Cmd", "Buy"));
                fields.Add(new KeyValuePair<string, string>("p1_MerId", merId));
                fields.Add(new KeyValuePair<string, string>("p2_Order", orderId));
                fields.Add(new KeyValuePair<string, string>("p3_Amt", money.ToString("0.00")));
                fields.Add(new KeyValuePair<string, string>("p4_Cur", "CNY"));
                fields.Add(new KeyValuePair<string, string>("p5_Pid", ""));
                fields.Add(new KeyValuePair<string, string>("p6_Pcat", ""));
                fields.Add(new KeyValuePair<string, string>("p7_Pdesc", ""));
                fields.Add(new KeyValuePair<string, string>("p8_Url", notify));
                fields.Add(new KeyValuePair<string, string>("p9_SAF", "0"));
                fields.Add(new KeyValuePair<string, string>("pa_MP", ""));
                fields.Add(new KeyValuePair<string, string>("pd_FrpId", bankCode ?? ""));
                fields.Add(new KeyValuePair<string, string>("pr_NeedResponse", "1"));
                var data = new StringBuilder();
                foreach (var f in fields) data.Append(f.Value);
                fields.Add(new KeyValuePair<string, string>("hmac", Digest.HmacSign(data.ToString(), key)));
            }
            else
            {
                var sorted = new SortedDictionary<string, string>(System.StringComparer.Ordinal);
                if (settings)
                {
                    sorted["merid"] = merId;
                    sorted["orderid"] = orderId;
                    sorted["amount"] = money.ToString("0.00");
                    sorted["bankcode"] = bankCode ?? "";
                    sorted["notify_url"] = notify;
                }
                foreach (var p in param)
                {
                    if (p.Key != "debug" && p.Key != "sign" && System.Array.IndexOf(UrlNames, p.Key) < 0 && System.Array.IndexOf(KeyNames, p.Key) < 0)
                        sorted[p.Key] = p.Value ?? "";
                }
                var data = new StringBuilder();
                foreach (var p in sorted)
                {
                    data.Append(p.Key).Append('=').Append(p.Value).Append('&');
                    fields.Add(p);
                }
                data.Append("key=").Append(key);
                fields.Add(new KeyValuePair<string, string>("sign", XY.MD5(data.ToString()).ToUpper()));
            }
            return AutoPostForm("paysubmit", url, fields);
        }

        /// <summary>The entry of the first of the names handed in ("" for null), or null.</summary>
        static string Named(Dictionary<string, string> param, string[] names)
        {
            foreach (string n in names)
            {
                string v;
                if (param.TryGetValue(n, out v)) return v ?? "";
            }
            return null;
        }

        /// <summary>A form of hidden fields that posts itself to the gateway's address.</summary>
        internal static string AutoPostForm(string name, string url, IEnumerable<KeyValuePair<string, string>> fields)
        {
            var html = new StringBuilder();
            html.Append("<form id='" + name + "' name='" + name + "' action='" + HttpUtility.HtmlAttributeEncode(url) + "' method='post'>");
            foreach (var f in fields)
            {
                html.Append("<input type='hidden' name='" + HttpUtility.HtmlAttributeEncode(f.Key) + "' value='" + HttpUtility.HtmlAttributeEncode(f.Value) + "'/>");
            }
            html.Append("</form><script>document.forms['" + name + "'].submit();</script>");
            return html.ToString();
        }
    }
}
