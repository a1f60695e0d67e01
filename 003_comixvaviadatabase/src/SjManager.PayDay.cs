/*
 * Builds one day's payment totals, split into the twenty-four clock hours, by summing PayMoney
 * from dbo.xy_order. GetPayUser_Day doubles the quotes in the date text and passes the game and
 * server ids through ToSqlNumber, so only integer text or the keyword NULL is placed into the SQL.
 * It then picks one of four query variants based on which ids are given and hands the concatenated
 * text to GetDataSet. Each column is a separate scalar subquery with no outer FROM, so the query
 * yields one row of 24 values whether or not any orders match.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using com.ixvavia.model;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    public partial class SjManager
    {
        /// <summary>
        /// Returns the day's totals as one row of columns named 一 through 二十四, where the column at
        /// position k holds hour k-1. datetime should be date text with no time part, because each
        /// subquery appends " H:00:00.000" to it. gamename and servername are compared as numeric
        /// ids. "-1" means no filter on that id, and a null id removes both filters.
        /// </summary>
        public DataSet GetPayUser_Day(string datetime, string gamename, string servername)
        {
            // A null datetime is left as null, and C# string concatenation then puts nothing where
            // it would go.
            if (datetime != null)
            {
                // Doubles every single quote, so a quote inside the date text stays within the
                // '...' literal it is concatenated into instead of ending it.
                datetime = datetime.Replace("'", "''");
            }
            // Both ids must be non-null for any filter to apply. If either one is null, the final
            // else branch runs the unfiltered query, even when the other id is a real number.
            if (gamename != null && servername != null)
            {
                // After conversion, each id is either its original integer text or the literal
                // NULL. The "-1" checks below therefore compare that exact text. For example, "-1"
                // stays "-1", "abc" becomes "NULL", and "-01" stays "-01", which is not equal to
                // "-1" and so is used as a real filter value.
                gamename = ToSqlNumber(gamename);
                // The same conversion applies to the server id. Its result only matters in the
                // first branch, and in the second branch only its equality with "-1" is checked.
                servername = ToSqlNumber(servername);
                // The branch is chosen like this: if neither id is "-1", both are filtered. If the
                // game is set and the server is "-1", only the game is filtered. If the game is
                // "-1", there is no filter at all. A non-numeric id reaches this point as "NULL",
                // which is not "-1". It is then used as a filter, gameid=NULL matches no row in
                // SQL, and every column comes back 0.
                if (gamename != "-1" && servername != "-1")
                {
                    // Each subquery keeps orders whose PayTime falls in the same clock hour as
                    // that day's H:00 mark. datediff with HH counts hour boundaries crossed, so 0
                    // means the same hour. Example: PayTime 13:45 against the 13:00 mark gives 0
                    // and is counted in 十四. PayTime 14:05 gives -1 there and is counted in 十五
                    // instead. isnull turns the NULL SUM of an hour with no orders into 0.
                    return GetDataSet("select " +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0 ) 一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0) 二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0) 三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0) 四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0) 五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0) 六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0)七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0) 八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0) 九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0) 十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0) 十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0) 十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0) 十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0) 十四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0) 十五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0) 十六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0) 十七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0) 十八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0) 十九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0) 二十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0) 二十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0) 二十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0) 二十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0) 二十四");
                }
                else if (gamename != "-1" && servername == "-1")
                {
                    // The same 24 hourly sums with only the gameid filter, so orders from every
                    // server of that game are added together. Column order and names match the
                    // other branches, so callers can read the result by position whichever branch
                    // ran.
                    return GetDataSet("select " +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0 ) 一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0) 二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0) 三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0) 四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0) 五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0) 六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0)七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0) 八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0) 九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0) 十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0) 十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0) 十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0) 十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0) 十四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0) 十五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0) 十六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0) 十七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0) 十八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0) 十九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0) 二十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0) 二十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0) 二十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0) 二十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + "  and datediff(HH,PayTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0) 二十四");
                }
                else
                {
                    // Reached when gamename is "-1". The totals cover every order in the table for
                    // each hour, and servername is not used here even when it holds a specific id.
                    return GetDataSet("select " +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where   datediff(HH,PayTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0 ) 一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0) 二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0) 三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0) 四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0) 五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0) 六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0)七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0) 八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0) 九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0) 十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0) 十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0) 十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0) 十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0) 十四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0) 十五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0) 十六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0) 十七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0) 十八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0) 十九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0) 二十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0) 二十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0) 二十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0) 二十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0) 二十四");
                }
            }
            else
            {
                // Fallback when either id is null. The query text is the same as the unfiltered
                // branch above, so a null id gives the same totals as passing "-1" for the game.
                return GetDataSet("select " +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where   datediff(HH,PayTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0 ) 一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0) 二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0) 三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0) 四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0) 五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0) 六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0)七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0) 八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0) 九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0) 十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0) 十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0) 十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0) 十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0) 十四," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0) 十五," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0) 十六," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0) 十七," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0) 十八," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0) 十九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0) 二十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0) 二十一," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0) 二十二," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0) 二十三," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  datediff(HH,PayTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0) 二十四");
            }

        }

        /// <summary>
        /// Turns an id into text for direct insertion into SQL. It returns the input unchanged if
        /// it parses as a signed 64-bit integer, and otherwise returns the keyword NULL. Only a
        /// leading sign is allowed: whitespace, thousands separators and decimal points all fail,
        /// so " 5", "1,000" and "2.0" become NULL, as does any value outside long's range.
        /// Invariant culture keeps the sign rules the same whatever the server's locale is.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            // Receives the parsed value, which is never used. Only the success flag decides the
            // result.
            long number;
            // On success the original string is returned, not number.ToString(), so text such as
            // "+3" or "007" reaches the SQL as written. Both are still valid numeric literals
            // there.
            return long.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number) ? value : "NULL";
        }
    }
}
