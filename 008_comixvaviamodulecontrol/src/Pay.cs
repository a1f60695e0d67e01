/*
 * Serves the payment page, and on anything but the results page it may first send the visitor
 * somewhere else. A user found from the uid parameter whose account contains an underscore is
 * redirected to the linked payment page for gid, if one exists. Visitors who are not logged in, or
 * whose account contains an underscore, are then redirected to the hf_payment_user cookie URL when
 * the decrypted hf_tl_userinfo cookie holds more than two key=value pairs. Otherwise the template
 * is filled with announcements, the time, helpers and, for a logged-in user, profile data, and
 * Payment20 completes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.Security;
using com.ixvavia.business;
using com.ixvavia.business.connect;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Article;
using com.ixvavia.business.View.Games;
using com.ixvavia.model;

namespace com.ixvavia.modulecontrol
{
    class Pay
    {
        private string pay_page = "/pay.html";
        internal void EnginePay(string requestPath, HttpContext context, string theme)
        {
            Log.Debug("充值页面");
            if (requestPath != "/pay-results.html")
            {
                //检查是否要直接跳转到游戏的充值页面
                var uid = context.Request.Params["uid"];
                var gid = context.Request.Params["gid"];
                //检查传过来的用户ID 是不是一个混服平台的用户
                var user = new com.ixvavia.business.View.Account.User().GetUserByAccount(XY.ToInt(uid));
                if (user == null)
                {
                    user = new com.ixvavia.business.View.Account.User().GetUserByAccount(uid + "");
                }

                if (user != null)
                {
                    // Only accounts containing an underscore are checked for a linked payment
                    // page; other users fall through to the cookie check below.
                    if (user.Account.Contains("_"))
                    {
                        //有同服用户
                        var cUser = new cUser();
                        var link = cUser.GetLinks(user.Account, XY.ToInt(gid));
                        if (link != null)
                        {
                            context.Response.Clear();
                            context.Response.Redirect(link.pPayPage);
                            context.Response.End();
                        }
                    }
                }
                // continuePos stays true for anonymous visitors and for underscore accounts, so
                // only a logged-in account such as "abc" skips the cookie redirect, while "s1_abc"
                // does not.
                var continuePos = true;
                if (Account.LoginUser != null)
                {
                    if ((Account.LoginUser.Account).Contains("_"))
                    {
                        //有同服用户登录
                        continuePos = true;
                    }
                    else
                    {
                        continuePos = false;
                    }
                }
                if (continuePos)
                {
                    var hf_tl = new System.Collections.Generic.Dictionary<string, string>();
                    var UserKey = "hf_tl_userinfo";
                    // Logs each cookie name with its Domain; the values are not read here.
                    foreach (string key in context.Request.Cookies.AllKeys)
                    {
                        Log.Debug(key + " - " + context.Request.Cookies[key].Domain);
                    }
                    var Cok = XY.Cookie(UserKey);
                    // Only whether the cookie is present is logged, never its value.
                    Log.Debug("hf_tl_userinfo:" + (string.IsNullOrEmpty(Cok) ? "" : "***"));
                    if (!string.IsNullOrEmpty(Cok))
                    {
                        Cok = XY.Decrypt3DES(Cok, UserKey);
                        // The decrypted text is read as '&'-separated key=value pairs: "a=1" is
                        // kept, while "a=" or "a=1=2" split into other than two parts and are
                        // dropped.
                        var cookies = Cok.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var ck in cookies)
                        {
                            var kValues = ck.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (kValues.Length == 2)
                            {
                                // A key repeated in the cookie makes Dictionary.Add throw
                                // ArgumentException.
                                hf_tl.Add(kValues[0], kValues[1]);
                            }
                        }
                    }
                    // Three or more parsed pairs count as mixed-server login data; with two or
                    // fewer nothing happens.
                    if (hf_tl.Count > 2)
                    {
                        //有混服用户登录信息
                        Log.Debug("有混服用户登录信息:");
                        var hf_pay_user = XY.Cookie("hf_payment_user");
                        if ((!string.IsNullOrEmpty(hf_pay_user)) && hf_pay_user.StartsWith("http") && hf_pay_user.Length > 7)
                        {
                            context.Response.Clear();
                            Log.Debug("页面转向:" + hf_pay_user);
                            context.Response.Redirect(hf_pay_user);
                            context.Response.End();
                        }
                    }
                }
            }
            var theme_ = app.Setting("sys_theme");
            NameValueCollection nvc = context.Request.Params;
            // The template folder comes from the sys_theme setting, e.g. "default" gives
            // /theme/default/pay/.
            var tRender = new TemplateRender("/theme/" + theme_ + "/pay/");
            xy_category category = null;
            var v = new ArticleGroup();
            category = v.GetGroupByClass("gonggao");
            // Without a gonggao group, no newslist value is put into the template.
            if (category != null)
            {
                var total = 0;
                Articles Articles = new Articles();
                var Articlea = Articles.GetArticlesWeb(category.ID, 6, 1, out total);
                tRender.Put("newslist", Articlea);
            }
            tRender.Put("nowtime", DateTime.Now.ToString());
            tRender.Put("http_context", context);
            var pe = new PageEngine();
            tRender.Put("pre", pe);
            tRender.Put("Clss", new Clss());
            // Only logged-in users get the user, group, field, score and VIP values; anonymous
            // pages lack these keys.
            if (Account.LoginUser != null)
            {
                var user = new User().GetUserByAccount(Account.LoginUser.Account);
                tRender.Put("user", user);
                tRender.Put("user_group", new GroupManage().GetGroupById(user.Group));
                tRender.Put("user_fields", new User().GetUserFieldById(user.ID));
                var VIP = new com.ixvavia.business.VIP();
                var score = new com.ixvavia.business.score();
                tRender.Put("uSrc", score.GetScore(user.ID));
                tRender.Put("uVip", VIP.GetUserLive(user.ID));
            }
            (new com.ixvavia.modulecontrol.Payments.Payment20()).Pay(context, tRender);
        }
    }
}
