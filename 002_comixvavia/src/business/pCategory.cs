/*
 * Business layer for a two-level product category tree in xy_pCategory. Top-level rows have
 * ParentID -1, and child rows point to a top-level id. It reads through database.pCategory,
 * renames rows, and adds top-level and child categories after a name check. Delete flags rows with
 * isdelete, then writes a risk log entry and a recycle-bin entry for each row that updated. Write
 * methods return 200 on success, or a localized or fixed message otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.common.Enums;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    public class pCategory
    {
        /// <summary>
        /// _category serves product lookups and renames, while _categorychild serves child lookups.
        /// They are separate instances of the same data class.
        /// </summary>
        com.ixvavia.database.pCategory _category = new com.ixvavia.database.pCategory();
        com.ixvavia.database.pCategory _categorychild = new com.ixvavia.database.pCategory();

        public int getPid(int id)
        {
            return new com.ixvavia.database.pCategory().getPid(id);
        }
        /// <summary>
        /// A new data object is created for each call, and count is filled in by the data layer.
        /// </summary>
        public IList<xy_pCategory> GetList(int p, int p_2, out int count, int id)
        {
            return new com.ixvavia.database.pCategory().GetList(p, p_2, out count, id);
        }
        public xy_pCategory GetProduct(int atid)
        {
            return _category.GetProduct(atid);
        }
        public xy_pCategory Getchild(int atid)
        {
            return _categorychild.Getchild(atid);
        }
        public string Rename(NameValueCollection form)
        {
            int atid = XY.ToInt(form["atid"]);
            xy_pCategory category = GetProduct(atid);
            // A missing id returns the not-found text instead of updating.
            if (category == null)
            {
                return "商品不存在，或者被删除";
            }
            category.pCategoryName = form["name"];
            long result = _category.Update<xy_pCategory>(category);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// GetGroup and pGetGroup both call the same data method, so they return the same list.
        /// </summary>
        public IList<xy_pCategory> GetGroup()
        {
            com.ixvavia.database.pCategory categoryDb = new com.ixvavia.database.pCategory();
            return categoryDb.pGetGroup();
        }
        public IList<xy_pCategory> pGetGroup()
        {
            com.ixvavia.database.pCategory categoryDb = new com.ixvavia.database.pCategory();
            return categoryDb.pGetGroup();
        }
        public string Delete(NameValueCollection form)
        {
            string pid = form["pid"];
            com.ixvavia.database.pCategory categoryDb = new com.ixvavia.database.pCategory();
            // The raw pid form value is passed to GetDatas to select the rows to delete.
            IList<xy_pCategory> list = categoryDb.GetDatas<xy_pCategory>(pid);
            // An empty result returns MSG-0093 and changes nothing.
            if (list.Count == 0)
            {
                return Lng.Lang("MSG-0093");
            }
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    xy_pCategory item = list[i];
                    item.isdelete = true;
                    // Each row is flagged deleted and updated on its own, so some rows may be
                    // updated even if others fail.
                    long result = categoryDb.Update<xy_pCategory>(item);
                    if (result > 0)
                    {
                        // Both the risk log and the recycle entry read the current administrator
                        // or logged-in user, so a signed-in session is needed.
                        Log.Risk(Lng.Lang("MSG-0097", View.Account.Administrator.Admin.Account, Lng.Lang("pCategory"), item.pCategoryName));
                        Control.Recycle recycle = new Control.Recycle();
                        string account = View.Account.Account.LoginUser.Account;
                        // The Update result is passed as DeleteItem's first argument, along with
                        // the category type, the name and the user's account.
                        recycle.DeleteItem(result, Recycles.pCategory, item.pCategoryName, account);
                    }
                }
                return "200";
            }
            return "该数据不存在";
        }
        public string Append(NameValueCollection form)
        {
            // The whole cache is cleared first, so the name check and later reads use current
            // data.
            XY.Cache.Clear();
            string title = form["new_title"];
            com.ixvavia.database.pCategory categoryDb = new com.ixvavia.database.pCategory();
            // Names must be unique, and a name that HasGroup finds is refused.
            if (categoryDb.HasGroup(title))
            {
                return "该类名称已经存在";
            }
            DateTime now = DateTime.Now;
            xy_pCategory category = new xy_pCategory
            {
                ParentID = -1,
                pCategoryName = title,
                isdelete = false,
                addTime = XY.ToDateTime(now.ToString()),
                introduce = "",
                about1 = "",
                about2 = ""
            };
            long result = categoryDb.Add<xy_pCategory>(category);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        public string AppendChild(NameValueCollection form)
        {
            XY.Cache.Clear();
            string name = form["name"];
            int atid = XY.ToInt(form["atid"]);
            com.ixvavia.database.pCategory categoryDb = new com.ixvavia.database.pCategory();
            // The parent must exist. For example, atid 5 with ParentID -1 accepts a child, while
            // atid 8 with ParentID 5 is refused.
            xy_pCategory parent = categoryDb.GetProduct(atid);
            if (parent.ParentID != -1)
            {
                return "只能添加两层分类";
            }
            // The same name check as Append, so a child cannot reuse any name that HasGroup finds.
            if (categoryDb.HasGroup(name))
            {
                return "该类名称已经存在";
            }
            DateTime now = DateTime.Now;
            xy_pCategory category = new xy_pCategory
            {
                ParentID = atid,
                pCategoryName = name,
                isdelete = false,
                addTime = XY.ToDateTime(now.ToString()),
                introduce = "",
                about1 = "",
                about2 = ""
            };
            long result = categoryDb.Add<xy_pCategory>(category);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
