/*
 * Builds the payment pages. Pay fills a TemplateRender with user data, settings and helper
 * objects, picks a template from the request path, then shows it. Paths starting with /pay-hf_ map
 * straight to a template of the same name. Other known paths load order, game or balance data. On
 * /pay-results.html, an order with one particular PayType is redirected to its merchant with a
 * signed query string instead of being rendered. The two PutServer overloads add the game's server
 * list and, when a valid sid is given, the chosen server.
 */
using System;
using System.Linq;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.common.Enums;
using com.ixvavia.model;
using com.ixvavia.pays;
using com.ixvavia.business.connect;

namespace com.ixvavia.modulecontrol.Payments
{
    class Payment20
    {
        internal void Pay(HttpContext context, TemplateRender template)
        {
            // User values are put only for logged-in visitors, so templates must cope with user,
            // user_group and user_fields being absent.
            if (Account.LoginUser != null)
            {
                xy_users userinfo = new User().GetUserByAccount(Account.LoginUser.Account);
                template.Put("user", userinfo);
                template.Put("user_group", new GroupManage().GetGroupById(userinfo.Group));
                template.Put("user_fields", new User().GetUserFieldById(userinfo.ID));
            }
            template.Put("sys_pay_mast_login", app.Setting("sys_pay_mast_login"));
            template.Put("pre", new business.PageEngine());
            template.Put("app", new app());
            template.Put("Clss", new Clss());

            string url = context.Request.Path;
            string path = "pay.svt";
            if (url.StartsWith("/pay-hf_"))
            {
                // The template name comes from the path. For example, "/pay-hf_bank.html" loses
                // its first five characters "/pay-" and becomes "hf_bank.html", then
                // "hf_bank.svt".
                path = url.Substring(5).Replace(".html", ".svt");
                // TickCount gives pay_form a value that changes from one render to the next.
                template.Put("pay_form", System.Environment.TickCount);
                string s_apy_gameid = context.Request.Params["gid"];
                if (!string.IsNullOrEmpty(s_apy_gameid))
                {
                    Game game = new Game();
                    var games = game.GetGame(XY.ToInt(s_apy_gameid));
                    // Only the first match is used. This branch puts the game without looking at
                    // IsDelete.
                    if (games.Count > 0)
                    {
                        template.Put("game", games[0]);
                        PutServer(template, games[0].ID);
                        PutServer(context, template, games[0].ID);
                    }
                    // The setting key is "pay_not_allow" plus the raw gid, so gid "12" reads
                    // "pay_not_allow12". The value is split on '|' with empty entries dropped, so
                    // "a||b|" gives ["a","b"].
                    string pay_not_allow = app.Setting("pay_not_allow" + s_apy_gameid);
                    string[] pay_not_allow_pay = pay_not_allow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    template.Put("gpays", pay_not_allow_pay);
                }
                // The hf pages return here, so the balance lookup at the end of Pay never runs for
                // them.
                template.Show(path);
                return;
            }
            else
            {
                switch (url)
                {
                    case "/pay-order.html":
                        template.Put("pay_form", System.Environment.TickCount);
                        string s_apy_gameid = context.Request.Params["gid"];
                        if (!string.IsNullOrEmpty(s_apy_gameid))
                        {
                            Game game = new Game();
                            var games = game.GetGame(XY.ToInt(s_apy_gameid));
                            if (games.Count > 0)
                            {
                                var g_one = games[0];
                                // A deleted game gives no game or server data, but gpays is still
                                // set below.
                                if (!g_one.IsDelete)
                                {
                                    template.Put("game", g_one);
                                    PutServer(template, g_one.ID);
                                    PutServer(context, template, g_one.ID);
                                }
                            }
                            string pay_not_allow = app.Setting("pay_not_allow" + s_apy_gameid);
                            string[] pay_not_allow_pay = pay_not_allow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            template.Put("gpays", pay_not_allow_pay);
                        }
                        // Choosing payuser.svt is what triggers the balance lookup after the
                        // switch.
                        path = "payuser.svt";
                        break;
                    case "/pay-station.html":
                        try
                        {
                            // A logged-out visitor leaves user_cur_count unset. If the lookup
                            // throws, the catch shows 0 instead.
                            if (Account.LoginUser != null)
                            {
                                var ye = new Currency().GetMoney(Account.LoginUser.ID);
                                template.Put("user_cur_count", ye.CanCurrency.ToString("f0"));
                            }
                        }
                        catch (System.Exception e)
                        {
                            template.Put("user_cur_count", 0);
                        }
                        path = "paystation.svt";
                        break;
                    case "/pay-results.html":
                        // isgame=order marks a station order, which is read with GetStationOrder.
                        // Any other value reads a normal order by the same orderid.
                        if (context.Request.Params["isgame"] == "order")
                        {
                            template.Put("order", new OrderManage().GetStationOrder(context.Request.Params["orderid"]));
                            template.Put("isgame", "order");
                        }
                        else
                        {
                            xy_order userOrder = new OrderManage().GetOrder(context.Request.Params["orderid"]);
                            // An order with this PayType is not rendered. The browser is sent back
                            // to the SendTo address stored on its CfOrder.
                            if (userOrder != null && userOrder.PayType == "混服提交")
                            {
                                CfOrder cforder = new CfOrder();
                                var cfOrder = cforder.GetOrder(userOrder.OrderId);
                                cUser user = new cUser();
                                var cfmerchant = user.GetMerchantsByNumber(cfOrder.mNumber);
                                var signModel = user.GetUseSign(cfmerchant.ID);
                                long time = XY.TimeSpan;
                                // The sign string joins OrderId, time, State, payKEY, mNumber and
                                // PayUid, each preceded by '#', and then removes every space. For
                                // example "#A1#123#1#k#m9#u" is hashed, and the receiver must
                                // build the same string to check sign.
                                var md5str = string.Format("#{0}#{1}#{2}#{3}#{4}#{5}", cfOrder.OrderId, time, cfOrder.State, signModel.payKEY, cfOrder.mNumber, cfOrder.PayUid).Replace(" ", "");

                                Log.Fatal("混服回传:orderid:" + cfOrder.OrderId);
                                var md = XY.MD5(md5str);
                                // udc is the MD5 of a fresh GUID, so it is different on every
                                // redirect.
                                var urldata = string.Format("orderid={0}&status={1}&sign={2}&time={3}&udc={4}&type=T", cfOrder.OrderId, cfOrder.State, md, time, XY.MD5(Guid.NewGuid().ToString()));
                                string ur = cfOrder.SendTo;
                                // The query is joined with "&" when SendTo already holds one. For
                                // example "cb.aspx?a=1" becomes "cb.aspx?a=1&orderid=...", while
                                // "cb.aspx" becomes "cb.aspx?orderid=...".
                                if (ur.Contains("?"))
                                {
                                    ur += "&";
                                }
                                else
                                {
                                    ur += "?";
                                }
                                var u = ur + urldata;
                                context.Response.Clear();
                                // Redirect with endResponse true stops the request here, so
                                // nothing below runs.
                                context.Response.Redirect(u, true);
                                return;
                            }
                            template.Put("order", userOrder);
                        }
                        template.Put("pay", context.Request.Params["pay"]);
                        template.Put("msg", context.Request.Params["msg"]);
                        // The whole Params collection is passed, so the template can read any
                        // posted or query value.
                        template.Put("param", context.Request.Params);
                        path = "results.svt";
                        break;
                    // Any other path renders pay.svt with a game list. Anonymous visitors and
                    // non-admin users see only games with ShowGroup set. Admins see every game.
                    default:
                        if (Account.LoginUser != null)
                        {
                            //获得是否是管理员用户组
                            bool isadminuser = false;
                            if (Account.LoginUser != null)
                            {
                                isadminuser = new GroupManage().GetGroupById(Account.LoginUser.Group).IsAdmin;
                            }
                            if (!isadminuser)
                            {
                                template.Put("xygames", new Game().GetGame().Where(idc => idc.ShowGroup).ToList());
                            }
                            else
                            {
                                template.Put("xygames", new Game().GetGame());
                            }
                            template.Put("xymygames", new Game().GetMyGame(Account.LoginUser.ID));
                        }
                        else
                        {
                            template.Put("xygames", new Game().GetGame().Where(idc => idc.ShowGroup).ToList());
                        }
                        break;
                }


            }
            try
            {
                // The balance is fetched only for payuser.svt and only for a logged-in user. Any
                // exception is ignored, which leaves user_cur_count unset.
                if ("payuser.svt" == path)
                {
                    if (Account.LoginUser != null)
                    {
                        var ye = new Currency().GetMoney(Account.LoginUser.ID);
                        template.Put("user_cur_count", ye.CanCurrency.ToString("f0"));
                    }
                }
            }
            catch (System.Exception e)
            {

            }
            template.Show(path);
        }






        /// <summary>
        /// A page size of 100000 on page 1 fetches the servers in a single page. The total count
        /// returned through out is not used.
        /// </summary>
        internal void PutServer(TemplateRender template, int gid)
        {//选服
            int count = -0;
            Server server = new Server();
            var ServerLists = server.GetServerByGidWeb(gid, 100000, 1, out count);
            template.Put("serverlist", ServerLists);
        }
        /// <summary>
        /// The server is put only when sid resolves to a server that belongs to gid and is not
        /// deleted. In every other case the template gets no "server" value.
        /// </summary>
        internal void PutServer(System.Web.HttpContext context, TemplateRender template, int gid)
        {
            //判断服务器是否可用
            Server server = new Server();
            string s_apy_gameserverid = context.Request.Params["sid"];
            if (!string.IsNullOrEmpty(s_apy_gameserverid))
            {
                var m_server = server.GetServer(XY.ToInt(s_apy_gameserverid));
                if (m_server == null)
                {
                    return;
                }
                if (m_server.GameId == gid)
                {
                    if (!m_server.IsDelete)
                    {
                        template.Put("server", m_server);
                    }
                }
            }


        }
    }
}
