/*
 * Builds the pages of the control panel under /cp/. EngineUser strips the request path to a route
 * name and checks that a user is logged in. It loads that route's data from the business views
 * into a TemplateRender, then renders the matching .svt template. Most routes look up the recharge
 * account of the current administrator and redirect to a message page when there is none. List
 * routes share a pattern: a page number from "pg" with a minimum of 1, a page size of 15, and a
 * total count filled by the query. Routes containing "/g/" are promotion links that redirect the
 * visitor to a game instead of rendering.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using com.ixvavia.common;
using com.ixvavia.model;
using AccountView = com.ixvavia.business.View.Account;
using SociatyView = com.ixvavia.business.View.Sociaty;
using GamesView = com.ixvavia.business.View.Games;



namespace com.ixvavia.modulecontrol.tg
{ 
    public  class Sociaty
    {
        readonly string[] requestQuery = { "request", "id"};

        /// <summary>
        /// 会长平台页面
        /// </summary>
        internal void EngineUser(string requestPath, HttpContext context, string theme, TemplateRender template)
        {
            int total = 0;
            HttpContext current = HttpContext.Current;
            // The template argument is replaced here, so every page renders from /theme/cp/ unless
            // the "/g/" route swaps the renderer again further down.
            template = new TemplateRender("/theme/cp/");
            // The pager object is exposed to templates under "pre".
            com.ixvavia.business.PageEngine pager = new com.ixvavia.business.PageEngine();//分页对象
            template.Put("pre", pager);
            string sui = "";
            // Request.Params also holds query-string values, and a missing key gives null, which
            // passes this "!= \"\"" test. So when "sui" is absent anywhere, sui becomes null.
            if (current.Request.Params["sui"] != "")
            {
                sui = current.Request.Params["sui"];
                template.Put("sui", current.Request.Params["sui"]);
            }
            // A query-string "sui" overrides the value taken from Params. The Put below then
            // stores the final sui, so the key "sui" always holds the value chosen here.
            if (current.Request.QueryString["sui"] != null)
            {
                sui = current.Request.QueryString["sui"];
                template.Put("sui", current.Request.QueryString["sui"]);
            }
            template.Put("sui", sui);
            template.Put("http_context", context);
            // Anonymous users may reach only /cp/login.html, /cp/Spread.html, or a path whose
            // first route segment contains "/g/". Every other request is redirected to the login
            // page.
            if (AccountView.Account.LoginUser == null && context.Request.Url.AbsolutePath != "/cp/login.html" && context.Request.Url.AbsolutePath != "/cp/Spread.html")
            {
                string[] routeParts = requestPath.Replace("/cp/", "").Replace(".html", "").Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (routeParts.Length == 0 || routeParts[0].IndexOf("/g/") == -1)
                {
                    context.Response.Redirect("/cp/login.html");
                    return;
                }
            }
            // The route name is the first '-'-separated part of the path without "/cp/" and
            // ".html". Example: "/cp/mygame-3.html" becomes "mygame-3", which splits into
            // ["mygame", "3"], so RequestC is "mygame".
            string[] templateArray = requestPath.Replace("/cp/", "").Replace(".html", "").Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            string RequestC = templateArray[0];

            tg_Recharge_Bl account;
            // The guard above redirects anonymous requests for this path, so this route uses the
            // logged-in user (not the administrator) to find the account, and puts its JI value as
            // "ji".
            if (RequestC == "defult")
            {
                account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Account.LoginUser.Account);
                if (account == null)
                {
                    context.Response.Redirect("/cp/login.html");
                    return;
                }
                template.Put("ji", account.JI);
            }
            else if (RequestC == "mygame")
            {
                // For this route the page comes from the second path segment, not from "pg". With
                // the example "mygame-3" that is "3". Any result below 1 is raised to 1.
                int page = XY.ToInt(templateArray.Length > 1 ? templateArray[1] : null, 1);
                if (page < 1) page = 1;
                template.Put("page_index_page", page);
            }
            else if (RequestC == "login")
            {
                // Renders Login.svt; the route name and the template name differ only in case.
                RequestC = "Login";
            }
            else
            {
                if (RequestC == "tuiguang")
                {
                    // From here on, the routes look up the account of
                    // AccountView.Administrator.Admin. When no account is found, this route
                    // returns without rendering or redirecting, so the response stays empty.
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null) { return; }
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("Spread_ID", account.UserID);
                    template.Put("http_context", context);
                    template.Put("fcbl", account.fcbl);
                    template.Put("addname", account.Account);
                    // The 15 passed to the query must stay equal to the 15 put under "size_s".
                    // Together with "count_sa" (the total written by the query) and "index_s",
                    // these let the template build page links.
                    DataSet records = recharge.Seach_fen(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total);
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    template.Put("recharge", records);//查询的数据
                    RequestC = "tuiguang";
                }
                else if (RequestC == "recharge")
                {
                    XY.Cache.Clear();
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("ji", account.JI);
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    // Both this call and Seachc below write total. The value from Seachc is the
                    // one that reaches "count_sa".
                    string[] totals = recharge.GetSeachTCs(AccountView.Administrator.Admin.ID.ToString(), account.JI, current, 15, page, out total);
                    template.Put("TC", totals);
                    DataSet records = recharge.Seachc(AccountView.Administrator.Admin.ID.ToString(), account.JI, current, 15, page, out total);
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    template.Put("recharge", records);//查询的数据
                    // This route renders RechargeManager.svt, not recharge.svt.
                    RequestC = "RechargeManager";
                }
                else if (RequestC == "neishu")
                {
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    // The settlement type is read for the logged-in user's ID. "日" (day) and "周"
                    // (week) share neishu.svt, and "月" (month) switches to neishuyue.svt. Any
                    // other value renders neishu.svt without the month, year or list data.
                    string settleType = recharge.leixing(AccountView.Account.LoginUser.ID.ToString());
                    if (settleType == "日" || settleType == "周")
                    {
                        DataSet salary = recharge.xinzi(current, settleType);
                        string year = current.Request.Params["year"];
                        string month = current.Request.Params["month"];
                        XY.Cache.Clear();
                        // Missing month and year default to the current date. Only null is
                        // checked, so an empty parameter is passed through as an empty string.
                        if (month == null)
                        {
                            month = System.DateTime.Now.Month.ToString();
                        }
                        if (year == null)
                        {
                            year = System.DateTime.Now.Year.ToString();
                        }
                        template.Put("month", month);
                        template.Put("year", year);
                        template.Put("list_month", salary);
                    }
                    if (settleType == "月")
                    {
                        DataSet salary = recharge.xinziyue(current);
                        string year = current.Request.Params["year"];
                        string month = current.Request.Params["month"];
                        XY.Cache.Clear();
                        if (month == null)
                        {
                            month = System.DateTime.Now.Month.ToString();
                        }
                        if (year == null)
                        {
                            year = System.DateTime.Now.Year.ToString();
                        }
                        template.Put("month", month);
                        template.Put("year", year);
                        template.Put("list_month", salary);
                        RequestC = "neishuyue";
                    }
                }
                else if (RequestC == "neicha")
                {
                    XY.Cache.Clear();
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("ji", account.JI);
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    string[] totals = recharge.GetNeichong(AccountView.Administrator.Admin.ID.ToString(), account.JI, current, 15, page, out total);
                    template.Put("TC", totals);
                    // As in the recharge route, total is set by both queries, and this second one
                    // supplies "count_sa".
                    DataSet records = recharge.SeachNeichong(AccountView.Administrator.Admin.ID.ToString(), account.JI, current, 15, page, out total);
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    template.Put("recharge", records);//查询的数据
                }
                else if (RequestC == "lianren")
                {
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    template.Put("sui", sui);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    // The list is built by SeachRen, and the total it returns supplies "count_sa".
                    template.Put("spread", new SociatyView.tg_SpreadAdmin().SeachRen(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total));
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    RequestC = "lianren";
                }
                else if (RequestC == "lianqian")
                {
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    // This route uses the database layer's tg_Recharge directly. Its totals and
                    // rows are filtered by sui and the account's JI, not by the administrator's
                    // ID.
                    com.ixvavia.database.tg_Recharge rechargeData = new com.ixvavia.database.tg_Recharge();
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("sui", sui);
                    string[] totals = rechargeData.getQianSource(sui, account.JI);
                    template.Put("TC", totals);
                    // The rows come back as a list of model objects rather than a DataSet, so the
                    // template iterates a different shape than in the other recharge pages.
                    IList<tg_Recharge> records = rechargeData.GetSeachQian(sui, 15, page, out total);
                    template.Put("http_context", context);
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    template.Put("recharge", records);//查询的数据
                    RequestC = "lianqian";
                }
                else if (RequestC == "spreadadmin")
                {
                    int today = 0;
                    XY.Cache.Clear();
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    template.Put("content", current);
                    // Seach_zc returns two counts. total becomes "count_sa", and today becomes
                    // "jinris".
                    template.Put("spread", new SociatyView.tg_SpreadAdmin().Seach_zc(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total, out today));
                    template.Put("count_sa", total);
                    template.Put("jinris", today);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    RequestC = "SpreadAdmin";
                }
                else if (RequestC == "link")
                {
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("http_context", context);
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    // This route renders Links.svt.
                    RequestC = "Links";
                }
                else if (RequestC == "neifa")
                {
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    // chazhi returns an array of values. Index 5 is shown as "huozhi", so the
                    // array needs at least six entries.
                    string[] values = recharge.chazhi(AccountView.Administrator.Admin.ID, account.JI);
                    template.Put("huozhi", values[5]);
                    template.Put("http_context", context);
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                }
                else if (RequestC == "neifapi")
                {
                    // Identical in data to the neifa route; only the template differs, since this
                    // renders neifapi.svt.
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    string[] values = recharge.chazhi(AccountView.Administrator.Admin.ID, account.JI);
                    template.Put("huozhi", values[5]);
                    template.Put("http_context", context);
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                }
                else if (RequestC == "lianjie")
                {
                    // "http_context" is first set to HttpContext.Current and later overwritten
                    // with the context parameter.
                    template.Put("http_context", current);
                    string gameid = current.Request.Params["gameid"];
                    string serverid = current.Request.Params["serverid"];
                    string href = current.Request.Params["href"];
                    // The "href" request parameter is stored under the key "herf", and templates
                    // must use that spelling.
                    template.Put("herf", href);
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        // Without an account, this route writes a plain message and returns
                        // without rendering a template.
                        context.Response.Write("该用户不是注册用户！");
                        return;
                    }
                    template.Put("game", new GamesView.Game().GetGame());
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    template.Put("gameid", gameid);
                    template.Put("serverid", serverid);
                    // chaxun takes the request before the administrator ID, which is the reverse
                    // of the argument order in the other list queries.
                    template.Put("spread", new SociatyView.tg_SpreadAdmin().chaxun(current, AccountView.Administrator.Admin.ID.ToString(), 15, page, out total));
                    template.Put("count_sa", total);
                    template.Put("atid", AccountView.Administrator.Admin.ID);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    RequestC = "lianjie";
                }
                else if (RequestC.IndexOf("/g/") > -1)
                {
                    // The link ID is the route segment with "/g/" and "/spread" removed. Example:
                    // "/g/42/spread" gives "42". url resolves that ID into a game ID, a server ID
                    // and a user code.
                    string linkId = RequestC;
                    linkId = linkId.Replace("/g/", "");
                    linkId = linkId.Replace("/spread", "");
                    string gameId = "";
                    string serverId = "";
                    string userCode = "";
                    new SociatyView.tg_SpreadAdmin().url(linkId, out gameId, out serverId, out userCode);
                    // From here the renderer reads templates from /theme/xy005/ instead of
                    // /theme/cp/.
                    template = new TemplateRender("/theme/xy005/");
                    if (gameId == null)
                    {
                        // Response.Redirect with one argument also ends the response, so a null
                        // game ID or server ID stops the request here.
                        HttpContext.Current.Response.Redirect("/index.html");
                    }
                    if (serverId == null)
                    {
                        HttpContext.Current.Response.Redirect("/index.html");
                    }
                    template.Put("index", "1");
                    template.Put("gid", gameId);
                    template.Put("uid", userCode);
                    RequestC = "Spread";
                    string gameUrl = new SociatyView.tg_Append().GetGamezhi(serverId, gameId);
                    // When GetGamezhi returns a game address instead of "无", the visitor is sent
                    // there with u, s, g and z set to the user code, server ID, game ID and link
                    // ID. Example: address A, user code U, server 5, game 7 and link 42 give
                    // "A?u=U&s=5&g=7&z=42".
                    if (gameUrl != "无")
                    {
                        context.Response.Clear();
                        context.Response.Redirect(gameUrl + "?u=" + userCode + "&s=" + serverId + "&g=" + gameId + "&z=" + linkId);
                        context.Response.End();
                    }
                    else
                    {
                        // When no game address is found, a game ID of "kong" leads to a help page.
                        // Any other ID goes to /api/tcp/u1.aspx with the same four parameters.
                        if (gameId == "kong")
                        {
                            context.Response.Clear();
                            context.Response.Redirect("../help/shanchu.htm");
                            context.Response.End();
                        }
                        else
                        {
                            context.Response.Clear();
                            context.Response.Redirect(string.Format("/api/tcp/u1.aspx?u={0}&s={1}&g={2}&z={3}", userCode, serverId, gameId, linkId));
                            context.Response.End();
                        }
                    }
                }
                else if (RequestC == "spreaduser")
                {
                    int today = 0;
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null) { context.Response.Redirect("/message-121.html"); return; }
                    template.Put("http_context", context);
                    template.Put("game", new GamesView.Game().GetGame());
                    // The search box value comes from "txtuser", or from "name" when "txtuser" is
                    // absent.
                    if (current.Request.Params["txtuser"] != null)
                    {
                        template.Put("txtuser", current.Request.Params["txtuser"]);
                    }
                    else
                    {
                        template.Put("txtuser", current.Request.Params["name"]);
                    }
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    // er_Seach returns the total for "count_sa" and today's count for "jinris".
                    // The page renders SpreadUser.svt.
                    template.Put("spread", new SociatyView.tg_SpreadAdmin().er_Seach(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total, out today));
                    template.Put("count_sa", total);
                    template.Put("jinris", today);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    RequestC = "SpreadUser";
                }
                else if (RequestC == "spreadusersetup")
                {
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    // When a "posttype" parameter is present, Edits applies the submitted changes
                    // first. The values read below then already reflect that post.
                    string posttype = context.Request.Params["posttype"];
                    if (posttype != null)
                    {
                        new SociatyView.tg_Spread().Edits(context);
                    }
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    // chazhi must return at least nine entries, because indexes 0 to 8 are mapped
                    // to template keys here (for example 0 to "tgwj" and 6 to "txje").
                    string[] values = recharge.chazhi(AccountView.Administrator.Admin.ID, account.JI);
                    tg_SpreadUser spreadUser = new SociatyView.tg_Spread().GetSpreadUser(AccountView.Administrator.Admin.ID);
                    template.Put("tgwj", values[0]);
                    template.Put("txje", values[6]);
                    template.Put("ztgy", values[1]);
                    template.Put("tgcz", values[3]);
                    template.Put("wtje", values[5]);
                    template.Put("ztgzc", values[2]);
                    template.Put("tgfc", values[4]);
                    template.Put("txzje", values[7]);
                    template.Put("ztgcz", values[8]);
                    // Get_neicha must return at least eight entries, because indexes 0 to 7 are
                    // mapped to "dx" through "moshi". Indexes 3 and 4 go to "zckf" and "czkf" in
                    // that order.
                    string[] tasks = new SociatyView.tg_neichong().Get_neicha(AccountView.Administrator.Admin.ID);
                    template.Put("dx", tasks[0]);
                    template.Put("zcrw", tasks[1]);
                    template.Put("czrw", tasks[2]);
                    template.Put("jrzc", tasks[5]);
                    template.Put("jrcz", tasks[6]);
                    template.Put("czkf", tasks[4]);
                    template.Put("zckf", tasks[3]);
                    template.Put("moshi", tasks[7]);
                    template.Put("jibie", account.JI);
                    template.Put("spread", spreadUser);
                    RequestC = "SpreadUserSetup";
                }
                else if (RequestC == "applymoney")//申请提现
                {
                    XY.Cache.Clear();
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    int page = XY.ToInt(context.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", current);
                    // totals is fetched before the account check. Its total is later overwritten
                    // by GetSpreadUserDeil_Apply, which is the value put under "count_sa".
                    string[] totals = recharge.GetSeachTC_tx(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total);
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    tg_SpreadUser spread = new SociatyView.tg_Spread().GetSpreadUserID(AccountView.Administrator.Admin.ID.ToString());
                    decimal ye = new decimal(0);//可以提取金额
                    DataSet applying = new SociatyView.tg_SpreadUserDeil().GetApplyMoneyIng(AccountView.Administrator.Admin.Account);
                    decimal ApplyMoneyIng = new decimal(0);
                    decimal ApplyMoney_YJ = new decimal(0);
                    //我的申请
                    if (applying.Tables[0].Rows.Count == 0)
                    {
                        ApplyMoneyIng = new decimal(0);
                    }
                    else
                    {
                        ApplyMoneyIng = Convert.ToDecimal(applying.Tables[0].Rows[0]["ApplyMoney"].ToString());
                    }
                    //已批准申请
                    DataSet approved = new SociatyView.tg_SpreadUserDeil().GetApplyMoney_YJ(AccountView.Administrator.Admin.Account);
                    if (approved.Tables[0].Rows.Count == 0)
                    {
                        ApplyMoney_YJ = new decimal(0);
                    }
                    else
                    {
                        ApplyMoney_YJ = Convert.ToDecimal(approved.Tables[0].Rows[0]["ApplyMoney"].ToString());
                    }

                    // The withdrawable amount is the total from totals[1] minus approved and
                    // pending amounts. Example: total 500, approved 200, pending 100 gives 200.
                    // When total 150 and approved 200, the result is 0. The pending amount is not
                    // part of this test, so total 500, approved 200, pending 400 gives -100.
                    if (Convert.ToDecimal(totals[1]) - ApplyMoney_YJ > 0)
                    {
                        ye = Convert.ToDecimal(totals[1]) - ApplyMoney_YJ - ApplyMoneyIng;
                    }
                    else
                    {
                        ye = new decimal(0);
                    }
                    template.Put("ApplyMoneyIng", ApplyMoneyIng);
                    template.Put("ApplyMoney_YJ", ApplyMoney_YJ);
                    template.Put("spread", spread);
                    template.Put("ye", ye);//可以提取金额
                    template.Put("zongjine", totals[1]);//总提取金额

                    string sta; //开始时间
                    string end; //结束时间
                    string name; //用户名
                    // huocan reads the start date, end date and user name for the search from the
                    // request.
                    new com.ixvavia.business.canshu().huocan(current.Request, out sta, out end, out name); //查询的参数
                    string zhuangtai = current.Request.Params["zhuangtai"]; //状态
                    // A missing or empty status filter becomes "-1".
                    if (zhuangtai == null || zhuangtai == "") { zhuangtai = "-1"; }
                    // Arguments follow this method's parameter order: admin ID, end date, name,
                    // the raw "sta_qian" and "end_qian" values, then the start date, page size,
                    // page, total and status. Keep this order when editing, since sta comes after
                    // the raw values and not next to end.
                    DataSet records = new SociatyView.tg_SpreadUserDeil().GetSpreadUserDeil_Apply(AccountView.Administrator.Admin.ID, end, name, context.Request.Params["sta_qian"], context.Request.Params["end_qian"], sta, 15, page, out total, zhuangtai);
                    template.Put("recharge", records);//查询的数据
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    RequestC = "ApplyMoney";
                }
                else if (RequestC == "index")
                {
                    // The index route only checks that an account exists and shows the
                    // administrator's name.
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("username", AccountView.Administrator.Admin.Name);
                    RequestC = "index";
                }
                else if (RequestC == "zichong")
                {
                    XY.Cache.Clear();
                    account = new SociatyView.tg_Recharge_Bl().GetRechargeAccount(AccountView.Administrator.Admin.Account);
                    if (account == null)
                    {
                        context.Response.Redirect("/message-121.html");
                        return;
                    }
                    template.Put("game", new GamesView.Game().GetGame());
                    // The account filter comes from "zihao", or from "name" when "zihao" is
                    // absent.
                    if (current.Request.Params["zihao"] != null)
                    {
                        template.Put("zihao", current.Request.Params["zihao"]);
                    }
                    else
                    {
                        template.Put("zihao", current.Request.Params["name"]);
                    }
                    template.Put("userid", AccountView.Administrator.Admin.ID);
                    SociatyView.tg_Recharge recharge = new SociatyView.tg_Recharge();
                    int page = XY.ToInt(current.Request.Params["pg"]);
                    if (page < 1) page = 1;
                    template.Put("http_context", context);
                    // The re_ queries give the totals and rows for this page. As in the other
                    // recharge routes, the second query's total supplies "count_sa".
                    string[] totals = recharge.re_GetSeachTCs(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total);
                    template.Put("TC", totals);
                    DataSet records = recharge.re_Seachc(AccountView.Administrator.Admin.ID.ToString(), current, 15, page, out total);
                    template.Put("count_sa", total);
                    template.Put("index_s", page);
                    template.Put("size_s", 15);
                    template.Put("recharge", records);//查询的数据
                    RequestC = "zichong";
                }
            }
            // Routes that did not rename RequestC use their own name as the template. So "neicha"
            // renders neicha.svt, and an unmatched name such as "foo" renders foo.svt with only
            // "pre", "sui" and "http_context" set.
            template.Show(RequestC + ".svt");
        }
    }
}
