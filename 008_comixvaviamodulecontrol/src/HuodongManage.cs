/*
 * Turns an activity page path into a query string and renders one of three templates. "/huodong"
 * gets the activity list, paths starting with index, yong, wei, jin or jie get a list marked with
 * an "index" category, and any other path gets a detail page. Each view pulls paged data from
 * huodongs and the web navigation into a fresh TemplateRender.
 */
using System;
using System.Linq;
using System.Web;
using com.ixvavia.common;
using com.ixvavia.model;
using com.ixvavia.business;
using com.ixvavia.business.View.Huodong;

namespace com.ixvavia.modulecontrol
{
    class HuodongManage
    {
        /// <summary>
        /// Built by NewMethod from the dash-separated path and handed to ReadArticle on the detail
        /// path.
        /// </summary>
        string querystring = "";
        /// <summary>
        /// Names given to path segments by position: the first segment becomes id, the second page,
        /// then action and type; segments beyond four are dropped.
        /// </summary>
        private string[] param = new string[] { "id", "page", "action", "type" };
        internal void NewMethod(string requestPath, HttpContext context, string theme, TemplateRender template)
        {
            // The template argument is replaced, so the caller's template is not used.
            template = new TemplateRender("/theme/common/");
            int totalRecords = 0;
            xy_huodong category = null;
            var name = "";
            // Example: "/huodong/12-3.html" becomes "12-3", giving id=12&page=3; a path
            // "/huodong.html" becomes "/huodong", which picks the list branch below.
            requestPath = requestPath.Replace("/huodong/", "").Replace(".html", "");
            var pa = requestPath.Split('-');
            name = pa[0];
            for (int i = 0; i < Math.Min(pa.Length, param.Length); i++)
            {
                querystring = querystring + param[i] + "=" + pa[i] + "&";
            }
            // Drops the trailing "&" left by the loop; Split always yields at least one segment,
            // so there is always one to drop.
            var pos = querystring.LastIndexOf('&');
            querystring = querystring.Substring(0, pos);

            var hg = new huodongGroup();
            var hm = new huodongs();
            var pageindex = 0;
            var qs = querystring.Split('&');
            // The first page= value wins; with none, pageindex stays 0.
            foreach (var v in qs)
            {
                if (v.StartsWith("page="))
                {
                    pageindex = XY.ToInt(v.Replace("page=", ""));
                    break;
                }
            }

            var site_page_bottom = app.Setting("site_page_bottom");
            template.Put("site_page_bottom", site_page_bottom);
            if (requestPath == "/huodong")
            {
                var pagesize = XY.ToInt(app.Setting("huodong_page_size"), 9);
                var hurl = "";
                // A missing second segment throws, and the empty catch swallows it, leaving hurl
                // empty.
                try
                {
                    hurl = pa[1];
                }
                catch { }

                var pagesize2 = 20;
                var huodongs = hm.GethuodongWeb(0, 8, pageindex, out totalRecords);
                var huodonggame = hm.GetArticlesWeb(pagesize2, pageindex, out totalRecords,hurl);
                var new_huodong = huodonggame.Count;
                var nav = new com.ixvavia.business.nav().GetWebNav();
                template.Put("nav", nav);
                template.Put("slider", hm.GetSlides());
                template.Put("dataCount", hm.GetAllHuoDong().Count);
                template.Put("newslist", huodongs);
                template.Put("game_list", huodonggame);
                // Templates see a page of at least 1, while queries get the raw index, which is 0
                // when the path has no page segment.
                template.Put("pageIndex", (pageindex < 1 ? 1 : pageindex));
                template.Put("dataCount", new_huodong);
                template.Put("pagesize", pagesize2);
                template.Put("dataCount", totalRecords);
                template.Show("huodonglist.svt");
            }
            else
            {
                // For these prefixes the first segment is the filter passed to GetArticlesWeb,
                // e.g. "yong-2" filters by "yong" on page 2, and a category with class "index"
                // marks the view.
                if (requestPath.StartsWith("index") || requestPath.StartsWith("yong") || requestPath.StartsWith("wei") || requestPath.StartsWith("jin") || requestPath.StartsWith("jie"))
                {
                    category = new xy_huodong()
                    {
                        categoryClass = "index"
                    };
                    var pagesize = XY.ToInt(app.Setting("huodong_page_size"), 9);
                    var hurl = "";
                    try
                    {
                        hurl = pa[0];
                    }
                    catch { }
                    var huodongs = hm.GethuodongWeb(0, 8, pageindex, out totalRecords);
                    // The side list always comes from page 1, whatever page was requested.
                    var huodongs1 = hm.GethuodongWeb(0, 8, 1, out totalRecords);
                    var nav = new com.ixvavia.business.nav().GetWebNav();
                    template.Put("nav", nav);
                    template.Put("slider", hm.GetSlides());
                    var pagesize2 = 20;

                    var huodonggame = hm.GetArticlesWeb(pagesize2, pageindex, out totalRecords, hurl);
                    var new_huodong = huodonggame.Count;
                    template.Put("dataCount", new_huodong);
                    template.Put("newslist", huodongs1);
                    template.Put("game_list", huodonggame);
                    template.Put("category", category);
                    template.Put("pageIndex", (pageindex < 1 ? 1 : pageindex));
                    template.Put("dataCount", totalRecords);
                    template.Put("pagesize", pagesize2);
                    template.Put("hurl", hurl);
                    template.Show("huodonglist.svt");
                }
                else
                {
                    if (category == null)
                    {
                        var nav = new com.ixvavia.business.nav().GetWebNav();
                        template.Put("nav", nav);
                        // The detail record is looked up from the whole built query string, e.g.
                        // "id=12&page=3".
                        var details = hm.ReadArticle(querystring);
                        var pagesize2 = 20;
                        var huodongs = hm.GethuodongWeb(0, 8, pageindex, out totalRecords);
                        var huodonggame = hm.GethuodongWeb(0, pagesize2, pageindex, out totalRecords);
                        template.Put("newslist", huodongs);
                        template.Put("game_list", huodonggame);
                        template.Put("articles", details);
                        template.Put("pageIndex", (pageindex < 1 ? 1 : pageindex));
                        template.Put("dataCount", totalRecords);
                        template.Put("pagesize", pagesize2);
                        template.Show("huodong.svt");
                    }
                    else
                    {

                        var categoryid = category.ID;
                        // This view uses news_page_size, defaulting to 6, and the category's ID to
                        // page its list into listnews.svt.
                        var pagesize = XY.ToInt(app.Setting("news_page_size"), 6);
                        var newss = hm.GetArticlesWeb(categoryid, pagesize, pageindex, out totalRecords);
                        template.Put("newslist", newss);
                        template.Put("category", category);
                        template.Put("pageIndex", (pageindex < 1 ? 1 : pageindex));
                        template.Put("dataCount", totalRecords);
                        template.Put("pagesize", pagesize);
                        template.Show("listnews.svt");
                    }
                }
            }
        }
    }
}
