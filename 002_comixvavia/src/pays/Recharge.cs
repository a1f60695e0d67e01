using System.Collections.Generic;
using System.Text;
using System.Web;
using com.ixvavia.common.Enums;
using com.yeepay.Utils;

namespace com.ixvavia.pays
{
    /// <summary>
    /// 支付请求: builds the request that sends the player to a payment gateway, as an
    /// auto-submitting form. Each gateway has the settings pay_&lt;gateway&gt;_url (where the form
    /// goes), pay_&lt;gateway&gt;_merid, pay_&lt;gateway&gt;_key and pay_&lt;gateway&gt;_notify (the
    /// gateway name in lower case, e.g. pay_yeepay_key).
    /// </summary>
    public class Recharge
    {
        /// <summary>
        /// The Yeepay gateways get Yeepay's "Buy" request signed with its HMAC-MD5; every other
        /// gateway gets merchant, order, amount, bank, notify address and the extra parameters,
        /// signed MD5("k=v&amp;..." in name order + "&amp;key=" + key), upper-case.
        /// </summary>
        public string CreatePay(PayGateway gateway, string orderId, decimal money, string bankCode, Dictionary<string, string> param)
        {
            string name = gateway.ToString().ToLower();
            string url = app.Setting("pay_" + name + "_url");
            string merId = app.Setting("pay_" + name + "_merid");
            string key = app.Setting("pay_" + name + "_key");
            string notify = app.Setting("pay_" + name + "_notify");
            var fields = new List<KeyValuePair<string, string>>();
            if (name == "yeepay" || name == "yeepay_re" || name == "yeepost")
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
                var sorted = new SortedDictionary<string, string>(System.StringComparer.Ordinal)
                {
                    { "merid", merId }, { "orderid", orderId }, { "amount", money.ToString("0.00") },
                    { "bankcode", bankCode ?? "" }, { "notify_url", notify }
                };
                if (param != null)
                {
                    foreach (var p in param) sorted[p.Key] = p.Value ?? "";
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
