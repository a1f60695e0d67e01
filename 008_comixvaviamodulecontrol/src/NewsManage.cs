/*
 * Routes news URLs to one of three templates. Both methods cut the path into dash-separated parts
 * and map them by position onto the names in param to build the querystring field. They then read
 * the page number from it and look up a category by the first part. A path starting with "list"
 * shows all articles paged; an unknown category means a single-article lookup by the query string,
 * which redirects when the article has a ToUrl. A known category shows that category's articles
 * paged. BoxNewMethod also drops a leading /xygamebox and shows the single article through a
 * different template path.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using com.ixvavia.business.View.Article;
using com.ixvavia.business.View.Account;
using com.ixvavia.model;

namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// 新闻页面模板渲染
    /// </summary>
    class NewsManage
    {
        /// <summary>
        /// Built by appending, and nothing clears it between calls, so each call needs a fresh
        /// NewsManage instance.
        /// </summary>
        private string querystring = "";
        /// <summary>
        /// Maps dash-separated path parts by position: the first part becomes id, the second page,
        /// and so on; parts beyond the fourth are ignored.
        /// </summary>
        private string[] param = { "id", "page", "action", "type" };
        internal void NewMethod(string requestPath, TemplateRender template)
        {
            int pageCount = 0;
            #region 分析requestPath
            xy_category ca = null;
            string categoryClass = "";
            // With "/news/sport-2.html", the path becomes "sport-2", the parts are "sport" and
            // "2", and querystring becomes "id=sport&page=2".
            requestPath = requestPath.Replace("/news/", "").Replace(".html", "");
            string[] pis = requestPath.Split('-');
            categoryClass = pis[0];
            for (int i = 0; i < Math.Min(pis.Length, param.Length); i++)
            {
                this.querystring += param[i] + "=" + pis[i] + "&";
            }
            // Split always returns at least one part, so the loop adds at least "id=...&" and the
            // trailing '&' is always found and removed.
            int lastIndex = querystring.LastIndexOf('&');
            querystring = querystring.Substring(0, lastIndex);
            #endregion

            Articles am = new Articles();
            ArticleGroup agm = new ArticleGroup();
            int pageIndex = 0;
            string[] qs = querystring.Split('&');
            // Only the first "page=" entry counts; without one, pageIndex stays 0 and is shown as
            // 1.
            foreach (string ss in qs)
            {
                if (ss.StartsWith("page="))
                {
                    pageIndex = XY.ToInt(ss.Replace("page=", ""));
                    break;
                }
            }
            // The lookup runs on the first part even for list paths, where a miss is replaced by a
            // placeholder below.
            ca = agm.GetGroupByClass(categoryClass);
            #region 分析参数

            // Any path beginning with "list" lists articles from every category, for example
            // "list-3" for page 3.
            if (requestPath.StartsWith("list"))
            {
                // The placeholder category lets the template render when no category has the class
                // "list".
                if (ca == null)
                {
                    ca = new xy_category();
                    ca.categoryClass = "list";
                    ca.categoryName = "";
                }
                int pagesize = XY.ToInt(app.Setting("news_page_size"), 30);
                // The count returned through out is what the template receives as dataCount.
                System.Collections.Generic.IList<xy_article> list = am.GetArticlesWeb(pagesize, pageIndex,out pageCount);
                template.Put("newslist", list);
                template.Put("category", ca);
                template.Put("categorys", agm.GetGroup());
                // A page of 0 or below is shown to the template as 1.
                template.Put("pageIndex", pageIndex < 1 ? 1 : pageIndex);
                template.Put("dataCount", pageCount);
                template.Put("pagesize", pagesize);
                template.Show("allnews.svt");

            }
            else if (ca == null)
            {
                // An unknown category is treated as an article request, so "/news/123.html" reads
                // the article with the query "id=123".
                xy_article a = am.ReadArticle(querystring);
                if (a != null)
                {
                    // An article with a non-empty ToUrl acts as a link: the browser is redirected
                    // and no template is rendered.
                    if (!a.ToUrl.Equals(""))
                    {
                        HttpContext context2 = HttpContext.Current;
                        context2.Response.Redirect(a.ToUrl, true);
                        context2.Response.End();
                        return;
                    }
                    ca = agm.GetGroupByClassID(a.Category);
                    // The body passes through sdk.UnHtml before it reaches the template.
                    a.Html = sdk.UnHtml(a.Html);
                    template.Put("articles", a);
                    template.Put("category", ca);
                }
                else
                {
                    // A placeholder article keeps news.svt rendering with a not-found message
                    // instead of failing on a missing value.
                    template.Put("articles", new xy_article()
                    {
                        Author = "SYS",
                        AddTime = DateTime.Now,
                        Source = "SYS",
                        Title = "未找到新闻或分类",
                        Html = "未找到新闻或分类"
                    });
                }
                template.Show("news.svt");
            }
            else
            {
                // A known category lists only its own articles, using the same paging values as
                // the list branch.
                int cid = ca.ID;
                int pagesize = XY.ToInt(app.Setting("news_page_size"), 30);
                System.Collections.Generic.IList<xy_article> list = am.GetArticlesWeb(cid, pagesize, pageIndex, out pageCount);
                template.Put("newslist", list);
                template.Put("category", ca);
                template.Put("categorys", agm.GetGroup());
                template.Put("pageIndex", pageIndex < 1 ? 1 : pageIndex);
                template.Put("dataCount", pageCount);
                template.Put("pagesize", pagesize);
                template.Show("listnews.svt");
            }
            #endregion


        }

        /// <summary>
        /// 游戏盒子单独的新闻
        /// </summary>
        /// <param name="requestPath"></param>
        /// <param name="template"></param>
        internal void BoxNewMethod(string requestPath, TemplateRender template)
        {
            int pageCount = 0;
            #region 分析requestPath
            xy_category ca = null;
            string categoryClass = "";

            requestPath = requestPath.Replace("/news/", "").Replace(".html", "");
            // The length check keeps Substring(0, 10) in range; "/xygamebox" is exactly 10
            // characters, so a path equal to the bare prefix is left unchanged.
            if (requestPath.Length > 10)
            {
               string A= requestPath.Substring(0, 10);               
               if (A == "/xygamebox")
               {
                   // For "/xygamebox/news/12.html", the first replace gives "/xygamebox12" and
                   // this one leaves "12"; Replace removes every occurrence, not only the prefix.
                   requestPath = requestPath.Replace("/xygamebox", "");
               }
            }
           
            string[] pis = requestPath.Split('-');
            categoryClass = pis[0];

            for (int i = 0; i < Math.Min(pis.Length, param.Length); i++)
            {
                this.querystring += param[i] + "=" + pis[i] + "&";
            }
            int lastIndex = querystring.LastIndexOf('&');
            querystring = querystring.Substring(0, lastIndex);
            #endregion

            Articles am = new Articles();
            ArticleGroup agm = new ArticleGroup();
            int pageIndex = 0;
            string[] qs = querystring.Split('&');
            foreach (string ss in qs)
            {
                if (ss.StartsWith("page="))
                {
                    pageIndex = XY.ToInt(ss.Replace("page=", ""));
                    break;
                }
            }
            ca = agm.GetGroupByClass(categoryClass);
            #region 分析参数

            if (requestPath.StartsWith("list"))
            {
                if (ca == null)
                {
                    ca = new xy_category();
                    ca.categoryClass = "list";
                    ca.categoryName = "";
                }
                int pagesize = XY.ToInt(app.Setting("news_page_size"), 30);
                System.Collections.Generic.IList<xy_article> list = am.GetArticlesWeb(pagesize, pageIndex, out pageCount);
                template.Put("newslist", list);
                template.Put("category", ca);
                template.Put("categorys", agm.GetGroup());
                template.Put("pageIndex", pageIndex < 1 ? 1 : pageIndex);
                template.Put("dataCount", pageCount);
                template.Put("pagesize", pagesize);
                template.Show("allnews.svt");

            }
            else if (ca == null)
            {
                xy_article a = am.ReadArticle(querystring);
                if (a != null)
                {
                    if (!a.ToUrl.Equals(""))
                    {
                        HttpContext context2 = HttpContext.Current;
                        context2.Response.Redirect(a.ToUrl, true);
                        context2.Response.End();
                        return;
                    }
                    ca = agm.GetGroupByClassID(a.Category);
                    a.Html = sdk.UnHtml(a.Html);
                    template.Put("articles", a);
                    template.Put("category", ca);
                }
                else
                {
                    template.Put("articles", new xy_article()
                    {
                        Author = "SYS",
                        AddTime = DateTime.Now,
                        Source = "SYS",
                        Title = "未找到新闻或分类",
                        Html = "未找到新闻或分类"
                    });
                }
                // Differs from NewMethod by passing "/news.svt" with a leading slash.
                template.Show("/news.svt");
            }
            else
            {
                int cid = ca.ID;
                int pagesize = XY.ToInt(app.Setting("news_page_size"), 30);
                System.Collections.Generic.IList<xy_article> list = am.GetArticlesWeb(cid, pagesize, pageIndex,out pageCount);
                template.Put("newslist", list);
                template.Put("category", ca);
                template.Put("categorys", agm.GetGroup());
                template.Put("pageIndex", pageIndex < 1 ? 1 : pageIndex);
                template.Put("dataCount", pageCount);
                template.Put("pagesize", pagesize);
                template.Show("listnews.svt");
            }
            #endregion


        }
    }
}
