using System;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    // The page routes of UrlPost over HTTP, as start.sh serves the portal
    // (base URL from PORTAL_URL if set), on the seed rows of data.sql (portal pages block: game 2 with the official
    // site /demo.html, 21 servers and 12 official news; category kfnotice with 12 articles; three events).
    public class PortalPagesTests
    {
        // A new member, registered (and so signed in) through the site's own form handler.
        static SiteBrowser Member(out string name) { return SiteBrowser.Member("p", out name, out _); }

        static int Count(string html, string pattern) { return Regex.Matches(html, pattern).Count; }

        static string Page(string path)
        {
            var b = new SiteBrowser();
            string html = b.Get(path);
            Assert.True(b.Status == 200, path + " answered " + b.Status + ": " + html);
            return html;
        }

        [Fact]
        public void OfficialSiteShowsIndexNewsAndLists()
        {
            string index = Page("/demo.html");
            Assert.Contains("官网演示游戏 官网", index);
            Assert.Contains("官网演示标语", index);
            Assert.Contains("官网幻灯片", index);
            Assert.Contains("演示21区", index);
            string id = Regex.Match(index, "/demo/news-(\\d+)\\.html\">官网资讯05<").Groups[1].Value;
            Assert.NotEqual("", id);
            string news = Page("/demo/news-" + id + ".html");
            Assert.Contains("<h1>官网资讯05</h1>", news);
            Assert.Contains("官网资讯05的正文", news);
        }

        [Fact]
        public void OfficialListPagesAndOtherTemplates()
        {
            string first = Page("/demo/zixun.html");
            Assert.Equal(10, Count(first, "<li><a href=\"/demo/news-"));
            Assert.Contains("href=\"/demo/zixun-2.html\">下一页", first);
            string second = Page("/demo/zixun-2.html");
            Assert.Equal(2, Count(second, "<li><a href=\"/demo/news-"));
            Assert.DoesNotContain("下一页", second);
            Assert.Equal(0, Count(Page("/demo/gonglue.html"), "<li><a href=\"/demo/news-"));
            Assert.Equal(12, Count(Page("/demo/list.html?pagesize=20"), "<li><a href=\"/demo/news-"));
            Assert.Contains("页面: other", Page("/demo/about.html"));
        }

        [Fact]
        public void MixedServerPlayersGoToTheirPartnersSite()
        {
            var b = new SiteBrowser();
            b.Get("/demo.html?uid=mix_player&gid=2");
            Assert.Equal("http://partner.example/game-2", b.Target);
            Assert.Contains("官网演示游戏 官网", b.Get("/demo.html?uid=admin&gid=2"));
        }

        [Fact]
        public void GameBoxPages()
        {
            string home = Page("/xygamebox/default.html");
            Assert.Contains("<h1>游戏盒子</h1>", home);
            Assert.Contains("/xygamebox/servers-2.html\">服务器", home);
            Assert.Contains("演示友情链接", home);
            string servers = Page("/xygamebox/servers-2-2.html");
            Assert.Contains("演示01区", servers);
            Assert.Contains("第 2 页", servers);
            Assert.Contains("账号至少 4 位", Page("/xygamebox/login.html"));
            Assert.Contains("name=\"password2\"", Page("/xygamebox/reg.html"));
            Assert.Contains("/xygamebox/news/kfnotice.html\">游戏公告</a>", Page("/xygamebox/news/list.html"));
            string id = Regex.Match(Page("/xygamebox/news/kfnotice-2.html"), "/xygamebox/news/(\\d+)\\.html\">游戏公告01").Groups[1].Value;
            Assert.Contains("游戏公告01的正文", Page("/xygamebox/news/" + id + ".html"));
        }

        [Fact]
        public void GameBoxUserCentreNeedsLogin()
        {
            var anon = new SiteBrowser();
            anon.Get("/xygamebox/user.html");
            Assert.Equal("/xygamebox/login.html", anon.Location);
            string name;
            var b = Member(out name);
            Assert.Contains("账号: " + name, b.Get("/xygamebox/user.html"));
            Assert.Matches("<li>积分: \\d+</li>", b.Get("/xygamebox/user.html"));
        }

        [Fact]
        public void PasswordChangePageAnonymousAndSignedIn()
        {
            Assert.Contains("请先 <a href=\"/login.html?turn=/change/password.html\">登录</a>", Page("/change/password.html"));
            string name;
            var b = Member(out name);
            string html = b.Get("/change/password.html");
            Assert.Contains("账号: " + name, html);
            Assert.Contains("value=\"cnpassword\"", html);
            Assert.Contains("账号: " + name, b.Get("/account/default.html"));
        }

        [Fact]
        public void VipPageShowsLevelsPrivilegesAndTheMember()
        {
            string anon = Page("/vip.html");
            Assert.Contains("<td>VIP9</td><td>30000</td><td>270</td><td>90</td>", anon);
            Assert.Contains("<td>充值返利</td>", anon);
            Assert.Contains("未登录", anon);
            string name;
            var b = Member(out name);
            string html = b.Get("/vip.html");
            Assert.Matches("账号: " + name + " \\(ID \\d+\\) 经验: \\d+ 等级: VIP\\d+", html);
        }

        [Fact]
        public void LoginPageShowsTheForm()
        {
            Assert.Contains("value=\"user_login\"", Page("/login.html"));
        }

        [Fact]
        public void GiftPageListsGamesServersAndCards()
        {
            string html = Page("/gift.html");
            Assert.Contains("示例游戏 <a href=\"/card-1.html\">", html);
            Assert.Contains("新手礼包 (游戏 1, 服务器 1, VIP 0) 新手礼包说明", html);
            Assert.Contains("一区 (游戏 1)", html);
            string name;
            var b = Member(out name);
            string mine = b.Get("/gift.html");
            Assert.Contains(name, mine);
            Assert.Contains("新手礼包", mine);
            // the 领取 form reaches the claim (the seeded card is not handed out: CanRepeat 0)
            Assert.Equal("该服礼包暂不开启发放", b.Post(SiteBrowser.AdminAction, "cmd", "xinka_lingqu", "compgame", "1", "compserver", "1",
                "cardid", Regex.Match(mine, "name=\"cardid\" value=\"(\\d+)\"").Groups[1].Value));
        }

        [Fact]
        public void CardPageListsTheGamesServers()
        {
            string html = Page("/card-2.html");
            Assert.Contains("<h1>官网演示游戏 新手卡</h1>", html);
            Assert.Equal(22, Count(html, "进入游戏"));
        }

        [Fact]
        public void EventListFiltersAndEventPage()
        {
            string all = Page("/huodong.html");
            Assert.Contains("活动幻灯片", all);
            Assert.Contains("活动导航", all);
            Assert.Contains("进行中冲级活动", all);
            Assert.Contains("已结束开服活动", all);
            string id = Regex.Match(all, "/huodong/(\\d+)\\.html\">长期签到活动").Groups[1].Value;
            Assert.Contains("长期签到活动的内容", Page("/huodong/" + id + ".html"));
            Assert.Contains("<h1>活动不存在</h1>", Page("/huodong/999999.html"));
            Assert.Contains("<title>活动不存在</title>", Page("/huodong/999999.html"));
        }

        [Fact]
        public void EventFiltersByState()
        {
            string yong = Page("/huodong/yong.html");
            Assert.Contains("长期签到活动</a> 每天签到送礼", yong);
            Assert.DoesNotContain("已结束开服活动</a>", yong);
            string jie = Page("/huodong/jie.html");
            Assert.Contains("已结束开服活动</a> 开服送礼", jie);
            Assert.DoesNotContain("进行中冲级活动</a> 冲级送元宝", jie);
        }

        [Fact]
        public void NewsListArticleAndPaging()
        {
            string list = Page("/news/kfnotice.html");
            Assert.Contains("<h1>游戏公告</h1>", list);
            Assert.Equal(10, Count(list, "<li><a href=\"/news/\\d+\\.html\">"));
            Assert.Contains("href=\"/news/kfnotice-2.html\">下一页", list);
            string second = Page("/news/kfnotice-2.html");
            Assert.Equal(2, Count(second, "<li><a href=\"/news/\\d+\\.html\">"));
            string id = Regex.Match(Page("/news/news.html"), "/news/(\\d+)\\.html\">网站开通").Groups[1].Value;
            string article = Page("/news/" + id + ".html");
            Assert.Contains("<h1>网站开通</h1>", article);
            Assert.Contains("游戏平台今天开通。", article);
            string all = Page("/news/list.html");
            Assert.Equal(10, Count(all, "<li><a href=\"/news/\\d+\\.html\">"));
            Assert.Contains("href=\"/news/list-2.html\">下一页", all);
        }

        [Fact]
        public void UnknownArticleAndLinkedArticle()
        {
            Assert.Contains("<h1>未找到新闻或分类</h1>", Page("/news/999999.html"));
            string id = Regex.Match(Page("/news/kfnotice.html"), "/news/(\\d+)\\.html\">外链公告").Groups[1].Value;
            var b = new SiteBrowser();
            b.Get("/news/" + id + ".html");
            Assert.Equal("/vip.html", b.Location);
        }

        [Fact]
        public void PlayNeedsAKnownServerAndASignedInMember()
        {
            var anon = new SiteBrowser();
            anon.Get("/play/1.html");
            Assert.Equal("/message-9.html?ser=1", anon.Location);
            anon.Get("/play/999999.html");
            Assert.Equal("/message-7.html", anon.Location);
            string name;
            var b = Member(out name);
            string html = b.Get("/play/1.html");
            Assert.Equal(200, b.Status);
            Assert.Contains("<h1>示例游戏 - 一区</h1>", html);
            // the game's .eng engine is licensed for another domain: its refusal
            Assert.Contains("<p class=\"playurl\">接口引擎错误\r\n域名不在授权范围内,不能适用该接口!\r\n</p>", html);
            Assert.Contains("<h1>示例游戏 - ", b.Get("/plays/1.html"));
        }

        [Fact]
        public void AServerNotOpenYetLetsOnlyAdminsIn()
        {
            string id = Regex.Match(Page("/servers-2.html"), "演示预告区 \\(WILLSTART[^)]*\\) <a href=\"/play/(\\d+)\\.html\"").Groups[1].Value;
            Assert.NotEqual("", id);
            string name;
            var member = Member(out name);
            member.Get("/play/" + id + ".html");
            Assert.StartsWith("/message-8.html?sdt=", member.Location);
            var admin = new SiteBrowser();
            Assert.Equal("200", admin.SignIn("pages_admin", "admin888"));
            Assert.Contains("<h1>官网演示游戏 - 演示预告区</h1>", admin.Get("/play/" + id + ".html"));
        }

        [Fact]
        public void ServerListPagesAndUnknownGame()
        {
            string first = Page("/servers-2.html");
            Assert.Contains("<h1>官网演示游戏 服务器列表</h1>", first);
            Assert.Equal(20, Count(first, "进入游戏"));
            Assert.Contains("href=\"/servers-2-2.html\">下一页", first);
            string second = Page("/servers-2-2.html");
            Assert.Equal(2, Count(second, "进入游戏"));
            Assert.Contains("href=\"/servers-2-1.html\">上一页", second);
            Assert.Contains("游戏不存在,或已删除", Page("/servers-999999.html"));
        }

        [Fact]
        public void MessagePageShowsTheNumber()
        {
            Assert.Contains("消息编号：83", Page("/message-83.html"));
        }

        [Fact]
        public void GameNewsByCategory()
        {
            string cid = Regex.Match(Page("/news/kfnotice.html"), "分类编号 (\\d+)").Groups[1].Value;
            string html = Page("/kf_news/" + cid + ".html");
            Assert.Contains("<h1>官网演示游戏 游戏公告</h1>", html);
            Assert.Contains("<li><a href=\"/news/", html);
            Assert.Contains("游戏公告11</a>", html);
            Assert.Contains("演示21区", html);
        }

        [Fact]
        public void ServicePagesShowTheContacts()
        {
            Assert.Contains("10001", Page("/service.html"));
            Assert.Contains("10001", Page("/services.html"));
            Assert.Contains("<h1>客服服务-2</h1>", Page("/services-2.html"));
            var b = new SiteBrowser();
            b.Get("/service.html?uid=mix_player&gid=1");
            Assert.Equal("http://partner.example/service-1", b.Target);
            Assert.Contains("10001", b.Get("/service.html?uid=admin&gid=1"));
        }

        [Fact]
        public void HomeShowsNewsAndLinks()
        {
            // sys_theme (xy001) is one of the themes UrlPost shows default.svt for; others go to /message-83.html.
            string home = Page("/index.html");
            Assert.Contains("/news/kfnotice.html\">游戏公告</a>", home);
            Assert.Contains("演示友情链接", home);
            Assert.Contains("演示友情链接", Page("/default.html"));
        }

        [Fact]
        public void FixedPages()
        {
            string games = Page("/games.html");
            Assert.Contains("官网演示游戏 <a href=\"/servers-2.html\">", games);
            Assert.Contains("演示友情链接", games);
            Assert.Contains("/news/kfnotice.html\">游戏公告</a>", Page("/articles.html"));
            Assert.Contains("<h1>攻略</h1>", Page("/strategy.html"));
            Assert.Contains("400-000-0000", Page("/lxwm.html"));
        }

        [Fact]
        public void FindPasswordRouteUsesTheCn1Theme()
        {
            // the templates are the accounts developer's (theme/cn1/find_pwd_N.svt): only the route is checked here
            foreach (string n in new[] { "1", "2", "25", "3", "4" })
                Assert.Contains("<html", Page("/findpass/fil" + n + ".html"));
            Assert.Contains("value=\"findpass\"", Page("/findpass/fil1.html"));
        }

        [Fact]
        public void AnyOtherPageRendersItsTemplate()
        {
            string html = Page("/gamecard.html");
            Assert.Contains("<h1>新手卡</h1>", html);
            Assert.Contains("官网演示游戏 <a href=\"/card-2.html\">", html);
        }
    }
}
