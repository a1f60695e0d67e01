/*
 * Reads posted form values to delete one record or add one record through a Category instance,
 * returning the string "200" when the call's result is positive and a message otherwise.
 */
using System.Collections.Specialized;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;

namespace com.ixvavia.business.View.Huodong
{
    public class huodongGroup
    {
        public string Delete(NameValueCollection form)
        {
            // The value of "did" is passed on without any check for absence or emptiness.
            string did = form["did"];
            Category _Category = new Category();
            long result = _Category.Delete<houdong_game>(XY.ToInt(did));
            if (result > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        public string Append(NameValueCollection form)
        {
            string catrgoryName = form["new_title"];
            string catrgoryURL = form["new_catrgoryurl"];
            int newsBase    = XY.ToInt(form["news_categorybase"]);
            Category _Category = new Category();
            // The name is checked before the insert, so a duplicate title returns a fixed message
            // and nothing is added.
            if (_Category.HasGroup(catrgoryName))
            {
                return "分类名称已经存在";
            }
           xy_huodong category = new xy_huodong() { categoryName = catrgoryName, categoryClass = catrgoryURL, categoryBase = newsBase };
            // Only a positive result counts as success; zero or below returns the localized
            // message.
            long result = _Category.Add<xy_huodong>(category);
            if (result > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }
        }
    }
}
