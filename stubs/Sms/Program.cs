// Stands in for the SMS gateway that 002 Control/SMS.cs posts to (settings sms_sp_posturl, sms_sp2_posturl):
// a plain HTTP sink on 127.0.0.1 that appends every posted form (one line, as received) to <dir>/sms.log and
// answers in the gateway's callback form: "<call>(200)" for type=send, "<call>({...})" for type=leftcount.
// GET /log answers the recorded lines. Nothing is sent anywhere.
// Usage: dotnet stubs/Sms/bin/Debug/Sms.dll [--port 9400] [--dir run/sms]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace SmsStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 9400;
            string dir = "run/sms";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--dir") dir = args[i + 1];
            }
            Directory.CreateDirectory(dir);
            string log = Path.Combine(dir, "sms.log");
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("ready");
            while (true)
            {
                var ctx = listener.GetContext();
                string answer;
                if (ctx.Request.HttpMethod == "GET")
                    answer = File.Exists(log) ? File.ReadAllText(log) : "";
                else
                {
                    string body;
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                    lock (listener) File.AppendAllText(log, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ctx.Request.Url.AbsolutePath + " " + body.Replace("\r", " ").Replace("\n", " ") + Environment.NewLine);
                    var form = HttpUtility.ParseQueryString(body);
                    answer = form["call"] + (form["type"] == "leftcount" ? "({\"TotalCount\":0,\"Available\":0,\"Reserve\":0})" : "(200)");
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }
    }
}
