// Stands in for the payment providers' verification services that the callbacks ask at a configured URL
// (PayPal IPN "cmd=_notify-validate" and PDT "cmd=_notify-synch" at the setting paypal_webscr_url). The
// providers cannot be reached here, so this billing stand-in confirms no payment: IPN "INVALID", PDT "FAIL".
// It also takes WeChat Pay's unified order (the XML that WeiXin.BuyPost posts to weixin_seller_posturl,
// /pay/unifiedorder) and answers with a code_url for the order, which stays unpaid.
// Usage: dotnet stubs/Billing/bin/Debug/Billing.dll [--port 9401]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace BillingStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 9401;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("ready");
            while (true)
            {
                var ctx = listener.GetContext();
                string body;
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                string order = Regex.Match(body, "<out_trade_no>([^<]*)</out_trade_no>").Groups[1].Value;
                var bytes = Encoding.UTF8.GetBytes(ctx.Request.Url.AbsolutePath == "/pay/unifiedorder"
                    ? "<xml><return_code>SUCCESS</return_code><result_code>SUCCESS</result_code><code_url>weixin://wxpay/bizpayurl?pr=" + order + "</code_url></xml>"
                    : HttpUtility.ParseQueryString(body)["cmd"] == "_notify-synch" ? "FAIL" : "INVALID");
                ctx.Response.ContentType = "text/plain";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }
    }
}
