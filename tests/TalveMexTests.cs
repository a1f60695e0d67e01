using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Web.Hosting;
using talveMex;
using Xunit;

namespace BackEnd.Tests
{
    // L02: talveMex.Core against the Hall stand-in (stubs/Hall/Server, started here on a free 127.0.0.1 port).
    // Core reads the Hall URLs from appSettings and the caller's IP from the request, so it runs in an
    // ASP.NET host domain whose web.config names the stand-in's URLs.
    public class TalveMexTests : IClassFixture<TalveMexTests.HallFixture>
    {
        public class HallFixture : IDisposable
        {
            readonly Process server;
            readonly string site;
            public readonly HallSite Site;

            public HallFixture()
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "BackEnd.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                server = Process.Start(new ProcessStartInfo("mono", Path.Combine(root, "stubs/Hall/Server/bin/Debug/HallServer.exe") + " " + port)
                    { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Equal("ready", server.StandardOutput.ReadLine());

                site = Path.Combine(Path.GetTempPath(), "talveMex-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(site, "bin"));
                foreach (var asm in new[] { typeof(HallSite).Assembly, typeof(Core).Assembly, typeof(Hall.Interface.IUserManage).Assembly })
                    File.Copy(asm.Location, Path.Combine(site, "bin", Path.GetFileName(asm.Location)));
                File.WriteAllText(Path.Combine(site, "web.config"), "<configuration><appSettings>"
                    + "<add key=\"UserManagerUrl\" value=\"tcp://127.0.0.1:" + port + "/UserManage\" />"
                    + "<add key=\"PassportSrvUrl\" value=\"tcp://127.0.0.1:" + port + "/Passport\" /></appSettings></configuration>");
                Site = (HallSite)ApplicationHost.CreateApplicationHost(typeof(HallSite), "/", site);
            }

            public void Dispose()
            {
                server.Kill();
                server.WaitForExit();
                Directory.Delete(site, true);
            }
        }

        readonly HallSite hall;
        public TalveMexTests(HallFixture fixture) { hall = fixture.Site; }

        [Fact]
        public void CheckCreateLoginAndResetPasswordThroughTheHall()
        {
            string msg;
            Assert.Equal("", hall.CheckLoginName("player01"));
            Assert.Equal(0, hall.CreateAccount("player01", "secret1", "p1@example.com", out msg));
            Assert.Contains("用户名已存在", hall.CheckLoginName("player01"));

            Assert.Equal(0, hall.LoginCheck("player01", "secret1"));
            Assert.NotEqual(0, hall.LoginCheck("player01", "wrong"));

            Assert.Equal(0, hall.ResetPassWord("player01", "secret1", "secret2", out msg));
            Assert.Equal("密码修改成功，请牢记您的密码。", msg);
            Assert.Equal(0, hall.LoginCheck("player01", "secret2"));
            Assert.NotEqual(0, hall.LoginCheck("player01", "secret1"));
        }

        [Fact]
        public void BadNamesUnknownAccountsAndWrongOldPasswordsAreRefused()
        {
            string msg;
            Assert.StartsWith("用户名中不能有以下信息： !", hall.CheckLoginName("bad name!"));

            Assert.Equal(-4, hall.ResetPassWord("nobody", "a", "b", out msg));
            Assert.Equal("帐号有问题，不能修改，请联系客服。", msg);

            Assert.Equal(0, hall.CreateAccount("player02", "secret1", "p2@example.com", out msg));
            Assert.Equal(-3, hall.ResetPassWord("player02", "wrong", "secret2", out msg));
            Assert.Contains("旧密码不正确", msg);
            Assert.Equal(0, hall.LoginCheck("player02", "secret1"));
        }
    }

    // Calls Core inside the host domain, each call on a request of its own.
    public class HallSite : MarshalByRefObject
    {
        static void Request() { HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null)); }
        public string CheckLoginName(string name) { Request(); return Core.CheckLoginName(name); }
        public int CreateAccount(string name, string pwd, string email, out string msg) { Request(); return Core.CreateAccount(name, pwd, email, out msg); }
        public int LoginCheck(string name, string pwd) { Request(); return Core.LoginCheck(name, pwd); }
        public int ResetPassWord(string name, string oldPwd, string newPwd, out string msg) { Request(); return Core.ResetPassWord(name, oldPwd, newPwd, out msg); }
    }
}
