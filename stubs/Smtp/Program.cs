// Stands in for the mail server that EmailManage sends through (settings sys_smtp_host/sys_smtp_port):
// a plain SMTP sink on 127.0.0.1 that accepts every message and writes it, as received after DATA,
// to a file <dir>/<yyyyMMdd-HHmmss-fff>-<n>.eml. Nothing is relayed.
// Usage: dotnet stubs/Smtp/bin/Debug/Smtp.dll [--port 2525] [--dir run/mail]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SmtpStub
{
    static class Program
    {
        static int count;

        static void Main(string[] args)
        {
            int port = 2525;
            string dir = "run/mail";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--dir") dir = args[++i];
            }
            Directory.CreateDirectory(dir);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("ready");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client, dir));
            }
        }

        static void Serve(TcpClient client, string dir)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.UTF8);
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                string from = "", to = "";
                int authSteps = 0;
                writer.WriteLine("220 localhost SMTP sink ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (authSteps > 0)
                    {
                        authSteps--;
                        writer.WriteLine(authSteps > 0 ? "334 UGFzc3dvcmQ6" : "235 2.7.0 Authentication successful");
                        continue;
                    }
                    string cmd = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    switch (cmd)
                    {
                        case "EHLO":
                            writer.WriteLine("250-localhost");
                            writer.WriteLine("250-AUTH LOGIN PLAIN");
                            writer.WriteLine("250 8BITMIME");
                            break;
                        case "HELO": writer.WriteLine("250 localhost"); break;
                        case "AUTH":
                            if (line.ToUpperInvariant().StartsWith("AUTH LOGIN"))
                            {
                                authSteps = line.Trim().Length > "AUTH LOGIN".Length ? 1 : 2;
                                writer.WriteLine(authSteps == 2 ? "334 VXNlcm5hbWU6" : "334 UGFzc3dvcmQ6");
                            }
                            else writer.WriteLine("235 2.7.0 Authentication successful");
                            break;
                        case "MAIL": from = line.Substring(line.IndexOf(':') + 1).Trim(); to = ""; writer.WriteLine("250 OK"); break;
                        case "RCPT": to += line.Substring(line.IndexOf(':') + 1).Trim() + " "; writer.WriteLine("250 OK"); break;
                        case "DATA":
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var body = new StringBuilder();
                            body.Append("X-Envelope-From: ").Append(from).Append("\r\n");
                            body.Append("X-Envelope-To: ").Append(to.Trim()).Append("\r\n");
                            while ((line = reader.ReadLine()) != null && line != ".")
                                body.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                            int n = Interlocked.Increment(ref count);
                            string file = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + n + ".eml");
                            File.WriteAllText(file, body.ToString());
                            writer.WriteLine("250 OK queued as " + n);
                            break;
                        case "RSET": from = ""; to = ""; writer.WriteLine("250 OK"); break;
                        case "NOOP": writer.WriteLine("250 OK"); break;
                        case "QUIT": writer.WriteLine("221 Bye"); return;
                        default: writer.WriteLine("502 Command not implemented"); break;
                    }
                }
            }
        }
    }
}
