// Stand-in for Com.Alipay.Submit of the Alipay (支付宝) merchant SDK, whose Config.cs and
// AlipayMD5.cs are vendored in 002: builds the signed request form as the SDK does - empty values
// and sign/sign_type left out, "k=v&..." in name order signed with AlipayMD5 and Config.Key, then an
// auto-submitting form to the Alipay gateway for the browser. Nothing is sent from the server.
// Compiled into 002.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Com.Alipay
{
    public class Submit
    {
        private const string GATEWAY_NEW = "https://mapi.alipay.com/gateway.do?";

        public static string BuildRequest(SortedDictionary<string, string> sParaTemp, string strMethod, string strButtonValue)
        {
            var para = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var p in sParaTemp)
            {
                if (p.Key.ToLower() != "sign" && p.Key.ToLower() != "sign_type" && !string.IsNullOrEmpty(p.Value))
                    para.Add(p.Key, p.Value);
            }
            var prestr = new StringBuilder();
            foreach (var p in para)
            {
                if (prestr.Length > 0) prestr.Append('&');
                prestr.Append(p.Key).Append('=').Append(p.Value);
            }
            para.Add("sign", AlipayMD5.Sign(prestr.ToString(), Config.Key, Config.Input_charset));
            para.Add("sign_type", Config.Sign_type);

            var html = new StringBuilder();
            html.Append("<form id='alipaysubmit' name='alipaysubmit' action='" + GATEWAY_NEW + "_input_charset=" + Config.Input_charset + "' method='" + strMethod.ToLower().Trim() + "'>");
            foreach (var p in para)
                html.Append("<input type='hidden' name='" + HttpUtility.HtmlAttributeEncode(p.Key) + "' value='" + HttpUtility.HtmlAttributeEncode(p.Value) + "'/>");
            html.Append("<input type='submit' value='" + HttpUtility.HtmlAttributeEncode(strButtonValue) + "' style='display:none;'></form>");
            html.Append("<script>document.forms['alipaysubmit'].submit();</script>");
            return html.ToString();
        }
    }
}
