using System;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    // The agent centre /cpx/, the promoter centre /cp/, their promotion
    // links /c/ and /g/ with their landing pages, bank details and withdrawals (WebAction) and the promoter-site
    // handler /api/tg_action.ashx, over HTTP as start.sh serves the portal (base URL from PORTAL_URL if set). Seeded in
    // data.sql: agent cpxagent / agent888 with links cpxlink13, cpxland13 and 50.00 commission; promoter
    // cpagent / promo888 with link cplink13 and 20.00.
    public class PromoterTests
    {
        const string Act = SiteBrowser.WebAction, TgAct = "/api/tg_action.ashx";

        static string NewName() { return "p" + Guid.NewGuid().ToString("N").Substring(0, 11); }

        // Registers a new member (registration signs the member in); extra fields as the landing page of a link sends them.
        static SiteBrowser Register(string name, params string[] extra) { return SiteBrowser.Register(name, "pw" + name, extra); }

        static SiteBrowser SignIn(string type, string name, string password, string url = Act)
        {
            var b = new SiteBrowser();
            Assert.Equal("200", b.SignIn(name, password, type, url));
            return b;
        }

        static string Field(string html, string name)
        {
            var m = Regex.Match(html, "name=\"" + name + "\" value=\"([^\"]*)\"");
            Assert.True(m.Success, name + " not in page: " + html);
            return m.Groups[1].Value;
        }

        static decimal Span(string html, string cls)
        {
            var m = Regex.Match(html, "<span class=\"" + cls + "\">([^<]*)</span>");
            Assert.True(m.Success, cls + " not in page: " + html);
            return decimal.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        static SiteBrowser Agent() { return SignIn("cpx_login", "cpxagent", "agent888"); }

        static SiteBrowser Promoter() { return SignIn("tg_login", "cpagent", "promo888"); }

        [Fact]
        public void AgentMadeInTheBackOfficeSignsInToTheAgentCentre()
        {
            string name = NewName();
            Register(name);
            var admin = new SiteBrowser();
            Assert.Equal("200", admin.AdminLogin());
            Assert.Equal("添加成功", admin.Cmd("cmd", "RechargeBl_append", "Username", name, "fcbl", "15"));

            var agent = SignIn("cpx_login", name, "pw" + name);
            Assert.Contains("欢迎, " + name, agent.Get("/cpx/index.html"));
            string income = agent.Get("/cpx/spreaduser.html");
            Assert.Equal(0m, Span(income, "fen"));
            Assert.Contains("分成比例: 15", income);
        }

        [Fact]
        public void AgentCentreSendsStrangersToItsLoginAndMembersToTheMessagePage()
        {
            var anonymous = new SiteBrowser();
            anonymous.Get("/cpx/index.html");
            Assert.Equal("/cpx/login.html", anonymous.Location);
            Assert.Contains("name=\"posttype\" value=\"cpx_login\"", anonymous.Get("/cpx/login.html"));

            var member = Register(NewName());
            member.Get("/cpx/applymoney.html");
            Assert.Equal("/message-12.html", member.Location);
        }

        [Fact]
        public void AgentLinkRedirectsToItsLandingAndTheUserRegisteredThroughItShowsInTheAgentCentre()
        {
            var visitor = new SiteBrowser();
            visitor.Get("/c/cpxlink13.html");
            var m = Regex.Match(visitor.Location ?? "", @"^/api/cp/u1\.aspx\?u=(\d+)&s=-1&g=2&z=cpxlink13$");
            Assert.True(m.Success, visitor.Location);
            string landing = visitor.Get(visitor.Location);
            string name = NewName();
            Register(name, "muid", Field(landing, "muid"), "zhi", Field(landing, "zhi"));

            var agent = Agent();
            Assert.Contains("<td>" + name + "</td>", agent.Get("/cpx/lianren.html?sui=cpxlink13"));
            Assert.Contains("<td>" + name + "</td>", agent.Get("/cpx/spreadadmin.html"));

            visitor.Get("/c/cpxland13.html");
            Assert.Equal("/misc/cpx/cpx.htm?u=" + m.Groups[1].Value + "&s=1&g=1&z=cpxland13", visitor.Location);
            Assert.Contains("name=\"zhi\"", visitor.Get(visitor.Location));
        }

        // The back office's member edit (user_edit, spread_user) puts the member under the named agent, and a later edit
        // moves it to another agent; the nickname differs from the account, so the second edit updates the member's record.
        [Fact]
        public void MemberEditedInTheBackOfficeMovesToTheNamedAgent()
        {
            string name = NewName();
            string id = Regex.Match(Register(name).Get("/user/face.html"), "user_face(\\d+)\\.jpg").Groups[1].Value;
            var admin = new SiteBrowser();
            Assert.Equal("200", admin.AdminLogin());
            foreach (string agent in new[] { "admin", "cpxagent" })
                Assert.Equal("200", admin.Cmd(BackOfficeTests.Fields("user_edit", "user_id", id, "Group", "1", "nickName", "n" + name,
                    "Birthday", "2000-01-01", "spread_user", agent)));
            Assert.Contains("<td>" + name + "</td>", Agent().Get("/cpx/spreadadmin.html"));
        }

        [Fact]
        public void UnknownAgentLinkCodeGoesToTheDeletedLinkPage()
        {
            var visitor = new SiteBrowser();
            visitor.Get("/c/nosuchcode13.html");
            Assert.Equal("/help/shanchu.htm", visitor.Location);
        }

        [Fact]
        public void PromoterMadeInTheBackOfficeSignsInToThePromoterCentre()
        {
            string name = NewName();
            Register(name);
            var admin = new SiteBrowser();
            Assert.Equal("200", admin.AdminLogin());
            Assert.Equal("添加成功", admin.Cmd("cmd", "tg_RechargeBl_append", "Username", name, "fcbl", "25"));

            var promoter = SignIn("tg_login", name, "pw" + name);
            Assert.Contains("欢迎, " + name, promoter.Get("/cp/index.html"));
            Assert.Contains("<span class=\"ji\">1</span>", promoter.Get("/cp/defult.html"));
            Assert.Equal(0m, Span(promoter.Get("/cp/applymoney.html"), "ye"));

            // the settings page saves the bank details it is posted (tg_SpreadUser)
            string atid = Field(promoter.Get("/cp/spreadusersetup.html"), "atid");
            promoter.Post("/cp/spreadusersetup.html", "posttype", "tg_spreadusersetup", "atid", atid, "txtUserName", name,
                "txtD_Bank", "bank of " + name, "txtD_Account", "6200", "txt_email", "", "txt_qq", "", "txt_idcard", "", "txt_tel", "");
            Assert.Equal("/message-10.html", promoter.Location);
            Assert.Contains("value=\"bank of " + name + "\"", promoter.Get("/cp/spreadusersetup.html"));
        }

        [Fact]
        public void PromoterCentreSendsStrangersToItsLoginAndMembersToTheMessagePage()
        {
            var anonymous = new SiteBrowser();
            anonymous.Get("/cp/index.html");
            Assert.Equal("/cp/login.html", anonymous.Location);

            var member = Register(NewName());
            member.Get("/cp/index.html");
            Assert.Equal("/message-121.html", member.Location);
        }

        [Fact]
        public void PromoterLinkRedirectsToItsLandingAndCountsTheUserRegisteredThroughIt()
        {
            var visitor = new SiteBrowser();
            visitor.Get("/g/cplink13.html");
            Assert.Matches(@"^/api/tcp/u1\.aspx\?u=\d+&s=-1&g=2&z=cplink13$", visitor.Location ?? "");
            string landing = visitor.Get(visitor.Location);

            var promoter = Promoter();
            Func<int> registered = () =>
            {
                var m = Regex.Match(promoter.Get("/cp/lianjie.html"), "id=\"ren-cplink13\">(\\d*)<");
                Assert.True(m.Success);
                return m.Groups[1].Value == "" ? 0 : int.Parse(m.Groups[1].Value);
            };
            int before = registered();
            string name = NewName();
            Register(name, "zhi", Field(landing, "zhi"));
            Assert.Equal(before + 1, registered());
            Assert.Contains("<td>" + name + "</td>", promoter.Get("/cp/spreadadmin.html"));

            visitor.Get("/g/nosuchcode13.html");
            Assert.Equal("/help/shanchu.htm", visitor.Location);
        }

        [Fact]
        public void PromoterSignUpRegistersTheMemberAndOpensItsBankRecord()
        {
            string name = NewName();
            var b = new SiteBrowser();
            b.Post(Act, "posttype", "tg_spreadusersetup", "regtype", "station", "username", name, "password1", "pw" + name, "password2", "pw" + name,
                "CBAgree", "on", "atid", "-1", "txtUserName", name, "txtD_Bank", "bank", "txtD_Account", "6200");
            Assert.Equal("/message-10.html", b.Location);
            Assert.Equal("200", new SiteBrowser().SignIn(name, "pw" + name));
        }

        [Fact]
        public void AgentSavesBankDetailsAndAsksForAWithdrawal()
        {
            var agent = Agent();
            string setup = agent.Get("/cpx/spreadusersetup.html");
            string atid = Field(setup, "atid");
            string bank = "bank" + Guid.NewGuid().ToString("N").Substring(0, 8);
            agent.Post(Act, "posttype", "spreadusersetup", "atid", atid, "txtUserName", "cpxagent", "txtD_Bank", bank,
                "txtD_Account", "6200000000000013", "txt_email", "", "txt_qq", "", "txt_idcard", "", "txt_tel", "");
            Assert.Equal("/message-10.html", agent.Location);
            Assert.Contains("value=\"" + bank + "\"", agent.Get("/cpx/spreadusersetup.html"));

            decimal pending = Span(agent.Get("/cpx/applymoney.html"), "ing");
            agent.Post(Act, "posttype", "ApplyMoney", "atid", atid, "txtApplyMoney", "1");
            Assert.Equal("/message-11.html", agent.Location);
            string page = agent.Get("/cpx/applymoney.html");
            Assert.Equal(pending + 1, Span(page, "ing"));
            Assert.Contains(bank, page);

            // the withdrawal is the signed-in agent's own, whatever member id the form carries
            string memberId = Regex.Match(Register(NewName()).Get("/user/face.html"), "user_face(\\d+)\\.jpg").Groups[1].Value;
            agent.Post(Act, "posttype", "ApplyMoney", "atid", memberId, "txtApplyMoney", "1");
            Assert.Equal("/message-11.html", agent.Location);
            Assert.Equal(pending + 2, Span(agent.Get("/cpx/applymoney.html"), "ing"));
        }

        [Fact]
        public void AgentCannotWithdrawMoreThanTheCommissionNorSaveBankDetailsWithoutAName()
        {
            var agent = Agent();
            string atid = Field(agent.Get("/cpx/applymoney.html"), "atid");
            agent.Post(Act, "posttype", "ApplyMoney", "atid", atid, "txtApplyMoney", "100000");
            Assert.Equal("/message-13.html", agent.Location);
            agent.Post(Act, "posttype", "ApplyMoney", "atid", atid, "txtApplyMoney", "0");
            Assert.Equal("/message-13.html", agent.Location);
            agent.Post(Act, "posttype", "ApplyMoney", "atid", atid, "txtApplyMoney", "50");
            Assert.Equal("/message-11.html", agent.Location);   // the whole commission may be asked for
            agent.Post(Act, "posttype", "spreadusersetup", "atid", atid, "txtUserName", "", "txtD_Bank", "b",
                "txtD_Account", "1", "txt_email", "", "txt_qq", "", "txt_idcard", "", "txt_tel", "");
            Assert.Equal("/message-84.html", agent.Location);
        }

        [Fact]
        public void PromoterAsksForAWithdrawalWithinItsCommission()
        {
            var promoter = Promoter();
            string page = promoter.Get("/cp/applymoney.html");
            string atid = Field(page, "atid");
            decimal pending = Span(page, "ing");
            Assert.Equal("账户提现成功！", promoter.Post(Act, "posttype", "tgApplyMoney", "atid", atid, "txtApplyMoney", "1"));
            Assert.Equal(pending + 1, Span(promoter.Get("/cp/applymoney.html"), "ing"));

            Assert.Equal("提现金额不能大于剩余金额，请重新提现！", promoter.Post(Act, "posttype", "tgApplyMoney", "atid", atid, "txtApplyMoney", "100000"));
            Assert.Equal(pending + 1, Span(promoter.Get("/cp/applymoney.html"), "ing"));

            // the withdrawal is the signed-in promoter's own, whatever member id the form carries
            string memberId = Regex.Match(Register(NewName()).Get("/user/face.html"), "user_face(\\d+)\\.jpg").Groups[1].Value;
            Assert.Equal("账户提现成功！", promoter.Post(Act, "posttype", "tgApplyMoney", "atid", memberId, "txtApplyMoney", "1"));
            Assert.Equal(pending + 2, Span(promoter.Get("/cp/applymoney.html"), "ing"));
        }

        [Fact]
        public void PromoterWithdrawsTheWholeCommissionAndItsApprovalCountsOnce()
        {
            var promoter = Promoter();
            string atid = Field(promoter.Get("/cp/applymoney.html"), "atid");
            Assert.Equal("账户提现成功！", promoter.Post(Act, "posttype", "tgApplyMoney", "atid", atid, "txtApplyMoney", "20"));
            string id = Regex.Match(promoter.Get("/cp/applymoney.html"), "<td>20\\.00</td>(?:<td>[^<]*</td>){3}<td>未审核</td><td>(\\d+)</td>").Groups[1].Value;
            var admin = new SiteBrowser();
            Assert.Equal("200", admin.AdminLogin());
            Assert.Equal("200", admin.Cmd("cmd", "tg_pass", "evid", id));
            Assert.NotEqual("200", admin.Cmd("cmd", "tg_pass", "evid", id));
        }

        [Fact]
        public void PromoterSiteHandlerSignsInTakesWithdrawalsAndRefusesInternalTopUpWithoutALicensedEngine()
        {
            var agent = SignIn("cpx_login", "cpxagent", "agent888", TgAct);
            string atid = Field(agent.Get("/cpx/applymoney.html"), "atid");
            decimal pending = Span(agent.Get("/cpx/applymoney.html"), "ing");
            agent.Post(TgAct, "posttype", "ApplyMoney", "atid", atid, "txtApplyMoney", "2");
            Assert.Equal("/message-11.html", agent.Location);
            Assert.Equal(pending + 2, Span(agent.Get("/cpx/applymoney.html"), "ing"));

            var promoter = SignIn("user_login", "cpagent", "promo888", TgAct);
            string reply = promoter.Post(TgAct, "posttype", "tg_neifa", "compname", "cpagent", "compgame", "1", "compserver", "1", "compmoney", "1", "type", "");
            // the role check goes through the game's .eng engine, licensed for another domain: refused
            Assert.Equal("该服务器下无游戏角色，请重新选择服务器", reply);
        }

        [Fact]
        public void InternalTopUpChecksItsForm()
        {
            var promoter = SignIn("user_login", "cpagent", "promo888", TgAct);
            Assert.Equal("充值账号不能为空", promoter.Post(TgAct, "posttype", "tg_neifa", "compname", "", "compgame", "1", "compserver", "1", "compmoney", "1"));
            Assert.Equal("请选择游戏", promoter.Post(TgAct, "posttype", "tg_neifa", "compname", "cpagent", "compgame", "-1", "compserver", "1", "compmoney", "1"));
            Assert.Equal("内充金额输入错误", promoter.Post(TgAct, "posttype", "tg_neifa", "compname", "cpagent", "compgame", "1", "compserver", "1", "compmoney", "abc"));
        }
    }
}
