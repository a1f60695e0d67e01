/*
 * Serves the points-shop pages under /shop/ by testing the request path against a series of exact
 * strings and regex patterns. Each matching block loads data from business objects, puts it into
 * one shared TemplateRender under named keys and calls Show with a .svt file. The tests are
 * separate if statements, not an else chain, so after one block renders, the later tests are still
 * evaluated; only the redirect branches return early. Values common to every page (category group,
 * PageEngine, HttpContext, logo, footer) are put once before any test. NewMethod does the path
 * parsing and product query for category pages that carry a page number and title in the path.
 */
using com.ixvavia.business;
using com.ixvavia.business.shop;
using com.ixvavia.business.View.Account;
using com.ixvavia.common;
using com.ixvavia.model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;
namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// The class has no fields; EnginePay and NewMethod build new business objects for every
    /// lookup, so nothing is shared between requests through this class.
    /// </summary>
    class shop
    {
        /// <summary>
        /// Handles one shop request given its path, e.g. "/shop/edit/12/42.html". Path segments are
        /// cut out with LastIndexOf("/"), Remove, Substring and Replace rather than with the regex
        /// groups, so each block assumes the exact layout its pattern describes.
        /// </summary>
        internal void EnginePay(string requestPath, HttpContext context, string theme)
        {

            // Form /shop/category/{id}/{page}-{title}.html, e.g. /shop/category/5/2-phone.html,
            // parsed by NewMethod. None of these patterns are anchored and their dots are
            // unescaped, so IsMatch succeeds when the pattern occurs anywhere in the path and "."
            // matches any character.
            string categorypath = "/shop/category/(.*)/(.*)-(.*).html"; //分栏目（按分类）
            string myshoplogin = "/shop/myshoplogin/(.*)/(.*).html";//个人中心
            string del = "/shop/del/(.*)/(.*).html";//收货地址删除
            string edit = "/shop/edit/(.*)/(.*).html";//修改收货地址
            // change takes one segment (/shop/change/7.html) while ch below takes two
            // (/shop/ch/7/2.html); the literal slash after "ch" keeps the two patterns from
            // matching each other's paths.
            string change = "/shop/change/(.*).html";//兑换
            string more_product = "/shop/more_product/(.*).html";//分页
            string selectby = "/shop/selectby/(.*)/(.*).html";//选择商品
            string ch = "/shop/ch/(.*)/(.*).html";//兑换
            string selectadd = "/shop/selectadd/(.*).html";//选择地址
            string Add = "/shop/add/(.*).html";//添加地址
            string artices = "/shop/article/(.*).html"; //文章公告

            // One template instance is shared by every block below, so keys put here, or by an
            // earlier matching block, are still present when a later block calls Show.
            TemplateRender template = new TemplateRender("/theme/shop/");
            template.Put("group", new pCategory().GetGroup());
            PageEngine pageEngine = new PageEngine();
            template.Put("pre", pageEngine);
            template.Put("http_context", context);
            //积分商城LOGO
            xy_configuration logos = new ShopSliders().GetLogo();
            if (logos != null)
            {
                template.Put("logo", logos.Value);
            }
            else
            {
                template.Put("logo", "");
            }
            //积分证明标识
            com.ixvavia.model.xy_scorearticle footer = new scorearticle().GetFoot();
            // Unlike the logo, "foot" is only put when a footer record exists; with none, the
            // template gets no such key.
            if (footer != null)
            {
                footer.scorearticle = sdk.UnHtml(footer.scorearticle);//去除HTML标记
                template.Put("foot", footer);
            }



            //积分兑奖登陆
            if (requestPath == "/shop/prize_login.html")
            {
                // Exact-match paths like this one render with only the shared keys put above.
                template.Show("prize_login.svt");
            }
            //积分兑奖注册
            if (requestPath == "/shop/reg.html")
            {
                template.Show("reg.svt");
            }
            //地址选择 
            if (Regex.IsMatch(requestPath, selectadd, RegexOptions.IgnoreCase))
            {
                // Anonymous visitors are redirected before any address data is read.
                if (Account.LoginUser == null)
                {
                    context.Response.Redirect("/login.html");
                    return;
                }
                int count;
                // The account name is turned back into a user record to get the ID that scopes the
                // address query. GetAdd(3, 0, ...) is the same call the delete and personal-centre
                // pages make, and the total comes back through count.
                var user = new User().GetUserByAccount(Account.LoginUser.Account);
                IList<xy_sendaddress> xy_sendaddresss = new sendaddress().GetAdd(3,0,out count,user.ID);
                Pager pager=new Pager(count,15);

                // pid is everything between the prefix and ".html", e.g. /shop/selectadd/42.html
                // gives "42"; it is put as a string, not converted.
                string pid = requestPath.Replace("/shop/selectadd/", "").Replace(".html", "");
                template.Put("address", xy_sendaddresss);
                template.Put("count", count);
                template.Put("pid",pid);

                template.Show("selectadd.svt");
            }


            //积分兑换-商品 
            if (Regex.IsMatch(requestPath, selectby, RegexOptions.IgnoreCase))
            {
                // Remove(LastIndexOf("/")) keeps everything before the last slash, and stripping
                // the prefix leaves the middle segment: /shop/selectby/phone/3.html gives "phone",
                // which becomes the title filter s_title.
                string txttypeid = requestPath.Remove(requestPath.LastIndexOf("/")).Replace("/shop/selectby/", "");
                // The last segment, "/3.html" reduced to "3", is handed to XY.ToInt for the page
                // index.
                int pageIndex = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", ""));
                string s_title = txttypeid;

                int count;
                IList<xy_product> product = new product().GetList(9, pageIndex, out count,s_title);
                template.Put("datas", product);
                Pager pager = new Pager(count, 15);
                template.Put("pageing", pager);
                // The query gets the raw index but the template is given at least 1, so a 0 or
                // negative index from the path is shown as page 1.
                template.Put("pageIndex", (pageIndex < 1 ? 1 : pageIndex));
                template.Put("dataCount", count);
                // pagesize 9 matches the 9 passed to GetList above.
                template.Put("pagesize", 9);
                // Login state goes to the template as the strings "0" and "1". For a logged-in
                // visitor the user record, its extended fields, score and VIP record are put under
                // user, user_fields, user_score and user_vip; the same block recurs on most pages
                // below.
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                template.Show("more_product.svt");
            }
            //兑换页面跳传的页面
            if (Regex.IsMatch(requestPath, ch, RegexOptions.IgnoreCase))
            {
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                // For /shop/ch/7/2.html, px is "7" (the product id) and py is "2"; both stay
                // strings until px is parsed below.
                string px = requestPath.Remove(requestPath.LastIndexOf("/")).Replace("/shop/ch/", "");
                string py = requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "");
                int id = XY.ToInt(px);
                xy_product xy_products = new product().GetProduct(id);
                template.Put("product", xy_products);
                // The raw strings px and py, not the parsed id, go to the two-string GetScore
                // overload, and the string it returns is put as msg and shown on change.svt beside
                // the product.
                string msg = new score().GetScore(px,py);
                template.Put("msg",msg);
                template.Show("change.svt");
            }
            //兑换页面
            if (Regex.IsMatch(requestPath, change, RegexOptions.IgnoreCase))
            {
                // The number passed to GetShopArticle differs by page: 1 on the index, 2 on the
                // points page, 3 on the lottery pages, 4 on the personal centre and 5 here.
                IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(5);
                template.Put("ShopArticle", xy_ShopArticles);
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                string pathId = requestPath.Replace("/shop/change/", "").Replace(".html", "");
                int id = XY.ToInt(pathId);
                xy_product xy_products = new product().GetProduct(id);
                // The null check only guards the HTML strip; a missing product is still put under
                // product, as null.
                if (xy_products != null)
                    xy_products.pIntroduce = sdk.UnHtml(xy_products.pIntroduce);//去除HTML标记
                template.Put("product", xy_products);
                template.Show("change.svt");

            }
            //删除地址
            if (Regex.IsMatch(requestPath, del, RegexOptions.IgnoreCase))
            {
                XY.Cache.Clear();
                // For /shop/del/12/42.html, txttypeid is the address id "12" and pageIndex is the
                // last segment "42", kept as a string because it is also compared with "myshop"
                // below.
                string txttypeid = requestPath.Remove(requestPath.LastIndexOf("/")).Replace("/shop/del/", "");
                string pageIndex = requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "");

                // This path matched /shop/del/, so it can never equal "/user/reg.html"; the inner
                // test always holds and every anonymous visitor is redirected.
                if (Account.LoginUser == null)
                {
                    if (requestPath != "/user/reg.html")
                    {
                        context.Response.Redirect("/login.html");
                        return;
                    }
                }
                else
                {
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    // The delete receives both the address id from the path and the current user's
                    // ID.
                    int num = new sendaddress().DelAddByUId(txttypeid, user.ID);


                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                int totalrows = 0;

                // ID is fixed at "6" here, the same tab number the myshop redirect below uses.
                template.Put("ID", "6");
                int page = 0;

                // page stays 0 for this product list and for the order list further down; the
                // notes lists take their index from the last path segment instead.
                IList<xy_product> product = new product().MyGetList(9, page, out totalrows);
                template.Put("datas", product);
                Pager pager = new Pager(totalrows, 15);
                template.Put("pageing", pager);
                //获取当前用户实体
                var user1 = new User().GetUserByAccount(Account.LoginUser.Account);
                // totalrows is reused as the out target of each query; after every call it holds
                // that query's total, which the Pager and dataCount right after it read.
                IList<xy_sendaddress> xy_sendaddresss = new sendaddress().GetAdd(3, 0, out totalrows, user1.ID);

                template.Put("address", xy_sendaddresss);
                int notesIndex = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", ""));
                IList<xy_notes> xy_notess = new database.notes().GetNotes(10, notesIndex, out totalrows, user1.ID);
                template.Put("notes", xy_notess);
                Pager pager1 = new Pager(totalrows, 15);
                // pageing, pageIndex, dataCount and pagesize are put several times in this block;
                // which value a template sees depends on how TemplateRender.Put treats a repeated
                // key.
                template.Put("pageing", pager1);
                template.Put("pageIndex", (notesIndex < 1 ? 1 : notesIndex));
                template.Put("dataCount", totalrows);
                template.Put("pagesize", 10);
                //积分兑换
                int pageIndexs = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", ""));
                IList<xy_score_log> xy_score_logs = new database.notes().GetScoreNotes(10, pageIndexs, out totalrows, user1.ID);
                template.Put("scorenotes", xy_score_logs);
                Pager pagers = new Pager(totalrows, 15);
                template.Put("pageing", pagers);
                template.Put("pageIndex", (pageIndexs < 1 ? 1 : pageIndexs));
                template.Put("dataCount", totalrows);
                template.Put("pagesize", 10);
                //积分抽奖
                int pageIndexss = 0;
                int pageIndexsss = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", ""));
                // Here the total comes back through pageIndexss, which the following Pager and
                // dataCount then use as a row count.
                IList<xy_prize_notes> xy_prize_notess = new prize().GetPrizeNotes(10, pageIndexsss, out pageIndexss, user1.ID);
                template.Put("prizenotes", xy_prize_notess);
                Pager pagerss = new Pager(pageIndexss, 15);
                template.Put("pageing", pagerss);
                template.Put("pageIndex", (pageIndexsss < 1 ? 1 : pageIndexsss));
                template.Put("dataCount", pageIndexss);
                template.Put("pagesize", 10);
                //订单
                IList<xy_porder> xy_porders = new porder().GetList(10, page, out totalrows);
                template.Put("orderList", xy_porders);
                Pager pagerd = new Pager(totalrows, 15);
                template.Put("pageing", pagerd);

                // A last segment of "myshop", e.g. /shop/del/12/myshop.html, sends the visitor to
                // personal-centre tab 6 once the delete has run.
                if (pageIndex == "myshop")
                {
                    context.Response.Redirect("/shop/myshoplogin/6/1.html");
                }
                // pageIndexsss already holds the parsed last segment; when it is positive the
                // select-address page is shown with pid set to that segment, reusing the address
                // list put above, e.g. /shop/del/12/42.html deletes address 12 and shows
                // selectadd.svt with pid "42".
                int xy_sendaddrss = XY.ToInt(pageIndexsss);
                if (xy_sendaddrss > 0)
                {
                    template.Put("pid", pageIndex);
                    template.Show("selectadd.svt");
                }



            }
            //编辑地址
            if (Regex.IsMatch(requestPath, edit, RegexOptions.IgnoreCase))
            {
                // /shop/edit/12/42.html gives address id "12" and pid "42"; both stay strings, and
                // the address is looked up through the string overload of GetAdd.
                string txttypeid = requestPath.Remove(requestPath.LastIndexOf("/")).Replace("/shop/edit/", "");
                string pageIndex = requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "");
                xy_sendaddress xy_sendaddrss = new sendaddress().GetAdd(txttypeid);
                template.Put("pid", pageIndex);
                // A missing address writes an alert script that sends the browser to tab 6 of the
                // personal centre; addedit.svt is still rendered after it, without an address key.
                if (xy_sendaddrss == null)
                {
                    context.Response.Write("<script>alert('该地址不存在，或者被删除！');window.location.href='/shop/myshoplogin/6/1.html'</script>");
                }
                else
                {
                    template.Put("address", xy_sendaddrss);
                }
                template.Show("addedit.svt");
            }
            //个人中心
            if (Regex.IsMatch(requestPath, myshoplogin, RegexOptions.IgnoreCase))
            {

                // As on the delete page, the inner test always holds here, so any anonymous
                // visitor is redirected.
                if (Account.LoginUser == null)
                {
                    if (requestPath != "/user/reg.html")
                    {
                        context.Response.Redirect("/login.html");
                        return;
                    }
                }
                else
                {
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                int totalrows = 0;

                // The middle segment selects the tab: /shop/myshoplogin/4/2.html gives ID "4" and
                // page 2. Every list below is loaded on each request, and only the list belonging
                // to the chosen tab writes dataCount.
                string ID = requestPath.Remove(requestPath.LastIndexOf("/")).Replace("/shop/myshoplogin/", "");

                template.Put("ID", ID);
                int page = 0;

                IList<xy_product> product = new product().MyGetList(9, page, out totalrows);
                template.Put("datas", product);
                Pager pager = new Pager(totalrows, 15);
                template.Put("pageing", pager);
                //获取当前用户实体
                var user1 = new User().GetUserByAccount(Account.LoginUser.Account);
                // The address list and its total are put as address and count, the same keys
                // selectadd.svt receives.
                IList<xy_sendaddress> xy_sendaddresss = new sendaddress().GetAdd(3, 0, out totalrows, user1.ID);
                Pager pagerx = new Pager(totalrows, 15);
                template.Put("address", xy_sendaddresss);
                template.Put("count", totalrows);
                // Hyphens are removed from the last segment before parsing, so "2-" and "-2" both
                // become "2"; the level-record query below parses its segment without removing
                // hyphens.
                int pageIndexs = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "").Replace("-", ""));
                IList<xy_notes> xy_notess = new database.notes().GetNotes(10, pageIndexs, out totalrows, user1.ID);
                template.Put("notes", xy_notess);
                Pager pager1 = new Pager(totalrows, 15);
                template.Put("pageing", pager1);
                template.Put("pageIndex", (pageIndexs < 1 ? 1 : pageIndexs));
                // For tab 1 the notes total becomes dataCount; for tab 3 it is kept as
                // dataCountxf, because tab 3 writes dataCount again from the score-log total
                // below.
                if (ID == "1")
                {
                    template.Put("dataCount", totalrows);
                }
                if (ID == "3")
                {
                    template.Put("dataCountxf", totalrows);
                }
                template.Put("pagesize", 10);
                //等级记录
                int pageIndexss = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", ""));
                // Level records (notesk) belong to tab 7, the only tab whose count comes from this
                // query.
                IList<xy_VitualProduct> xy_notesss = new database.notes().GetNotesk(10, pageIndexss, out totalrows, user1.ID);
                template.Put("notesk", xy_notesss);
                Pager pagera1 = new Pager(totalrows, 15);
                template.Put("pageing", pagera1);
                template.Put("pageIndex", (pageIndexss < 1 ? 1 : pageIndexss));
                if (ID == "7")
                {
                    template.Put("dataCount", totalrows);
                }
                template.Put("pagesize", 10);
                //积分兑换
                int pageIndexsss = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "").Replace("-", ""));
                IList<xy_score_log> xy_score_logs = new database.notes().GetScoreNotes(10, pageIndexsss, out totalrows, user1.ID);
                template.Put("scorenotes", xy_score_logs);
                Pager pagerx1 = new Pager(totalrows, 15);
                template.Put("pageing", pagerx1);
                template.Put("pageIndex", (pageIndexsss < 1 ? 1 : pageIndexsss));
                // Tab 3's dataCount comes from the score-exchange log total, overriding nothing
                // from tab 1 since the ID tests are exclusive.
                if (ID == "3")
                {
                    template.Put("dataCount", totalrows);
                }
                template.Put("pagesize", 10);
                //积分抽奖
                int pageIndexssss = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "").Replace("-", ""));
                IList<xy_prize_notes> xy_prize_notess = new prize().GetPrizeNotes(10, pageIndexssss, out totalrows, user1.ID);
                template.Put("prizenotes", xy_prize_notess);
                Pager pagerz = new Pager(totalrows, 15);
                template.Put("pageing", pagerz);
                template.Put("pageIndex", (pageIndexssss < 1 ? 1 : pageIndexssss));
                // Tab 5 takes its count from the user's lottery records.
                if (ID == "5")
                {
                    template.Put("dataCount", totalrows);
                }
                template.Put("pagesize", 10);

                //订单
                int pageIndexww = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(".html", "").Replace("-", ""));
                // Tab 4 is the order list; this call passes the user ID, so the orders are the
                // current user's.
                IList<xy_porder> xy_porders = new porder().GetList(10, pageIndexww, out totalrows, user1.ID);
                template.Put("orderList", xy_porders);
                Pager pagerd = new Pager(totalrows, 15);
                template.Put("pageing", pagerd);
                template.Put("pageIndex", (pageIndexww < 1 ? 1 : pageIndexww));
                if (ID == "4")
                {
                    template.Put("dataCount", totalrows);
                }
                template.Put("pagesize", 10);
                //获取文章
                IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(4);
                template.Put("ShopArticle", xy_ShopArticles);
                template.Show("myshoplogin.svt");

            }


//分栏目积分商城（按分类）
            if (Regex.IsMatch(requestPath, categorypath, RegexOptions.IgnoreCase))
            {
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                // NewMethod parses the path, queries and calls Show itself, so the login keys must
                // be put before it is called.
                NewMethod(requestPath, template);
            }








            //分页
            if (Regex.IsMatch(requestPath, more_product, RegexOptions.IgnoreCase))
            {

                // requestPath is overwritten with just the page text, e.g.
                // /shop/more_product/3.html becomes "3"; every test after this block sees that
                // short value, so none of the later /shop/ paths can match on this request.
                requestPath = requestPath.Replace("/shop/more_product/", "").Replace(".html", "");
                int indexpage = XY.ToInt(requestPath);

                int count;
                IList<xy_product> product = new product().GetList(9, indexpage, out count);
                template.Put("datas", product);
                Pager pager = new Pager(count, 15);
                template.Put("pageing", pager);
                // As on the selectby page, the template sees at least page 1 while GetList gets
                // the raw index.
                template.Put("pageIndex", (indexpage < 1 ? 1 : indexpage));
                template.Put("dataCount", count);
                template.Put("pagesize", 9);

                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                template.Show("more_product.svt");
            }
            //添加地址
            if (Regex.IsMatch(requestPath, Add, RegexOptions.IgnoreCase))
            {
                // /shop/add/42.html puts "42" under add for add.svt, unconverted.
                string txttypes = requestPath.Replace("/shop/add/", "").Replace(".html", "");
                template.Put("add", txttypes);
                template.Show("add.svt");
            }

            //其他登陆方式
            if (requestPath == "/shop/other_login.html")
            {
                template.Show("other_login.svt");
            }
            //积分商城首页
            if (requestPath == "/shop/index.html")
            {
                //获取文章
                IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(1);
                template.Put("ShopArticle", xy_ShopArticles);
                ShopSliders sliders = new ShopSliders();
                // The slider list is fetched by the SliderType member 积分商城幻灯, so only slides of
                // that type appear on the index.
                template.Put("slider", sliders.GetSlides(common.Enums.SliderType.积分商城幻灯));

                // The index page takes its page number from XY.Q("pg") rather than from the path.
                int index = XY.ToInt(XY.Q("pg"));
                int count;

                // The paged product list goes to datass, while datas holds the GetLis result and
                // count is that second list's length.
                IList<xy_product> products = new product().GetList(9, index, out count);
                template.Put("datass", products);
                Pager pager = new Pager(count, 15);
                template.Put("pageing", pager);

                IList<xy_product> productss = new product().GetLis();
                template.Put("datas", productss);
                template.Put("count", productss.Count);

                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }

                template.Show("default.svt");

            }
            //公告文章
            if (Regex.IsMatch(requestPath, artices, RegexOptions.IgnoreCase))
            {
                // /shop/article/8.html gives the text "8", handed to XY.ToInt for the article id.
                int id = XY.ToInt(requestPath.Replace("/shop/article/", "").Replace(".html", ""));
                xy_ShopArticle xy_ShopArticles = new ShopArticle().GetArticles(id);
                if (xy_ShopArticles != null)
                    xy_ShopArticles.Html = sdk.UnHtml(xy_ShopArticles.Html);//去除HTML标记
                template.Put("article", xy_ShopArticles);
                // group is put again here although it was already put before any test.
                template.Put("group", new pCategory().GetGroup());

                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                // The score article is put here without HTML stripping and even when null, unlike
                // the /shop/jifen.html page.
                xy_scorearticle xy_scorearticles = new scorearticle().GetArticle();
                template.Put("datas", xy_scorearticles);

                template.Show("article.svt");
            }

            //积分证明标识
            if (requestPath == "/shop/jifen.html")
            {
                template.Put("group", new pCategory().GetGroup());
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }
                xy_scorearticle xy_scorearticles = new scorearticle().GetArticle();
                // datas is only put when a score article exists; with none, jifen.svt gets no
                // datas key.
                if (xy_scorearticles != null)
                {
                    xy_scorearticles.scorearticle = sdk.UnHtml(xy_scorearticles.scorearticle);//去除HTML标记
                    template.Put("datas", xy_scorearticles);
                }



                IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(2);
                template.Put("ShopArticle", xy_ShopArticles);
                template.Show("jifen.svt");
            }
            //积分抽奖
            if (requestPath == "/shop/prize.html")
            {
                int totalrows;
                //抽奖记录
                IList<xy_prize_notes> xy_prize_notes = new prize().GetPrizeNotes();
                template.Put("prizenotess", xy_prize_notes);

                //已抽奖人数
               int GetPrizePeopleNum= new prize().pGetDatasPrize();
               
               template.Put("GetPrizePeopleNum", GetPrizePeopleNum);

                //获取文章
               IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(3);
                template.Put("ShopArticle", xy_ShopArticles);


                if (Account.LoginUser == null)
                {
                    if (requestPath != "/user/reg.html")
                    {
                        // Anonymous visitors go to the lottery login page rather than /login.html;
                        // the inner path test always holds here.
                        context.Response.Redirect("/shop/prize_login.html");
                        return;
                    }
                }
                else
                {
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性

                     // Prize record 1 carries the daily rules read below: EverydayFree for free
                     // draws and EverydayNum for paid draws.
                     xy_prize GetPrizeEveryDay=new prize().GetPrize(1);//活动规则
                     xy_prize_notes getuser = new prize().GetUser(user.ID);//每天抽奖人
                    
                    //活动规则

                     IList<xy_prize_notes> xy_prize_notess = new prize().GetPrizeNotes(10, 0, out totalrows);
                     // time is the current moment; ing starts equal to it so that, with no earlier
                     // record, the day difference below is 0.
                     DateTime time;//计算每天抽奖中奖记录时间段内的记录
                     
                     time = DateTime.Now;
                     DateTime ing;//计算每天抽奖中奖记录时间段内的记录
                     ing = DateTime.Now;
                     //获取用户时间
                     xy_prize_notes timess = new database.prize().GetFree(user.ID);
                     if (timess != null)
                     {
                         // With an earlier record, ing becomes that record's time, e.g. a record
                         // at 23:00 yesterday and a request at 01:00 today.
                         ing = timess.time;
                     }              
                         // SQL Server's DATEDIFF(day, ...) counts midnight crossings, so the
                         // example above gives tian = 1 even though only two hours passed; tian >
                         // 0 marks a new day for this user.
                         int tian = XY.ToInt(new database.prize().GetObject("select DATEDIFF(day,'" + ing + "','" + time + "')"));
                        // VipTimes adds extra free draws on top of the daily free allowance in
                        // both branches below.
                        int GetVipTimes = new prize().VipTimes(user.ID, 1);
                        template.Put("VipTimes", GetVipTimes);
                        
                    //免费次数
                        if (getuser == null || tian>0)
                        {
                                    // With no user record or on a new day the full allowance is
                                    // shown: EverydayFree plus VipTimes, e.g. 3 + 2 = 5; without a
                                    // rules record the key is put empty.
                                    if (GetPrizeEveryDay != null)
                                    {
                                        
                                        int GetFree = XY.ToInt(GetPrizeEveryDay.EverydayFree)+ GetVipTimes;
                                        template.Put("freeTime", GetFree);
                                    }
                                    else
                                    {
                                        template.Put("freeTime","");
                                    }
                        }
                            else
                            {

                                // This branch is reached only with getuser non-null and tian not
                                // above 0, so the inner test always holds.
                                if (getuser != null)
                                    {
                                        // Reads freeNum from the user's latest record dated today
                                        // with freeNum of at least 0; a negative result is raised
                                        // to 0.
                                        int getFree = XY.ToInt(new database.prize().GetObject("select top 1 freeNum from xy_prize_notes  where userID=" + user.ID + " and DATEDIFF(day,time,'" + time + "')=0 and freeNum>=0 order by ID desc"));
                                        if (getFree < 0)
                                        {
                                            getFree = 0;
                                        }
                                        // free is what remains of the allowance, floored at 0:
                                        // EverydayFree 3, getFree 1 and VipTimes 2 give 3 - 1 + 2
                                        // = 4.
                                        int free = GetPrizeEveryDay.EverydayFree - getFree + GetVipTimes;
                                        if (free < 0)
                                        {
                                            free=0;
                                        }
                                        // frees equals getFree whenever free was not floored, e.g.
                                        // 3 + 2 - 4 = 1; with getFree 7, free is floored to 0 and
                                        // frees becomes the whole allowance 5.
                                        int frees = GetPrizeEveryDay.EverydayFree+ GetVipTimes - free;

                                        template.Put("freeTime", frees);
                                    }
                                    else
                                    {
                                        template.Put("freeTime", "");
                                    }
                            }
                    //抽奖次数
                        if (getuser == null || getuser.freeNum > 0 || tian > 0)
                        {
                            // A missing record, a positive freeNum or a new day first puts the
                            // full paid allowance EverydayNum under scoreTime.
                            if (GetPrizeEveryDay != null)
                            {
                                template.Put("scoreTime", GetPrizeEveryDay.EverydayNum);
                            }
                            else
                            {
                                template.Put("scoreTime", "");
                            }
                        }
                        
                        // Both branches of this if run the same computation whenever getuser is
                        // non-null, so any user with a record gets scoreTime put again from
                        // today's count; with no record, the else branch puts an empty string
                        // after the earlier Put.
                        if (getuser != null && getuser.freeNum == 0)
                        {
                            if (getuser != null)
                                {
                                    // Counts today's records with freeNum = -1, the rows this page
                                    // treats as paid draws.
                                    int getFree = XY.ToInt(new database.prize().GetObject("select count(*) from xy_prize_notes  where userID=" + user.ID + " and DATEDIFF(day,time,'" + time + "')=0 and freeNum=-1"));

                                    // Remaining paid draws are the daily limit minus that count,
                                    // e.g. EverydayNum 5 and two such rows give 3.
                                    int frees = GetPrizeEveryDay.EverydayNum - getFree;

                                    template.Put("scoreTime", frees);
                                }
                                else
                                {
                                    template.Put("scoreTime", "");
                                }
                        }else{
                            if (getuser != null)
                                {
                                    int getFree = XY.ToInt(new database.prize().GetObject("select count(*) from xy_prize_notes  where userID=" + user.ID + " and DATEDIFF(day,time,'" + time + "')=0 and freeNum=-1"));

                                    int frees = GetPrizeEveryDay.EverydayNum - getFree;

                                    template.Put("scoreTime", frees);
                                }
                                else
                                {
                                    template.Put("scoreTime", "");
                                }
                        }
                        
                    //抽奖次数
                    int NumFree = getuser != null ? getuser.scoreNum : 0;
                    //抽奖记录
                    IList<xy_prize_notes> xy_prize_notesss = new prize().GetPrizeNotes(10, 1, out totalrows, user.ID);
                    template.Put("prizenotes", xy_prize_notesss);
                    // scoretime, with a lower-case t, carries the latest record's scoreNum, or 0
                    // without a record; it is a separate key from scoreTime.
                    template.Put("scoretime", NumFree);
                    //获取公共页头
                    xy_prize xy_prizes = new prize().GetPrize();
                    template.Put("allprize", xy_prizes);
                    xy_score score = new score().GetScore(user.ID);
                    // userscore is the bare score value, or an empty string when the user has no
                    // score record, while user_score keeps the whole record.
                    if (score != null)
                    {
                        template.Put("userscore", score.score);
                    }
                    else
                    {
                        template.Put("userscore","");
                    }
                    template.Put("user_score", score);

                    //获取中奖记录
                    IList<xy_notes> xy_notess = new database.notes().GetNotes(5, 0, out totalrows, user.ID);
                    template.Put("notes", xy_notess);

                    //获取图文记录
                    IList<xy_prize> prizeimgs = new prize().GetPrizeImgss(14, 0, out totalrows);
                    // The prize image list is requested with 14 and 0, the same arguments the
                    // activity page uses.
                    template.Put("prizeImgss", prizeimgs);
                    //获取活动记录
                    int randoms = new prize().GetRandom();
                    // The index from GetRandom picks the prize record shown as prize, and the
                    // index itself is put as number.
                    xy_prize prizes = new prize().GetPrize(randoms);
                    template.Put("prize",prizes);
                    template.Put("number", randoms);
                }
                template.Show("activity.svt");
            }
            //积分抽奖
            if (requestPath == "/shop/activity.html")
            {
                int totalrows;
                //获取文章
                IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(3);
                template.Put("ShopArticle", xy_ShopArticles);
                
                //已抽奖人数
                IList<xy_prize_notes> xy_prize_notess = new prize().GetPrizeNotes();
                template.Put("prizenotess", xy_prize_notess);
                
                int GetPrizePeopleNum = new prize().pGetDatasPrize();
                // The participant count is put as a string here, while /shop/prize.html puts the
                // int.
                template.Put("GetPrizePeopleNum", GetPrizePeopleNum+"");

                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");



                    // Anonymous visitors see the rules from GetPrize() without VIP extras, and the
                    // raw daily limits as scoreTime and freeTime.
                    xy_prize xy_prizesk = new prize().GetPrize();
                    template.Put("allprize", xy_prizesk);
                    
                    //活动规则
                    xy_prize GetPrizex = new prize().GetPrize();
                    if (GetPrizex != null)
                    {
                        template.Put("scoreTime", GetPrizex.EverydayNum);
                        template.Put("freeTime", GetPrizex.EverydayFree);

                    }
                    else
                    {
                        template.Put("scoreTime", "");
                        template.Put("freeTime", "");
                    }
                    //获取图文记录
                    IList<xy_prize> prizeimgs = new prize().GetPrizeImgss(14, 0, out totalrows);
                    template.Put("prizeImgss", prizeimgs);
                }
                else
                {
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性

                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    //获取公共页头
                    xy_prize xy_prizes = new prize().GetPrize();
                    template.Put("allprize", xy_prizes);
                    IList<xy_prize_notes> xy_prize_notess1 = new prize().GetPrizeNotes(10, 0, out totalrows);
                    //抽奖记录
                    IList<xy_prize_notes> xy_prize_notesss = new prize().GetPrizeNotes(10, 1, out totalrows, user.ID);
                    template.Put("prizenotes", xy_prize_notesss);


                    //活动规则
                    xy_prize GetPrizeEveryDay = new prize().GetPrize();
                    // This page reads the rules from GetPrize() with no argument, while
                    // /shop/prize.html uses GetPrize(1).
                    xy_prize_notes getuser = new prize().GetUser(user.ID);//每天抽奖人
                    DateTime time;//计算每天抽奖中奖记录时间段内的记录

                    time = System.DateTime.Now;
                    DateTime ing;//计算每天抽奖中奖记录时间段内的记录
                    ing = System.DateTime.Now;
                    //获取用户时间
                    xy_prize_notes timess = new database.prize().GetFree(user.ID);
                    if (timess != null)
                    {
                        ing = timess.time;
                    }

                    // Same day test as on the lottery page: tian counts midnights between the
                    // user's last record and now, 0 when there is none.
                    int tian = XY.ToInt(new database.prize().GetObject("select DATEDIFF(day,'" + ing + "','" + time + "')"));

                    //抽奖次数
                    if (getuser == null || tian > 0)
                    {
                        // On a new day or without a record scoreTime is the full EverydayNum; on
                        // the same day it is the scoreNum of the latest record dated today, not a
                        // count of paid rows as on /shop/prize.html.
                        if (GetPrizeEveryDay != null)
                        {
                            template.Put("scoreTime", GetPrizeEveryDay.EverydayNum);
                        }
                        else
                        {
                            template.Put("scoreTime", "");
                        }
                    }
                    else
                    {
                        if (getuser != null)
                        {
                            int getFree = XY.ToInt(new database.prize().GetObject("select top 1 scoreNum from xy_prize_notes  where userID=" + user.ID + " and DATEDIFF(day,time,'" + time + "')=0 order by ID desc"));
                            template.Put("scoreTime", getFree);
                        }
                        else
                        {
                            template.Put("scoreTime", "");
                        }
                    }
                    // VIP extras are computed after scoreTime here and only affect the free draws.
                    int GetVipTimes = new prize().VipTimes(user.ID, 1);
                    template.Put("VipTimes", GetVipTimes);

                    //免费次数
                    if (getuser == null || tian > 0)
                    {
                        if (GetPrizeEveryDay != null)
                        {

                            // A new day gives EverydayFree plus VipTimes, the same sum as on the
                            // lottery page.
                            int GetFree = XY.ToInt(GetPrizeEveryDay.EverydayFree)+GetVipTimes;
                            template.Put("freeTime", GetFree);
                        }
                        else
                        {
                            template.Put("freeTime","");
                        }
                    }
                    else
                    {

                        if (getuser != null)
                        {
                            // On the same day freeTime is the raw freeNum of today's latest record
                            // with freeNum of at least 0, without the flooring and allowance
                            // arithmetic used on /shop/prize.html.
                            int getFree = XY.ToInt(new database.prize().GetObject("select top 1 freeNum from xy_prize_notes  where userID=" + user.ID + " and DATEDIFF(day,time,'" + time + "')=0 and freeNum>=0 order by ID desc"));

                            template.Put("freeTime", getFree);

                        }
                        else
                        {
                            template.Put("freeTime", "");
                        }
                    }

                    //获取中奖记录
                    IList<xy_notes> xy_notess = new database.notes().GetNotes(5, 0, out totalrows, user.ID);
                    template.Put("notes", xy_notess);
                    //获取图文记录
                    IList<xy_prize> prizeimgs = new prize().GetPrizeImgss(14, 0, out totalrows);
                    template.Put("prizeImgss", prizeimgs);

                }
                template.Show("activity.svt");
            }
            //登录
            if (requestPath == "/shop/prize_login.html")
            {
                template.Show("prize_login.svt");
            }
            //首页个人中心
            if (requestPath == "/shop/myshop.html")
            {
                int totalrows;

                // Anonymous visitors are not redirected here; they get the myshopulogin.svt view
                // with article list 4.
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                    IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(4);
                    template.Put("ShopArticle", xy_ShopArticles);

                    template.Show("myshopulogin.svt");

                }
                else
                {
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    //中奖记录
                    IList<xy_notes> xy_notess = new database.notes().GetNotes(10, 0, out totalrows, user.ID);

                    // Logged-in visitors see their first ten notes with the user keys and are
                    // shown myshoplogin.svt, the personal-centre template, without the tab lists
                    // that /shop/myshoplogin/ builds.
                    template.Put("notes", xy_notess);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                    //获取文章
                    IList<xy_ShopArticle> xy_ShopArticles = new ShopArticle().GetShopArticle(4);
                    template.Put("ShopArticle", xy_ShopArticles);
                    template.Show("myshoplogin.svt");
                }
            }


            //分栏目积分商城（按分类）
            if (requestPath == "/shop/category.html")
            {
                if (Account.LoginUser == null)
                {
                    template.Put("IsLogin", "0");
                }
                else
                {
                    template.Put("IsLogin", "1");
                    //获取当前用户实体
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    template.Put("user", user);
                    template.Put("user_fields", new User().GetUserFieldById(user.ID));//用户扩展属性
                    //查找用户的积分和VIP
                    xy_score score = new score().GetScore(user.ID);
                    template.Put("user_score", score);
                    xy_live vip = new score().GetVip(user.ID);
                    template.Put("user_vip", vip);
                }

                ///栏目
               
                template.Put("group", new pCategory().GetGroup());
                // category.svt gets no product keys on this path; the paged product list is only
                // built by NewMethod for /shop/category/{id}/{page}-{title}.html.
                template.Show("category.svt");
              
            }
             

        }

        /// <summary>
        /// Renders one page of a product category filtered by title, reading all three values from
        /// the path and writing the paging keys in the same form the other list pages use.
        /// </summary>
        private static void NewMethod(string requestPath, TemplateRender template)
        {
            int Totalrows = 0;
          
            // For /shop/category/5/2-phone.html, everything before the last slash minus the prefix
            // is "5", handed to XY.ToInt for the category id.
            int id =  XY.ToInt(requestPath.Remove(requestPath.LastIndexOf("/")).Replace("/shop/category/", ""));
            // The last segment "/2-phone.html" loses its slash and then the text from the last
            // hyphen on, "-phone.html", leaving "2" for the page.
            int page = XY.ToInt(requestPath.Substring(requestPath.LastIndexOf("/")).Replace("/", "").Replace(requestPath.Substring(requestPath.LastIndexOf("-")), ""));
            // The title is the text after the last hyphen, "phone"; because the split uses the
            // last hyphen, a title containing "-" is cut at its own hyphen and the remainder falls
            // into the page text.
            string txttitle = requestPath.Substring(requestPath.LastIndexOf("-")).Replace("-", "").Replace(".html", "");
            product xy_product = new product();
          
            var productList = xy_product.GetProductBypClass(id, 9, page, out Totalrows, txttitle);
            Pager pager = new Pager(Totalrows, 15);
            template.Put("pageing", pager);
            // As on the other list pages, the template sees at least page 1 while the query gets
            // the raw page, and pagesize 9 matches the 9 passed to GetProductBypClass.
            template.Put("pageIndex", (page < 1 ? 1 : page));
            template.Put("dataCount", Totalrows);
            template.Put("pagesize", 9);
            template.Put("products", productList);
            template.Put("ASD", "");
            template.Show("category.svt");
        }
    }
}
