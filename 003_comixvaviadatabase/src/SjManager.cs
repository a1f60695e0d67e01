/*
 * Builds the admin dashboard figures for user registrations and orders by sending fixed SQL Server
 * queries through one shared path. Every public method assembles a single SQL string and hands it
 * to GetDataSet, which looks the text up in XY.Cache under a key computed with XY.MD5 from the
 * whole SQL string, and only calls _engine.QueryDataSet when XY.Cache.Get gives back null. Each
 * query returns a single row of scalar subqueries, either grand totals or one count per hour, day
 * or month. The trend columns are named with Chinese numerals starting at 一 for the first bucket,
 * so column position, not the SQL time value, identifies the bucket.
 */
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;

namespace com.ixvavia.database {
	public partial class SjManager {
		/// <summary>
		/// 查询指定的数据集
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
        public virtual System.Data.DataSet GetDataSet(string sql)
        {
            //首先判断查询是否在缓存中存在
            string key = XY.MD5(sql);

            // The key comes from the exact SQL text, so two calls share an entry only when their
            // strings match character for character; each distinct date argument gets its own
            // entry.
            object obj = XY.Cache.Get(key);
            // A null from XY.Cache.Get is treated as a miss and leads to a database query.
            if (obj == null)
            {
                // The result is passed to XY.Cache.Add with TimeSpan(0, 30, 0), which is 0 hours,
                // 30 minutes and 0 seconds. When a later call finds it there, the figures describe
                // the database at the moment of this query, not at the moment of that later call.
                System.Data.DataSet ds = _engine.QueryDataSet(sql);
                //写入缓存
                XY.Cache.Add(key, ds, new System.TimeSpan(0, 30, 0));

                try
                {
                    return ds;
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
                    // The cast throws if whatever XY.Cache.Get returned under this key is not a
                    // DataSet. The catch turns that into a null return, so callers must be ready
                    // for null.
                    return (System.Data.DataSet)obj;
                }
                catch
                {
                    return null;
                }
            }


        }
        #region 后台页面首页数据加载

        /// <summary>
        /// Returns one row of 16 columns covering today, this week, this month and all time. For
        /// each span it gives new rows in xy_user_fields by AppendTime, the order count in xy_order
        /// by PayTime, and the sum of PayMoney. The last four columns repeat the four PayMoney sums
        /// under other aliases.
        /// </summary>
        public System.Data.DataSet GetSjManager()
        {
            // datediff(unit, x, GETDATE())=0 keeps rows in the same calendar day, week or month as
            // the server clock. In SQL Server, DATEDIFF with week counts Sunday boundaries
            // whatever DATEFIRST is. isnull turns an empty SUM into 0, while COUNT already gives 0
            // on no rows.
            System.Data.DataSet ds = GetDataSet(" select (select COUNT(*) from dbo.xy_user_fields where datediff(DD,AppendTime,GETDATE())=0) jtxzcyh,(select count(*) from dbo.xy_order where datediff(DD,PayTime,GETDATE())=0) jtczrc,(select isnull(SUM(PayMoney),0) from dbo.xy_order where datediff(DD,PayTime,GETDATE())=0)jtczje,(select COUNT(*) from dbo.xy_user_fields where datediff(week,AppendTime,GETDATE())=0) bzxzcyh,(select count(*) from dbo.xy_order where datediff(week,PayTime,GETDATE())=0) bzczrc,(select isnull(SUM(PayMoney),0) from dbo.xy_order where datediff(week,PayTime,GETDATE())=0)bzczje,(select COUNT(*) from dbo.xy_user_fields where datediff(MONTH,AppendTime,GETDATE())=0) byxzcyh,(select count(*) from dbo.xy_order where datediff(MONTH,PayTime,GETDATE())=0) byczrc,(select isnull(SUM(PayMoney),0) from dbo.xy_order where datediff(MONTH,PayTime,GETDATE())=0)byczje,(select COUNT(*) from dbo.xy_user_fields) ljzcyh,(select count(*) from dbo.xy_order) ljczrc,(select isnull(SUM(PayMoney),0) from dbo.xy_order)ljczje,(select isnull(SUM(PayMoney),0) from dbo.xy_order where datediff(DD,PayTime,GETDATE())=0)dtczsum,(select isnull(SUM(PayMoney),0) from dbo.xy_order where datediff(WEEK,PayTime,GETDATE())=0) yzczsum,(select isnull(SUM(PayMoney),0) from dbo.xy_order where datediff(MONTH,PayTime,GETDATE())=0) dyczsum,(select isnull(SUM(PayMoney),0) from dbo.xy_order)czSum");
            return ds;
        }
        #endregion

        #region 后台用户注册走势
        /// <summary>
        /// datetime should be a date string SQL Server can convert, for example in the form
        /// yyyy-M-d. The method appends " H:00:00.000" for each H from 0 to 23 and counts rows
        /// whose AppendTime lies in that same hour, so column 一 is hour 0 and 二十四 is hour 23.
        /// </summary>
        public System.Data.DataSet GetResUser_Day(string datetime)
        {
            // Doubling single quotes keeps the value inside the SQL string literal it is pasted
            // into. A null argument stays null and concatenates as an empty date part.
            datetime = datetime == null ? null : datetime.Replace("'", "''");
            System.Data.DataSet ds = GetDataSet("select (select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 0:00:00.000'))=0) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 1:00:00.000'))=0) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 2:00:00.000'))=0) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 3:00:00.000'))=0) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 4:00:00.000'))=0) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 5:00:00.000'))=0) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 6:00:00.000'))=0)七,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 7:00:00.000'))=0) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 8:00:00.000'))=0) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 9:00:00.000'))=0) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 10:00:00.000'))=0) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 11:00:00.000'))=0) 十二,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 12:00:00.000'))=0) 十三,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 13:00:00.000'))=0) 十四,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 14:00:00.000'))=0) 十五,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 15:00:00.000'))=0) 十六,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 16:00:00.000'))=0) 十七,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 17:00:00.000'))=0) 十八,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 18:00:00.000'))=0) 十九,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 19:00:00.000'))=0) 二十,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 20:00:00.000'))=0) 二十一,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 21:00:00.000'))=0) 二十二,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 22:00:00.000'))=0) 二十三,(select COUNT(*) from dbo.xy_user_fields where datediff(HH,AppendTime,Convert(datetime,'" + datetime + " 23:00:00.000'))=0) 二十四");
            return ds;
        }
        /// <summary>
        /// Builds "year-month" and appends "-d" for each day. The result always has 31 columns
        /// after 一, so a chart can read the same shape for every month. The month string must be
        /// exactly "2" for February to take the first branch.
        /// </summary>
        public System.Data.DataSet GetResUser_Month(string year, string month)
        {
            // Escaping happens after concatenation, so quotes in either argument are doubled. A
            // null year or month concatenates as an empty string.
            string strTime = (year + "-" + month).Replace("'", "''");
            System.Data.DataSet ds;
            // The February branch never writes a literal for day 29 or later. Converting a date
            // such as year-2-30 would fail, so those days are reached by offset instead.
            if (month == "2")
            {
                // 二十九 counts rows that fall in the same month as the 1st and lie exactly 28 days
                // after it, which is the 29th. In a non-leap year that offset lands on March 1 and
                // fails the month test, giving 0. The trailing 0,0 are unnamed constant columns
                // that pad the row to 31 values.
                ds = GetDataSet("select (select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-1'))=0) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-2'))=0) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-3'))=0) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-4'))=0) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-5'))=0) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-6'))=0) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-7'))=0) 七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-8'))=0) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-9'))=0) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-10'))=0) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-11'))=0) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-12'))=0) 十二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-13'))=0) 十三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-14'))=0) 十四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-15'))=0) 十五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-16'))=0) 十六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-17'))=0) 十七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-18'))=0) 十八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-19'))=0) 十九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-20'))=0) 二十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-21'))=0) 二十一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-22'))=0) 二十二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-23'))=0) 二十三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-24'))=0) 二十四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-25'))=0) 二十五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-26'))=0) 二十六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-27'))=0) 二十七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-28'))=0) 二十八,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-1'))=0 and datediff(day,Convert(date,'" + strTime + "-1'),AppendTime)=28) 二十九,0,0");
                return ds;
            }
            else
            {
                // Days 1–30 are converted as literals, which assumes day 30 exists. 三十一 uses the
                // same offset trick as February: 30 days after the 1st while still in the same
                // month. In a 30-month that offset is the 1st of the next month, so the column is
                // 0 rather than an invalid date conversion.
                ds = GetDataSet("select (select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-1'))=0) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-2'))=0) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-3'))=0) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-4'))=0) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-5'))=0) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-6'))=0) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-7'))=0) 七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-8'))=0) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-9'))=0) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-10'))=0) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-11'))=0) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-12'))=0) 十二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-13'))=0) 十三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-14'))=0) 十四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-15'))=0) 十五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-16'))=0) 十六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-17'))=0) 十七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-18'))=0) 十八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-19'))=0) 十九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-20'))=0) 二十,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-21'))=0) 二十一,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-22'))=0) 二十二,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-23'))=0) 二十三,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-24'))=0) 二十四,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-25'))=0) 二十五,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-26'))=0) 二十六,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-27'))=0) 二十七,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-28'))=0) 二十八,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-29'))=0) 二十九,(select COUNT(*) from dbo.xy_user_fields where datediff(day,AppendTime,Convert(date,'" + strTime + "-30'))=0) 三十,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-1'))=0 and datediff(day,Convert(date,'" + strTime + "-1'),AppendTime)=30) 三十一");
                return ds;
            }
        }
        /// <summary>
        /// Returns one row of 12 counts, one per calendar month of the given year. Each month m
        /// compares AppendTime with the literal year-m-1 by datediff(month, …)=0.
        /// </summary>
        public System.Data.DataSet GetResUser_Year(string year)
        {
            string strTime = year == null ? null : year.Replace("'", "''");
            // The switch has one special case: a null year returns null without building or
            // running any query. Every other value, including an empty string, goes to the default
            // branch.
            switch (strTime)
            {
                case null:
                    return null;
                default:
                    // For a year Y, the literals run from Y-1-1 to Y-12-1. Only the month boundary
                    // of each literal matters, so every row registered on any day of month m lands
                    // in column m.
                    System.Data.DataSet ds = GetDataSet("select (select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-1-1'))=0) 一,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-2-1'))=0) 二,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-3-1'))=0) 三,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-4-1'))=0) 四,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-5-1'))=0) 五,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-6-1'))=0) 六,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-7-1'))=0) 七,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-8-1'))=0) 八,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-9-1'))=0) 九,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-10-1'))=0) 十,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-11-1'))=0) 十一,(select COUNT(*) from dbo.xy_user_fields where datediff(month,AppendTime,Convert(date,'" + strTime + "-12-1'))=0) 十二");
                    return ds;
            }
        }
        #endregion
    }
}
