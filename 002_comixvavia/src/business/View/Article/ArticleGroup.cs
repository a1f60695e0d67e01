/*
 * Manages article categories through the Category data class: listing, deleting by form id, adding
 * from form fields, and lookup by short name or by id. Delete and Append return "200" on success,
 * a Chinese validation message for rejected input, or the MSG-0085 text when no row is written.
 */
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace com.ixvavia.business.View.Article
{
    public class ArticleGroup
    {
        /// <summary>
        /// 获得分类
        /// </summary>
        /// <returns></returns>
        public IList<xy_category> GetGroup()
        {
            Category servers = new Category();
            return servers.GetGroup();
        }

        public string Delete(NameValueCollection form)
        {
            // The "did" field is converted with XY.ToInt. An id that matches nothing affects zero
            // rows and returns the MSG-0085 text.
            string id = form["did"];
            Category group = new Category();
            long affectrowsLine = group.Delete<xy_category>(XY.ToInt(id));
            if (affectrowsLine > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 添加分类
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            // new_title, new_catrgoryurl and new_Indexes must be present, because Trim is called
            // on them directly. IsGameCategory must parse as a boolean such as "true" or "False".
            string title = form["new_title"].Trim();
            string categoryClass = form["new_catrgoryurl"].Trim();
            int categoryBase = XY.ToInt(form["news_categorybase"]);
            int Indexes = XY.ToInt(form["new_Indexes"].Trim(), 0);
            bool isgamecategory = bool.Parse(form["IsGameCategory"]);
            int gameCategory = XY.ToInt(form["GameCategory"]);
            Category group = new Category();

            // The checks run in this order and the first failure returns. HasGroup is used for
            // both the title and the short name, so either one clashing with an existing entry
            // blocks the add. Emptiness is tested only after both lookups.
            if (group.HasGroup(title))
            {
                return "分类名称已经存在！";
            }
            else if (group.HasGroup(categoryClass))
            {
                return "分类简称已存在！";
            }
            else if (title == "")
            {
                return "分类名称不能为空格或为空！";
            }
            else if (categoryClass == "")
            {
                return "分类简称不能为空格或为空！";
            }
            // New categories always start with IsDelete false.
            xy_category item = new xy_category()
            {
                categoryBase = categoryBase,
                categoryClass = categoryClass,
                categoryName = title,
                Indexes = Indexes,
                IsDelete = false,
                IsGameCategory = isgamecategory,
                GameId = gameCategory
            };
            long affectrowsLine = group.Add<xy_category>(item);
            if (affectrowsLine > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 获得分类通过简称
        /// </summary>
        /// <param name="pageCrt"></param>
        /// <returns></returns>
        public xy_category GetGroupByClass(string pageCrt)
        {
            Category group = new Category();
            // The short name is passed through sdk.Form before the lookup.
            return group.GetCategoryByClass(sdk.Form(pageCrt));
        }

        public xy_category GetGroupByClassID(int ID)
        {
            Category group = new Category();
            return group.GetGroupByClassID(ID);
        }


    }
}
