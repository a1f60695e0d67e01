// Stands in for the payment providers' verification services that the callbacks ask at a configured URL
// (PayPal IPN "cmd=_notify-validate" and PDT "cmd=_notify-synch" at the setting paypal_webscr_url). The
// providers cannot be reached here, so this billing stand-in confirms no payment: IPN "INVALID", PDT "FAIL".
// Usage: dotnet stubs/Billing/bin/Debug/Billing.dll [--port 9401]
using System;
using System.IO;
using System.Net;
using System.Text;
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
                var bytes = Encoding.UTF8.GetBytes(HttpUtility.ParseQueryString(body)["cmd"] == "_notify-synch" ? "FAIL" : "INVALID");
                ctx.Response.ContentType = "text/plain";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }
    }
}
