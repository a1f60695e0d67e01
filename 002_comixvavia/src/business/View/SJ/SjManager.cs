/*
 * Reporting layer for statistics pages. Each method reads date and filter parameters from the
 * request, fills in defaults from the current date, and returns the DataSet from the matching
 * database.SjManager query. Daily reports default the date when it is null, monthly reports
 * default year and month together only when both are null, and yearly reports default the year.
 * The pay reports also forward compgame, compserver and a status filter zt that falls back to the
 * finished value. Values read here are handed to the database layer as text without format checks.
 */
using System;
using System.Data;
using System.Web;
using com.ixvavia.database;

namespace com.ixvavia.business.View.SJ
{
    public class SjManager
    {
        #region 各种数据统计信息
        /// <summary>
        /// The single database helper used by every method.
        /// </summary>
        private com.ixvavia.database.SjManager _SjManager = new database.SjManager();
        public DataSet GetSjManager()
        {
            return _SjManager.GetSjManager();
        }
        public DataSet GetResUser_Day(HttpContext content)
        {
            string datetime = content.Request.Params["datetime"];
            // Only null is replaced, so an empty datetime passes through as "". This default uses
            // the fixed eight-digit yyyyMMdd form, while the other daily methods default with
            // ToShortDateString, whose form depends on the server culture.
            if (datetime == null) datetime = DateTime.Now.ToString("yyyyMMdd");
            return _SjManager.GetResUser_Day(datetime);
        }
        public DataSet GetResUser_Day(string datetime)
        {
            if (datetime == null) datetime = DateTime.Now.ToString("yyyyMMdd");
            return _SjManager.GetResUser_Day(datetime);
        }
        public DataSet GetResUser_Month(HttpContext content)
        {
            string year = content.Request.Params["year"];
            string month = content.Request.Params["month"];
            // The default applies only when both are missing. If only month is given, year stays
            // null and is passed on as null.
            if (year == null && month == null)
            {
                year = DateTime.Now.Year.ToString();
                month = DateTime.Now.Month.ToString();
            }
            return _SjManager.GetResUser_Month(year, month);
        }
        public DataSet GetResUser_Month(string datetime)
        {
            // Convert.ToDateTime turns a null string into DateTime.MinValue, which gives year "1"
            // and month "1", and it throws FormatException on text it cannot parse. Month has no
            // leading zero, so March becomes "3".
            string year = Convert.ToDateTime(datetime).Year.ToString();
            string month = Convert.ToDateTime(datetime).Month.ToString();
            if (year == null && month == null)
            {
                year = DateTime.Now.Year.ToString();
                month = DateTime.Now.Month.ToString();
            }
            return _SjManager.GetResUser_Month(year, month);
        }
        public DataSet GetResUser_Year(HttpContext content)
        {
            string year = content.Request.Params["year"];
            if (year == null)
            {
                year = DateTime.Now.Year.ToString();
            }
            return _SjManager.GetResUser_Year(year);
        }
        /// <summary>
        /// 充值玩家列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetPayUser_Day(string datetime)
        {
            if (datetime == null)
            {
                datetime = DateTime.Now.ToShortDateString();
            }
            // Fixed filters: "-1" for both game and server, and the finished value for zt.
            return _SjManager.GetPayUser_Day(datetime,"-1","-1","已完结");
        }
        public DataSet GetPayUser_Day(HttpContext content)
        {
            string datetime = content.Request.Params["datetime"];
            if (datetime == null)
            {
                datetime = DateTime.Now.ToShortDateString();
            }
            string compgame =content.Request.Params["compgame"];
            string compserver =  content.Request.Params["compserver"];
            string zt = content.Request.Params["zt"];
            // zt is checked with IsNullOrEmpty, so an empty value is replaced too, unlike datetime
            // above, which is replaced only when null.
            if (string.IsNullOrEmpty(zt))
            {
                zt = "已完结";
            }
            return _SjManager.GetPayUser_Day(datetime, compgame, compserver, zt);
        }

        /// <summary>
        /// 获取月充值用户
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public DataSet GetPayUser_Month(string datetime)
        {
            // Same parsing as GetResUser_Month(string), so a null datetime reports on year 1,
            // month 1.
            string year = Convert.ToDateTime(datetime).Year.ToString();
            string month = Convert.ToDateTime(datetime).Month.ToString();
            return _SjManager.GetPayUser_Month(year, month, "-1", "-1", "已完结");
        }
        public DataSet GetPayUser_Month(HttpContext content)
        {
            string year = content.Request.Params["year"];
            string month = content.Request.Params["month"];
            if (year == null && month == null)
            {
                year = DateTime.Now.Year.ToString();
                month = DateTime.Now.Month.ToString();
            }
            // compgame and compserver are forwarded as read, null when absent; the string overload
            // passes "-1" instead.
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            string zt = content.Request.Params["zt"];
            if (string.IsNullOrEmpty(zt))
            {
                zt = "已完结";
            }
            return _SjManager.GetPayUser_Month(year, month, compgame, compserver, zt);
        }
        public DataSet GetPayUser_Year(HttpContext content)
        {
            string year = content.Request.Params["year"];
            if (year == null)
            {
                year = DateTime.Now.Year.ToString();
            }
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            string zt = content.Request.Params["zt"];
            if (string.IsNullOrEmpty(zt))
            {
                zt = "已完结";
            }
            return _SjManager.GetPayUser_Year(year, compgame, compserver, zt);
        }
        /// <summary>
        /// 转换量数据
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public DataSet GetUserZHL_Day(HttpContext content)
        {
            // Takes only the date; no game, server or status filter is forwarded.
            string datetime = content.Request.Params["datetime"];
            if (datetime == null)
            {
                datetime = DateTime.Now.ToShortDateString();
            }
            return _SjManager.GetUserZHL_Day(datetime);
        }
        public DataSet GetUserZHL_Month(HttpContext content)
        {
            string year = content.Request.Params["year"];
            string month = content.Request.Params["month"];
            if (year == null && month == null)
            {
                year = DateTime.Now.Year.ToString();
                month = DateTime.Now.Month.ToString();
            }
            return _SjManager.GetUserZHL_Month(year, month);
        }
        public DataSet GetUserZHL_Year(HttpContext content)
        {
            string year = content.Request.Params["year"];
            if (year == null)
            {
                year = DateTime.Now.Year.ToString();
            }
            return _SjManager.GetUserZHL_Year(year);
        }
        /// <summary>
        /// 流失情况
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public DataSet GetUserLSQK(HttpContext content)
        {
            // Defaults to the current short date, and GetUserFFL below follows the same rule.
            string datetime = content.Request.Params["datetime"];
            if (datetime == null)
            {
                datetime = DateTime.Now.ToShortDateString();
            }
            return _SjManager.GetUserLSQK(datetime);
        }
        public DataSet GetUserFFL(HttpContext content)
        {
            string datetime = content.Request.Params["datetime"];
            if (datetime == null)
            {
                datetime = DateTime.Now.ToShortDateString();
            }
            return _SjManager.GetUserFFL(datetime);
        }
        public DataSet GetUserARUP_Day(HttpContext content)
        {
            string datetime = content.Request.Params["datetime"];
            if (datetime == null)
            {
                datetime = DateTime.Now.ToShortDateString();
            }
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            // The ARUP queries forward game and server filters but no status filter.
            return _SjManager.GetUserARUP_Day(datetime, compgame, compserver);
        }
        public DataSet GetUserARUP_Month(HttpContext content)
        {
            string year = content.Request.Params["year"];
            string month = content.Request.Params["month"];
            if (year == null && month == null)
            {
                year = DateTime.Now.Year.ToString();
                month = DateTime.Now.Month.ToString();
            }
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            // Month is passed before year here, the reverse of the other monthly calls, so this
            // order must match the parameters of database.SjManager.GetUserARUP_Month.
            return _SjManager.GetUserARUP_Month(month, year, compgame, compserver);
        }
        public DataSet GetUserARUP_Year(HttpContext content)
        {
            string year = content.Request.Params["year"];
            if (year == null)
            {
                year = DateTime.Now.Year.ToString();
            }
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            return _SjManager.GetUserARUP_Year(year, compgame, compserver);
        }
        #endregion
    }
}
