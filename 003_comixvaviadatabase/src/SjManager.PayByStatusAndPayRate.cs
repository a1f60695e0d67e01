// The members that 002's copy of SjManager (002 src/database/SjManager.cs, SjManager.PayMonthAndYear.cs, SjManager.PayRate.cs) adds to
// this class, called by 002 business/View/SJ/SjManager.cs: the payment statistics filtered by order
// status and the pay-rate figure. 002's copy stays out of its build (a partial class cannot span two
// assemblies); its lines are taken over here unchanged.
using System;
using System.Data;

namespace com.ixvavia.database
{
    public partial class SjManager
    {
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds one row of hourly payment sums for a day, with the same 24-column hour layout as
        /// GetResUser_Day. Each empty hour yields 0 through isnull.
        /// </summary>
        public DataSet GetPayUser_Day(string datetime, string gamename, string servername, string zt)
        {
            string j = "";
            string h = "";
            int gameId;
            int serverId;
            datetime = EscapeSql(datetime);
            // The status "全部账单" applies no status filter. Any other value, including null, adds a
            // Staus equality filter.
            if (zt != "全部账单")
            {
                j = " and Staus='" + EscapeSql(zt) + "'";
            }
            // Game and server filters are added only for values that parse as integers, and "-1"
            // means no filter. The parsed int is spliced in rather than the raw text, so a value
            // that does not parse is ignored.
            if (gamename != "-1" && gamename != null && int.TryParse(gamename, out gameId))
            {
                h = h + " and gameid=" + gameId;
            }
            if (servername != "-1" && servername != null && int.TryParse(servername, out serverId))
            {
                h = h + " and serverid=" + serverId;
            }
            // The string "where 1=1" lets the optional " and ..." filters in h be appended without
            // a check for whether a previous condition exists.
            string sql =
                "select (select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and  datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 1:00:00.000'))=0 " + j + ") 一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 2:00:00.000'))=0 " + j + ") 二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 3:00:00.000'))=0 " + j + ") 三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 4:00:00.000'))=0 " + j + ") 四,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 5:00:00.000'))=0 " + j + ") 五,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 6:00:00.000'))=0 " + j + ") 六,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 7:00:00.000'))=0 " + j + ")七,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 8:00:00.000'))=0 " + j + ") 八,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 9:00:00.000'))=0 " + j + ") 九,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 10:00:00.000'))=0 " + j + ") 十,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 11:00:00.000'))=0 " + j + ") 十一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 12:00:00.000'))=0 " + j + ") 十二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 13:00:00.000'))=0 " + j + ") 十三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 14:00:00.000'))=0 " + j + ") 十四,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 15:00:00.000'))=0 " + j + ") 十五,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 16:00:00.000'))=0 " + j + ") 十六,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 17:00:00.000'))=0 " + j + ") 十七,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 18:00:00.000'))=0 " + j + ") 十八,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 19:00:00.000'))=0 " + j + ") 十九,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 20:00:00.000'))=0 " + j + ") 二十,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 21:00:00.000'))=0 " + j + ") 二十一,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 22:00:00.000'))=0 " + j + ") 二十二,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 23:00:00.000'))=0 " + j + ") 二十三,(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1  " + h + " and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 00:00:00.000'))=0 " + j + ") 二十四";
            //清除缓存
            XY.Cache.Delete(XY.MD5(sql));
            // The cache entry for this SQL was removed just above, so the sums are always read
            // fresh. Different filter combinations give different SQL text and so separate cache
            // keys.
            DataSet ds = GetDataSet(sql);
            return ds;
        }

        //月


        /// <summary>
        /// 取充值统计月明细
        /// </summary> 
        public DataSet GetPayUser_Month(string year, string month, string gamename, string servername, string zt)
        {
            // Year and month are used as given, with no zero padding. For example, "2023" and "7"
            // give "2023-7", and adding "-15" forms the date text "2023-7-15" for Convert(date,
            // ...). An empty year or month leaves a string SQL Server cannot convert.
            string d = SqlText(year) + "-" + SqlText(month);
            string ztf = "";
            // The status "全部账单" means no status filter, so orders of every status are summed.
            if (zt != "全部账单")
            {
                ztf = " and Staus='" + SqlText(zt) + "'";
            }
            string glt = "";
            // "-1", empty and null all mean no game filter. Any other text goes through SqlInt, so
            // a non-integer becomes "gameid=NULL", which matches no rows and makes every total 0.
            if (gamename != "-1" && gamename != "" && gamename != null)
            { glt = glt + " and gameid=" + SqlInt(gamename); }
            // The server filter follows the same rule as the game filter and is independent of it.
            // A server can be given without a game.
            if (servername != "-1" && servername != "" && servername != null)
            { glt = glt + " and serverid=" + SqlInt(servername); }
            // "where 1=1" lets each optional filter be appended as " and ...". datediff(day,
            // ...)=0 matches every PayTime on that calendar day, whatever its time of day. Columns
            // are named by the day written in Chinese numerals.
            string str11 = "select (select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-1'))=0 " + ztf + ") 一," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-2'))=0 " + ztf + ") 二," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-3'))=0 " + ztf + ") 三," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-4'))=0 " + ztf + ") 四," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-5'))=0 " + ztf + ") 五," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-6'))=0 " + ztf + ") 六," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-7'))=0 " + ztf + ") 七," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-8'))=0 " + ztf + ") 八," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-9'))=0 " + ztf + ") 九," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-10'))=0 " + ztf + ") 十," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-11'))=0 " + ztf + ") 十一," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-12'))=0 " + ztf + ") 十二," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-13'))=0 " + ztf + ") 十三," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-14'))=0 " + ztf + ") 十四," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-15'))=0 " + ztf + ") 十五," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-16'))=0 " + ztf + ") 十六," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-17'))=0 " + ztf + ") 十七," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-18'))=0 " + ztf + ") 十八," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-19'))=0 " + ztf + ") 十九," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-20'))=0 " + ztf + ") 二十," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-21'))=0 " + ztf + ") 二十一," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-22'))=0 " + ztf + ") 二十二," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-23'))=0 " + ztf + ") 二十三," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-24'))=0 " + ztf + ") 二十四," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-25'))=0 " + ztf + ") 二十五," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-26'))=0 " + ztf + ") 二十六," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-27'))=0 " + ztf + ") 二十七," +
                             "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-28'))=0 " + ztf + ") 二十八";

            // Month is compared as text, so "07" or " 7" matches none of these branches. Then the
            // row keeps only the 28 columns built above, with no padding.
            if (month == "1" || month == "3" || month == "5" || month == "7" || month == "8" || month == "10" || month == "12")
            {
                str11 = str11 + ",(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-29'))=0 " + ztf + ") 二十九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-30'))=0 " + ztf + ") 三十," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-31'))=0 " + ztf + ") 三十一";
            }
            if (month == "4" || month == "6" || month == "9" || month == "11")
            {
                // A 30-day month adds days 29 and 30 plus one unnamed zero column, which keeps the
                // count at 31.
                str11 = str11 + ",(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-29'))=0 " + ztf + ") 二十九," +
                        "(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-30'))=0 " + ztf + ") 三十,0";
            }
            // Only a year divisible by 4 and not by 100 gets day 29 here; for example 2024 does
            // and 2100 does not. Convert.ToInt32 throws on a non-numeric year, and only when month
            // is "2", because the && stops before it for other months.
            if (month == "2" && (Convert.ToInt32(year) % 4 == 0 && Convert.ToInt32(year) % 100 != 0))
            {
                str11 = str11 + ",(select isnull(SUM(PayMoney),0) from dbo.xy_order where 1=1 " + glt + " and datediff(day,PayTime,Convert(date,'" + d + "-29'))=0 " + ztf + ") 二十九,0,0";
            }
            // A February always gets zero-filled columns so that every month returns the same 31
            // columns. A non-leap February gets three zeros for days 29 to 31, and a leap one gets
            // two zeros after day 29.
            if (month == "2" && !(Convert.ToInt32(year) % 4 == 0 && Convert.ToInt32(year) % 100 != 0))
            {
                str11 = str11 + ",0,0,0";
            }
            // The cache key is the MD5 of the exact query text. Any change to how the query is
            // built also changes which entry this removes.
            XY.Cache.Delete(XY.MD5(str11));
            // The result is one row. Each column is the sum for one day, and a day with no orders
            // reads 0 because of isnull.
            DataSet ds = GetDataSet(str11);
            return ds;
        }

        //年
        /// <summary>
        /// 取充值统计年明细
        /// </summary> 
        public DataSet GetPayUser_Year(string year, string gamename, string servername, string zt)
        {
            string ztf = "";
            if (zt != "全部账单")
            {
                ztf = " and Staus='" + SqlText(zt) + "'";
            }
            // If either the game or the server is null, both filters are dropped and the year
            // covers all orders, filtered only by status.
            if (gamename != null && servername != null)
            {
                string d = SqlText(year);
                // Here SqlInt runs before the "-1" checks. An empty or non-integer value becomes
                // "NULL" rather than "-1", so it takes the filtered branches and yields zero
                // totals.
                gamename = SqlInt(gamename);
                servername = SqlInt(servername);
                // Both game and server are set, so each month is summed for that one server of
                // that one game.
                if (gamename != "-1" && servername != "-1")
                {
                    // datediff(month, ...)=0 matches every PayTime in the same calendar month as
                    // the first of month m in the given year.
                    string str11 = "select (select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-1-1'))=0 " + ztf + ") 一," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-2-1'))=0 " + ztf + ") 二," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-3-1'))=0 " + ztf + ") 三," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-4-1'))=0 " + ztf + ") 四," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-5-1'))=0 " + ztf + ") 五," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-6-1'))=0 " + ztf + ") 六," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-7-1'))=0 " + ztf + ") 七," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-8-1'))=0 " + ztf + ") 八," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-9-1'))=0 " + ztf + ") 九," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-10-1'))=0 " + ztf + ") 十," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-11-1'))=0 " + ztf + ") 十一," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(date,'" + d + "-12-1'))=0 " + ztf + ") 十二";
                    DataSet ds = GetDataSet(str11);
                    return ds;
                }
                else if (gamename != "-1" && servername == "-1")
                {
                    string str11 = "select (select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-1-1'))=0 " + ztf + ") 一," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-2-1'))=0 " + ztf + ") 二," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-3-1'))=0 " + ztf + ") 三," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-4-1'))=0 " + ztf + ") 四," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-5-1'))=0 " + ztf + ") 五," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-6-1'))=0 " + ztf + ") 六," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-7-1'))=0 " + ztf + ") 七," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-8-1'))=0 " + ztf + ") 八," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-9-1'))=0 " + ztf + ") 九," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-10-1'))=0 " + ztf + ") 十," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-11-1'))=0 " + ztf + ") 十一," +
                    "(select isnull(SUM(PayMoney),0) from dbo.xy_order where gameid=" + gamename + " and datediff(month,PayTime,Convert(date,'" + d + "-12-1'))=0 " + ztf + ") 十二";
                    DataSet ds = GetDataSet(str11);
                    return ds;
                }
                else
                {
                    // This branch is reached when the game is "-1", whatever the server is. A
                    // server given without a game is therefore ignored, unlike in the monthly
                    // report.
                    string str11 = "select (select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-1-1'))=0 " + ztf + ") 一," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-2-1'))=0 " + ztf + ") 二," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-3-1'))=0 " + ztf + ") 三," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-4-1'))=0 " + ztf + ") 四," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-5-1'))=0 " + ztf + ") 五," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-6-1'))=0 " + ztf + ") 六," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-7-1'))=0 " + ztf + ") 七," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-8-1'))=0 " + ztf + ") 八," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-9-1'))=0 " + ztf + ") 九," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-10-1'))=0 " + ztf + ") 十," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-11-1'))=0 " + ztf + ") 十一," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-12-1'))=0 " + ztf + ") 十二";
                    DataSet ds = GetDataSet(str11);
                    return ds;
                }
            }
            else
            {
                // The year has no numeric check here. A non-numeric year only fails when SQL
                // Server converts the date text.
                string d = SqlText(year);
                string str11 = "select (select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-1-1'))=0 " + ztf + ") 一," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-2-1'))=0 " + ztf + ") 二," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-3-1'))=0 " + ztf + ") 三," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-4-1'))=0 " + ztf + ") 四," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-5-1'))=0 " + ztf + ") 五," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-6-1'))=0 " + ztf + ") 六," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-7-1'))=0 " + ztf + ") 七," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-8-1'))=0 " + ztf + ") 八," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-9-1'))=0 " + ztf + ") 九," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-10-1'))=0 " + ztf + ") 十," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-11-1'))=0 " + ztf + ") 十一," +
                               "(select isnull(SUM(PayMoney),0) from dbo.xy_order where " +
                               "datediff(month,PayTime,Convert(date,'" + d + "-12-1'))=0 " + ztf + ") 十二";
                DataSet ds = GetDataSet(str11);
                return ds;
            }

        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string literal. Null becomes
        /// empty text, so a null year or month produces an unconvertible date string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the integer in invariant form, or the literal NULL when parsing fails. For
        /// example, "12" gives "12" and "abc" gives "NULL". Leading and trailing spaces are
        /// accepted by int.TryParse and dropped.
        /// </summary>
        private static string SqlInt(string value)
        {
            int n;
            return int.TryParse(value, out n) ? n.ToString(System.Globalization.CultureInfo.InvariantCulture) : "NULL";
        }

        public DataSet GetUserFFL(string datetime)
        {
            string safeTime = (datetime ?? "").Replace("'", "''");
            DataSet dt = GetDataSet("select isnull((select count(distinct userid) from dbo.xy_order where PayTime<'" + safeTime + "'),0)ffrs,isnull((select COUNT(*) from dbo.xy_user_fields where AppendTime<'" + safeTime + "'),0) zrs,isnull(((select count(distinct userid) from dbo.xy_order where PayTime<'" + safeTime + "')*100/nullif((select COUNT(*) from dbo.xy_user_fields where AppendTime<'" + safeTime + "'),0)),0)ffl");
            return dt;
        }

    }
}
