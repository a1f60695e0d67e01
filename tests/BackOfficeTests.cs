using System;
using System.IO;
using System.Net;
using System.Web;
using Xunit;

namespace BackEnd.Tests
{
    // The back office over HTTP as start.sh serves it (base URL from PORTAL_URL if set): login.aspx,
    // master.aspx?view=<view> (templates site/theme/_account/) and the admin action handler /api/action.ashx.
    public class BackOfficeTests
    {
        static SiteBrowser Admin()
        {
            var b = new SiteBrowser();
            Assert.Equal("200", b.AdminLogin("admin", "admin888"));
            return b;
        }

        // The whole form of a command as its admin page posts it: every input of the page's form for that command
        // (the given value, else the input's own value), then any further given values.
        internal static string[] Fields(string cmd, params string[] given)
        {
            string page = null;
            foreach (var f in Directory.GetFiles(SiteFile("theme/_account"), "*.svt"))
                if (File.ReadAllText(f).Contains("name=\"cmd\" value=\"" + cmd + "\"")) page = File.ReadAllText(f);
            string form = page.Substring(page.IndexOf("name=\"cmd\" value=\"" + cmd + "\""));
            form = form.Substring(0, form.IndexOf("</form>"));
            var kv = new System.Collections.Generic.List<string> { "cmd", cmd };
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(form, "<input name=\"([^\"]+)\"(?: value=\"([^\"]*)\")?"))
            {
                int i = Array.IndexOf(given, m.Groups[1].Value);
                kv.Add(m.Groups[1].Value);
                kv.Add(i >= 0 && i % 2 == 0 ? given[i + 1] : m.Groups[2].Value);
            }
            for (int i = 0; i < given.Length; i += 2)
                if (kv.IndexOf(given[i]) < 0) { kv.Add(given[i]); kv.Add(given[i + 1]); }
            return kv.ToArray();
        }

        static string SiteFile(string path)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "BackEnd.sln"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "site", path);
        }

        static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Fact]
        public void LoginPageOffersTheFormAndTheShellShowsTheStartPageOnceLoggedIn()
        {
            var b = new SiteBrowser();
            string login = b.Get("/login.aspx");
            Assert.Contains("value=\"adminlogin\"", login);
            Assert.Contains("/api/checkcode.ashx", login);
            b.Get("/master.aspx?view=startpage_index");
            Assert.Equal(HttpStatusCode.Found, (HttpStatusCode)b.Status);
            Assert.Contains("login.aspx", b.Location);

            Assert.Equal("200", b.AdminLogin("admin", "admin888"));
            string start = b.View("startpage_index");
            Assert.Contains("<b id=\"account\">admin</b>", start);
            Assert.Contains("3.3.3.4610", start);
        }

        [Fact]
        public void MessagePageShowsTheDecodedMessageAndItsCallback()
        {
            var b = Admin();
            string page = b.Post("/master.aspx?view=message", "msg", HttpUtility.UrlEncode("操作 完成!"),
                "callback", "master.aspx?view=startpage_index", "icon", "alert", "auto", "false");
            Assert.Contains("<p id=\"msg\" class=\"alert\">操作 完成!</p>", page);
            Assert.Contains("href=\"master.aspx?view=startpage_index\"", page);
        }

        [Fact]
        public void ViewOutsideTheLicenceGetsTheLicenceMessageForm()
        {
            var b = Admin();
            string page = b.View("bbs_news");
            Assert.Contains("<form action='master.aspx?view=message'", page);
            Assert.Contains(HttpUtility.UrlEncode("您使用的授权不包含该模块,请重新申请!"), page);
            Assert.DoesNotContain("<h1>Forum</h1>", page);
            Assert.Contains(HttpUtility.UrlEncode("您使用的授权不包含该功能使用权限,请重新申请!"), b.View("no_such_view"));
            Assert.Contains("<h1>Settings</h1>", b.View("system_config"));
        }

        [Fact]
        public void AdminLoginChecksTheCaptchaCodeThenTheAccount()
        {
            var b = new SiteBrowser();
            b.Captcha();
            Assert.Equal("验证码错误!", b.Cmd("cmd", "adminlogin", "account", "admin", "password", "admin888", "code", "x"));
            Assert.NotEqual("200", b.AdminLogin("admin", "wrong-password"));
            Assert.NotEqual("200", b.AdminLogin("no_such_admin", "admin888"));
            Assert.Equal("200", b.AdminLogin("admin", "admin888"));
            Assert.Contains("<b id=\"account\">admin</b>", b.View("startpage_index"));
        }

        [Fact]
        public void NonAdminIsRefusedCommandsAndViews()
        {
            var anonymous = new SiteBrowser();
            string answer = anonymous.Cmd("cmd", "sys_config_setting", "site_page_bottom", "anonymous");
            Assert.Equal("请先登录后台", answer);
            anonymous.Get("/master.aspx?view=system_config");
            Assert.Equal(HttpStatusCode.Found, (HttpStatusCode)anonymous.Status);

            // bo_member (data.sql) is a member of the guest group: the back office login refuses it, and
            // signed in at the front site it may neither run commands nor open admin views.
            var member = new SiteBrowser();
            Assert.Equal("您所在的组没有后台管理权限", member.AdminLogin("bo_member", "member888"));
            Assert.Equal("200", member.SignIn("bo_member", "member888"));
            Assert.Equal("您所在的组,没有当前管理权限!", member.Cmd("cmd", "sys_config_setting", "site_page_bottom", "member"));
            Assert.Equal("您所在的组,没有当前管理权限!", member.View("system_config"));
            Assert.DoesNotContain("value=\"member\"", Admin().View("system_config"));
        }
            [Fact]
        public void SettingsAreStoredAndShownOnTheSettingsPage()
        {
            var b = Admin();
            // mt7_title (the password-reset mail's subject) is read only when that mail is sent; it is put back at the end.
            var old = System.Text.RegularExpressions.Regex.Match(b.View("system_config"), "name=\"mt7_title\" value=\"([^\"]*)\"");
            Assert.True(old.Success);
            string title = Unique("title");
            try
            {
                Assert.Equal("200", b.Cmd("cmd", "sys_all_config", "mt7_title", title));
                Assert.Contains("name=\"mt7_title\" value=\"" + title + "\"", b.View("system_config"));

                // A command signed with a wrong safety code is refused and changes nothing.
                Assert.NotEqual("200", b.Cmd("cmd", "sys_all_config", "sig", "sign_login_key", "sign_login_key", "wrong", "mt7_title", "changed"));
                Assert.Contains("name=\"mt7_title\" value=\"" + title + "\"", b.View("system_config"));
            }
            finally
            {
                b.Cmd("cmd", "sys_config_setting", "mt7_title", HttpUtility.HtmlDecode(old.Groups[1].Value));
            }
        }

        [Fact]
        public void DatabaseBackupWritesTheBakFileAndRemembersTheFolder()
        {
            var b = Admin();
            string dir = Path.Combine(Path.GetTempPath(), Unique("bo_backup_")) + "/";
            Directory.CreateDirectory(dir);
            Assert.Equal("请填写备份目录", b.Cmd("cmd", "backupsql_system", "sys_db_backdir", ""));
            Assert.Equal("200", b.Cmd("cmd", "backupsql_system", "sys_db_backdir", dir));
            Assert.Single(Directory.GetFiles(dir, "*.bak"));
            Assert.Contains("value=\"" + dir + "\"", b.View("system_backup"));
            Directory.Delete(dir, true);
            Assert.Equal("200", b.Cmd("cmd", "clearchche"));
        }

        static string Mode(SiteBrowser b)
        {
            string page = b.View("startpage_index");
            int i = page.IndexOf("<span id=\"mode\">") + "<span id=\"mode\">".Length;
            return page.Substring(i, 1);
        }

        [Fact]
        public void AxcreSwitchesTheModeShownOnTheStartPageBackAndForth()
        {
            var b = Admin();
            string before = Mode(b);
            Assert.Equal("200", b.Cmd("cmd", "axcre"));
            Assert.NotEqual(before, Mode(b));
            Assert.Equal("200", b.Cmd("cmd", "axcre"));
            Assert.Equal(before, Mode(b));
        }

        [Fact]
        public void StaticPageIsWrittenUnderHtmlWithItsRewriteRuleAndRemovedAgain()
        {
            var b = Admin();
            Assert.Equal("200", b.Cmd("cmd", "staticpage", "type", "produce", "page", "service"));
            var visitor = new SiteBrowser();
            Assert.Contains("<h1>客服中心</h1>", visitor.Get("/service.html")); // the rule sends it to the static copy
            Assert.Equal(200, visitor.Status);
            Assert.Contains("<SendTo>/html/service.aspx</SendTo>", File.ReadAllText(SiteFile("config/Rewriter.config")));
            Assert.Equal("200", b.Cmd("cmd", "staticpage", "type", "unproduce", "page", "service"));
            Assert.False(File.Exists(SiteFile("html/service.aspx")));
            Assert.DoesNotContain("/html/service.aspx", File.ReadAllText(SiteFile("config/Rewriter.config")));
        }

        [Fact]
        public void GroupIsAddedOnceThenReportedAsExisting()
        {
            var b = Admin();
            string name = Unique("grp");
            Assert.Equal("请输入组名称", b.Cmd("cmd", "newgroup", "groupname", " "));
            Assert.Equal("200", b.Cmd("cmd", "newgroup", "groupname", name, "groupdisc", "test group", "groupadmin", "on"));
            Assert.Equal("组已经存在", b.Cmd("cmd", "newgroup", "groupname", name, "groupdisc", "test group"));
        }

        [Fact]
        public void MemberPasswordIsSetFromTheUsersPage()
        {
            string name, pwd;
            var member = SiteBrowser.Member("b", out name, out pwd);
            string id = System.Text.RegularExpressions.Regex.Match(member.Get("/user/face.html"), "user_face(\\d+)\\.jpg").Groups[1].Value;
            var b = Admin();
            b.View("user_manage");
            Assert.Equal("200", b.Cmd("cmd", "b_users_passwords", "userid", id, "newp", "new" + pwd, "newp2", "new" + pwd));
            Assert.Equal("200", new SiteBrowser().SignIn(name, "new" + pwd));
        }

        [Fact]
        public void NewsItemAndFriendLinkAreAddedAndShownOnTheHomePage()
        {
            var b = Admin();
            string title = Unique("news");
            Assert.Equal("200", b.Cmd(Fields("news_append", "new_title", title, "html_html", "<p>news text</p>", "news_category", "1",
                "new_author", "admin", "new_source", "tests", "new_show", "show")));
            string link = Unique("link");
            Assert.Equal("200", b.Cmd(Fields("station_href", "href_href", "http://" + link + ".example/", "href_name", link, "href_window", "_blank")));
            string home = new SiteBrowser().Get("/index.html");
            Assert.Contains(">" + title + "</a>", home);
            Assert.Contains("<a href=\"http://" + link + ".example/\">" + link + "</a>", home);
        }

        [Fact]
        public void GameNeedsItsWebsiteThenIsListedUntilDeleted()
        {
            var b = Admin();
            string name = Unique("game");
            Assert.Equal("游戏官网必须填写!", b.Cmd("cmd", "appendgame", "gamename", name, "currency", "金币", "bitlv", "10"));
            Assert.Equal("200", b.Cmd(Fields("appendgame", "gamename", name, "currency", "金币", "bitlv", "10", "website", "http://example.com/",
                "addtime", "2026-01-01 10:00:00", "gamedisplay", "all", "canrecharge", "yes", "gametype", "RPG")));
            // The games list of the service form (for a signed-in user) names each game with its ID.
            var option = System.Text.RegularExpressions.Regex.Match(b.Get("/kefu/form1.html"), "<option value=\"(\\d+)\">" + name + "</option>");
            Assert.True(option.Success);
            Assert.Equal("200", b.Cmd("cmd", "deletegame", "gid", option.Groups[1].Value));
            Assert.DoesNotContain(name, b.Get("/kefu/form1.html"));
        }

        [Fact]
        public void CompensationChecksItsFormAndNamesAnUnknownAccount()
        {
            var b = Admin();
            Assert.Equal("充值账号不能为空", b.Cmd("cmd", "compensation", "compname", "", "compgame", "1", "compserver", "1", "compmoney", "1"));
            Assert.Equal("补单金额输入错误", b.Cmd("cmd", "compensation", "compname", "admin", "compgame", "1", "compserver", "1", "compmoney", "x"));
            string nobody = Unique("nobody");
            Assert.Contains(nobody + ":未找到对应的账号", b.Cmd("cmd", "compensation", "compname", nobody, "compgame", "1", "compserver", "1", "compmoney", "1"));
            // The game credit goes through the game's interface engine (.eng), licensed for another domain: its refusal.
            string credit = b.Cmd("cmd", "compensation", "compname", "bo_member", "compgame", "1", "compserver", "1", "compmoney", "1");
            Assert.Contains("当前接口返回：接口引擎错误\r\n域名不在授权范围内,不能适用该接口!", credit);
            Assert.DoesNotContain("补单成功", credit);
        }

        [Fact]
        public void OfficialSiteAddressIsTakenOnce()
        {
            var b = Admin();
            string url = Unique("off");
            string game = new Random().Next(100000, 999999).ToString();
            Assert.Equal("200", b.Cmd("cmd", "off_addoffical", "gamename", game, "tempconfig", "default", "off_url", url));
            Assert.Equal("已经存在官网地址，无法添加", b.Cmd("cmd", "off_addoffical", "gamename", game, "tempconfig", "default", "off_url", url));
        }

        [Fact]
        public void EventIsAddedAndListed()
        {
            var b = Admin();
            string title = Unique("event");
            Assert.Equal("活动截止时间必须大于等于起始时间！", b.Cmd("cmd", "huodong_appadd", "game_xingzhi", "0", "timesta", "2026-02-02", "timeend", "2026-02-01",
                "game_biaotu", "/misc/a.png", "game_jiantu", "/misc/b.png", "game_biaoti", title));
            Assert.Equal("200", b.Cmd("cmd", "huodong_appadd", "game_xingzhi", "1", "game_biaotu", "/misc/a.png", "game_jiantu", "/misc/b.png",
                "game_biaoti", title, "html_html", "event text", "game_jianjie", "event", "game_tui", "0"));
            Assert.Contains(title, new SiteBrowser().Get("/huodong.html"));
        }

        [Fact]
        public void StationCurrencyCompensationIsCredited()
        {
            var b = Admin();
            Assert.Equal("充值账号不能为空", b.Cmd("cmd", "compensationsta", "compname", "", "compmoney", "1"));
            Assert.Equal("补单成功！", b.Cmd("cmd", "compensationsta", "compname", "bo_member", "compmoney", "1"));
            // an unknown account ahead of a credited one is still reported
            string nobody = Unique("nobody");
            Assert.Contains(nobody + ":未找到对应的账号", b.Cmd("cmd", "compensationsta", "compname", nobody + "\nbo_member", "compmoney", "1"));
        }

        [Fact]
        public void VotePhotoIsAddedAndShownInTheContestantsGallery()
        {
            var b = Admin();
            string account = Unique("acc"), img = "/upload/" + Unique("img") + ".jpg";
            Assert.Equal("200", b.Cmd(Fields("photo_add", "account", account, "name", "photo", "imgurl", img)));
            Assert.Contains("<img src=\"" + img + "\"", new SiteBrowser().Get("/votes/big_img.html?name=photo&account=" + account));
        }

        [Fact]
        public void MallCategoryIsAddedOnceThenReportedAsExisting()
        {
            var b = Admin();
            string name = Unique("cat");
            Assert.Equal("200", b.Cmd("cmd", "product_appendcategory", "new_title", name));
            Assert.Equal("该类名称已经存在", b.Cmd("cmd", "product_appendcategory", "new_title", name));
        }

        [Fact]
        public void RedeemedOrderIsSent()
        {
            var member = SiteBrowser.Member("b", out _, out _);
            string pid = System.Text.RegularExpressions.Regex.Match(member.Get("/shop/index.html"), "href=\"/shop/change/(\\d+).html\">gift12<").Groups[1].Value;
            Assert.Contains("<p class=\"msg\">200</p>", member.Get("/shop/ch/" + pid + "/succ.html"));
            string order = System.Text.RegularExpressions.Regex.Match(member.Get("/shop/myshoplogin/3/1.html"), "<tr class=\"order\"><td>(\\d+)<").Groups[1].Value;
            Assert.Equal("200", Admin().Cmd("cmd", "send", "id", order));
        }

        [Fact]
        public void MerchantAccountIsOpenedOnceThenReportedAsExisting()
        {
            var b = Admin();
            string account = Unique("m"), number = Unique("n");
            Assert.Equal("200", b.Cmd(Fields("cent_create_account", "cent_account", account, "cent_number", number, "cent_password", "p1", "cent_name", "merchant")));
            Assert.Equal("相同登录名已经存在系统", b.Cmd(Fields("cent_create_account", "cent_account", account, "cent_number", Unique("n"), "cent_password", "p1")));
            Assert.Equal("相同商户编号已经存在系统", b.Cmd(Fields("cent_create_account", "cent_account", Unique("m"), "cent_number", number, "cent_password", "p1")));
        }

        [Fact]
        public void PromoterShareNeedsAnAccountAndKeepsTheNewSystemOut()
        {
            var b = Admin();
            Assert.Equal("该账号不存在", b.Cmd("cmd", "RechargeBl_append", "Username", Unique("nobody"), "fcbl", "0.5"));
            Assert.Contains(b.Cmd("cmd", "RechargeBl_append", "Username", "bo_member", "fcbl", "0.5"), new[] { "添加成功", "200" });
            Assert.Equal("旧版cp系统已经存在推广关系，新版系统不能增加推广关系。", b.Cmd("cmd", "tg_RechargeBl_append", "Username", "bo_member", "fcbl", "0.5", "idhao", "1"));
        }

        [Fact]
        public void PromoterPromotionPageIsMadeFromTheTemplateAndServed()
        {
            string name = Unique("tgpage");
            Assert.Equal("200", Admin().Cmd(Fields("tg_append", "txtName", name, "compserver", "1")));
            string page = new SiteBrowser().Get("/zdy/" + name + "/cpx.htm");
            Assert.Contains("<title>" + name + "</title>", page);
            Assert.Contains("name=\"posttype\" value=\"reg\"", page);
        }

        [Fact]
        public void ForumBoardIsListedUntilDeleted()
        {
            var b = Admin();
            string name = Unique("board");
            Assert.Equal("200", b.Cmd(Fields("bbs_bkappend", "fileimg", "/misc/logo.png", "compgame", "1", "txtBKName", name, "txtjibie", "1")));
            var board = System.Text.RegularExpressions.Regex.Match(new SiteBrowser().Get("/bbs/index.html"), "index_news.html\\?id=(\\d+)\">" + name + "<");
            Assert.True(board.Success);
            Assert.Equal("200", b.Cmd("cmd", "bkdel", "evid", board.Groups[1].Value));
            Assert.DoesNotContain(name, new SiteBrowser().Get("/bbs/index.html"));
            string member;
            SiteBrowser.Member("b", out member, out _);
            Assert.Equal("200", b.Cmd(Fields("bbs_userappand", "Account", member)));
        }

        [Fact]
        public void MiniGameIsAddedAndShownInTheHall()
        {
            var b = Admin();
            string title = Unique("qt");
            Assert.Equal("200", b.Cmd(Fields("qt_append_game", "game_title", title, "game_bitlv", "10", "game_money", "金豆", "game_GameId", "")));
            Assert.Contains(title + " (金豆, 兑换比例 10)", new SiteBrowser().Get("/xxyx.html"));
        }

        [Fact]
        public void SmsGatewaySettingsAreStoredAndTheTestMessageReachesTheGateway()
        {
            var b = Admin();
            string gateway = (Environment.GetEnvironmentVariable("SMS_URL") ?? "http://127.0.0.1:9400").TrimEnd('/');
            string number = Unique("sp");
            string phoneUse = System.Text.RegularExpressions.Regex.Match(b.View("system_smsconfig"), "name=\"sms_phone_use\" value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Equal("200", b.Cmd("cmd", "sms_port_setting", "sms_sp_number", number, "sms_sp_password1", "k1", "sms_sp_password2", "k2",
                "sms_sp_posturl", gateway + "/sms", "sms_phone_use", phoneUse));
            Assert.Contains("value=\"" + number + "\"", b.View("system_smsconfig"));
            string phone = "138" + new Random().Next(10000000, 99999999);
            Assert.Equal("200", b.Cmd("cmd", "testsmsport", "yg", "g", "sms_phone", phone, "sms_message", "hello"));
            string log;
            using (var client = new WebClient()) log = client.DownloadString(gateway + "/log");
            Assert.Contains("pid=" + number + "&type=send&ntext=hello&numbers=" + phone, log);
        }

        [Fact]
        public void TicketReplyIsShownToTheUserWhoAsked()
        {
            var b = Admin(); // the admin account is also a site member and may open a ticket
            string question = Unique("ask"), reply = Unique("reply");
            b.Post("/kefu/do.html", "cmd", "form1", "account", "admin", "ptype", "1", "bigInfo", question);
            var row = System.Text.RegularExpressions.Regex.Match(b.Get("/kefu/answer.html"), "<td>(\\d+)</td><td>1</td><td>" + question + "</td>");
            Assert.True(row.Success);
            Assert.Equal("操作成功", b.Cmd("cmd", "kefu_huifu", "atid", row.Groups[1].Value, "txtInfo", reply));
            Assert.Contains("<td>" + question + "</td><td>", b.Get("/kefu/answer.html"));
            Assert.Contains("<td>已处理</td><td>" + reply + "</td>", b.Get("/kefu/answer.html"));
        }

        [Fact]
        public void CplLinkIsStoredAndTheRegistrationPageAnswers()
        {
            var b = Admin();
            Assert.Equal("200", b.Cmd(Fields("BbwCPL", "PortUid", Unique("cpl"), "HGameID", "1", "HServerID", "1", "HKey", "k")));
            Assert.Equal("1", b.Cmd("cmd", "cpl_reg_page"));
        }
    }
}
