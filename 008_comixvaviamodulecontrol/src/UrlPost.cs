/*
 * Routes each incoming request path to a page handler or a theme template, acting as a URL
 * rewriting engine for the site. Rewrite first lets non-admin requests through untouched when a
 * matching pre-built page exists in /html/. Next it checks, under a lock, whether the path belongs
 * to an official game site, which may end in a channel redirect. Otherwise it builds one
 * TemplateRender loaded with shared values and tests the path against literal paths and the
 * pattern fields in order, so the first match wins. Any path left unmatched is rendered as the
 * .svt template of the same name. The count and querystring fields persist between calls on the
 * same instance.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using com.ixvavia.business;
using com.ixvavia.business.View.Account;
using com.ixvavia.model;
using com.ixvavia.business.View.Article;
using com.ixvavia.database;
using com.ixvavia.business.View.Games;
using System.Collections.Generic;
using com.ixvavia.business.View;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.official;
using com.ixvavia.business.connect;

namespace com.ixvavia.modulecontrol
{
    class UrlPost
    {

        /// <summary>
        /// Receives the total row count through the out parameter of the server listing queries in
        /// the servers and kf_news branches, then goes to the template as dataCount.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// The path patterns below are regular expressions tested against the lower-cased request
        /// path. They are unanchored and their dots are unescaped, so a pattern such as
        /// /news/(.*).html matches anywhere inside a longer path.
        /// </summary>
        private string xy_account = "/account/(.*).html";
        
        private string kf_news = "/kf_news/(.*).html";
        private string youxihezi_page = "/xygamebox/(.*).html";
        private string xiaoyouxi_page = "/xxyx/(.*).html";
        private string kefu_page = "/kefu/(.*).html";
         string card_page = @"/card-(.*).html";
         string message_page = @"/message(.*).html";
         string huodong_page = @"/huodong/(.*).html";
         string news_page = @"/news/(.*).html";
         string play_page = @"/play/(.*).html";
         string play_pages = @"/plays/(.*).html";
         string soc_page = @"/cpx/(.*).html";
         string tg_page = @"/cp/(.*).html";
         string bbs_page = @"/bbs/(.*).html";
         string pay_page = @"/pay-(.*).html";
        string shop_page = @"/shop/(.*).html";
         string user_page = @"/user/(.*).html";
         string server_page = @"/servers-(.*).html";
         
        /// <summary>
        /// Also used as regular expressions, so any path containing /default.html or /index.html
        /// counts as the home page.
        /// </summary>
        string[] index_page = { "/default.html", "/index.html", };
        /// <summary>
        /// Names given by position to the dash-separated parts of a play URL: first part id, second
        /// page, third action, fourth type.
        /// </summary>
        private string[] param = { "id", "page", "action", "type" };
        /// <summary>
        /// Built up by the play branches into name=value pairs joined by '&amp;' before being
        /// handed to GamePlay.
        /// </summary>
        private string querystring = "";
        /// <summary>
        /// Pages rendered directly from the template of the same name, after the friends-link list
        /// is loaded.
        /// </summary>
        string[] ortherPage = { "/articles.html",  "/games.html", "/service.html", "/strategy.html" };
        List<string> staticpage = new List<string>();
        private string votes= "/votes/(.*).html";

       
        #region RewriteURLEngine
        /// <summary>
        /// Handles a request raised by the HttpApplication passed as sender. Every handled branch
        /// either renders a template, redirects or hands the context to another engine and then
        /// returns.
        /// </summary>
        internal void Rewrite(Object sender, EventArgs e)
        {            
            HttpContext context = ((HttpApplication)sender).Context;
            // Lower-casing lets the literal comparisons below, such as "/login.html", match
            // whatever case the client used.
            string path = context.Request.Path.ToLower(); ;
            // An administrator whose group has IsAdmin skips the static-page check, so they always
            // get the dynamically rendered page.
            if (Account.LoginUser != null && new GroupManage().GetGroupById(Account.LoginUser.Group).IsAdmin) { }
            else
            {
                // A file such as /html/about.aspx makes "/about.html" return here without
                // rewriting. When default.aspx exists, "/" and "/index.html" also return here.
                string htmlroot = context.Request.MapPath("/html/");
                if (Directory.Exists(htmlroot))
                {
                    string[] filelist = Directory.GetFiles(htmlroot, "*.aspx", SearchOption.TopDirectoryOnly);
                    foreach (string file in filelist)
                    {
                        string filepath = new FileInfo(file).Name;
                        string checkfilepath = ("/" + filepath).Replace(".aspx", ".html");
                        if (path == checkfilepath)
                            return;

                        if (path == "/" && checkfilepath == "/default.html")
                            return;

                        if (path == "/index.html" && checkfilepath == "/default.html")
                            return;
                    }
                }
            }
            
            // The theme setting picks the template folder and is passed to handlers that render on
            // their own.
            string currenttheme = app.Setting("sys_theme");

            Game g = new Game();   
            // Every HttpContext has the same Type object, so this lock makes the official-site
            // check and its redirects run one request at a time across the whole application.
            lock (context.GetType())
            {
                // IsOffical returns a game record for paths that belong to an official game site,
                // or null. Only records with a non-empty WebSite are handled here; all other paths
                // fall through to themed rendering.
                com.ixvavia.model.xy_games offical = g.IsOffical(path);
                if (offical != null)
                {
                    if (!string.IsNullOrEmpty(offical.WebSite))
                    {


                        string a_id = context.Request.Params["uid"];
                        string a_gid = context.Request.Params["gid"];

                        // The uid parameter is tried first as a numeric account ID and then as an
                        // account name. A missing uid becomes an empty name.
                        xy_users user = new com.ixvavia.business.View.Account.User().GetUserByAccount(XY.ToInt(a_id));
                        if (user == null)
                        {
                            user = new com.ixvavia.business.View.Account.User().GetUserByAccount(a_id ?? "");
                        }
                       if(user!=null)
                       {
                        // Only accounts whose name contains an underscore are looked up for a
                        // channel game link. When a link exists, the request is sent to its
                        // WebSite and ends.
                        if (user.Account.Contains("_"))
                        {
                            com.ixvavia.business.connect.cUser cUser = new cUser();
                            cf_gamelink _cf = cUser.GetLinks(user.Account, XY.ToInt(a_gid));
                            if (_cf != null)
                            {
                                context.Response.Clear();
                                context.Response.Redirect(_cf.WebSite);
                                context.Response.End();
                            }
                        }
                       }

                        // flag stays true when nobody is logged in or the logged-in account
                        // contains an underscore. An ordinary logged-in account sets it false and
                        // skips the cookie redirect.
                        Boolean flag = true;
                        if (Account.LoginUser != null)
                        {
                            if (Account.LoginUser.Account.Contains("_"))
                            {
                                flag = true;
                            }
                            else
                            {
                                flag = false;
                            }
                        }

                        if (flag)
                        {
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            string cookier_userinfo_key = "hf_tl_userinfo";
                            // The user-info cookie is decrypted with its own name as the key and
                            // parsed as "a=1&b=2" pairs. An item such as "a=b=c" or "a=" splits
                            // into a count other than two and is dropped, and a repeated name
                            // makes Dictionary.Add throw.
                            string decryconten_user = XY.Cookie(cookier_userinfo_key);
                            if (!string.IsNullOrEmpty(decryconten_user))
                            {
                                decryconten_user = XY.Decrypt3DES(decryconten_user, cookier_userinfo_key);
                                string[] d1 = decryconten_user.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string item in d1)
                                {
                                    string[] d2 = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (d2.Length == 2)
                                    {
                                        dic.Add(d2[0], d2[1]);
                                    }
                                }
                            }
                            // At least three parsed fields are required before the per-game return
                            // URL cookie is consulted.
                            if (dic.Count > 2)
                            {
                                string cookier_offical_key = "hf_official_" + offical.ID;
                                string returl = XY.Cookie(cookier_offical_key);
                                if (!string.IsNullOrEmpty(returl))
                                {
                                    if (returl.StartsWith("http") && returl.Length > 7)
                                    {
                                        context.Response.Clear();
                                        context.Response.Redirect(returl);
                                        context.Response.End();
                                    }
                                }
                            }
                        }
                        // When no redirect has ended the request, DealWith takes over the official
                        // page and Rewrite stops.
                        new DealWith().Mo(offical, context);
                        return;
                    }
                }
            }
            
             

            
            // The renderer is rooted at the configured theme folder. Every value put on it before
            // Show is available to the template.
            TemplateRender render = new TemplateRender("/theme/" + currenttheme + "/");

            ArticleGroup ag = new ArticleGroup();
            com.ixvavia.business.View.Article.Articles ats = new com.ixvavia.business.View.Article.Articles();
            // Comma-separated settings become arrays, so a setting of "111,222" yields two
            // entries.
            string[] qq1 = app.Setting("sys_svr_qq").Split(',');
            string[] email = app.Setting("sys_svr_email").Split(',');
            string[] phone = app.Setting("sys_svr_phone").Split(',');

            render.Put("qq1", qq1);
            render.Put("email", email);
            render.Put("qq1", qq1);
            render.Put("email", email);
            render.Put("phone", phone);
            com.ixvavia.business.PageEngine pre = new com.ixvavia.business.PageEngine();
            render.Put("pre",pre);
            render.Put("http_context",context);
            render.Put("Clss", new Clss());
            render.Put("qq_logins",app.Setting("QQ_login"));
            render.Put("nowtime",System.DateTime.Now.ToString());
            // For a logged-in user, the user record, group and extra fields are exposed, and the
            // membership level is recomputed from experience on every page view.
            if (Account.LoginUser != null)
            {
                //存在此账户
                xy_users user = new com.ixvavia.business.View.Account.User().GetUserByAccount(Account.LoginUser.Account);
                render.Put("user", user);
                render.Put("user_group", new GroupManage().GetGroupById(user.Group));
                render.Put("user_fields", new com.ixvavia.business.View.Account.User().GetUserFieldById(user.ID));


                //--- 会员体系判断
                string jingyan = new com.ixvavia.database.score().GetJingYan(user.ID);
                int haixu = 0;  //离下一等级所需经验

                int dengji = new com.ixvavia.database.score().GetDengJi(user.ID, XY.ToInt(jingyan), out haixu);

                // The recomputed level is written to the live record before GetUserLive is called
                // again for uVip, so the template sees the updated level.
                com.ixvavia.model.xy_live live = new VIP().GetUserLive(user.ID);
                live.Live = XY.ToInt(dengji);
                new com.ixvavia.database.score().Update(live);//更新数据

                VIP vp = new VIP();
                com.ixvavia.business.score s=new com.ixvavia.business.score();
                render.Put("uSrc", s.GetScore(user.ID));//取积分
                render.Put("uVip", vp.GetUserLive(user.ID));//取虚拟等级
                render.Put("qq1", qq1);
                render.Put("email", email);
                render.Put("phone", phone);
            }       

            // Each category and its articles are exposed by index. Three categories give c0, c1,
            // c2 and the matching article lists n0, n1, n2.
            IList<com.ixvavia.model.xy_category> ilistcart = ag.GetGroup(); 
            for (int i = 0; i <= ilistcart.Count - 1; i++)
            {
                render.Put("n" + i, ats.GetArticless(ilistcart[i].ID));
                render.Put("c" + i, ilistcart[i]);


            }
            // From here on the order of the checks decides the handler, because each matching
            // branch returns.
            if(Regex.IsMatch(path, youxihezi_page, RegexOptions.IgnoreCase) || path=="/xygamebox/default.html")
            {
                new Boxmanage().Engine(context, render);
                return;
            }            
            
            if (Regex.IsMatch(path, xy_account, RegexOptions.IgnoreCase)|| path=="/account/default.html")
            {
                new XY_Account().Engine(context, render);
                return;
            }
            if (Regex.IsMatch(path, bbs_page, RegexOptions.IgnoreCase) )
            {
                new bbs().Engine(path, context);
                return;
            }
            if (Regex.IsMatch(path, kefu_page, RegexOptions.IgnoreCase) || path == "/kefu.html")
            {
                new services().Engine(context, render);
                return;
            }
            if (Regex.IsMatch(path, xiaoyouxi_page, RegexOptions.IgnoreCase) || path == "/xxyx.html")
            {
                new QTGame().Engine(context, render);
                return;
            }
            if (path == "/change/password.html")
            {
                render.Show("../change/default.svt");
                return;
            }
            if (Regex.IsMatch(path, shop_page, RegexOptions.IgnoreCase) || path == "/shop.html")
            {
                new shop().EnginePay(path, context, currenttheme);
                return;
            }
            // 对路径进行拦截[判断是否要到会员专区]
            if (path.IndexOf("/c/") > -1)
            {
                //正则表达式符合就执行
                string user_page = @"/cpx/spread.html";
                if (Regex.IsMatch(user_page, soc_page, RegexOptions.IgnoreCase))
                {
                    new Sociaty.Sociaty().EngineUser(path, context, currenttheme, render);
                    return;
                }
            }
            // 对路径进行拦截[判断是否要到会员专区]
            if (path.IndexOf("/g/") > -1)
            {
                //正则表达式符合就执行
                string user_page = @"/cp/spread.html";
                if (Regex.IsMatch(user_page, tg_page, RegexOptions.IgnoreCase))
                {
                    new com.ixvavia.modulecontrol.tg.Sociaty().EngineUser(path, context, currenttheme, render);
                    return;
                }
            }
            if (Regex.IsMatch(path, soc_page, RegexOptions.IgnoreCase))
            {
                new Sociaty.Sociaty().EngineUser(path, context, currenttheme, render);
                return;
            }
            if (Regex.IsMatch(path, tg_page, RegexOptions.IgnoreCase))
            {
                new com.ixvavia.modulecontrol.tg.Sociaty().EngineUser(path, context, currenttheme, render);
                return;
            }
            // Pay receives the theme name and does its own rendering instead of using the shared
            // renderer.
            if (Regex.IsMatch(path, pay_page, RegexOptions.IgnoreCase) || path=="/pay.html")
            {
                new Pay().EnginePay(path, context, currenttheme);
                return;
            }

            //会员
            if (Regex.IsMatch(path, pay_page, RegexOptions.IgnoreCase) || path=="/vip.html")
            {
               // When nobody is logged in, reading LoginUser.Account throws and the catch sets
               // user to an empty string, so the level values are never put.
               try
               {
                render.Put("user", Account.LoginUser.Account);
                    render.Put("ids", Account.LoginUser.ID);
                    System.Data.DataSet ds = new Append().chaxun();
                   
                    string jingyan = new com.ixvavia.database.score().GetJingYan(Account.LoginUser.ID);
                    int haixu = 0;  //离下一等级所需经验
                    int Tolal = XY.ToInt(jingyan);
                    int dengji = new com.ixvavia.database.score().GetDengJi(Account.LoginUser.ID, Tolal, out haixu);
                    // chang is the level times 29, so level 3 gives 87.
                    int chang = dengji * 29;



                    render.Put("jingyan", Convert.ToInt32(Tolal));
                    render.Put("dengji", dengji);
                    render.Put("chang", chang);
                    render.Put("haixu", haixu);
                }
                catch
                {
                    render.Put("user","");
                }
                render.Put("viptq", new Append().viptqxian());
                render.Put("bbsslides", new Append().viptu().Tables[0]);

                //各种变量 ↓↓
                render.Put("zc", app.Setting("sysexp_reg"));//1[+注册竞验]
                render.Put("cz", app.Setting("sysexp_spread_people_pay_add"));//2[+推广人充值]
                render.Put("tw", app.Setting("sysexp_spread_people"));//3[+推广竞验]
                render.Put("tc", app.Setting("sysexp_spread_people_pay"));//4[+被推广人充值]
                render.Put("qd", app.Setting("sysexp_signin"));//5[+签到竞验]
                render.Put("sm", app.Setting("sysexp_realname"));//6[+实名验证]
                render.Put("ws", app.Setting("sysexp_document"));//7[+完善资料]
                render.Put("sj", app.Setting("sysexp_phone"));//8[+绑定手机]
                render.Put("mmbh", app.Setting("sysexp_password"));//9[+密保验证]
                render.Put("bmyx", app.Setting("sysexp_email"));//10[+绑定邮箱]
                render.Put("tx", app.Setting("sysexp_photo"));//11[+上传头像]
                render.Put("ft", app.Setting("sysexp_ticp"));//12[+发帖子竞验]
                render.Put("ftjj", app.Setting("sysexp_ticp_top"));//13[+精品帖子竞验]
                
                // The nine mall_level, live_outoff and befor_vip_join settings are passed through
                // under their own names for levels 1 to 9.
                render.Put("mall_level_1",app.Setting("mall_level_1"));
                render.Put("mall_level_2", app.Setting("mall_level_2"));
                render.Put("mall_level_3", app.Setting("mall_level_3"));
                render.Put("mall_level_4", app.Setting("mall_level_4"));
                render.Put("mall_level_5", app.Setting("mall_level_5"));
                render.Put("mall_level_6", app.Setting("mall_level_6"));
                render.Put("mall_level_7", app.Setting("mall_level_7"));
                render.Put("mall_level_8", app.Setting("mall_level_8"));
                render.Put("mall_level_9", app.Setting("mall_level_9"));


                render.Put("live_outoff_1", app.Setting("live_outoff_1"));
                render.Put("live_outoff_2", app.Setting("live_outoff_2"));
                render.Put("live_outoff_3", app.Setting("live_outoff_3"));
                render.Put("live_outoff_4", app.Setting("live_outoff_4"));
                render.Put("live_outoff_5", app.Setting("live_outoff_5"));
                render.Put("live_outoff_6", app.Setting("live_outoff_6"));
                render.Put("live_outoff_7", app.Setting("live_outoff_7"));
                render.Put("live_outoff_8", app.Setting("live_outoff_8"));
                render.Put("live_outoff_9", app.Setting("live_outoff_9"));

                render.Put("befor_vip_join1", app.Setting("befor_vip_join1"));
                render.Put("befor_vip_join2",app.Setting("befor_vip_join2"));
                render.Put("befor_vip_join3",app.Setting("befor_vip_join3"));
                render.Put("befor_vip_join4",app.Setting("befor_vip_join4"));
                render.Put("befor_vip_join5",app.Setting("befor_vip_join5"));
                render.Put("befor_vip_join6",app.Setting("befor_vip_join6"));
                render.Put("befor_vip_join7",app.Setting("befor_vip_join7"));
                render.Put("befor_vip_join8",app.Setting("befor_vip_join8"));
                render.Put("befor_vip_join9",app.Setting("befor_vip_join9"));


                //各种变量 ↑↑


                render.Show("../vip/vip.svt");
                return;
            }
            if (path == "/login.html")
            {

                render.Show("user/login.svt");
                return;

            }

            //会员
            if (Regex.IsMatch(path,user_page, RegexOptions.IgnoreCase)|| path=="/user.html")
            {
                new UserManage().EngineUser(path,context,currenttheme,render);
                return;
            }

            //奖励
            if (path == "/gift.html")
            {
                // After the gift engine runs, the user, group and fields are put again only when
                // the account still resolves to a user record.
                new Gift().EngineGift(path, context, currenttheme, render);
                //已经存在登录账号
                if (com.ixvavia.business.View.Account.Account.LoginUser != null)
                {
                    //存在此账户
                    xy_users user = new com.ixvavia.business.View.Account.User().GetUserByAccount(Account.LoginUser.Account);
                    if (user != null)
                    {
                        render.Put("user", user);
                        render.Put("user_group", new com.ixvavia.business.View.Account.GroupManage().GetGroupById(user.Group));
                        render.Put("user_fields", new com.ixvavia.business.View.Account.User().GetUserFieldById(user.ID));
                    }
                } 
                return;
            }
            
            if (Regex.IsMatch(path, card_page, RegexOptions.IgnoreCase))
            {
                new Gift().EngineCard(path, context, currenttheme, render);
                return;
            }

            //活动首页
            if (path == "/huodong.html" || path == huodong_page||path=="/huodong/index.html")
            {
                new HuodongManage().NewMethod(path, context, currenttheme, render);
                return;
            }
            //活动详细页
            if (Regex.IsMatch(path,huodong_page, RegexOptions.IgnoreCase))
            {
                new HuodongManage().NewMethod(path, context, currenttheme, render);
                return;
            }
            //新闻
            if (Regex.IsMatch(path, news_page,  RegexOptions.IgnoreCase))
            {
                // The friends-link list is cached under "___ilink" and loaded only on a cache
                // miss. The home page and the fixed pages below use the same cache.
                object clist = XY.Cache.Get("___ilink");
                if (clist == null)
                {
                    IList<com.ixvavia.model.xy_links> nlink = new Links().GetLink() as IList<com.ixvavia.model.xy_links>;
                    XY.Cache.Add("___ilink", nlink);
                    render.Put("friends_link", nlink);
                }
                else
                {
                    render.Put("friends_link", clist as IList<com.ixvavia.model.xy_links>);
                }

                NewsManage nm = new NewsManage();
                nm.NewMethod(path, render);
                return;
            }
            

            //玩游戏
            if (Regex.IsMatch(path, play_page, RegexOptions.IgnoreCase))
            {
                // isbox is passed through to GamePlay unchanged and may be null.
                string isbox = context.Request.Params["isbox"];
                // "/play/12-3.html" becomes "12-3" and then "id=12&page=3&". Math.Min stops at
                // four names, so extra parts are ignored.
                string patha = path.Replace("/play/", "").Replace(".html", "");
                string[] paramvalues = patha.Split(new char[] { '-' });
                for (int i = 0; i < Math.Min(paramvalues.Length, param.Length); i++)
                {
                    querystring += param[i] + "=" + paramvalues[i] + "&";
                }
                //去掉最后一个&符号
                int lastindex = querystring.LastIndexOf('&');
                querystring = querystring.Substring(0, lastindex);
                GamePlay gp = new GamePlay();
                gp.EnginePlay(querystring, currenttheme, isbox);
                return;
            }
            //玩游戏
            if (Regex.IsMatch(path, play_pages, RegexOptions.IgnoreCase))
            {
                string isbox = context.Request.Params["isbox"];
                string patha = path.Replace("/plays/", "").Replace(".html", "");
                Server ss = new Server();
                // The single part of "/plays/5.html" must be an integer, and a non-numeric part
                // makes int.Parse throw. The server ID is then swapped for the dash-separated
                // string GetServerid returns, which is split like a play URL.
                patha = ss.GetServerid(int.Parse(patha));

                string[] paramvalues = patha.Split(new char[] { '-' });
                for (int i = 0; i < paramvalues.Length; i++)
                {
                    querystring += param[i] + "=" + paramvalues[i] + "&";
                }
                //去掉最后一个&符号
                int lastindex = querystring.LastIndexOf('&');
                querystring = querystring.Substring(0, lastindex);
                GamePlay gp = new GamePlay();
                gp.EnginePlay(querystring, currenttheme, isbox);
                return;
            }
            if (Regex.IsMatch(path, server_page, RegexOptions.IgnoreCase))
            {
                // "/servers-7-2.html" becomes "7-2", giving gid 7 and page 2. "/servers-7.html"
                // gives page 1.
                path = path.Replace("/servers-", "").Replace(".html", "");

                string[] param = path.Split(new char[] { '-' });
                int gid = param.Length > 0 ? XY.ToInt(param[0]) : 0;
                int page = param.Length > 1 ? XY.ToInt(param[1]) : 1;
                IList<com.ixvavia.model.xy_games> gl = new Game().GetGame(gid);
                if (gl.Count > 0)
                {
                    com.ixvavia.model.xy_games gname = gl[0];
                    gname.Disc = sdk.UnHtml(gname.Disc);
                    render.Put("playgame", gname);
                }
                else
                {
                    // For an unknown game, a placeholder record is shown whose description carries
                    // a script that moves to /games.html after 3000 ms.
                    render.Put("playgame", new com.ixvavia.model.xy_games
                    {
                        Disc = "游戏不存在,或已删除<script>setTimeout(\"window.location.href = '/games.html'\",3000);</script>",
                        ID = gid,
                        Name = "游戏不存在,或已删除"
                    });
                }

                // The page size comes from the server_page_size setting, and the query fills count
                // with the total number of servers for the pager.
                int psize = XY.ToInt(app.Setting("server_page_size"), 30);
                IList<com.ixvavia.model.cynelios> servers = new Server().GetServerByGidWeb(gid, psize, page, out count);
                render.Put("dataCount", count);
                render.Put("pagesize", psize);
                render.Put("pageIndex", page);
                render.Put("category", new com.ixvavia.model.xy_category { categoryClass = "servers-" + gid });
                render.Put("servers", servers);
                render.Show("servers.svt");
                return;
            }
            if (Regex.IsMatch(path, message_page, RegexOptions.IgnoreCase))
            {
                // "/message-5.html" puts "5" as msg. A path such as "/message.html" also matches
                // the pattern but keeps "/message" after the replacements.
                path = path.Replace("/message-", "").Replace(".html", "");
                string[] param = path.Split(new char[] { '-' });

                render.Put("msg", param[0]);
                render.Show("../common/message.svt");
                return;
            }
            if (Regex.IsMatch(path, kf_news, RegexOptions.IgnoreCase))
            {
                // "/kf_news/4-2.html" gives category 4 and page 2. Without a second part, page
                // stays 0 for the query while pageIndex shows 1.
                path = path.Replace("/kf_news/", "").Replace(".html", "");
                string[] param = path.Split(new char[] { '-' });
                int cid = XY.ToInt(param[0]);
                int page = 0;
                if (param.Length > 1)
                {
                    page = XY.ToInt(param[1]);
                }

                Category c = new Category();
                com.ixvavia.model.xy_category ct = c.GetGroupByClassID(cid);
                render.Put("GameCategory", ct);
                IList<xy_article> list = new com.ixvavia.business.View.Article.Articles().GetArticless(cid);
                render.Put("newlist", list);
                IList<xy_article> tlist = new com.ixvavia.business.View.Article.Articles().GetTopArticless(cid);
                render.Put("Topnewlist", tlist);
                int size = 18;
                // Servers are listed for the game linked to the category, 18 per page, and count
                // receives their total.
                IList<cynelios> slist = new Server().GetServerByGid(ct.GameId, size, page, out count);

                render.Put("pageIndex", (page < 1 ? 1 : page));
                render.Put("dataCount", count);
                render.Put("pagesize", size);
                render.Put("CId", cid);

                render.Put("gservers", slist);
                IList<xy_games> yg = new Game().GetGame(ct.GameId);
                render.Put("gname", yg);
                render.Show("kf_news.svt");
                return;
            }

            if (Regex.IsMatch(path, votes, RegexOptions.IgnoreCase))
            {
                new votes().EnginePay(path, context, currenttheme);
                return;
            }

            if (path == "/service.html")
            {

                //---↓ 多平台渠道对接页面
                string a_id = context.Request.Params["uid"];
                string a_gid = context.Request.Params["gid"];

                xy_users user = new com.ixvavia.business.View.Account.User().GetUserByAccount(XY.ToInt(a_id));
                if (user == null)
                {
                    user = new com.ixvavia.business.View.Account.User().GetUserByAccount(a_id ?? "");
                }

                if (user != null)
                {
                    if (user.Account.Contains("_"))
                    {
                        com.ixvavia.business.connect.cUser cUser = new cUser();
                        cf_gamelink _cf = cUser.GetLinks(user.Account, XY.ToInt(a_gid));
                        if (_cf != null)
                        {
                            context.Response.Clear();
                            context.Response.Redirect(_cf.pServicePage);
                            context.Response.End();
                        }
                    }
                }
                render.Show("service.svt");
                //---↑ 多平台渠道对接页面
            }

            if (path == "/services.html")
            {
                render.Put("qq1", qq1);
                render.Show("services.svt");
            }
            if (path == "/services-1.html")
            {
                render.Put("qq1", qq1);
                render.Show("services-1.svt");
            }
            if (path == "/services-2.html")
            {
                render.Put("qq1", qq1);
                render.Show("services-2.svt");
            }
            if (path == "/services-3.html")
            {
                render.Put("qq1", qq1);
                render.Show("services-3.svt");
            }
            
            
            // A home-page match renders default.svt only for the listed themes. Any other theme is
            // redirected to /message-83.html.
            foreach (string item in index_page)
            {
                if (Regex.IsMatch(path, item, RegexOptions.IgnoreCase))
                {
                    object clist = XY.Cache.Get("___ilink");
                    if (clist == null)
                    {
                        IList<com.ixvavia.model.xy_links> nlink = new Links().GetLink() as IList<com.ixvavia.model.xy_links>;
                        XY.Cache.Add("___ilink", nlink);
                        render.Put("friends_link", nlink);
                    }
                    else
                    {
                        render.Put("friends_link", clist as IList<com.ixvavia.model.xy_links>);
                    }
                    if (currenttheme != "xy001" && currenttheme != "wesky" && currenttheme != "xy002" && currenttheme != "xy003" && currenttheme != "xy004" && currenttheme != "xy005" && currenttheme != "xy006" && currenttheme != "xy007" && currenttheme != "xy008" && currenttheme != "xy009" && currenttheme != "xyGameBox" && currenttheme != "xy009" && currenttheme != "xy010" && currenttheme != "xy011" && currenttheme != "xy012" && currenttheme != "xy013" && currenttheme != "xy014" && currenttheme != "xy015" && currenttheme != "xy016" && currenttheme != "xy017" && currenttheme != "xy018" && currenttheme != "xy019" && currenttheme != "xy020" && currenttheme !="QuestionNaire")
                    {
                        context.Response.Redirect("/message-83.html");
                    }
                    else
                    {
                        render.Show("default.svt");
                    }
                    return;
                }
            }

            // Clearing the response discards any output written so far by the branches above
            // before the fixed pages render.
            context.Response.Clear();
            foreach (string item in ortherPage)
            {
                if (path == item)
                {
                    object clist = XY.Cache.Get("___ilink");
                    if (clist == null)
                    {
                        IList<com.ixvavia.model.xy_links> nlink = new Links().GetLink() as IList<com.ixvavia.model.xy_links>;
                        XY.Cache.Add("___ilink", nlink);
                        render.Put("friends_link", nlink);
                    }
                    else
                    {
                        render.Put("friends_link", clist as IList<com.ixvavia.model.xy_links>);
                    }

                    // "/games.html" becomes "games.svt", resolved inside the current theme folder.
                    path = path.Replace("/", "").Replace(".html", ".svt");
                    render.Show(path);
                    return;
                }
            }


            if (path == "/lxwm.html")
            {
                render.Put("qq1", qq1);
                render.Show("lxwm.svt");
                return;
            }

            // Password recovery always uses the cn1 theme through a fresh renderer, so pre,
            // http_context and Clss are put again. Other values put earlier, such as qq1 or the
            // user, are not available to these templates.
            if (path.StartsWith("/findpass/fil"))
            {
                render = new TemplateRender("/theme/cn1/");


                // Each step page maps to its own template. After a match, path no longer ends in
                // .html, so later checks leave it alone.
                if (path.EndsWith("fil1.html"))
                {

                    render.Put("sms_phone_use", app.Setting("sms_phone_use")); 
                    path = "find_pwd_1.svt";

                }

                if (path.EndsWith("fil2.html"))
                    path = "find_pwd_2.svt";

                if (path.EndsWith("fil3.html"))
                    path = "find_pwd_3.svt";

                if (path.EndsWith("fil25.html"))
                    path = "find_pwd_25.svt";

                if (path.EndsWith("fil4.html"))
                {
                    path = "find_pwd_4.svt";
                }
                
                try
                {
                    Rol db = new Rol();
                    string id = context.Request.Params["id"];
                    // A missing id converts to 0. A non-numeric id or a null record throws, and
                    // the empty catch skips the key values.
                    com.ixvavia.model.xy_rol ff = db.GetRol(Convert.ToInt32(context.Request.Params["id"]));
                    render.Put("sy_Key", ff.sy_Key);
                    render.Put("sy_Key1", ff.sy_Key1);
                    render.Put("sy_Key2", ff.sy_Key2);
                }
                catch
                { }



                render.Put("pre", pre);
                render.Put("http_context", context);
                render.Put("Clss", new Clss());
                render.Show(path);
                return;
            }

            // The fallback renders the template named after the path, so "/about.html" shows
            // "/about.svt". The friends-link list is reloaded and the cache is overwritten on
            // every such request.
            render.Put("nowtime", System.DateTime.Now.ToString());


            IList<com.ixvavia.model.xy_links> ilist = new Links().GetLink();

            XY.Cache.Add("___ilink", ilist);
            render.Put("friends_link", ilist);

            string spath = path.Replace(".html", ".svt");
            render.Show(spath);

        }

        #endregion
    }
}
