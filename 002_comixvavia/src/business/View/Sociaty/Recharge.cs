/*
 * Records promotion recharges and searches recharge records. Add validates and quote-escapes an
 * array of values and runs a conditional INSERT through General. The search methods build a date
 * range, account, game and server filter from request parameters or strings and pass it to the
 * database Recharge held in _recharge. The list searches return records with count set; the
 * GetSeachTC variants return string arrays.
 */
using com.ixvavia.database;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;

namespace com.ixvavia.business.View.Sociaty
{
    public class Recharge
    {
        private com.ixvavia.database.Recharge _recharge = new com.ixvavia.database.Recharge();

        /// <summary>
        /// Positions in Add's values array that go into the SQL unquoted and so must parse as
        /// numbers.
        /// </summary>
        private static readonly int[] NumberFields = { 0, 1, 3, 4, 5, 6, 7 };

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL string, so it's
        /// becomes it''s; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only an optional leading sign, digits and one decimal point in invariant
        /// culture. "-12.5" passes, while " 5", "1,000", "1e3" and null fail, so only a plain
        /// number is concatenated.
        /// </summary>
        private static bool IsSqlNumber(string value)
        {
            decimal number;
            return decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// Expects at least 11 values. Positions 0, 1 and 3 to 7 hold the numeric Userid,
        /// Spread_ID, R_Money, GameID, ServerID, SPro and D_Money. Positions 2, 8, 9 and 10 hold
        /// the account, game name, server name and order number text.
        /// </summary>
        public string Add(string[] values)
        {
            if (NumberFields.Any(i => !IsSqlNumber(values[i])))
            {
                return Lng.Lang("MSG-0085");
            }
            // The insert runs only if no row has the order number in values[10], so a repeated
            // order affects 0 rows and gets the same failure message as a failed insert; DateTime
            // comes from XY.NowTime, not from values.
            string sqlEngine = "if not exists (select * from xy_Recharge where dingdan='" + SqlText(values[10]) + "') insert into xy_Recharge (Userid,Spread_ID,R_Account,R_Money,GameID,ServerID,SPro,D_Money,DateTime,GameName,ServerName,Dingdan) values(" + values[0].ToString() + "," + values[1].ToString() + ",'" + SqlText(values[2].ToString()) + "'," + values[3].ToString() + "," + values[4].ToString() + "," + values[5].ToString() + "," + values[6].ToString() + "," + values[7].ToString() + ",'" + XY.NowTime + "','" + SqlText(values[8].ToString()) + "','" + SqlText(values[9].ToString()) + "','" + SqlText(values[10].ToString()) + "')";
            Log.Info(String.Format("推广参数OK"));
            General g = new General();
            int effectCount = g.EngineSql(sqlEngine);

            Log.Info(String.Format("推广返回:{0}", effectCount));


            if (effectCount > 0)
            {
                return "200";
            }
            else
            {
               
                return Lng.Lang("MSG-0085");
            }
        }

        /// <summary>
        /// Passes only the sui query-string value with paging to the data layer's SeachQian.
        /// </summary>
        public IList<xy_Recharge> SeachQian(string id, HttpContext content, int pagesize, int index, out int count)
        {
            
            string sui = content.Request.QueryString["sui"];
            return _recharge.SeachQian(sui, pagesize, index, out count);
        }


        /// <summary>
        /// Without dates, the range runs from a fixed early start date through now. A given end
        /// date gets 23:59:59 appended so records from the whole end day are included.
        /// </summary>
        public IList<xy_Recharge> Seach(string id, HttpContext content, int pagesize, int index, out int count)
        {
            
            string account = content.Request.Params["account"];
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            else
            {
                t1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                // For an end date given as a bare day, the bound becomes that day at 23:59:59
                // instead of its first moment.
                t2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                t2 = XY.ToDateTime(DateTime.Now);
            }

           

            string gameid = content.Request.Params["compgame"];
            string serverid = content.Request.Params["compserver"];
            return _recharge.Seach(id, account, t1, t2, gameid, serverid, pagesize, index, out count);
        }

        /// <summary>
        /// Applies the same date defaults as the HttpContext Seach, with the account, dates, game
        /// and server passed in as strings.
        /// </summary>
        public IList<xy_Recharge> Seachc(string id, string acc, string addtime_start, string addtime_end, string gameid, string serverid, int pagesize, int index, out int count)
        {

            string account = acc;
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(addtime_start))
            {
                t1 = XY.ToDateTime(addtime_start);
            }
            else
            {
                t1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(addtime_end))
            {
                t2 = XY.ToDateTime(addtime_end + " 23:59:59");
            }
            else
            {
                t2 = XY.ToDateTime(DateTime.Now);
            }

       
            return _recharge.Seach(id, account, t1, t2, gameid, serverid, pagesize, index, out count);
        }


        public string[] GetSeachTCs(string id, string acc, string addtime_start, string addtime_end, string gameid, string serverid, int pagesize, int index, out int count)
        {

            string account = acc;
            DateTime? t1;
            t1 = null;
            // Null and empty both count as missing, the same test string.IsNullOrEmpty makes in
            // the other methods.
            if (addtime_start != "" && addtime_start != null)
            {
                t1 = XY.ToDateTime(addtime_start);
            }
            else
            {
                t1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? t2;
            t2 = null;
            if (addtime_end != "" && addtime_end != null)
            {
                t2 = XY.ToDateTime(addtime_end + " 23:59:59");
            }
            else
            {
                t2 = XY.ToDateTime(DateTime.Now);
            }

       
            return _recharge.GetSeachTC_QT(id, account, t1, t2, gameid, serverid, pagesize, index, out count);
        }

        /// <summary>
        /// 充值查询 - 个人中心
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetSeachTC(string id, HttpContext content, int pagesize, int index, out int count)
        {

            // Request.Params also covers the query string, form, cookies and server variables, so
            // a value can come from any of them.
            string account = content.Request.Params["account"];
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            else
            {
                t1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                t2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                t2 = XY.ToDateTime(DateTime.Now);
            }

            string gameid = content.Request.Params["compgame"];
            string serverid = content.Request.Params["compserver"];
            return _recharge.GetSeachTC_QT(id, account, t1, t2, gameid, serverid, pagesize, index, out count);
        }

        /// <summary>
        /// Unlike the HttpContext overloads, missing dates stay null here instead of defaulting,
        /// and the user id is converted to a string for the data layer.
        /// </summary>
        public IList<xy_Recharge> Seach(HttpRequest Request, int userid, int pagesize, int index, out int count)
        {
            string account = Request.Params["account"];
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                t2 = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }


            string gameid = Request.Params["compgame"];
            string serverid = Request.Params["compserver"];
            return _recharge.Seach(userid.ToString(), account, t1, t2, gameid, serverid, pagesize, index, out count);
        }


        /// <summary>
        /// Works like the HttpRequest Seach, using the id argument as the owner filter and reading
        /// game and server first.
        /// </summary>
        public IList<xy_Recharge> Seach_Admin(HttpRequest Request, int id, int pagesize, int index, out int count)
        {
            string gameid = Request.Params["compgame"];
            string serverid = Request.Params["compserver"];
            string account = Request.Params["account"];
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                t2 = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }
            return _recharge.Seach(id.ToString(), account, t1, t2, gameid, serverid, pagesize, index, out count);
        }

        /// <summary>
        /// Calls GetSeachTC rather than GetSeachTC_QT and passes the account before the user id;
        /// missing dates stay null.
        /// </summary>
        public string[] GetSeachTC_Admin(HttpRequest Request, int userid, int pagesize, int index, out int count)
        {

            string account = Request.Params["account"];
            DateTime? t1;
            t1 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                t1 = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? t2;
            t2 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                t2 = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }

            string gameid = Request.Params["compgame"];
            string serverid = Request.Params["compserver"];
            return _recharge.GetSeachTC(account, userid.ToString(), t1, t2, gameid, serverid, pagesize, index, out count);
        }
    }
}
