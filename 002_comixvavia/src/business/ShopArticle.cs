/*
 * Business layer over the database ShopArticle class for listing, reading, adding, editing and
 * deleting shop articles. Edits and Append call XY.Cache.Clear() first and then copy named form
 * fields onto an xy_ShopArticle. Writes return "200" on success or the MSG-0085 text otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.database;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    public class ShopArticle
    {
        /// <summary>
        /// This one database instance serves most calls, while both GetLists overloads create a new
        /// one each time.
        /// </summary>
        com.ixvavia.database.ShopArticle _article = new com.ixvavia.database.ShopArticle();

        public IList<xy_ShopArticle> GetShopArticle(int index)
        {
            return _article.GetShopArticle(index);
        }

        public string Delete(NameValueCollection form)
        {
            // The id comes from the evid form field, and a result above zero counts as deleted.
            long id = _article.Delete<xy_ShopArticle>(XY.ToInt(form["evid"]));
            if (id > 0)
                return "200";
            return Lng.Lang("MSG-0085");
        }

        public string Edits(System.Collections.Specialized.NameValueCollection form)
        {
            XY.Cache.Clear();
            int atid = XY.ToInt(form["atid"]);
            // The stored article is loaded first, so fields the form does not set, such as AddTime
            // and Comments, keep their values. A missing article returns the message and nothing
            // is written.
            var atc = GetArticles(atid);
            if (atc == null) { return "文章不存在，或者被删除"; }
            atc.Title = form["new_title"];
            atc.Author = form["new_author"];
            atc.Source = form["new_source"];
            // IsShow is true only for the exact value "show", so any other or missing value hides
            // the article. ToUrl is blanked on every edit.
            atc.IsShow = form["new_show"] == "show";
            atc.ToUrl = "";
            atc.Html = form["html_html"];
            atc.Category = XY.ToInt(form["news_category"]);
            atc.Image = form["sys_site_logo1"];
            long r = _article.Update<xy_ShopArticle>(atc);
            return r > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        public xy_ShopArticle GetArticles(int atid)
        {
            return _article.GetArticle(atid);
        }
        public IList<xy_ShopArticle> GetLists(int p, int p_2, out int count)
        {
            return new database.ShopArticle().GetLists(p, p_2, out count);
        }

        public IList<xy_ShopArticle> GetLists(int p, int p_2, out int count, string title, string start)
        {
            return new database.ShopArticle().GetLists(p, p_2, out count, title, start);
        }



        public string Append(System.Collections.Specialized.NameValueCollection form)
        {
            XY.Cache.Clear();
            // A new article starts with zero comments, is not marked deleted, and takes its add
            // time from XY.NowTime.
            var atc = new xy_ShopArticle()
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
                ToUrl = "",
                Image = form["sys_site_logo1"].Trim()
            };
            long i = _article.Add(atc);
            return i > 0 ? "200" : Lng.Lang("MSG-0085");
        }

    }
}
