/*
 * Builds two one-row reporting queries as SQL text and runs each through GetDataSet, returning the
 * DataSet it produces. GetPayUser_Year sums PayMoney from dbo.xy_order for each of the twelve
 * months of a given year, optionally narrowed to a game or to one server of a game, with the
 * filter chosen from the two name arguments. GetUserZHL_Day gives, for each clock hour of one
 * date, the whole-number percentage of users added in that hour who have at least one xy_mygame
 * row. Both public methods pass each caller value through one of the two private helpers before
 * splicing it into the SQL, and neither reads or writes any field.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace com.ixvavia.database
{
    /// <summary>
    /// 数据库数据数量统计类
    /// </summary>
    public partial class SjManager
    {
        /// <summary>
        /// 游戏12个月每个月的充值流水
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet GetPayUser_Year(string year, string gamename, string servername)
        {
            // The year is only escaped, not quoted, because the query text already wraps it in a
            // literal such as '<year>-3-1'. The year must therefore be the bare year digits; any
            // extra text ends up inside every one of the twelve date literals. A null year stays
            // null, and C# string concatenation then inserts nothing, so the literal starts
            // directly with the month part.
            year = EscapeSqlText(year);
            // Both ids are built before the branch test, but the filtered queries use them only
            // when the matching name is non-null and not "-1". The bare NULL that QuoteSqlValue
            // gives for a null name therefore never reaches any of the queries below.
            string gameId = QuoteSqlValue(gamename);
            string serverId = QuoteSqlValue(servername);
            // A null for either name skips the filter logic entirely and goes to the unfiltered
            // query at the bottom. This holds even when the other name is a real value.
            if (gamename != null && servername != null)
            {
                // "-1" acts as the "all" marker for a name. Only these three cases are told apart.
                // Both names real filters by game and server. A real game with server "-1" filters
                // by game only. A game of "-1" filters by nothing, whatever the server is. For
                // example, gamename "-1" with servername "7" falls to the else branch and sums all
                // orders.
                if (gamename != "-1" && servername != "-1")
                {

                    // Each of the twelve columns is its own scalar subquery, so the result is one
                    // row whose columns 一 to 十二 stand for months 1 to 12. datediff(month, PayTime,
                    // year-m-1) = 0 keeps an order only when PayTime is in that same calendar
                    // month of that year. A payment in mid-March gives 0 against year-3-1 and 1
                    // against year-2-1, so it is counted only in column 三. SUM over no rows yields
                    // NULL, and isnull turns that month into 0.
                    return GetDataSet("select (select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-1-1'))=0) 一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-2-1'))=0) 二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-3-1'))=0) 三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-4-1'))=0) 四,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-5-1'))=0) 五,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-6-1'))=0) 六,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-7-1'))=0) 七,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-8-1'))=0) 八,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-9-1'))=0) 九,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-10-1'))=0) 十,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-11-1'))=0) 十一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and serverid=" + serverId + " and datediff(month,PayTime,Convert(date,'" + year + "-12-1'))=0) 十二");
                }
                else if (gamename != "-1" && servername == "-1")
                {
                    // This is the same twelve-month layout with the serverid condition removed, so
                    // every server of the chosen game is summed. It is reached only when
                    // servername is exactly "-1" and gamename is a real value.
                    return GetDataSet("select (select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-1-1'))=0) 一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-2-1'))=0) 二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-3-1'))=0) 三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-4-1'))=0) 四,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-5-1'))=0) 五,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-6-1'))=0) 六,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-7-1'))=0) 七,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-8-1'))=0) 八,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-9-1'))=0) 九,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-10-1'))=0) 十,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-11-1'))=0) 十一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gameId + " and datediff(month,PayTime,Convert(date,'" + year + "-12-1'))=0) 十二");
                }
                else
                {
                    // This query has no game or server condition and totals every order in each
                    // month. It is reached when gamename is "-1", even if servername names a
                    // specific server.
                    return GetDataSet("select (select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-1-1'))=0) 一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-2-1'))=0) 二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-3-1'))=0) 三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-4-1'))=0) 四,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-5-1'))=0) 五,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-6-1'))=0) 六,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-7-1'))=0) 七,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-8-1'))=0) 八,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-9-1'))=0) 九,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-10-1'))=0) 十,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-11-1'))=0) 十一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-12-1'))=0) 十二");
                }
            }
            else
            {
                // The SQL text here is the same as the gamename "-1" branch. It is reached when
                // either name is null, so a null name and "-1" give the same all-orders totals.
                return GetDataSet("select (select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-1-1'))=0) 一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-2-1'))=0) 二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-3-1'))=0) 三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-4-1'))=0) 四,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-5-1'))=0) 五,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-6-1'))=0) 六,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-7-1'))=0) 七,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-8-1'))=0) 八,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-9-1'))=0) 九,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-10-1'))=0) 十,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-11-1'))=0) 十一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(month,PayTime,Convert(date,'" + year + "-12-1'))=0) 十二");
            }

        }

        /// <summary>
        /// 用户转化率――24小时用户转化率
        /// </summary>
        /// <returns>返回DataSet</returns>
        public DataSet GetUserZHL_Day(string datetime)
        {
                // Only quotes are escaped here. The value is placed inside literals that append a
                // time, such as '<datetime> 5:00:00.000', so it must hold just the date part. A
                // value that already has a time would put two times in one literal. A null stays
                // null and adds nothing to the string, which leaves only the time in each literal.
                datetime = EscapeSqlText(datetime);
                // Returns one row with 24 columns. Column 一 is the hour starting at 1:00, up to
                // 二十三 at 23:00. The last column, 二十四, is the hour starting at 0:00 of the same
                // date, not of the next day. datediff(HH, AppendTime, ...) = 0 picks users whose
                // AppendTime falls in that clock hour. The numerator counts the distinct users
                // among them with xy_mygame rows, so one user with several rows counts once.
                // Multiplying by 100 before dividing keeps a whole percentage under integer
                // division: 7 users with a game out of 9 new users gives 700 / 9 = 77. NULLIF turns
                // a zero user count into NULL, so the division yields NULL instead of raising a
                // divide-by-zero error, and the outer ISNULL then reports 0 for that hour.
                return GetDataSet("select ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'"+datetime+" 1:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0),0)),0)一," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0),0)),0) 二," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0),0)),0)三," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0),0)),0)四," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0),0)),0)五," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0),0)),0)六," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0),0)),0)七," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0),0)),0)八," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0),0)),0)九," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0),0)),0)十," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0),0)),0)十一," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0),0)),0)十二," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0),0)),0)十三," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0),0)),0)十四, " +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0),0)),0)十五," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0),0)),0)十六," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0),0)),0)十七," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0),0)),0)十八," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0),0)),0)十九," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0),0)),0)二十," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0),0)),0)二十一," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0),0)),0)二十二," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0),0)),0)二十三," +
                    "ISNULL(((select COUNT (DISTINCT UserId) from dbo.xy_mygame where UserId in(select UserId  from xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0))*100)/(SELECT NULLIF((select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0),0)),0)二十四");
            
        }

        /// <summary>
        /// This helper is for text that goes inside a SQL literal whose quotes the query already
        /// supplies. It doubles each single quote so the value cannot end that literal early. For
        /// example, O'Neil becomes O''Neil, and the literal then reads as the one word O'Neil.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Null is passed through unchanged instead of throwing on Replace. The caller's later
            // concatenation then treats it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Unlike EscapeSqlText, this helper returns a complete SQL literal with its own quotes, so
        /// callers splice it in directly after an operator such as gameid=. For example, abc
        /// becomes 'abc' and a'b becomes 'a''b'.
        /// </summary>
        private static string QuoteSqlValue(string value)
        {
            // A null input yields the bare keyword NULL with no quotes, not the quoted text
            // 'NULL'. Any other input is escaped the same way as in EscapeSqlText and then wrapped
            // in single quotes.
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }
       
    }
}
