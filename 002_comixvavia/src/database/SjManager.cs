/*
 * Builds SQL Server statistics queries over the registration table xy_user_fields and the order
 * table xy_order, and hands each one to GetDataSet. GetDataSet looks up XY.Cache under the XY.MD5
 * value of the SQL text and runs the query through _engine only when nothing is found. Every query
 * returns a single row whose columns are scalar subqueries: dashboard figures for today, this
 * week, this month and all time, or hourly, daily and monthly series for charts. Caller strings
 * are spliced into quoted SQL literals after EscapeSql, and game and server filters are first
 * parsed to int. The hourly, day-of-month and hourly-payment methods delete the cache entry for
 * their final SQL before calling GetDataSet, so it finds nothing and queries; GetSjManager and
 * GetResUser_Year delete nothing.
 */
using System;
using System.Linq;
using System.Data;

namespace com.ixvavia.database
{
    public partial class SjManager
    {
        /// <summary>
        /// 数据集合缓存30分钟
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
            // The key comes from the full SQL text, so two calls share a stored result only when
            // their SQL strings are identical character for character; any different spliced
            // parameter gives a different key.
            string key = XY.MD5(sql);
            object Obj = XY.Cache.Get(key);
            // A null from XY.Cache.Get is the miss path: the query runs, its DataSet is added
            // under the key, and that DataSet is returned.
            if (Obj == null)
            {
                DataSet temp = _engine.QueryDataSet(sql);
                // The TimeSpan is 0 hours, 30 minutes, 0 seconds, matching the 30-minute note on
                // this method.
                XY.Cache.Add(key, temp, new TimeSpan(0, 30, 0));
                try
                {
                    return temp;
                }
                catch
                {

                    return null;

                }
            }
            else
            {

                try
                {
                    // Hit path. If the object stored under this key is not a DataSet, the cast
                    // throws InvalidCastException, and the catch below turns that into a null
                    // result.
                    return (DataSet)Obj;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside the quoted SQL literal it is
        /// concatenated into; for example a'b becomes a''b. Null passes through as null, which
        /// string concatenation then treats as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //查询时间指标
        public DataSet GetSjManager()
        {
            // Each scalar subquery becomes one column of a single row. Period columns compare
            // AppendTime or PayTime with GETDATE() using datediff(DD, week or MONTH, ...)=0, that
            // is, the same calendar day, week or month as the server clock. The first-payer counts
            // keep only each user's lowest-ID order (id = min(ID) for that UserId), so a user is
            // counted at most once, in the period of that first order, and only if its PayResults
            // is none of the four excluded values. isnull(SUM(...),0) yields 0 when nothing
            // matches; the last three sums (dxyhcz, zxyhcz, yxyhcz) use plain sum and yield NULL.
            string sql =
                " select (select COUNT(*) from dbo.xy_user_fields where datediff(DD,AppendTime,GETDATE())=0) jtxzcyh,(select COUNT(*) from xy_order t1 where id=(select min(ID) from xy_order t2 where t1.UserId=t2.UserId) and datediff(DD,PayTime,GETDATE())=0 and PayResults<>'补单成功' and PayResults<>'补单失败' and PayResults<>'后台补单' and PayResults<>'未充值') jtxzcyh,"
                + "( select isnull(SUM(PayMoney),0) from dbo.xy_order where  OnPay=1 and datediff(DD,PayTime,GETDATE())=0)jtczje,"
                + "(select COUNT(*) from dbo.xy_user_fields where datediff(week,AppendTime,GETDATE())=0) bzxzcyh,(select COUNT(*) from xy_order t1 where id=(select min(ID) from xy_order t2 where t1.UserId=t2.UserId) and datediff(week,PayTime,GETDATE())=0 and PayResults<>'补单成功' and PayResults<>'补单失败' and PayResults<>'后台补单' and PayResults<>'未充值') jtxzcyh,"
                + "( select isnull(SUM(PayMoney),0) from dbo.xy_order where  OnPay=1 and datediff(week,PayTime,GETDATE())=0) bzczrc,"
                + "( select COUNT(*) from dbo.xy_user_fields where datediff(MONTH,AppendTime,GETDATE())=0) byxzcyh,(select COUNT(*) from xy_order t1 where id=(select min(ID) from xy_order t2 where t1.UserId=t2.UserId) and datediff(MONTH,PayTime,GETDATE())=0 and PayResults<>'补单成功' and PayResults<>'补单失败' and PayResults<>'后台补单' and PayResults<>'未充值') jtxzcyh,"
                + "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  OnPay=1 and datediff(MONTH,PayTime,GETDATE())=0)byczje,"
                + "(select COUNT(*) from dbo.xy_user_fields) ljzcyh,(select COUNT(*) from xy_order o1 where id=(select min(ID) from xy_order o2 where o1.UserId=o2.UserId) and PayResults='已充值') ljczrc,"
                + "( select isnull(SUM(PayMoney),0) from dbo.xy_order where PayResults='已充值') ljczje,"
                + "( select isnull(SUM(PayMoney),0) from dbo.xy_order where  PayResults='已充值' and datediff(DD,PayTime,GETDATE())=0)dtczsum,"
                + "(select isnull(SUM(PayMoney),0) from dbo.xy_order where PayResults='已充值' and datediff(WEEK,PayTime,GETDATE())=0) yzczsum,"
                + "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  PayResults='已充值' and datediff(MONTH,PayTime,GETDATE())=0) dyczsum,"
                + "(select isnull(SUM(PayMoney),0) from dbo.xy_order where  PayResults='已充值') czSum,"
                + "(select sum(PayMoney) from xy_order t1 inner join xy_user_fields t2  on t1.UserId=t2.UserId where datediff(day,t1.PayTime,GETDATE())=0 and datediff(day,t2.AppendTime,GETDATE())=0 and t1.PayResults<>'补单成功' and t1.PayResults<>'补单失败' and t1.PayResults<>'后台补单' and t1.PayResults<>'未充值') dxyhcz,"
                + "(select sum(PayMoney) from xy_order t1 inner join xy_user_fields t2  on t1.UserId=t2.UserId where datediff(week,t1.PayTime,GETDATE())=0 and datediff(week,t2.AppendTime,GETDATE())=0 and t1.PayResults<>'补单成功' and t1.PayResults<>'补单失败' and t1.PayResults<>'后台补单' and t1.PayResults<>'未充值') zxyhcz,"
                + "(select sum(PayMoney) from xy_order t1 inner join xy_user_fields t2  on t1.UserId=t2.UserId where datediff(month,t1.PayTime,GETDATE())=0 and datediff(month,t2.AppendTime,GETDATE())=0 and t1.PayResults<>'补单成功' and t1.PayResults<>'补单失败' and t1.PayResults<>'后台补单' and t1.PayResults<>'未充值') yxyhcz";
            // The SQL text is constant, so every call computes the same cache key, and nothing is
            // deleted first. GetDataSet therefore returns the stored result whenever XY.Cache
            // still holds one.
            DataSet ds = GetDataSet(sql);
            return ds;
        }
        //新增会员统计图表
        public DataSet GetResUser_Day(string datetime)
        {
            // datetime should hold only a date part. Each column appends a clock time to it and
            // counts users whose AppendTime is in the same hour, because datediff(HH,...) is 0
            // only within one hour boundary. Example: a registration at 13:45 gives 0 against
            // 13:00 and 1 against 14:00, so it is counted in column 十三. Column 二十四 uses 00:00, so
            // it counts the first hour of that same date, not the following midnight.
            datetime = EscapeSql(datetime);
            string sql = "select (select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0 ) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0 ) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0 ) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0 ) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0 ) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0 ) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0 )七,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0 ) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0 ) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0 ) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0 ) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0 ) 十二,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0 ) 十三,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0 ) 十四,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0 ) 十五,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0 ) 十六,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0 ) 十七,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0 ) 十八,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0 ) 十九,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0 ) 二十,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0 ) 二十一,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0 ) 二十二,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0 ) 二十三,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 00:00:00.000'))=0 ) 二十四";
            //清除缓存
            XY.Cache.Delete(XY.MD5(sql));
            // The entry under this exact SQL's key was just deleted, so GetDataSet takes its miss
            // path, queries, and stores the new result. The delete must stay before this call and
            // use the identical sql string; otherwise GetDataSet could return a result stored by
            // an earlier call.
            DataSet ds = GetDataSet(sql);
            return ds;
        }
        /// <summary>
        /// Returns one row of day columns for the given month. Columns 一 to 二十八 always query days 1
        /// to 28. The branches below either query the remaining real days or pad with literal 0, so
        /// each recognised month yields 31 columns. Month is matched as an exact string "1" to
        /// "12"; a value such as "01" matches no branch and yields only 28 columns.
        /// </summary>
        public DataSet GetResUser_Month(string year, string month)
        {
            // Year and month are escaped separately and joined with a hyphen. Each day column
            // appends "-d" to this, giving literals of the form year-month-day that Convert(date,
            // ...) parses.
            string yearmonth = EscapeSql(year) + "-" + EscapeSql(month);
            string sql =
                "select (select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-1'))=0 ) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-2'))=0 ) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-3'))=0 ) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-4'))=0 ) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-5'))=0 ) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-6'))=0 ) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-7'))=0 ) 七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-8'))=0 ) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-9'))=0 ) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-10'))=0 ) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-11'))=0 ) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-12'))=0 ) 十二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-13'))=0 ) 十三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-14'))=0 ) 十四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-15'))=0 ) 十五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-16'))=0 ) 十六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-17'))=0 ) 十七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-18'))=0 ) 十八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-19'))=0 ) 十九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-20'))=0 ) 二十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-21'))=0 ) 二十一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-22'))=0 ) 二十二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-23'))=0 ) 二十三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-24'))=0 ) 二十四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-25'))=0 ) 二十五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-26'))=0 ) 二十六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-27'))=0 ) 二十七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                yearmonth + "-28'))=0 ) 二十八";
            // Months with 31 days add three queried columns, 二十九 to 三十一.
            if (month == "1" || month == "3" || month == "5" || month == "7" || month == "8" || month == "10" ||
                month == "12")
            {
                sql =
                    sql + ",(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                    yearmonth + "-29'))=0 ) 二十九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                    yearmonth + "-30'))=0 ) 三十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                    yearmonth + "-31'))=0 ) 三十一";
            }
            // Months with 30 days query days 29 and 30 and add a literal 0 for day 31, so the row
            // still has 31 values.
            if (month == "4" || month == "6" || month == "9" || month == "11")
            {
                sql =
                    sql + ",(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                    yearmonth + "-29'))=0 ) 二十九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                    yearmonth + "-30'))=0 ) 三十,0";
            }
            // Leap-year rule: divisible by 4 but not by 100, or divisible by 400. A year divisible
            // by 400 takes this branch; one divisible by 100 but not by 400 does not. Because &&
            // short-circuits, Convert.ToInt32 runs only when month is "2", and it throws
            // FormatException if year is not an integer string.
            if (month == "2" && ((Convert.ToInt32(year) % 4 == 0 && Convert.ToInt32(year) % 100 != 0) || Convert.ToInt32(year) % 400 == 0))
            {
                sql =
                    sql + ",(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" +
                    yearmonth + "-29'))=0 ) 二十九,0,0";
            }
            // A non-leap February has no day 29, so all three trailing columns are literal 0.
            if (month == "2" && !((Convert.ToInt32(year) % 4 == 0 && Convert.ToInt32(year) % 100 != 0) || Convert.ToInt32(year) % 400 == 0))
            {
                sql = sql + ",0,0,0";
            }
            //清除缓存
            XY.Cache.Delete(XY.MD5(sql));
            // The delete above uses sql after the month branches have extended it, so its key
            // matches the one GetDataSet computes here.
            DataSet ds = GetDataSet(sql);
            return ds;
        }
        /// <summary>
        /// Builds twelve columns, one per month of year. Each compares AppendTime with the first of
        /// that month using datediff(month,...)=0, which is 0 for any date in the same calendar
        /// month. A null year returns null without building or running a query. No cache entry is
        /// deleted here, so a result already stored for the same year can be returned on later
        /// calls.
        /// </summary>
        public DataSet GetResUser_Year(string year)
        {
            if (year != null)
            {
                year = EscapeSql(year);
                DataSet ds =
                    GetDataSet(
                        "select (select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-1-1'))=0 ) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-2-1'))=0 ) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-3-1'))=0 ) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-4-1'))=0 ) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-5-1'))=0 ) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-6-1'))=0 ) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-7-1'))=0 ) 七,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-8-1'))=0 ) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-9-1'))=0 ) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-10-1'))=0 ) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-11-1'))=0 ) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" +
                        year + "-12-1'))=0 ) 十二");
                return ds;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Sums PayMoney from xy_order by hour for one date, using the same hour buckets as
        /// GetResUser_Day (column 二十四 is the 00:00 hour of that date). isnull(SUM,0) makes hours
        /// with no orders 0 rather than NULL. zt filters on Staus unless it is 全部账单. gamename and
        /// servername filter gameid and serverid only when they parse as integers.
        /// </summary>
        public DataSet GetPayUser_Day(string datetime, string gamename, string servername, string zt)
        {
            // j holds the status condition and h the game and server conditions. Both begin with "
            // and" so they can follow the 1=1 in each subquery, and each stays empty when its
            // filter is not applied.
            string j = "";
            string h = "";
            int gameId;
            int serverId;
            datetime = EscapeSql(datetime);
            // Any zt other than the literal 全部账单 adds the status filter. A null zt also passes
            // this test, and EscapeSql(null) concatenates as empty, which produces Staus=''.
            if (zt != "全部账单")
            {
                j = " and Staus='" + EscapeSql(zt) + "'";
            }
            // "-1", null and non-numeric text leave the game filter off. Only the parsed int is
            // concatenated, so the appended text is digits alone; for example "7" gives " and
            // gameid=7".
            if (gamename != "-1" && gamename != null && int.TryParse(gamename, out gameId))
            {
                h = h + " and gameid=" + gameId;
            }
            // Same rule for servername. With both filters set, h reads " and gameid=7 and
            // serverid=3".
            if (servername != "-1" && servername != null && int.TryParse(servername, out serverId))
            {
                h = h + " and serverid=" + serverId;
            }
            // In each of the 24 subqueries, h follows 1=1 and j follows the hour test. The filters
            // are identical across columns, so the columns differ only in the hour they compare.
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
            // Each combination of date and filters produces different SQL text and so a different
            // cache key. The delete above removes only the key for this exact combination before
            // GetDataSet queries.
            DataSet ds = GetDataSet(sql);
            return ds;
        }

    }
}
