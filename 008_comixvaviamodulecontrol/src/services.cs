/*
 * Serves the customer-service pages under /kefu. Requests to /kefu/do.html go to Action, which
 * handles a submitted form or a rating and then ends the response. Every other path renders a
 * template from /theme/common/service/. Every page except /kefu.html needs a logged-in user; the
 * answer page gets a paged list of that user's appeals and the details page gets one appeal. The
 * template name comes from the URL path, and the logged-in user is read from Account.LoginUser
 * again at each step that needs it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.model;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.Games;


namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// 客服
    /// </summary>
    class services
    {
       

        internal void Engine(HttpContext context, TemplateRender template)
        {
            // Lower-casing the path makes all the route comparisons below case-insensitive.
            string url = context.Request.Url.LocalPath.ToLower();

            if ("/kefu/do.html" == url)
            {
                Action(context);
            }
            else
            {
                // Only /kefu.html is shown without login; anyone else not logged in is redirected
                // to the login page with turn set to /kefu.html.
                if (url != "/kefu.html")
                {
                    xy_users user = com.ixvavia.business.View.Account.Account.LoginUser;
                    if (user == null)
                    {
                        context.Response.Redirect("/login.html?turn=/kefu.html");
                        return;
                    }
                }

                string p = app.Setting("sys_theme");
                template = new TemplateRender("/theme/common/service/");
                template.Put("app", new app());
                template.Put("http_context", context);
                /*分页展示，获取页数，总数等参数*/
                int count = 1, qaindex = 15;
                if (url == "/kefu/answer.html")
                {
                    int pg = 1;
                    string pgstr = context.Request.Params["pg"];
                    // When XY.ToInt gives 1 or less for pg, the page stays at 1.
                    if (XY.ToInt(pgstr) > 1)
                    {
                        pg = XY.ToInt(pgstr);
                    }
                    Kefu ak = new Kefu();
                    IList<xy_appeal> alist = ak.GetAppealByUid(com.ixvavia.business.View.Account.Account.LoginUser.ID, qaindex, pg, out count);
                    template.Put("qalist", alist);
                    template.Put("qacount", count);
                    template.Put("qasize", qaindex);
                    template.Put("qaindex", pg);
                }
                if (url == "/kefu/details.html")
                {
                    string qaidStr = context.Request.Form["qaid"];
                    Kefu ak = new Kefu();
                    xy_appeal xa = ak.GetAppeal(XY.ToInt(qaidStr));
                    // The appeal reaches the template only when it belongs to the logged-in user;
                    // otherwise qa is never set.
                    if (xa != null && xa.Uid == com.ixvavia.business.View.Account.Account.LoginUser.ID)
                    {
                        template.Put("qa",xa);
                    }
                }
                /*获得form-form1*/
                string[] xx = url.Replace("/kefu/", "").Replace(".html", "").Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                string aa = xx[0];
                switch (aa)
                {
                    case "form1":
                        template.Put("form_name", "解决游戏问题、BUG提交等");
                        break;
                    case "form2":
                        template.Put("form_name", "解决密码找回、登录限制问题");
                        break;
                    case "form3":
                        template.Put("form_name", "解决账户安全问题");
                        break;
                    case "form4":
                        template.Put("form_name", "解决密码找回、登录限制问题");
                        break;
                    default:
                        break;
                }
                if (aa.StartsWith("form"))//form-xxx.html
                {
                    aa = "form/" + aa;
                }
                template.Put("games", new Game().GetGame());
                
                template.Put("theme_dir", p);
                template.Show(aa + ".svt");
            }
        }

        /// <summary>
        /// Clears any buffered output, dispatches on cmd, and always finishes by ending the
        /// response.
        /// </summary>
        void Action(HttpContext context)
        {
            context.Response.Clear();
            System.Collections.Specialized.NameValueCollection nvc = context.Request.Params;
            string cmd = nvc["cmd"];
            switch (cmd)
            {
                case "form1":
                    new Kefu().WebAppend(context);
                    // After WebAppend stores the submission, the user is sent on to their list of
                    // answers.
                    context.Response.Redirect("/kefu/answer.html");
                    break;
                case "pingjia":
                    string mydstr = nvc["myd"];
                    int did = XY.ToInt(nvc["did"]);
                    Kefu kefu = new Kefu();
                    xy_appeal appeal = kefu.GetAppeal(did);
                    xy_users rater = com.ixvavia.business.View.Account.Account.LoginUser;
                    // A rating is applied only to an existing appeal owned by the logged-in user;
                    // otherwise nothing is written before the response ends.
                    if (appeal == null || rater == null || appeal.Uid != rater.ID)
                    {
                        break;
                    }
                    // Sets state 2, stores myd as the reward and marks the appeal over, then saves
                    // it through PingJia and writes 200 as the reply.
                    appeal.OnState = 2;
                    appeal.reward = XY.ToInt(mydstr);
                    appeal.OnOver = true;
                    kefu.PingJia(appeal);
                    context.Response.Write("200");
                    break;
                default:
                    break;
            }
            context.Response.End();
        }
    }
}
