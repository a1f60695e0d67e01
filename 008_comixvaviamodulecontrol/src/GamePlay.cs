/*
 * Finds the game server named by an "id=" pair in the query string, then runs a chain of guards
 * that redirect the visitor to numbered message pages, and otherwise renders the play page. The
 * guards run in order: the server exists, a login user exists (after one FindAccount attempt),
 * MultipleOnlineWebUser passes, and then start-date and state checks that admin groups skip and
 * that a user's VIP live level can relax. A WILLSTART server whose start date has passed is saved
 * as NEW before those checks. A server that passes either redirects to a custom address or gets a
 * play URL from GameEngine, which is rendered into a theme template.
 */
using System;
using System.Web;
using com.ixvavia.business;
using System.Text.RegularExpressions;
using com.ixvavia.business.View.Games;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.common;

namespace com.ixvavia.modulecontrol
{
    class GamePlay
    {
        /// <summary>
        /// isBox is compared to the exact string "true"; when it matches, most redirects add
        /// isBox=true to the message page address. theme is not read here.
        /// </summary>
        internal void EnginePlay(string querystring, string theme, string isBox)
        {
            Server serverManager = new Server();
            int id = -1;
            // Every pair starting with "id=" overwrites id, so the last one wins; e.g.
            // "page=2&id=15" gives 15. With no such pair id stays -1.
            var ss = querystring.Split('&');
            foreach (var s in ss)
            {
                if (s.StartsWith("id="))
                {
                    id = XY.ToInt(s.Replace("id=", ""));
                }
            }
            var context = HttpContext.Current;
            var source = serverManager.GetServer(id);
            if (id == -1)
            {
                source = serverManager.GetServer(id);
            }
            // Response.Redirect with endResponse true stops the request, so the code below can
            // rely on source being non-null.
            if (null == source)
            {
                if (isBox == "true")
                {
                    context.Response.Redirect("/message-7.html?isBox=true", true);
                }
                else
                {
                    context.Response.Redirect("/message-7.html", true);
                }
            }
            // One FindAccount(10) attempt is made to get a login user before the check is
            // repeated.
            if (null == Account.LoginUser)
            {
                new TryPlay().FindAccount(10);
            }
            if (null == Account.LoginUser)
            {
                if (isBox == "true")
                {
                    context.Response.Redirect("/message-9.html?isBox=true&ser=" + source.ID, true);
                }
                else
                {
                    context.Response.Redirect("/message-9.html?ser=" + source.ID, true);
                }
            }
            User userManager = new User();
            if (!userManager.MultipleOnlineWebUser())
            {
                if (isBox == "true")
                {
                    context.Response.Redirect("/message-98.html?isBox=true", true);
                }
                else
                {
                    context.Response.Redirect("/message-98.html", true);
                }
            }
            var user = userManager.GetUserByAccount(Account.LoginUser.ID);
            int totalRecord;
            var servers = new Server().GetServerByGid((int)source.GameId, 100000, 1, out totalRecord);
            // A server whose start time has come but still reads WILLSTART is saved as NEW and the
            // cache is cleared; this must come before the gating below so such a server is not
            // treated as not yet open.
            if (source.StartDate <= XY.NowTime && source.State == "WILLSTART")
            {
                source.State = "NEW";
                serverManager.Update(source);
                XY.Cache.Clear();
            }
            var live = new VIP().GetUserLive(user.ID);
            var group = new GroupManage().GetGroupById(user.Group);
            // Non-admin users are kept from servers still waiting to start, or in MAINTENANCE, OFF
            // or DELFILE state, unless their live level is at least 1; these redirects do not pass
            // isBox.
            if (!group.IsAdmin)
            {
                if (source.State == "WILLSTART" && source.StartDate > XY.NowTime)
                {
                    if (null == live)
                    {
                        context.Response.Redirect("/message-8.html?sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                    }
                    else
                    {
                        if (live.Live < 1)
                        {
                            context.Response.Redirect("/message-8.html?sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                        }
                    }
                }
                else if (source.State == "MAINTENANCE" || source.State == "OFF" || source.State == "DELFILE") //维护中、游戏内停用、游戏已删除
                {
                    if (null == live)
                    {
                        context.Response.Redirect("/message-97.html?sdt=" + source.State, true);
                    }
                    else
                    {
                        if (live.Live < 1)
                        {
                            context.Response.Redirect("/message-97.html?sdt=" + source.State, true);
                        }
                    }
                }
            }
            // A future start date is checked again for non-admins whatever the state. With live
            // level L of at least 1, the setting "befor_vip_join"+L gives minutes of early access:
            // with "30", now 10:00 and start 10:20, 10:20 <= 10:30 lets the user in, while a start
            // of 10:45 redirects.
            if (source.StartDate > XY.NowTime)
            {
                if (!group.IsAdmin)
                {
                    if (null == live)
                    {
                        if (isBox == "true")
                        {
                            context.Response.Redirect("/message-8.html?isBox=true&sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                        }
                        else
                        {
                            context.Response.Redirect("/message-8.html?sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                        }
                    }
                    else
                    {
                        if (live.Live < 1)
                        {
                            if (isBox == "true")
                            {
                                context.Response.Redirect("/message-8.html?isBox=true&sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                            }
                            else
                            {
                                context.Response.Redirect("/message-8.html?sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                            }
                        }
                    }
                    var live_s = app.Setting("befor_vip_join" + live.Live);
                    // Without braces this if controls the whole if/else below, so an empty setting
                    // redirects to message-8.
                    if(string.IsNullOrEmpty(live_s))
                        if (isBox == "true")
                        {
                            context.Response.Redirect("/message-8.html?isBox=true&sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                        }
                        else
                        {
                            context.Response.Redirect("/message-8.html?sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                        }

                    if (source.StartDate <= XY.NowTime.AddMinutes(live_s.ToInt()) && source.State == "WILLSTART")
                    {
                        //允许
                    }
                    else
                        if (isBox == "true")
                    {
                        context.Response.Redirect("/message-8.html?isBox=true&sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                    }
                    else
                    {
                        context.Response.Redirect("/message-8.html?sdt=" + source.StartDate.ToString("dd日HH时mm分"), true);
                    }
                }
            }
            // An Img10 starting with "ZDY:" is a custom play address: the prefix is cut off and
            // the visitor is sent there, e.g. "ZDY:/play/x" goes to "/play/x".
            if (source.Img10.StartsWith("ZDY:"))
            {
                context.ClearError();
                context.Response.Clear();
                context.Response.Redirect(source.Img10.Substring(4));
            }
            else
            {
                var gameManager = new Game();
                // Only the first game returned for the server's GameId is used.
                var game = gameManager.GetGame((int)source.GameId)[0];
                var portManager = new Port();
                var port = portManager.GetPortByGameId((int)source.GameId);
                var playurl = "";
                // Engine failures do not abort the page. They turn into a playurl value, either a
                // fixed text when a file is missing or an error page URL carrying the exception
                // message, and the template then shows it.
                try
                {
                    var enginer = new com.ixvavia.games.GameEngine();
                    playurl = enginer.OnPlay((xy_users)user, (xy_games)game, (cynelios)source, (xy_ports)port, null);
                }
                catch (System.IO.FileNotFoundException)
                {
                    playurl = "接口未找到";
                }
                catch (Exception exp)
                {
                    playurl = "/misc/playerror.htm?er=" + exp.Message;
                }
                var template = new TemplateRender("/theme/common/play/");
                template.Put("playurl", playurl);
                template.Put("user", user);
                template.Put("game", game);
                template.Put("server", source);
                template.Put("content", context);
                var pre = new PageEngine();
                template.Put("pre", pre);
                // The game's G_PlayStyle, when set, replaces the default template name; ".svt" is
                // appended when Show is called.
                var tpl = "play_1";
                if (!string.IsNullOrEmpty(game.G_PlayStyle))
                {
                    tpl = game.G_PlayStyle;
                }
                var tiao =gameManager.xy_daohang(game.ID.ToString());

                template.Put("tiao", tiao);

                // MyGame is called with the user, game and server IDs, and the cache is cleared
                // before the page is shown.
                gameManager.MyGame(user.ID, game.ID, source.ID);
                XY.Cache.Clear();
                template.Show(tpl + ".svt");
            }
        }
    }
}
