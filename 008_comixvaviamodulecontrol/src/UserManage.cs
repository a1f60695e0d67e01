/*
 * Handles every page under the user centre and password recovery by filling a theme template with
 * data for the requested page and then rendering it. EngineUser picks the theme folder from the
 * sys_theme setting and redirects anonymous visitors to the login page, except on the registration
 * and password-recovery pages. For a logged-in user it loads profile, group, score, VIP level,
 * balance and identity-record data into the template. It then splits the request path into a page
 * name and extra segments and passes them to EgUser. EgUser adds page-specific data and either
 * redirects or renders "<page>.svt". Both methods share the one TemplateRender instance and read
 * the current user from LoginAccount.LoginUser.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.ixvavia.common;
using com.ixvavia.common.Enums;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.business;
using com.ixvavia.business.View;
using com.ixvavia.model;
using LoginAccount = com.ixvavia.business.View.Account.Account;

namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// 用户模块管理器
    /// </summary>
    internal class UserManage
    {

        readonly string[] requestQuery = {"request", "id"};

        #region 处理用户中心模块
        /// <summary>
        /// 处理用户中心
        /// </summary>
        /// <param name="requestPath"></param>
        /// <param name="context"></param>
        internal void EngineUser(string requestPath, HttpContext context, string theme, TemplateRender template)
        { 
            // Entry point for user-centre requests. The template folder comes from the sys_theme
            // setting, and a new TemplateRender replaces the one passed in, so the theme and
            // template arguments are not used for rendering. Everything put here is visible to
            // every page that EgUser renders.
            string theme_name = app.Setting("sys_theme");
            int page_index = 0;
            template = new TemplateRender("/theme/" + theme_name + "/user/");
            PageEngine pe = new PageEngine();
            // The PageEngine helper and the raw HttpContext are exposed to the templates under the
            // names "pre" and "http_context".
            template.Put("pre", pe); //导入工具类
            template.Put("http_context", context);
           
            template.Put("sms_phone_use", app.Setting("sms_phone_use"));

            // Only three paths are open to anonymous visitors: /user/reg.html,
            // /findpass/findpass_new.html and /user/findes.html. Any other path redirects to
            // /login.html and ends processing before a template is chosen.
            if (LoginAccount.LoginUser == null)
            {
                if (requestPath != "/user/reg.html" && requestPath != "/findpass/findpass_new.html" && requestPath != "/user/findes.html")
                {
                    context.Response.Redirect("/login.html");
                    return;
                }
            }
            else//处理一些登录后要显示的信息
            {
                // The user record is loaded again by account name, so the template sees the stored
                // row rather than the login session object.
                xy_users u = new User().GetUserByAccount(LoginAccount.LoginUser.Account);
                // An account whose TestAccount value starts with "_sw_" is sent to
                // /oauth/bind.htm. The response is cleared and ended there, so none of the
                // user-centre pages render for it.
                if (u.TestAccount != null) {
                    if (u.TestAccount.StartsWith("_sw_"))
                    {
                        context.Response.Clear();
                        context.Response.Redirect("/oauth/bind.htm");
                        context.Response.End();
                        return;
                    }
                }
                template.Put("user", u);
                template.Put("user_group", new GroupManage().GetGroupById(u.Group));

                VIP vvv = new VIP();
                score scr = new score();
                // The score and VIP objects are put under two pairs of names. uSrc and user_score
                // both come from score.GetScore, while uVip comes from VIP.GetUserLive and
                // user_live from score.GetVip.
                template.Put("uSrc", scr.GetScore(u.ID));
                template.Put("uVip", vvv.GetUserLive(u.ID));
                

                xy_user_fields field = new User().GetUserFieldById(u.ID);
                //获取用户金额
                decimal money =new Currency().GetMoney(u.ID)?.CanCurrency ?? 0;
                template.Put("ustation", money);
                // "user_cur" carries the com_station_pay setting for the templates to use
                // alongside the balance.
                template.Put("user_cur", app.Setting("com_station_pay"));

                if (field != null)
                {
                    // The identity number is masked before display, and its length is kept. A
                    // 15-character value keeps its first 6 and last 3 characters with 6 asterisks
                    // between them. An 18-character value keeps its first 6 and last 4 characters
                    // (from index 14) with 8 asterisks between them. Any other length is left
                    // unchanged. A 15-character value stays 15 long after masking, so the
                    // 18-character branch cannot also apply.
                    string idCard = field.IdCard.UnHtml();
                    if (!string.IsNullOrEmpty(idCard))
                    {
                        if (idCard.Length == 15)
                        {
                            string prefix = idCard.Substring(0, 6);
                            string subfix = idCard.Substring(12, 3);
                            idCard = prefix + "******" + subfix;
                        }
                        if (idCard.Length == 18)
                        {
                            string prefix = idCard.Substring(0, 6);
                            string subfix = idCard.Substring(14, 4);
                            idCard = prefix + "********" + subfix;
                        }
            
                    }
                    // Each text field of the profile passes through UnHtml before it goes to the
                    // template. IdCard takes the masked value computed above instead.
                    field.Address = field.Address.UnHtml();
                    field.Email = field.Email.UnHtml();
                    field.Gender = field.Gender.UnHtml();
                    field.IdCard = idCard;
                    field.Job = field.Job.UnHtml();
                    field.Mobile = field.Mobile.UnHtml();
                    field.MSN = field.MSN.UnHtml();
                    field.Phone = field.Phone.UnHtml();
                    field.QQ = field.QQ.UnHtml();
                    field.RealName = field.RealName.UnHtml();
                    field.WebSite = field.WebSite.UnHtml();
                    field.YY = field.YY.UnHtml();
                }

                template.Put("user_fields", field);

                xy_live live = new score().GetVip(u.ID);
                template.Put("user_live", live);
                

                xy_score score = new score().GetScore(u.ID);
                template.Put("user_score", score);
          
                com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                // The identity/security record is put as "t" only when one exists. The realname
                // page in EgUser later puts a bool under the same key.
                xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                if (rol != null)
                {
                    template.Put("t", rol);
                }
            }


            // The path is reduced to a page name plus dash-separated segments. For example,
            // "/user/mycard-3.html" becomes "mycard-3", which splits into ["mycard", "3"].
            // "/findpass/findpass_new.html" becomes ["findpass_new"]. Empty entries are dropped,
            // so temp[0] is the page name.
            string[] temp = requestPath.Replace("/user/", "").Replace("/findpass/", "").Replace(".html", "").Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            string template_page = temp[0];

            EgUser(template_page, temp, template,context,requestPath);
        }

        #endregion
        /// <summary>
        /// Chooses the work for one page name. Most branches put extra data into the shared
        /// template. Some redirect and return before rendering. Any name not listed here falls back
        /// to the "default" template. Paged branches read the page number from temp[1]. When that
        /// segment is missing, the index throws and the catch uses page 1.
        /// </summary>
        internal void EgUser(string template_page, string[] temp, TemplateRender template, HttpContext context, string requestPath)
        { 
    
            int page_index = 0;
            if (template_page == "mygame")//游戏列表
            {
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }
                // The game list page only receives its page number; the template loads its own
                // data through the helpers put earlier.
                template.Put("page_index_page", page_index);
            }
            else if (template_page == "mycard")//卡密列表
            {
                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }
                GameCards gc = new GameCards();
                // My-card list: 15 rows per page. The count DataSet's first cell (row 0, column 0)
                // is parsed as an int into "pages", and int.Parse throws if that cell is not an
                // integer.
                DataSet cs = gc.GetMyNewsCard(LoginAccount.LoginUser.ID.ToString(),
                                               PageSize, page_index);
                DataSet csCount = gc.GetMyNewsCardCount(LoginAccount.LoginUser.ID.ToString());
                template.Put("index_count", PageSize);
                template.Put("pages", int.Parse(csCount.Tables[0].Rows[0][0].ToString()));
                template.Put("logs", cs);

                template.Put("page_index_page", page_index); 
            }
            else if (template_page == "findes")//取回密码-成功
            {
                string pwd = context.Request.Params["pwd"];
                // The "pwd" request value is HTML-encoded before it reaches the recovery-success
                // template.
                template.Put("pwd", HttpUtility.HtmlEncode(pwd));
            }
            else if (template_page == "phone")//手机动态验证
            {
                // The SMS resend wait comes from the sms_wait_code setting, with 10 passed to
                // ToInt.
                template.Put("waittime", app.Setting("sms_wait_code").ToInt(10));
                //判断是否已绑定电话
                try
                {
                    string sql = "select * from sms_bindPhone where UID=" + LoginAccount.LoginUser.ID;
                    // Any cache entry keyed by the MD5 of this exact query text is deleted before
                    // the bound-phone rows are read.
                    XY.Cache.Delete(XY.MD5(sql));
                    com.ixvavia.database.General g = new com.ixvavia.database.General();
                    IList<sms_bindPhone> datax = g.GetDatas<sms_bindPhone>(sql);

                    if (datax.Count > 0)
                    {
                        template.Put("bindPhone", datax[0]);
                    }
                    else
                    {
                        // When no binding row exists, a placeholder with ID -200 is put so the
                        // template can tell the cases apart. Any exception in this block is
                        // swallowed and leaves "bindPhone" unset.
                        template.Put("bindPhone", new sms_bindPhone() { ID = -200 });
                    }
                }
                catch
                {
                }
            }
            else if (template_page == "document")//完善资料
            {
                //生成日期选项集合
                List<int> y = new List<int>();
                List<int> m = new List<int>();
                List<int> d = new List<int>();
                // These lists fill the birthday selectors. Years run from 1970 through the current
                // year from XY.NowTime, inclusive. Months run 1 to 12, and days run 1 to 31
                // whatever the month.
                for (int i = 1970; i <= XY.NowTime.Year; i++)
                {
                    y.Add(i);
                }
                for (int i = 1; i <= 12; i++)
                {
                    m.Add(i);
                }
                for (int i = 1; i <= 31; i++)
                {
                    d.Add(i);
                }

                if (LoginAccount.LoginUser == null)
                {
                    if (requestPath != "/user/reg.html")
                    {
                        context.Response.Redirect("/login.html");
                        return;
                    }
                }
                else
                {
                    xy_rol xyRol = new Rol().GetUserRolById(LoginAccount.LoginUser.ID);
                    xy_users u = new User().GetUserByAccount(LoginAccount.LoginUser.Account);

                    // Only the display name is passed through UnHtml here. The rest of the record
                    // goes to the template as loaded.
                    u.Name = u.Name.UnHtml();

                    template.Put("user", u);
                    if (xyRol != null)
                    {
                        template.Put("LoginFiled", xyRol);
                    }
                }
                template.Put("y", y);
                template.Put("m", m);
                template.Put("d", d);
 
            }
            else if (template_page == "password") {
  

            }
            else if (template_page == "phonevalidation")//密保验证
            {

            }
            else if (template_page == "phonevalidation_ag")
            {

            }
            else if (template_page == "phonevalidation_ag2")
            {
                // A one-time Application-state entry, keyed by the MD5 of a fixed prefix plus the
                // user ID, has to exist to open this step. Without it the user goes back to
                // phonevalidation_ag.html, a relative URL. Application state is shared by all
                // sessions, and the key is per user.
                object u = context.Application[XY.MD5("cx1058987xc455x7c7455xc78xc45" + LoginAccount.LoginUser.ID)];
                if (u == null)
                {
                    context.Response.Redirect("phonevalidation_ag.html");
                    return;
                }
                // The entry is removed on the first successful visit, so reloading the page sends
                // the user back to the earlier step.
                context.Application.Remove(XY.MD5("cx1058987xc455x7c7455xc78xc45" + LoginAccount.LoginUser.ID));//删除

            }

            else if (template_page == "findpass_new")//取回密码页面
            {
            }

            else if (template_page == "realname") {
                com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                if (rol == null)
                {
                    // Without an identity record the message is written straight into the
                    // response. Processing continues, and the realname template is still rendered
                    // after it.
                    context.Response.Write("请完善个人资料！");
                }
                else
                {
                    bool t = rol.isrealname;
                    template.Put("t", t);
                }
            }



            else if (template_page == "userlog")//帐号操作日志
            {
                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }

                // Paged account log, 15 rows per page. Seach returns the rows for the page and
                // fills pageCount through the out parameter, and that value goes to "pages".
                int pageCount = 0;
                StaLog sLog = new StaLog();
                IList<xy_currency_log> siteLog = sLog.Seach(LoginAccount.LoginUser.ID.ToString(),
                                                                context, PageSize, page_index, out pageCount);
                
                template.Put("index_count", PageSize);
                template.Put("pages", pageCount);
                template.Put("users", siteLog);
                template.Put("page_index_page", page_index);
            }
            else if (template_page == "userlogCha")//帐号操作日志
            {
                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }

                int pageCount = 0;
                StaLog sLog = new StaLog();
                // This branch makes the same Seach call with the same arguments as userlog. The
                // two pages differ only in their templates and in anything Seach reads from the
                // context.
                IList<xy_currency_log> siteLog = sLog.Seach(LoginAccount.LoginUser.ID.ToString(),
                                                                context, PageSize, page_index, out pageCount);

                template.Put("index_count", PageSize);
                template.Put("pages", pageCount);
                template.Put("users", siteLog);
                template.Put("page_index_page", page_index);
            }
            else if (template_page == "scorelog")//经验值日志
            {
                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }

                int pageCount = 0;
                StaLog sLog = new StaLog();
                // Score log, listed through the same StaLog.Seach call and template keys as the
                // account log.
                IList<xy_currency_log> scoreLog = sLog.Seach(LoginAccount.LoginUser.ID.ToString(),
                                                                context, PageSize, page_index, out pageCount);

                template.Put("index_count", PageSize);
                template.Put("pages", pageCount);
                template.Put("users", scoreLog);
                template.Put("page_index_page", page_index);
            }
            else if (template_page == "jiyanlog")//经验值日志
            {
                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }

                int pageCount = 0;
                StaLog sLog = new StaLog();
                // This log page uses the same query and keys as scorelog; only the rendered
                // template differs.
                IList<xy_currency_log> scoreLog = sLog.Seach(LoginAccount.LoginUser.ID.ToString(),
                                                                context, PageSize, page_index, out pageCount);

                template.Put("index_count", PageSize);
                template.Put("pages", pageCount);
                template.Put("users", scoreLog);
                template.Put("page_index_page", page_index);
            }
            else if (template_page == "face")//设置头像
            { }
            else if (template_page == "passwordprotect")//保护设置
            {
                com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                if (rol != null)
                {
                    // "settinged" exposes the sy_Run flag of the identity record. When no record
                    // exists the key is not put.
                    template.Put("settinged", rol.sy_Run);
                }
            }

            else if (template_page == "passwordprotect_new")
            {//当3个参数都不为空时，跳转到资料存档页
                com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                // When all three answer fields are set, the user goes to message page 72 instead
                // of the setup form. The test is against "", so a null field also counts as set.
                if (rol != null && rol.sy_Value != ""
                    && rol.sy_Value1 != ""
                    && rol.sy_Value2 != "")
                {
                    context.Response.Redirect("/message-72.html");
                    return;
                }
            }
            else if (template_page == "passwordprotect_agin")//资料编辑页面
            {

            }
            else if (template_page == "passwordprotect_update")//资料存档页编辑
            {
                com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                // Editing needs existing protection data. A missing record, or one whose six key
                // and value fields all equal "", redirects to message page 71, and isBox=true is
                // carried over when the request had it.
                if (rol == null || (rol.sy_Key == "" && rol.sy_Key1 == "" && rol.sy_Key2 == "" && rol.sy_Value == "" && rol.sy_Value1 == "" && rol.sy_Value2 == ""))
                {
                    if (context.Request.Params["isBox"] == "true")
                    {
                        context.Response.Redirect("/message-71.html?isBox=true");
                        return;
                    }
                    context.Response.Redirect("/message-71.html");
                    return;
                }
                // Only the three question keys are passed to the template.
                template.Put("sy_Key", rol.sy_Key);
                template.Put("sy_Key1", rol.sy_Key1);
                template.Put("sy_Key2", rol.sy_Key2);
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }
                template.Put("page_index_page", page_index);
            }
            else if (template_page == "passwordprotectup_new")//第一步通过之后
            {

                string sign = context.Request.Params["sign"];
                 
                if (string.IsNullOrEmpty(sign))
                {
                    context.Response.Redirect("/user/passwordprotect_Update.html");
                }
                // The sign is valid when it matches, ignoring case, the MD5 of the user ID
                // concatenated with the sys_sign_key setting. A missing or wrong sign redirects to
                // /user/passwordprotect_Update.html.
                if (!string.Equals(sign, XY.MD5(LoginAccount.LoginUser.ID + app.Setting("sys_sign_key")),
                                      StringComparison.OrdinalIgnoreCase))
                {
                    context.Response.Redirect("/user/passwordprotect_Update.html");

                }
            }
            else if (template_page == "passwordprotectup_agin")//保护密码修改
            {
                //密码修改页面的token验证
                string sign = context.Request.Params["sign"];

                if (string.IsNullOrEmpty(sign))
                {
                    context.Response.Redirect("/user/passwordprotect_Update.html");
                    return;
                }
                // The same sign check as the previous step. On failure it returns right after
                // redirecting.
                if (!string.Equals(sign, XY.MD5(LoginAccount.LoginUser.ID + app.Setting("sys_sign_key")),
                                      StringComparison.OrdinalIgnoreCase))
                {
                    context.Response.Redirect("/user/passwordprotect_Update.html");
                    return;
                }
            }
            else if (template_page == "email_new")//邮箱验证
            {
                com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                var userField = new LoginAccount().GetUserFieldById(LoginAccount.LoginUser.ID);
                // An address that is already verified (CheckMail) sends the user to message page
                // 72 instead, and isBox=true is kept when the request had it.
                if (rol != null && (rol.CheckMail))
                {
                    if (context.Request.Params["isBox"] == "true")
                    {
                        context.Response.Redirect("/message-72.html?isBox=true");
                        return;
                    }
                    context.Response.Redirect("/message-72.html");
                    return;
                }
            }
            else if (template_page == "email_agin")
            {

            }
            else if (template_page == "emailup_new")
            {
                bool allright = true;
                try
                {
                    // Two checks must both pass. First, the setting named by the sign value must
                    // equal the user ID as text. Second, the sign must equal the MD5 of the record
                    // id plus sys_sign_key, compared case-sensitively. Any exception in these
                    // checks, such as a missing record, counts as failure.
                    string keys = HttpContext.Current.Request.Params["sign"];
                    string idString = app.Setting(keys);
                    if (idString != (LoginAccount.LoginUser.ID).ToString())
                    {
                        allright = false;
                    }

    
                    com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                    xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                    if (XY.MD5(rol.id + app.Setting("sys_sign_key")) != keys)
                    {
                        allright = false;
                    }



                }
                catch
                {
                    allright = false;
                }


                com.ixvavia.database.Rol rpp = new com.ixvavia.database.Rol();

                // The record is read again after the try block. The page opens only when CheckMail
                // is set and both sign checks passed; otherwise the user goes to message page 95.
                xy_rol orp = rpp.GetRol(LoginAccount.LoginUser.ID);


                var userField = new LoginAccount().GetUserFieldById(LoginAccount.LoginUser.ID);


                if (!orp.CheckMail || !allright)
                {
                    context.Response.Redirect("/message-95.html");
                    return;
                }
            }
            else if (template_page == "emailup_agin")//邮箱修改
            {
                bool allright = true;
                try
                {
                    // Same two-part sign check as emailup_new, for the email-change step.
                    string keys = HttpContext.Current.Request.Params["sign"];
                    string idString = app.Setting(keys);
                    if (idString != (LoginAccount.LoginUser.ID).ToString())
                    {
                        allright = false;
                    }


                    com.ixvavia.database.Rol o = new com.ixvavia.database.Rol();
                    xy_rol rol = o.GetRol(LoginAccount.LoginUser.ID);
                    if (XY.MD5(rol.id + app.Setting("sys_sign_key")) != keys)
                    {
                        allright = false;
                    }



                }
                catch
                {
                    allright = false;
                }

                com.ixvavia.database.Rol o1 = new com.ixvavia.database.Rol();

                xy_rol rol1 = o1.GetRol(LoginAccount.LoginUser.ID);
                var userField = new LoginAccount().GetUserFieldById(LoginAccount.LoginUser.ID);
                // Access needs both a verified email and a valid sign. Otherwise the user is
                // redirected to message page 95.
                if (!rol1.CheckMail || !allright)
                {
                    context.Response.Redirect("/message-95.html");
                    return;
                }
            }

            else if (template_page == "email_up"){
 
            }
            else if (template_page == "email")//邮箱验证
            {
                if (LoginAccount.LoginUser == null)
                {
                    if (requestPath != "/user/reg.html")
                    {
                        context.Response.Redirect("/login.html");
                        return;
                    }
                }
                else
                {
                    xy_rol xyRol = new Rol().GetUserRolById(LoginAccount.LoginUser.ID);
                    xy_users u = new User().GetUserByAccount(LoginAccount.LoginUser.Account);
                    template.Put("user", u);
                    if (xyRol != null)
                    {
                        template.Put("LoginFiled", xyRol);
                    }
                }
                template_page = "email";
    
    
            }
            else if (template_page == "order")//充值订单记录
            {

                int PageSize = 15;

                // This page takes its page number from the "pg" query parameter rather than the
                // path. A value that reads as 0 becomes page 1. The XY cache is cleared before the
                // order queries run.
                page_index = XY.ToInt(XY.Q("pg"));
                XY.Cache.Clear();
                if (page_index == 0)
                {
                    page_index = 1;
                }

                //游戏

                template.Put("game", new Game().GetGame());

                string extra, start_time, end_time, gameid, serverid;

                // huocan reads the filter values from the request into the out variables. The same
                // filters go to both GetPay and GetSumPay, so the list and the totals describe the
                // same orders. The values are also put back so the filter form can show them.
                new canshu2().huocan(context, out extra, out start_time, out end_time, out gameid, out serverid);//获取参数

                DataSet xy_order = new OrderManage().GetPay(LoginAccount.LoginUser.ID.ToString(),
                                              start_time,
                                              end_time,
                                              gameid,
                                              serverid,
                                              PageSize,
                                              page_index);

                DataSet DataSumMoney = new OrderManage().GetSumPay(LoginAccount.LoginUser.ID.ToString(),
                                              start_time,
                                              end_time,
                                              gameid,
                                              serverid
                                             );
                template.Put("orders", xy_order);

                template.Put("gameid", gameid);
                template.Put("addtime_start", start_time);
                template.Put("addtime_end", end_time);
                template.Put("serverid", serverid);

                // "pages" is parsed from the "counts" column of the totals DataSet's first row.
                // The whole totals DataSet is also put as "ordertakes".
                template.Put("pages", int.Parse(DataSumMoney.Tables[0].Rows[0]["counts"].ToString()));
                template.Put("index_count", PageSize);
                template.Put("page_index_page", page_index);

                template.Put("ordertakes", DataSumMoney);    


            }

            else if (template_page == "order_game")// 网游订单记录
            {
                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }

                template.Put("game", new Game().GetGame());

                //网游订单记录
                DataSet csGame = new OrderManage().GetGamePay(LoginAccount.LoginUser.ID.ToString(),
                                                   context,
                                                   PageSize,
                                                   page_index);

                template.Put("gameorder", csGame);

                template.Put("index_count", PageSize);

                DataSet DataSumMoney = new OrderManage().GetSumGamePay(LoginAccount.LoginUser.ID.ToString(),
                                              context);
                template.Put("pages", int.Parse(DataSumMoney.Tables[0].Rows[0]["counts"].ToString()));
                template.Put("ordertakes", DataSumMoney);
                template.Put("page_index_page", page_index);
              
            }
            else if (template_page == "order_station")//转账订单记录
            {

                int PageSize = 15;
                try
                {
                    page_index = temp[1].ToInt(1);
                }
                catch
                {
                    page_index = 1;
                }

                // The literal 15 passed here equals PageSize, which is also what the template
                // receives as "index_count".
                DataSet stationorder = new OrderManage().GetStationPay(LoginAccount.LoginUser.ID.ToString(),
                                                   context,
                                                   15,
                                                   page_index);

                template.Put("orders", stationorder);

                DataSet DataSumSttationMoney = new OrderManage().GetSumStationPay(LoginAccount.LoginUser.ID.ToString(),
                                                  context
                                                  );
                template.Put("ordertakes", DataSumSttationMoney); 
                template.Put("index_count", PageSize);

                // As with the other order pages, the row count comes from the "counts" column of
                // the totals query.
                template.Put("pages", int.Parse(DataSumSttationMoney.Tables[0].Rows[0]["counts"].ToString()));

                template.Put("page_index_page", page_index);
            }
             

            else if (template_page == "reg")//注册
            {
                // Registration exposes an app instance as "cfg", along with the configured
                // user-name and password length limits, converted with ToInt.
                template.Put("cfg", new app());
                template.Put("UserNameLength", app.Setting("sys_user_name_length").ToInt()); //用户名长度限制
                template.Put("PassWordLength", app.Setting("sys_user_password_length").ToInt()); //密码长度限制


            }
            else template_page = "default";
            // "nowtime" uses DateTime.Now, while the birthday years above use XY.NowTime.
            template.Put("nowtime", DateTime.Now);
            // Renders "<page>.svt" from the theme user folder chosen in EngineUser. Branches that
            // redirect and return never reach this call.
            template.Show(template_page + ".svt"); 
        
        }
    }
}
