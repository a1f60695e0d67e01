/*
 * Reads and saves clause texts stored as xy_scorearticle rows, keyed either article or foot. Both
 * save methods clear the whole XY cache first, then insert a new row rather than editing an
 * existing one. They return "200" or the MSG-0085 text.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using com.ixvavia.database;
using com.ixvavia.database.bbs;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    public class scorearticle
    {
        private com.ixvavia.database.scorearticle _scorearticle = new com.ixvavia.database.scorearticle();

        /// <summary>
        /// 获取条款信息
        /// </summary>
        /// <returns></returns>
        public xy_scorearticle GetFoot()
        {
            return _scorearticle.GetFoot();
        }
        public xy_scorearticle GetArticle()
        {
            return _scorearticle.GetArticle();
        }

        public string Append(System.Collections.Specialized.NameValueCollection form)
        {
            // The cache is cleared before the insert, so it is emptied even when the insert fails.
            XY.Cache.Clear();
            xy_scorearticle entity = new xy_scorearticle()
            {
                scorearticle = form["scorearticle"],
                key = "article",
            };
            long result = _scorearticle.Add<xy_scorearticle>(entity);
            if (result > 0)
            {
                return "200";
            }
            else
                return Lng.Lang("MSG-0085");
        }

        public string AppendFoot(System.Collections.Specialized.NameValueCollection form)
        {
            XY.Cache.Clear();
            // The text comes from the foot field, not from scorearticle as in Append.
            xy_scorearticle entity = new xy_scorearticle()
            {
                scorearticle = form["foot"],
                key = "foot",
            };
            long result = _scorearticle.Add<xy_scorearticle>(entity);
            if (result > 0)
            {
                return "200";
            }
            else
                return Lng.Lang("MSG-0085");
        }
    }
}
