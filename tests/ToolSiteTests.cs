using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using com.ixvavia.games.engine;
using Xunit;

namespace BackEnd.Tests
{
    // The tool site (011) over HTTP, as start.sh serves it (base URL from TOOLSITE_URL if set).
    public class ToolSiteTests
    {
        static readonly string Base = (Environment.GetEnvironmentVariable("TOOLSITE_URL") ?? "http://127.0.0.1:8081").TrimEnd('/');

        static string Get(string path) { return new SiteBrowser(Base).Get(path); }

        static string Ret(string html)
        {
            return Regex.Match(html, "<span id=\"ret\">(.*?)</span>").Groups[1].Value;
        }

        static string RepoFile(string path)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "BackEnd.sln"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, path);
        }

        [Fact]
        public void CreateWritesTheEngFileUnderTodaysDownloadFolderAndLinksIt()
        {
            var b = new SiteBrowser(Base);
            string html = b.Post("/create.html", "author", "tester", "name", "W01测试", "ver", "2.0", "key", "k1",
                "domain", "games.example|www.games.example", "filecode", "public class A : CodeInterface { }");
            var link = Regex.Match(html, "<a href='(/download/(\\d{8})/W01测试_2.0.eng)'>");
            Assert.True(link.Success, html);

            b.Get(Uri.EscapeUriString(link.Groups[1].Value));
            Assert.Equal(HttpStatusCode.OK, (HttpStatusCode)b.Status);
            var model = LoadPort.DeSerialize<EngineModel>(RepoFile("011_web/site" + link.Groups[1].Value));
            Assert.Equal(new[] { "games.example", "www.games.example" }, model.Domain.ToArray());
            Assert.Equal("tester", model.Author);
            Assert.Equal("IXVAVIA", model.Company);
            Assert.NotEqual("", model.Code);
            Assert.DoesNotContain("CodeInterface", model.Code); // the code is stored encrypted
        }

        [Fact]
        public void CreateWithoutAuthorOrWithANameLeavingTheFolderRedirectsToTheForm()
        {
            var b = new SiteBrowser(Base);
            b.Post("/create.html", "name", "x", "ver", "1");
            Assert.Equal(HttpStatusCode.Found, (HttpStatusCode)b.Status);
            Assert.Equal("/c.html", b.Location);
            b.Post("/create.html", "author", "a", "name", "../../config/gameengine/w01", "ver", "1", "filecode", "x");
            Assert.Equal(HttpStatusCode.Found, (HttpStatusCode)b.Status);
            Assert.Equal("/c.html", b.Location);
            Assert.False(File.Exists(RepoFile("011_web/site/config/gameengine/w01_1.eng")));
            b.Post("/create.htm", "name", "x", "ver", "1"); // .htm pages reach the tool site as .html pages do
            Assert.Equal("/c.html", b.Location);
        }

        // The file the tool writes for x.example, named by a new game's port (back office), runs through the portal's
        // engine (the delivery handler tg_gai.ashx asks its User member) for Host x.example; another host is refused.
        [Fact]
        public void EngFileForADomainRunsItsCodeOnThatHostOnly()
        {
            string name = "W01rt" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string html = new SiteBrowser(Base).Post("/create.html", "author", "tester", "name", name, "ver", "1", "domain", "x.example", "filecode",
                "public class RoundTrip : CodeInterface { public string OnPlay(xy_users u, xy_games g, cynelios s, xy_ports p) { return \"\"; }"
                + " public string OnPay(xy_users u, xy_games g, cynelios s, xy_ports p, xy_order o) { return \"\"; }"
                + " public string User(xy_users u, xy_games g, cynelios s, xy_ports p) { return \"user \" + (6 * 7) + \" \" + g.Name; }"
                + " public string Card(xy_users u, xy_games g, cynelios s, xy_ports p) { return \"\"; } }");
            var link = Regex.Match(html, "<a href='(/download/\\d{8}/" + name + "_1.eng)'>");
            Assert.True(link.Success, html);
            string engine = RepoFile("site/config/gameengine/" + name + "_1.eng");
            File.Copy(RepoFile("011_web/site" + link.Groups[1].Value), engine);
            try
            {
                var admin = new SiteBrowser();
                Assert.Equal("200", admin.AdminLogin());
                Assert.Equal("200", admin.Cmd(BackOfficeTests.Fields("appendgame", "gamename", name, "currency", "金币", "bitlv", "10",
                    "website", "http://example.com/", "addtime", "2026-01-01 10:00:00", "gamedisplay", "all", "canrecharge", "yes", "gametype", "RPG")));
                string gid = Regex.Match(new SiteBrowser().Get("/pay.html"), "gid=(\\d+)\" data-gid=\"\\d+\">" + name + "<").Groups[1].Value;
                Assert.Equal("200", admin.Cmd(BackOfficeTests.Fields("appendports", "gamename", gid, "enginename", name + "_1")));
                Assert.Equal("200", admin.Cmd("cmd", "clearchche")); // the port lookup before it was added is cached
                string url = "/api/tg_gai.ashx?gid=" + gid + "&sid=1&uid=1";
                Assert.Equal("user 42 " + name, new SiteBrowser { Host = "x.example" }.Get(url));
                Assert.Equal("接口引擎错误\r\n域名不在授权范围内,不能适用该接口!", new SiteBrowser().Get(url));
                Assert.Equal("200", admin.Cmd("cmd", "deletegame", "gid", gid));
            }
            finally { File.Delete(engine); }
        }

        [Fact]
        public void TestPageShowsEachStubResultAndRejectsAnUnknownCommand()
        {
            Assert.Equal("", Ret(Get("/test.html?cmd=game")));
            Assert.Equal("0.0", Ret(Get("/test.html?cmd=pay")));
            Assert.Equal("-255", Ret(Get("/test.html?cmd=user")));
            Assert.Equal("-255", Ret(Get("/test.html?cmd=card")));
            Assert.Equal("error : 未定义cmd命令!", Ret(Get("/test.html?cmd=start")));
        }

        // Pages served at the same time each show their own command's result.
        [Fact]
        public void TestPagesServedTogetherShowEachItsOwnResult()
        {
            var cmds = Enumerable.Range(0, 400).Select(i => i % 2 == 0 ? "pay" : "user").ToArray();
            var rets = cmds.AsParallel().AsOrdered().WithDegreeOfParallelism(16).Select(c => Ret(Get("/test.html?cmd=" + c))).ToArray();
            Assert.Equal(cmds.Select(c => c == "pay" ? "0.0" : "-255"), rets);
        }

        [Fact]
        public void OtherPagesRunTheBundledEngineWhichRefusesThisHost()
        {
            string html = Get("/index.html");
            Assert.Contains("接口引擎错误", html);
            Assert.Contains("域名不在授权范围内,不能适用该接口!", html);

            var model = LoadPort.DeSerialize<EngineModel>(RepoFile("011_web/site/config/gameengine/休闲游戏_1.2.eng"));
            Assert.Equal(new[] { "games.example" }, model.Domain.ToArray());
        }
    }
}
