/*
 * Serves the forum pages by request path: it creates a TemplateRender rooted at /theme/bbs/, puts
 * values shared by all pages (the HttpContext, a PageEngine and, when someone is logged in, their
 * user record and VIP data), then handles the delete URL pattern, and finally walks an if/else
 * chain of exact paths. Each branch fills its own template keys and calls Show, or redirects
 * instead. Every branch except bbs_silede first runs the same URL-shape check, and
 * Account.LoginUser decides whether user values or the guest label are used. A path matching none
 * of the branches gets no output from this method.
 */
using com.ixvavia.business;
using com.ixvavia.business.View.Account;
using com.ixvavia.model;
using NVelocity;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace com.ixvavia.modulecontrol
{
   internal class bbs
    {
       /// <summary>
       /// Renders or redirects for one request; templates can read every value put into TR before
       /// Show is called, so all Put calls for a page must come before its Show.
       /// </summary>
       internal void Engine(string requestPath, HttpContext context)
       {
           NameValueCollection NV = context.Request.Params;
           TemplateRender TR = new TemplateRender("/theme/bbs/");

           // Pattern for delete URLs such as "/bbs/del/15-3.html"; the match ignores case.
           string del = "/bbs/del/(.*).html";

           TR.Put("http_context", context);

           PageEngine page_e = new PageEngine();

           TR.Put("pre", page_e);

           string group = "";

           // Loaded only for logged-in visitors; guests leave user unassigned and group stays "".
           xy_users user;

           if (Account.LoginUser != null)
           {
               user = ((com.ixvavia.business.View.Account.Account)new User()).GetUserByAccount(Account.LoginUser.Account);

               TR.Put("user", user);

               TR.Put("uVip", new VIP().GetUserLive(user.ID));

               // Stored as text and handed to the bbs_news template under the key "group".
               group = user.Group.ToString();
           }

           if (Regex.IsMatch(requestPath, del, RegexOptions.IgnoreCase))
           {

               // For "/bbs/del/15-3.html" this gives "15-3", the split gives {"15","3"}, and only
               // s[0] (15) is parsed and passed to ht().delete.
               string g = requestPath.Replace("/bbs/del/", "").Replace(".html", "");
               string[] s = g.Split('-');
               string rea = "";
               try
               {
                   // Runs the delete only for group 1 when the referrer's host equals the current
                   // host. If no one is logged in, reading LoginUser.Group throws and the catch
                   // below sends the visitor to the message page.
                   if (Account.LoginUser.Group == 1 && context.Request.UrlReferrer != null && context.Request.UrlReferrer.Host == context.Request.Url.Host)
                   {
                       string ss = new com.ixvavia.business.View.BBS.ht().delete(int.Parse(s[0]));
                       rea = context.Request.UrlReferrer.ToString();
                       // Response.Redirect(string) ends the response by raising
                       // ThreadAbortException, which the catch below also receives; rea is already
                       // set by then, so the catch redirects to the referrer again.
                       context.Response.Redirect(rea);
                   }
                   else
                   {
                       context.Response.Redirect("/message-112.html");
                       return;
                   }
               }
               catch
               {
                   // rea is non-empty only once the delete call has returned; any earlier failure,
                   // such as a non-numeric s[0], leads to message-112.
                   if (rea != "")
                   {

                       context.Response.Redirect(rea);
                       return;
                   }
                   else
                   {
                       context.Response.Redirect("/message-112.html");
                       return;
                   }

               }
           }
           if (requestPath == "/bbs/bbs_news.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }


               // Parsed with int.Parse further down and not inside a try, so a missing or
               // non-numeric id throws out of this method.
               string id = XY.Q("id");

               string gameid = sdk.UnBBS(XY.Q("gameid"));

               TR.Put("bkid", id);

               var model = new com.ixvavia.business.View.BBS.bk().GetBK(int.Parse(id));

               TR.Put("bkname", model.bkname);

               TR.Put("gameid", HttpUtility.HtmlEncode(gameid));

               if (Account.LoginUser != null)
               {
                   // Only the first cell of the first row of the GetQuan table is used.
                   string quanxian = new com.ixvavia.business.View.BBS.ft().GetQuan(Account.LoginUser.Account, id).Tables[0].Rows[0][0].ToString();
                   TR.Put("quanxian", quanxian);

                   TR.Put("username", Account.LoginUser.Name);

                   string jinyan = new com.ixvavia.business.View.BBS.ft().Getjinyan(Account.LoginUser.Account);

                   TR.Put("jinyan", jinyan);

                   var users = new com.ixvavia.business.View.BBS.ft().GetIsAdmin(Account.LoginUser.Account);

                   TR.Put("users", users);
               }
               else
               {
                   TR.Put("username", "游客");
                   // Guests get the same "users" key, filled from GetIsAdmin with an empty
                   // account.
                   var users = new com.ixvavia.business.View.BBS.ft().GetIsAdmin("");
                   TR.Put("users", users);
               }

               // Falls back to 0 when the pg value cannot be converted.
               int page = XY.ToInt(XY.Q("pg"), 0);

               int pagecount = 0;

               // pagecount is filled by GetBBS_FTList and sets how many page links the loop below
               // builds.
               var ii = new com.ixvavia.business.View.BBS.ft().GetBBS_FTList("", id, page, out pagecount);
               TR.Put("news", ii);
               TR.Put("group", group);

               string a = "";

               for (int i = 1; i <= pagecount; i++)
               {
                   // With pagecount 3 and page 2, links 1 to 3 are built and only link 2 is red;
                   // when page is 0, every link gets the red style. Each link calls the template's
                   // tiaoye function with its number.
                   if (page == i || page == 0)
                   {
                       a = a + "<a style='color:Red' href='javascript:tiaoye(" + i + ")'>" + i + "</a>&nbsp;&nbsp;";
                   }
                   else
                   {
                       a = a + "<a href='javascript:tiaoye(" + i + ")'>" + i + "</a>&nbsp;&nbsp;";
                   }
               }

               TR.Put("chuanchu", a);

               TR.Show("bbs_news.svt");
           }
           else if (requestPath == "/bbs/index_news.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }
               // Unlike bbs_news, this branch fills the keys "ft" and "aa" and uses the id value
               // under the name "gaimeid".
               var ii = new com.ixvavia.business.View.BBS.ft().GetBBS_TJFT();

               TR.Put("ft", ii);

               if (Account.LoginUser != null)
               {
                   TR.Put("username", Account.LoginUser.Name);
               }
               else
               {
                   TR.Put("username", "游客");
               }

               string gaimeid = XY.Q("id");

               TR.Put("gaimeid", gaimeid);

               // The id is parsed twice, once for GetBK and once for GetBKList; a non-numeric
               // value throws at the first parse.
               var model = new com.ixvavia.business.View.BBS.bk().GetBK(int.Parse(gaimeid));

               TR.Put("bkname", model.bkname);

               var ss = new com.ixvavia.business.View.BBS.bk().GetBKList(int.Parse(gaimeid));
               TR.Put("aa", ss);
               TR.Show("index_news.svt");
           }
           else if (requestPath == "/bbs/bbs_publish.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }


               // These go through XY.ToInt rather than int.Parse, so bad values do not throw here;
               // GetBK then decides what bk yields.
               int id = XY.ToInt(XY.Q("id"));

               int bk = XY.ToInt(XY.Q("bk"));

               int gameid = XY.ToInt(XY.Q("gameid"));

               TR.Put("bk", bk);
               var model = new com.ixvavia.business.View.BBS.bk().GetBK(bk);

               // A null model redirects to the forum index and nothing is rendered, because Show
               // is only in the else branch.
               if (model == null)
               {
                   context.Response.Redirect("/bbs/index.html");
               }
               else
               {
                   TR.Put("bkname", model.bkname);

                   TR.Put("gameid",  gameid);

                   if (Account.LoginUser != null)
                   {
                       TR.Put("username", Account.LoginUser.Name);

                       string jinyan = new com.ixvavia.business.View.BBS.ft().Getjinyan(Account.LoginUser.Account);

                       TR.Put("jinyan", jinyan);

                       TR.Put("userid", Account.LoginUser.ID);

                       var users = new com.ixvavia.business.View.BBS.ft().GetIsAdmin(Account.LoginUser.Account);

                       TR.Put("users", users);
                   }
                   else
                   {
                       TR.Put("username", "游客");

                       // Guests are given userid 0 so the template always has the key.
                       TR.Put("userid", 0);

                       var users = new com.ixvavia.business.View.BBS.ft().GetIsAdmin("");

                       TR.Put("users", users);
                   }

                   // Both the ft and ht lookups take the id as a string.
                   var ii = new com.ixvavia.business.View.BBS.ft().GetBBS_FT(id.ToString());

                   TR.Put("news", ii);

                   var ss = new com.ixvavia.business.View.BBS.ht().GetBBS_HT(id.ToString());

                   TR.Put("ht", ss);

                   TR.Show("bbs_publish.svt");
               }
           }
           else if (requestPath == "/bbs/bbs_edit.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }

               // Editing needs a logged-in visitor; guests go to message-37.
               if (Account.LoginUser != null)
               {
                   // bkname and tname go through sdk.UnBBS and then HtmlEncode before reaching the
                   // template; gameid, bk and id are only HtmlEncoded.
                   string bkname = sdk.UnBBS(XY.Q("bkname"));

                   string gameid = XY.Q("gameid");

                   string tname = sdk.UnBBS(XY.Q("tname"));

                   string id = XY.Q("id");

                   string bk = XY.Q("bk");

                   TR.Put("bkname", HttpUtility.HtmlEncode(bkname));

                   TR.Put("tname", HttpUtility.HtmlEncode(tname));

                   TR.Put("gameid", HttpUtility.HtmlEncode(gameid));

                   TR.Put("bk", HttpUtility.HtmlEncode(bk));

                   TR.Put("username", Account.LoginUser.Name);

                   // The raw id string is passed here, while the template's "id" key receives its
                   // HtmlEncoded form.
                   TR.Put("news", new com.ixvavia.business.View.BBS.ft().GetBBS_FT(id.ToString()));

                   TR.Put("id", HttpUtility.HtmlEncode(id));

                   TR.Show("bbs_edit.svt");
               }
               else
               {
                   context.Response.Redirect("/message-37.html");
               }
           }
           else if (requestPath == "/bbs/bbs_htedit.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }

               if (Account.LoginUser != null)
               {
                   string htid = XY.Q("htid");

                   string id = XY.Q("id");

                   string bk = XY.Q("bk");

                   string gameid = XY.Q("gameid");

                   TR.Put("htid", htid);

                   string bkname = sdk.UnBBS(XY.Q("bkname"));

                   TR.Put("bkname", HttpUtility.HtmlEncode(bkname));

                   string tname = sdk.UnBBS(XY.Q("tname"));

                   TR.Put("tname", HttpUtility.HtmlEncode(tname));

                   TR.Put("gameid",  HttpUtility.HtmlEncode(gameid));

                   TR.Put("bk", HttpUtility.HtmlEncode(bk));

                   // htid is parsed with int.Parse outside any try, so a missing or non-numeric
                   // htid throws, while the template's "htid" key gets the raw value.
                   TR.Put("ht", new com.ixvavia.business.View.BBS.ht().GetBBS_HT_Model(int.Parse(htid)));

                   TR.Put("id", HttpUtility.HtmlEncode(id));

                   TR.Show("bbs_htedit.svt");
               }
               else
               {
                   context.Response.Redirect("/message-37.html");
               }
           }
           else if (requestPath == "/bbs/bbs_add.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }

               if (Account.LoginUser != null)
               {
                   string gameid = XY.Q("gameid");

                   string bk = XY.Q("bk");

                   // bk is parsed with int.Parse and put into the template unencoded; model.bkname
                   // is read without a null check.
                   var model = new com.ixvavia.business.View.BBS.bk().GetBK(int.Parse(bk));

                   TR.Put("bkname", model.bkname);

                   TR.Put("gameid", HttpUtility.HtmlEncode(gameid));

                   TR.Put("bk", bk);

                   TR.Put("username", Account.LoginUser.Name);
                   TR.Show("bbs_add.svt");
               }
               else
               {
                   context.Response.Redirect("/message-37.html");
               }
           }
           else if (requestPath == "/bbs/index.html")
           {
               string path = System.Web.HttpContext.Current.Request.Url.ToString();
               string[] paths = path.Split('/');
               if (!paths[4].Contains("?"))
               {
                   string newUrl = "" + paths[3] + "/" + paths[4] + "";
                   if (newUrl != "bbs/index.html")
                   {
                       context.Response.Redirect(paths[0] + "//" + paths[1] + paths[2] + "/bbs/index.html");
                       return;
                   }
               }

               var ss = new com.ixvavia.business.View.BBS.ft().GetBBS_TJFT();

               TR.Put("ft", ss);

               var qq = new com.ixvavia.business.View.BBS.bk().GetGameBKzhu();

               // When GetGameBKzhu returns an odd number of rows, a row with its first two columns
               // set to 0 is added, so 5 rows become 6 and the template always receives an even
               // count.
               if (qq.Tables[0].Rows.Count % 2 == 1)
               {
                   DataRow dr = qq.Tables[0].NewRow();

                   dr[0] = 0;
                   dr[1] = 0;
                   qq.Tables[0].Rows.Add(dr);
               }
               TR.Put("game", qq);
               TR.Show("index.svt");
           }
           else if (requestPath == "/theme/bbs/bbs_silede.html")
           {
               // Only the values put before the route checks (context, page engine and any user
               // data) are available to this template.
               TR.Show("bbs_silede.svt");
           }
       }
   
    }
}
