/*
 * Routes the /cpx/ agent pages. The request path, stripped of /cpx/ and .html, is split on '-',
 * and its first segment picks a branch that fills the template and names the view, while later
 * segments can carry values such as a page number. Anonymous visitors are redirected to login
 * unless they ask for the login page, the Spread page or a /c/ link. Most branches first require a
 * recharge account for the Admin account and redirect to /message-12.html when none exists. They
 * then pass Admin's name and ID, list data and paging values with a page size of 15. The /c/
 * branch redirects the visitor to a target resolved from the link, and every other branch ends by
 * rendering path plus .svt.
 */
using System;
using System.Data;
using com.ixvavia.model;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.business.View.Account.Administrator;

namespace com.ixvavia.modulecontrol.Sociaty
{
    /// <summary>
    /// 代理商模块控制器
    /// </summary>
    public class Sociaty
    {
        private readonly string[] requestQuery = new string[] { "request", "id" };
        /// <summary>
        /// requestPath drives branch selection, while the login gate compares the URL's
        /// AbsolutePath against the two pages that stay open to anonymous visitors.
        /// </summary>
        internal void EngineUser(string requestPath, HttpContext context, string theme, TemplateRender template)
        {
            // total is shared by every branch as the out parameter of the paged queries and is
            // what ends up in count_sa.
            int total=0;
            HttpContext model = HttpContext.Current;
            // The template argument is replaced by a renderer on /theme/cpx/, and only the /c/
            // branch swaps it again.
            template = new TemplateRender("/theme/cpx/");
            com.ixvavia.business.PageEngine pre = new PageEngine(); template.Put("pre", pre);
            template.Put("http_context", context);
            if (com.ixvavia.business.View.Account.Account.LoginUser == null)
            {

                // Anonymous visitors may reach only the login and Spread pages, plus any path
                // whose first dash segment contains /c/. For example, /c/ab12/spread.html becomes
                // /c/ab12/spread and passes, while /cpx/recharge.html is redirected to login.
                if (context.Request.Url.AbsolutePath != "/cpx/login.html" && context.Request.Url.AbsolutePath != "/cpx/Spread.html")
                {
                    var firstSeg = requestPath.Replace("/cpx/", "").Replace(".html", "").Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (firstSeg.Length == 0 || firstSeg[0].IndexOf("/c/") == -1)
                    {
                        context.Response.Redirect("/cpx/login.html");
                        return;
                    }
                }
            }

            // path is the branch key: /cpx/mygame-3.html yields ths = [mygame, 3] and path =
            // mygame. Empty parts between consecutive dashes are dropped.
            var ths = requestPath.Replace("/cpx/", "").Replace(".html", "").Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            var path = ths[0];
      

            if (path == "mygame")
            {
                // The second segment is the page number, kept at 1 or above, and the page is 1
                // when there is no second segment.
                int pg = ths.Length > 1 ? XY.ToInt(ths[1], 1) : 1;
                if (pg < 1) { pg = 1; }
                template.Put("page_index_page", pg);

            }
            else if (path == "login")
            {
                // Only the name changes here, so that the rendered view is Login.svt.
                path = "Login";
            }
            else if (path == "recharge")
            {
                #region Admin

                XY.Cache.Clear();

                // The branches from here on check for a recharge account tied to the Admin
                // account. Without one the visitor goes to /message-12.html and nothing is
                // rendered.
                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("game", new Game().GetGame());

                template.Put("username", Admin.Name);
                template.Put("userid", Admin.ID);
                Recharge recharge = new Recharge();
                // pg comes from the query and is raised to 1 when missing or below 1. The page
                // size of 15 is passed to the queries and also written as size_s, so the view's
                // pager uses the same page size as the data.
                int pindex = XY.ToInt(XY.Q("pg"));
                if (pindex < 1) { pindex = 1; }
                string accounts, addtime_end, addtime_start, gameids, serverid;
                // huocan fills the five filter values from the current request, and they are
                // written back to the template so the view can show the active filters.
                new canshu2().huocan(model, out accounts, out addtime_start, out addtime_end, out gameids, out serverid);
                template.Put("account", accounts);
                template.Put("addtime_end", addtime_end);
                template.Put("addtime_start", addtime_start);
                template.Put("gameid", gameids);
                template.Put("serverid", serverid);
                var tce = recharge.GetSeachTCs(Admin.ID.ToString(), accounts, addtime_start, addtime_end, gameids, serverid, 15, pindex, out total);

                template.Put("TC", tce);
                // GetSeachTCs and Seachc both write total. The value from Seachc, the later call,
                // is the one stored as count_sa.
                var recharges = recharge.Seachc(Admin.ID.ToString(), accounts, addtime_start, addtime_end, gameids, serverid, 15, pindex, out total);

                template.Put("count_sa", total);

                template.Put("index_s", pindex);
                template.Put("size_s", 15);

                template.Put("recharge", recharges);

                path = "RechargeManager";

                #endregion

            }
            else if (path == "lianren")
            {
                #region Admin

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("game", new Game().GetGame());

                template.Put("username", Admin.Name);
                template.Put("userid", Admin.ID);
                Recharge recharge = new Recharge();
                int pindex = XY.ToInt(XY.Q("pg"));
                if (pindex < 1) { pindex = 1; }
 
                // sui ends as the query-string value when one exists, otherwise as the Params
                // value. If Params has no sui at all, it stays null.
                string sui = "";
                if (model.Request.Params["sui"] != "")
                {
                    sui = model.Request.Params["sui"];
                    template.Put("sui", model.Request.Params["sui"]);
                }
                if (model.Request.QueryString["sui"] != null)
                {
                    sui = model.Request.QueryString["sui"];
                    template.Put("sui", model.Request.QueryString["sui"]);
                }
                template.Put("sui", sui);
                // SeachRen reads its filters from the request object itself, so only the agent ID,
                // page size and page are passed explicitly.
                var recharges = new SpreadAdmin().SeachRen(Admin.ID.ToString(), model, 15, pindex, out total);
                template.Put("spread", recharges);

                template.Put("count_sa", total);

                template.Put("index_s", pindex);
                template.Put("size_s", 15);
                path = "lianren";
                #endregion
            }
            else if (path == "lianqian")
            {
                #region Admin

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                // lianqian is filtered only by sui. It uses the database-layer Recharge, reads pg
                // straight from Params, and writes the getQianSource result as TC next to the
                // paged list.
                string sui = model.Request.Params["sui"];
                template.Put("game", new Game().GetGame());

                template.Put("username", Admin.Name);
                template.Put("userid", Admin.ID);
                com.ixvavia.database.Recharge recharge = new com.ixvavia.database.Recharge();
                int pindex = XY.ToInt(model.Request.Params["pg"]);
                if (pindex < 1) { pindex = 1; }
                var tce = recharge.getQianSource(sui);
                template.Put("TC", tce);
                var recharges = recharge.GetSeachQian(sui, 15, pindex, out total);

                template.Put("sui", sui);

                template.Put("count_sa", total);

                template.Put("index_s", pindex);
                template.Put("size_s", 15);

                template.Put("recharge", recharges);
                path = "lianqian";

                #endregion

            }
            else if (path == "spreadadmin")
            {
                #region Admin

                XY.Cache.Clear();

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("game", new Game().GetGame());

                template.Put("username", Admin.Name);
                template.Put("userid", Admin.ID);
                Recharge recharge = new Recharge();
                int pindex = XY.ToInt(XY.Q("pg"));
                if (pindex < 1) { pindex = 1; }
                string accounts, addtime_end, addtime_start, gameids, serverid;
                new canshu2().huocan(model, out accounts, out addtime_start, out addtime_end, out gameids, out serverid);
                // SpreadAdmin.Seach takes the same five filters as the recharge search and fills
                // spread with its records. The filters are echoed back as in the recharge branch.
                var tce = new SpreadAdmin().Seach(Admin.ID.ToString(), accounts, addtime_start, addtime_end, gameids, serverid, 15, pindex, out total);

                template.Put("spread", tce);

                template.Put("count_sa", total);
                template.Put("account", accounts);
                template.Put("addtime_end", addtime_end);
                template.Put("addtime_start", addtime_start);
                template.Put("gameid", gameids);
                template.Put("serverid", serverid);

                template.Put("index_s", pindex);
                template.Put("size_s", 15);
                path = "SpreadAdmin";

                #endregion
            }
            else if (path == "link")
            {
                #region Admin

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("username", Admin.Name);
                template.Put("game", new Game().GetGame());

                template.Put("userid", Admin.ID);

                // link only shows the game list and Admin's identity, and its view is Links.svt.
                path = "Links";

                #endregion

            }
            else if (path == "lianjie")
            {
                // The game filter prefers the posted compgame value, trimmed and with commas
                // removed, so " 12,34 " becomes "1234". Otherwise it uses the gameid query value,
                // or an empty string. serverid follows the same order below.
                string gameid;
                if (HttpContext.Current.Request.Params["compgame"] != null)
                {
                    gameid = HttpContext.Current.Request.Params["compgame"].Trim().Replace(",", "");
                }
                else
                {
                    if (XY.Q("gameid") != null)
                    {
                        gameid = XY.Q("gameid");
                    }
                    else
                    {
                        gameid = "";
                    }
                }
                string serverid;
                if (HttpContext.Current.Request.Params["compserver"] != null)
                {
                    serverid = HttpContext.Current.Request.Params["compserver"].Trim().Replace(",", "");
                }
                else
                {
                    if (XY.Q("serverid") != null)
                    {
                        serverid = XY.Q("serverid");
                    }
                    else
                    {
                        serverid = "";
                    }
                }
                
                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("game", new Game().GetGame());

                template.Put("username", Admin.Name);
                template.Put("userid", Admin.ID);
                Recharge recharge = new Recharge();
                int pindex = XY.ToInt(XY.Q("pg"));
                if (pindex < 1) { pindex = 1; }

                template.Put("gameid", gameid);
                template.Put("serverid", serverid);
                // chaxun receives the raw compgame and compserver parameters, while the cleaned
                // gameid and serverid only go to the template.
                var recharges = new SpreadAdmin().chaxun(context.Request.Params["compgame"], context.Request.Params["compserver"], Admin.ID.ToString(), 15, pindex, out total);

                template.Put("count_sa", total);

                template.Put("index_s", pindex);
                template.Put("size_s", 15);
                template.Put("spread", recharges);
                template.Put("atid", Admin.ID);

                string add_time_start = context.Request.Params["addtime_start"];
                path = "lianjie";

            }
            else if (path.IndexOf("/c/") > -1)
            {
                #region Admin

                // The link code is the segment without /c/ and /spread, so /c/ab12/spread gives
                // ab12. SpreadAdmin.url resolves it into a game id, the promoting account and a
                // user id.
                string temp4 = path;
                temp4 = temp4.Replace("/c/", "");
                temp4 = temp4.Replace("/spread", "");
                #region 获取推广连接
                string accounts, addtime_end, addtime_start;

                string gameid;
                string uid;
                string temp = new SpreadAdmin().url(temp4, out gameid, out accounts, out uid);

                // A link that resolves to no game or no account goes to /index.html.
                // Response.Redirect with only a URL also ends the response, so the code below runs
                // only when both values exist.
                template = new TemplateRender("/theme/xy005/");
                if (gameid == null)               
                {                     
                   HttpContext.Current.Response.Redirect("/index.html");      
                }
                if (accounts == null)               
                {                     
                   HttpContext.Current.Response.Redirect("/index.html");      
                }
                
                template.Put("index", "1");
                template.Put("gid", gameid);
                template.Put("uid", uid);   
                
                path = "Spread";

                #endregion
                // GetGamezhi returns either a target address for this account and game or a fixed
                // marker. A real address receives u, s, g and z (user id, account, game id and
                // link code) as URL-encoded query values.
                string baogao = new Append().GetGamezhi(accounts, gameid);
                
                if (baogao != "无")
                {
                    context.Response.Clear();
                    context.Response.Redirect(baogao+ "?u=" + HttpUtility.UrlEncode(uid) + "&s=" + HttpUtility.UrlEncode(accounts) + "&g=" + HttpUtility.UrlEncode(gameid) + "&z=" + HttpUtility.UrlEncode(temp4));
                    context.Response.End();
                }
                else
                {
                    // With the marker, a gameid of kong goes to the help page. Any other game goes
                    // to /api/cp/u1.aspx with the same four values.
                    if (gameid == "kong")
                    {
                        context.Response.Clear();
                        context.Response.Redirect("../help/shanchu.htm");
                        context.Response.End();
                    }
                    else
                    {
                        context.Response.Clear();

                        context.Response.Redirect(string.Format("/api/cp/u1.aspx?u={0}&s={1}&g={2}&z={3}", HttpUtility.UrlEncode(uid), HttpUtility.UrlEncode(accounts), HttpUtility.UrlEncode(gameid), HttpUtility.UrlEncode(temp4)));
                        context.Response.End();
                    }
                }
                #endregion

            }
            else if (path == "spreaduser")
            {
                #region Admin

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("username", Admin.Name);

                // GetSpreadUser supplies the agent record shown as spread. GetSeachTC returns a
                // string array whose first and second entries are shown as zong and fen.
                xy_SpreadUser SpreadEntity = new Spread().GetSpreadUser(Admin.ID);


                Recharge recharge = new Recharge();
                int pindex = XY.ToInt(XY.Q("pg"));

                string[] tce = recharge.GetSeachTC(Admin.ID.ToString(), model, 15, pindex, out total);
                string AccountSum = "", ExtensionSum="";
                DateTime? Start = null;
                System.Nullable<System.DateTime> End = null;

                // Start and End stay null, so GetSpreadUser_zong is called with no date limits.
                // Its AccountSum output is shown as wei.
                string ApplyMoney_YJ = new com.ixvavia.database.SpreadUserDeil().GetSpreadUser_zong(Admin.Account, Start, End, out AccountSum, out ExtensionSum);

                // The balance ye is the fen figure minus GetSpreadUser_zong's result, formatted to
                // two decimals, so 120.5 and 20 give 100.50.
                template.Put("ye",(Convert.ToDouble(tce[1]) - Convert.ToDouble(ApplyMoney_YJ)).ToString("0.00"));
             


                template.Put("wei", AccountSum);
                template.Put("zong", tce[0]);
                template.Put("fen", tce[1]);
                template.Put("ApplyMoney_YJ", ApplyMoney_YJ);
                template.Put("spread", SpreadEntity);

                path = "SpreadUser";

                #endregion

            }
            else if (path == "spreadusersetup")
            {
                #region Admin

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("username", Admin.Name);

                // spreadusersetup only loads the agent record for SpreadUserSetup.svt.
                xy_SpreadUser SpreadEntity = new Spread().GetSpreadUser(Admin.ID);
                template.Put("spread", SpreadEntity);

                path = "SpreadUserSetup";

                #endregion

            }
            else if (path == "applymoney")
            {
                #region Admin

                XY.Cache.Clear();

                Recharge recharge = new Recharge();
                int pindex = XY.ToInt(XY.Q("pg"));
                if (pindex < 1) { pindex = 1; }
                

                string[] tce = recharge.GetSeachTC(Admin.ID.ToString(), model, 15, pindex, out total);

                com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                if (ModelRe == null)
                {
                    context.Response.Redirect("/message-12.html");
                    return;
                }
                template.Put("username", Admin.Name);
                // This branch fetches the agent record through GetSpreadUserID with the ID as a
                // string, unlike the other branches.
                xy_SpreadUser spread1 = new Spread().GetSpreadUserID(Admin.ID.ToString());
                decimal ApplyMoney = 0;
                // Only the first row of each DataSet is read, and an empty table counts as 0, both
                // for the pending amount and for the YJ amount below.
                DataSet ApplyMoneyDataSet = new SpreadUserDeil().GetApplyMoneyIng(Admin.Account);
                decimal ApplyMoneyIng = 0,ApplyMoney_YJ=0;
                if(ApplyMoneyDataSet.Tables[0].Rows.Count == 0)
                {
                    ApplyMoneyIng = 0;
                }
                else
                {
                    ApplyMoneyIng = Convert.ToDecimal(ApplyMoneyDataSet.Tables[0].Rows[0]["ApplyMoney"].ToString());
                }




                DataSet ApplyMoney_YJDataSet = new SpreadUserDeil().GetApplyMoney_YJ(Admin.Account);
                if (ApplyMoney_YJDataSet.Tables[0].Rows.Count == 0)
                {
                    ApplyMoney_YJ = 0;
                }
                else
                {
                    ApplyMoney_YJ = Convert.ToDecimal(ApplyMoney_YJDataSet.Tables[0].Rows[0]["ApplyMoney"].ToString());
                }

                
                    // Withdrawable amount: when the second GetSeachTC figure exceeds the YJ
                    // amount, both YJ and the pending amount are subtracted (100, 30 and 20 give
                    // 50). Otherwise it is 0.
                    if (Convert.ToDecimal(tce[1]) - ApplyMoney_YJ > 0)
                    {
                        ApplyMoney = Convert.ToDecimal(tce[1]) - ApplyMoney_YJ - ApplyMoneyIng;
                    }
                    else
                    {
                        ApplyMoney = 0;
                    }
                

                template.Put("ApplyMoneyIng", ApplyMoneyIng);
                template.Put("ApplyMoney_YJ", ApplyMoney_YJ);
                template.Put("spread", spread1);
                template.Put("ye", ApplyMoney);
            

                path = "ApplyMoney";

                #endregion
            }
            else if (path == "index")
            {
                #region Admin

                   // index only checks for the recharge account and passes Admin's name.
                   com.ixvavia.model.xy_Recharge_Bl ModelRe = new Recharge_Bl().GetRechargeAccount(Admin.Account);
                   if (ModelRe == null)
                   {
                       context.Response.Redirect("/message-12.html");
                       return;
                   }
                template.Put("username", Admin.Name);


                path = "index";

                #endregion
            }


            template.Show(path + ".svt");
        }
    }
}
