/*
 * Currency and score log searches for account pages. Each reads optional addtime_start and
 * addtime_end from the request, converts them with XY.ToDateTime, and passes them with paging to
 * the database StaLog, which returns the page and sets count.
 */
using com.ixvavia.database;
using com.ixvavia.model;
using System;
using System.Collections.Generic;

using System.Web;

namespace com.ixvavia.business.View.Account
{
    public class StaLog : Account
    {
        /// <summary>
        /// One database StaLog per instance, shared by both searches.
        /// </summary>
        private com.ixvavia.database.StaLog log = new com.ixvavia.database.StaLog();


        public IList<xy_currency_log> Seach(string userid, HttpContext content, int pagesize, int index, out int count)
        {
            DateTime? t1;
            t1 = null;
            // A missing or empty start leaves t1 null, and the end date is passed as parsed,
            // without the end-of-day time that the recharge searches append.
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                t2 = XY.ToDateTime(content.Request.Params["addtime_end"]);
            }
            return log.Seach(userid, t1, t2, pagesize, index, out count);
        }

        public IList<xy_score_log> SeachCha(string userid, string type, HttpContext content, int pagesize, int index, out int count)
        {
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                t2 = XY.ToDateTime(content.Request.Params["addtime_end"]);
            }
            return log.Seachcha(userid, t1, t2, pagesize, index, type,out count);
        }
    }
}
