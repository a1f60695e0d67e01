/*
 * Business layer for articles. It turns admin form fields into xy_article entities for
 * database.Articles and passes list, search and lookup requests through to it. Write methods
 * return "200" on success and the Lng.Lang text for MSG-0085 otherwise, and they clear XY.Cache
 * around the change. ReadArticle parses an article id from a raw query string, and RssArticle
 * produces feed markup from the first 30 records. The web list methods pass an admin flag based on
 * the logged-in user's group.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections;
using com.ixvavia.business.View.Account;

namespace com.ixvavia.business.View.Article
{
    public class Articles
    {
        /// <summary>
        /// One data-access object per instance, shared by every method.
        /// </summary>
        private database.Articles _article = new database.Articles();
        /// <summary>
        /// Passed to GetArticlesWeb. It starts false and is assigned only when a user is logged in.
        /// </summary>
        private bool isAdmin = false;
        /// <summary>
        /// 增加文章
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            // The cache is cleared before the insert, so it is emptied even when the insert fails.
            XY.Cache.Clear();
            // Flag fields become booleans only on exact text: new_show must be "show" and
            // IsRecommend must be "Yes". new_tourl is trimmed, so the form must include that field
            // or Trim throws.
            xy_article entity =new xy_article
            {
                AddTime = XY.NowTime,
                Comments = 0,
                IsDelete = false,
                Title = form["new_title"],
                Html = form["html_html"],
                Category = XY.ToInt(form["news_category"]),
                Author = form["new_author"],
                Source = form["new_source"],
                IsShow = form["new_show"] == "show",
                ToUrl = form["new_tourl"].Trim(),
                IsRecommend = form["IsRecommend"] == "Yes",
                Keywords = form["new_keywords"],
                Description = form["new_description"]
            };
            long result = _article.Add<xy_article>(entity);
            if (result > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");//提交失败
            }
        }
        //获取文章列表
        public IList<xy_article> GetArticles(int pagesize, int index, out int count)
        {
            return _article.GetDatas<xy_article>(string.Empty, pagesize, index,"", out count);
        }

        public IList<xy_article> GetArticless(int category)
        {
            return _article.GetArticless(category);
        }

        public IList<xy_article> GetTopArticless(int category)
        {
            return _article.GetTopArticless(category);
        }
        /// <summary>
        /// 读取文章
        /// </summary>
        /// <returns></returns>
        public xy_article ReadArticle(string querystring)
        {
            int id = 0;
            // The last "id=" pair wins, and a query with none calls GetArticles(0). For example,
            // "page=2&id=15" yields id 15. Matching is on the pair's prefix, so a key such as
            // "xid=3" is ignored.
            string[] QueryStr = querystring.Split('&');
            foreach (string q in QueryStr)
            {
                if (q.StartsWith("id="))
                {
                   id =XY.ToInt( q.Replace("id=",""));
                }
            }
            return GetArticles(id);
        }
        /// <summary>
        /// Builds only the channel fields and the item elements; the enclosing rss and channel tags
        /// are not written here. Titles and the station name go through SecurityElement.Escape,
        /// article HTML is wrapped in CDATA, dates use the RFC1123 "R" format, and each link is
        /// host + "/news/" + ID + ".html", so ID 7 gives host/news/7.html.
        /// </summary>
        public string RssArticle(string station, string host)
        {
            int count;
            IList<xy_article> list = _article.GetDatas<xy_article>("", 30, 1,"", out count);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<title>" + System.Security.SecurityElement.Escape(station) + "</title>");
            sb.AppendLine("<link>" + host + "</link>");
            sb.AppendLine("<description>Latest 30 threads</description>");
            sb.AppendLine("<copyright>Copyright (c) " + System.Security.SecurityElement.Escape(station) + "</copyright>");
            sb.AppendLine("<generator>XGSS D7</generator>");
            sb.AppendLine("<pubDate>" + XY.NowTime.ToString("R") + "</pubDate>");
            sb.AppendLine("<ttl>60</ttl>");
            foreach (xy_article a in list)
            {
                sb.AppendLine("<item>");
                sb.AppendLine("<title>" + System.Security.SecurityElement.Escape(a.Title) + "</title>");
                sb.AppendLine("<description><![CDATA[" + a.Html+ "]]></description>");
                sb.AppendLine("<link>" + host + "/news/" +a.ID + ".html</link>");
                sb.AppendLine("<pubDate>" + a.AddTime.ToString("R") + "</pubDate>");
                sb.AppendLine("</item>");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 删除文章
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Delete(NameValueCollection form)
        {
            // evid is converted with XY.ToInt. The cache is cleared only when Delete returns a
            // count above zero.
            long result = _article.Delete<xy_article>(XY.ToInt(form["evid"]));
            if (result > 0)
            {
                XY.Cache.Clear();
                return "200";
            }
            return Lng.Lang("MSG-0085");//提交失败
        }
        /// <summary>
        /// 获取文章
        /// </summary>
        /// <param name="atid"></param>
        /// <returns></returns>     
        public xy_article GetArticles(int atid)
        {
            return _article.GetArticle(atid);
        }

        /// <summary>
        /// Clears the cache both before and after the update. A missing article returns a fixed
        /// message instead of MSG-0085; otherwise every editable field is overwritten from the
        /// form, with the same "show", "Yes" and Trim rules as Append.
        /// </summary>
        public string Edits(NameValueCollection form)
        {
            XY.Cache.Clear();

            int atid = XY.ToInt(form["atid"]);
            xy_article article = GetArticles(atid);
            if (article == null)
            {
                return "文章不存在，或者被删除";
            }
            article.Title = form["new_title"];
            article.Author = form["new_author"];
            article.Source = form["new_source"];
            article.IsShow = form["new_show"] == "show";
            article.ToUrl = form["new_tourl"].Trim();
            article.Html = form["html_html"];
            article.Category = XY.ToInt(form["news_category"]);
            article.IsRecommend = form["IsRecommend"] == "Yes";
            article.Keywords = form["new_keywords"];
            article.Description = form["new_description"];
            long result = _article.Update<xy_article>(article);
            XY.Cache.Clear();
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        public IList<xy_article> GetArticles(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            return _article.GetArticles(newsBaseId, pageSize, pageIndex, out count);
        }

        public IList<xy_article> GetArticlesWeb(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            if (Account.Account.LoginUser != null)
            {
                // The flag comes from the group record of the logged-in user, so GetGroupById must
                // return a group or this line throws.
                isAdmin = new GroupManage().GetGroupById(Account.Account.LoginUser.Group).IsAdmin;
            }
            return _article.GetArticlesWeb(newsBaseId, pageSize, pageIndex, isAdmin, out count);
        }

        public IList<xy_article> GetArticlesWeb(int pageSize, int pageIndex, out int count)
        {
            if (Account.Account.LoginUser != null)
            {
                isAdmin = new GroupManage().GetGroupById(Account.Account.LoginUser.Group).IsAdmin;
            }
            // -1 is passed where the other overload takes newsBaseId.
            return _article.GetArticlesWeb(-1, pageSize, pageIndex, isAdmin, out count);
        }



        public IList<xy_article> Seach(HttpContext content, int pagesize, int index, out int count)
        {
            string title =content.Request.Params["news_title"];
            // Missing or empty date parameters are passed as null, and the title is passed exactly
            // as read, which may be null.
            DateTime? startTime=null;
            if(!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                startTime = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            DateTime? endTime=null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                endTime = XY.ToDateTime(content.Request.Params["addtime_end"]);
            }
            return _article.Seach(title, startTime, endTime, pagesize, index, out count);
        }
    }
}
