using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    // Forum, support tickets, mini-game hall, points mall, addresses and photo voting over HTTP,
    // as start.sh serves the portal (base URL from PORTAL_URL if set). Seed rows: the community block of data.sql
    // (forum12/board12, moderator bbsmod12, gift12/bigprize12 in mall12cat, minigame12, contestant player12).
    public class CommunityTests
    {
        static readonly string Base = SiteBrowser.Portal;
        const string Act = SiteBrowser.WebAction;

        static string NewName() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 11); }

        // Registers a new member in a new browser (registration signs the member in).
        static SiteBrowser Member(out string name) { return SiteBrowser.Member("t", out name, out _); }

        // The seeded forum moderator (administrator group).
        static SiteBrowser Moderator()
        {
            var b = new SiteBrowser();
            Assert.Equal("200", b.SignIn("bbsmod12", "mod12pass"));
            return b;
        }

        static string Match1(string html, string pattern)
        {
            var m = Regex.Match(html, pattern);
            Assert.True(m.Success, "no match for " + pattern + " in:\n" + html);
            return m.Groups[1].Value;
        }

        // ---- forum ----

        // board12 under forum12, found through the forum's own links: the list URL of the sub-board.
        static string BoardUrl(SiteBrowser b)
        {
            string top = Match1(b.Get("/bbs/index.html"), "href=\"(/bbs/index_news.html\\?id=\\d+)\">forum12<");
            return Match1(b.Get(top), "href=\"(/bbs/bbs_news.html\\?id=\\d+&gameid=\\d+)\">board12<").Replace("&amp;", "&");
        }

        // Posts a new topic as b and returns its page URL (taken from the board list).
        static string NewTopic(SiteBrowser b, string board, string title)
        {
            string bk = Match1(board, "id=(\\d+)");
            Assert.Equal("200", b.Post(Act, "posttype", "bbs_fatie", "bk", bk, "newstitle", title, "news_htmls", "body of " + title));
            return Match1(b.Get(board), "href=\"(/bbs/bbs_publish.html\\?id=\\d+[^\"]*)\">" + title + "<").Replace("&amp;", "&");
        }

        [Fact]
        public void member_posts_topic_and_reply_and_they_show_on_the_board()
        {
            var b = Member(out _);
            string board = BoardUrl(b);
            string title = "topic" + NewName();
            string topic = NewTopic(b, board, title);
            string reply = "reply" + NewName();
            string ftid = Match1(topic, "id=(\\d+)");
            Assert.Equal("200", b.Post(Act, "posttype", "bbs_huitie", "ftid", ftid, "html_html", reply));
            string page = b.Get(topic);
            Assert.Contains("<h1>" + title + "</h1>", page);
            Assert.Contains(reply, page);
        }

        [Fact]
        public void empty_reply_is_refused()
        {
            var b = Member(out _);
            string topic = NewTopic(b, BoardUrl(b), "empty" + NewName());
            Assert.Equal("-1", b.Post(Act, "posttype", "bbs_huitie", "ftid", Match1(topic, "id=(\\d+)"), "html_html", ""));
            Assert.DoesNotContain("class=\"reply\"", b.Get(topic));
        }

        [Fact]
        public void moderator_pins_a_topic_member_cannot_delete_it()
        {
            var member = Member(out _);
            string board = BoardUrl(member);
            string title = "pin" + NewName();
            string id = Match1(NewTopic(member, board, title), "id=(\\d+)");
            string Row() { return Match1(member.Get(board), "(<tr class=\"post\"><td><a href=\"[^\"]*\">" + title + "</a>.*?</tr>)"); }

            member.Post(Act, "posttype", "bbs_delAll", "pid", id + ",");   // not a moderator: nothing happens
            Assert.Contains("<td>0</td><td>0</td></tr>", Row());
            Assert.Equal("200", Moderator().Post(Act, "posttype", "bbs_zdAll", "pid", id + ","));
            Assert.Contains("<td>1</td><td>0</td></tr>", Row());
        }

        [Fact]
        public void moderator_deletes_a_reply_member_cannot()
        {
            var member = Member(out _);
            string topic = NewTopic(member, BoardUrl(member), "del" + NewName());
            string reply = "gone" + NewName();
            Assert.Equal("200", member.Post(Act, "posttype", "bbs_huitie", "ftid", Match1(topic, "id=(\\d+)"), "html_html", reply));
            string del = Match1(member.Get(topic), reply + "</div>\\s*(?:<a [^>]*>[^<]*</a>\\s*)?<a href=\"(/bbs/del/\\d+.html)\">");

            member.Referer = Base + topic;
            member.Get(del);
            Assert.Equal("/message-112.html", member.Location);
            Assert.Contains(reply, member.Get(topic));

            var mod = Moderator();
            mod.Referer = Base + topic;
            mod.Get(del);
            Assert.Equal(topic, mod.Location);
            Assert.DoesNotContain(reply, member.Get(topic));
        }

        // ---- support tickets ----

        [Fact]
        public void ticket_submitted_listed_and_rated()
        {
            var b = Member(out string name);
            Assert.Contains("解决游戏问题、BUG提交等", b.Get("/kefu/form1.html"));
            string info = "cannot enter game " + NewName();
            b.Post("/kefu/do.html", "cmd", "form1", "ptype", "bug", "account", name, "gameid", "1", "serverName", "一区",
                "uname", "hero", "bigInfo", info, "callName", "me", "callPhone", "13800000000", "callEmail", "me@localhost");
            Assert.Equal("/kefu/answer.html", b.Location);
            string list = b.Get("/kefu/answer.html");
            string id = Match1(list, "<td>(\\d+)</td><td>bug</td><td>" + info + "<");
            Assert.Contains("新提交,未处理", list);

            Assert.Equal("200", b.Get("/kefu/do.html?cmd=pingjia&did=" + id + "&myd=5"));
            Assert.Contains("已评价 5", b.Get("/kefu/answer.html"));
            var other = Member(out _);
            Assert.NotEqual("200", other.Get("/kefu/do.html?cmd=pingjia&did=" + id + "&myd=1"));   // only the member who asked rates it
            Assert.Contains("已评价 5", b.Get("/kefu/answer.html"));
            string details = b.Post("/kefu/details.html", "qaid", id);
            Assert.Contains(info, details);
            Assert.DoesNotContain(info, other.Post("/kefu/details.html", "qaid", id));
        }

        [Fact]
        public void ticket_pages_need_a_login()
        {
            var b = new SiteBrowser();
            Assert.Contains("/kefu/form1.html", b.Get("/kefu.html"));
            b.Get("/kefu/answer.html");
            Assert.Equal("/login.html?turn=/kefu.html", b.Location);
        }

        // ---- mini-game hall ----

        [Fact]
        public void hall_lists_games_and_play_page_shows_flash_client()
        {
            var b = Member(out string name);
            string hall = b.Get("/xxyx.html");
            Assert.Contains("minigame12", hall);
            Assert.Contains("hallslide12", hall);
            Assert.Contains(name, hall);
            string play = b.Get("/xxyx/play.html?game=g12&room=r7");
            string url = WebUtility.HtmlDecode(Match1(play, "class=\"client\" href=\"([^\"]*)\""));
            Assert.StartsWith("http://resource.gamehall.example/hall/hall_game.swf?game=g12&desk=r7&player=", url);
            Assert.Contains("&hall=1001&port=8000&", url);
        }

        [Fact]
        public void play_page_needs_a_login()
        {
            var b = new SiteBrowser();
            b.Get("/xxyx/play.html?game=g12&room=r7");
            Assert.Equal("/login.html", b.Location);
        }

        // ---- points mall ----

        static string ProductId(SiteBrowser b, string pname)
        {
            return Match1(b.Get("/shop/index.html"), "href=\"/shop/change/(\\d+).html\">" + pname + "<");
        }

        static int Score(string page) { return int.Parse(Match1(page, "<span class=\"score\">(-?\\d+)</span>")); }

        [Fact]
        public void mall_pages_show_the_products()
        {
            var b = new SiteBrowser();
            string index = b.Get("/shop/index.html");
            Assert.Contains("gift12", index);
            Assert.Contains("mallnotice12", index);
            string cat = Match1(index, "href=\"(/shop/category/\\d+/1-pricedesc.html)\">mall12cat<");
            string catPage = b.Get(cat);
            Assert.Contains(">gift12<", catPage);
            Assert.Contains(">bigprize12<", catPage);
            string id = ProductId(b, "gift12");
            string detail = b.Get("/shop/change/" + id + ".html");
            Assert.Contains("<h1 class=\"pname\">gift12</h1>", detail);
            Assert.Contains("/login.html?turn=/shop/change/" + id + ".html", detail);
            // a product or a notice that does not exist gives the page without it
            Assert.DoesNotContain("class=\"pname\"", b.Get("/shop/change/0.html"));
            Assert.Equal(200, b.Status);
            b.Get("/shop/article/0.html");
            Assert.Equal(200, b.Status);
        }

        [Fact]
        public void redeeming_moves_points_stock_and_writes_order_and_note()
        {
            var b = Member(out _);
            string id = ProductId(b, "gift12");
            string before = b.Get("/shop/change/" + id + ".html");
            int score = Score(before);
            int stock = int.Parse(Match1(before, "class=\"pnumber\">(\\d+)<"));
            int sold = int.Parse(Match1(before, "class=\"psell\">(\\d+)<"));
            Assert.True(score >= 5, "a new member has " + score + " points");

            Assert.Contains("<p class=\"msg\">200</p>", b.Get("/shop/ch/" + id + "/succ.html"));

            string after = b.Get("/shop/change/" + id + ".html");
            Assert.Equal(score - 5, Score(after));
            Assert.Equal(stock - 1, int.Parse(Match1(after, "class=\"pnumber\">(\\d+)<")));
            Assert.Equal(sold + 1, int.Parse(Match1(after, "class=\"psell\">(\\d+)<")));
            string mine = b.Get("/shop/myshoplogin/3/1.html");
            Assert.Matches("<tr class=\"note\"><td>gift12</td><td>1</td><td>[^<]*</td><td>5</td><td>" + (score - 5) + "</td></tr>", mine);
            Assert.Matches("<tr class=\"order\"><td>\\d+</td><td>gift12</td><td>1</td><td>5</td>.*已发货", mine);
        }

        [Fact]
        public void not_enough_points_changes_nothing()
        {
            var b = Member(out _);
            string id = ProductId(b, "bigprize12");
            int score = Score(b.Get("/shop/change/" + id + ".html"));
            Assert.Contains("抱歉，您账户积分剩余量不足", b.Get("/shop/ch/" + id + "/succ.html"));
            string after = b.Get("/shop/change/" + id + ".html");
            Assert.Equal(score, Score(after));
            Assert.Contains("class=\"pnumber\">10<", after);
            Assert.DoesNotContain("class=\"note\"", b.Get("/shop/myshoplogin/3/1.html"));
        }

        [Fact]
        public void redeeming_needs_a_login()
        {
            var b = new SiteBrowser();
            string id = ProductId(b, "gift12");
            Assert.Contains("<p class=\"msg\">UnLogin</p>", b.Get("/shop/ch/" + id + "/succ.html"));
            b.Get("/shop/selectadd/" + id + ".html"); // the address choice before a redemption
            Assert.Equal("/login.html", b.Location);
        }

        [Fact]
        public void address_added_listed_and_deleted()
        {
            var b = Member(out _);
            Assert.Contains("name=\"add\" value=\"myshop\"", b.Get("/shop/add/myshop.html"));
            string street = "street" + NewName();
            Assert.Contains("/shop/myshoplogin/6/1.html", b.Post(Act, "posttype", "add", "add", "myshop", "name", "receiver",
                "address", street, "phone", "13800000000", "zcode", "100000", "default", "true"));
            string id = ProductId(b, "gift12");
            string list = b.Get("/shop/selectadd/" + id + ".html");
            string addr = Match1(list, "<td>" + street + "</td>.*?href=\"/shop/del/(\\d+)/" + id + ".html\"");

            string afterDel = b.Get("/shop/del/" + addr + "/" + id + ".html");
            Assert.Contains("选择收货地址", afterDel);
            Assert.DoesNotContain(street, afterDel);
            Assert.DoesNotContain(street, b.Get("/shop/myshoplogin/6/1.html"));
        }

        [Fact]
        public void bad_phone_number_is_refused()
        {
            var b = Member(out _);
            string street = "street" + NewName();
            Assert.Contains("手机号不合法！", b.Post(Act, "posttype", "add", "add", "myshop", "name", "receiver",
                "address", street, "phone", "12ab", "zcode", "100000"));
            Assert.DoesNotContain(street, b.Get("/shop/myshoplogin/6/1.html"));
        }

        // ---- photo voting ----

        static int Votes(string page, out string id)
        {
            var m = Regex.Match(page, "<tr class=\"player\"><td>(\\d+)</td><td><a [^>]*><img [^>]*>player12</a></td><td>player12</td><td class=\"votes\">(\\d+)</td>");
            Assert.True(m.Success, page);
            id = m.Groups[1].Value;
            return int.Parse(m.Groups[2].Value);
        }

        [Fact]
        public void member_votes_once_a_day()
        {
            var b = Member(out _);
            string page = b.Get("/votes/index_votes.html");
            Assert.Contains("今天还可投 <span class=\"num\">1</span> 票", page);
            int votes = Votes(page, out string id);

            page = b.Get("/votes/index_votes.html?id=" + id);
            Assert.Contains("恭喜您，投票成功！", page);
            Assert.Equal(votes + 1, Votes(page, out _));

            page = b.Get("/votes/index_votes.html?id=" + id);   // second vote on the same day
            Assert.Contains("您今天已经没有投票次数了", page);
            Assert.Equal(votes + 1, Votes(page, out _));
            Assert.Contains("今天还可投 <span class=\"num\">0</span> 票", b.Get("/votes/index_votes.html"));
        }

        [Fact]
        public void voting_needs_a_login_and_photos_show()
        {
            var b = new SiteBrowser();
            string page = b.Get("/votes/index_votes.html");
            Assert.Contains("voteslide12", page);
            Votes(page, out string id);
            b.Get("/votes/index_votes.html?id=" + id);
            Assert.Equal("/login.html", b.Location);
            Assert.Contains("<img src=\"/misc/logo.png\" alt=\"player12\">", b.Get("/votes/big_img.html?name=player12&account=player12"));
        }
    }
}
