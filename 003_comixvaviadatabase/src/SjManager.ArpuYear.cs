/*
 * Builds a one-row monthly revenue report for a calendar year by summing PayMoney over paid rows
 * of dbo.xy_order. GetUserARUP_Year picks one of three filter scopes from its arguments: one game
 * and server, one game on every server, or every order. It then splices the normalized numbers
 * into a single SQL text and hands it to GetDataSet. ToNumber is applied to every caller-supplied
 * value before it reaches the SQL text. A value that does not parse stops the method before any
 * query is sent.
 */
using System;
using System.Linq;
using System.Data;
using System.Globalization;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;
using System.Data.SqlClient;
using System.Data.OleDb;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database
{
    public partial class SjManager
    {
        /// <summary>
        /// Each SjManager instance gets its own engine from EngineFactory when it is constructed.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// Normalizes an integer string by parsing it as a long with invariant culture and printing
        /// it back, so " +0042 " becomes "42". Text that is not an integer throws FormatException,
        /// a value outside the long range throws OverflowException, and null throws
        /// ArgumentNullException. Only digits and an optional minus sign can reach the SQL.
        /// </summary>
        private static string ToNumber(string value)
        {
            return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns a DataSet whose single row has twelve columns, named with the Chinese numerals
        /// for one through twelve, each holding that month's total. "-1" in gamename or servername
        /// means no filter on that column. A null in either argument means no filter on either
        /// column.
        /// </summary>
        public System.Data.DataSet GetUserARUP_Year(string year, string gamename, string servername)
        {
            // The year is parsed before any branch, so an invalid year throws even when no game or
            // server filter is used.
            string strYear = ToNumber(year);
            DataSet ds;

            // If either argument is null, control falls to the final else, which totals every
            // order and skips the game and server checks.
            if (gamename != null && servername != null)
            {
                if (gamename != "-1" && servername != "-1")
                {
                    // Game and server are parsed only in the branch that uses them. A non-numeric
                    // value passed together with "-1" elsewhere is therefore never parsed and
                    // never throws.
                    gamename = ToNumber(gamename);
                    servername = ToNumber(servername);
                    // Each of the twelve scalar subqueries keeps rows whose PayTime falls in the
                    // same calendar month as its literal, because datediff(month, PayTime,
                    // literal) is 0 only then. For year 2023, the third column compares against
                    // '2023-3-1 3:00:00.000'. A late-March payment gives 0 and is summed, while an
                    // April payment gives -1 and is left out. The time of day in each literal has
                    // no effect on a month difference. isnull turns the NULL SUM of an empty month
                    // into 0, so every column always holds a number.
                    ds = GetDataSet("select " +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-1-1 1:00:00.000'))=0)),0)一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-2-1 2:00:00.000'))=0)),0)二," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-3-1 3:00:00.000'))=0)),0)三," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-4-1 4:00:00.000'))=0)),0)四," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-5-1 5:00:00.000'))=0)),0)五," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-6-1 6:00:00.000'))=0)),0)六," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-7-1 7:00:00.000'))=0)),0)七," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-8-1 8:00:00.000'))=0)),0)八," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-9-1 9:00:00.000'))=0)),0)九," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-10-1 10:00:00.000'))=0)),0)十," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-11-1 11:00:00.000'))=0)),0)十一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + " and serverid=" + servername + " and datediff(month,PayTime,Convert(datetime,'" + strYear + "-12-1 12:00:00.000'))=0)),0)十二");
                    return ds;
                }
                else if (gamename != "-1" && servername == "-1")
                {
                    // Game given, server "-1": only gameid is filtered, so the totals cover every
                    // server of that game.
                    gamename = ToNumber(gamename);
                    ds = GetDataSet("select " +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-1-1 1:00:00.000'))=0)),0)一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-2-1 2:00:00.000'))=0)),0)二," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-3-1 3:00:00.000'))=0)),0)三," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-4-1 4:00:00.000'))=0)),0)四," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-5-1 5:00:00.000'))=0)),0)五," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-6-1 6:00:00.000'))=0)),0)六," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-7-1 7:00:00.000'))=0)),0)七," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-8-1 8:00:00.000'))=0)),0)八," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-9-1 9:00:00.000'))=0)),0)九," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-10-1 10:00:00.000'))=0)),0)十," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-11-1 11:00:00.000'))=0)),0)十一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename + "  and datediff(month,PayTime,Convert(datetime,'" + strYear + "-12-1 12:00:00.000'))=0)),0)十二");
                    return ds;
                }
                else
                {
                    // Reached when gamename is "-1", whatever servername is. No gameid or serverid
                    // condition is added, so the server value is ignored here.
                    ds = GetDataSet("select " +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-1-1 1:00:00.000'))=0)),0)一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-2-1 2:00:00.000'))=0)),0)二," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-3-1 3:00:00.000'))=0)),0)三," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-4-1 4:00:00.000'))=0)),0)四," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-5-1 5:00:00.000'))=0)),0)五," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-6-1 6:00:00.000'))=0)),0)六," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-7-1 7:00:00.000'))=0)),0)七," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-8-1 8:00:00.000'))=0)),0)八," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-9-1 9:00:00.000'))=0)),0)九," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-10-1 10:00:00.000'))=0)),0)十," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-11-1 11:00:00.000'))=0)),0)十一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-12-1 12:00:00.000'))=0)),0)十二");
                    return ds;
                }
            }
            else
            {
                // Same unfiltered query as the branch above, used when either argument is null.
                ds = GetDataSet("select " +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-1-1 1:00:00.000'))=0)),0)一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-2-1 2:00:00.000'))=0)),0)二," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-3-1 3:00:00.000'))=0)),0)三," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-4-1 4:00:00.000'))=0)),0)四," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-5-1 5:00:00.000'))=0)),0)五," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-6-1 6:00:00.000'))=0)),0)六," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-7-1 7:00:00.000'))=0)),0)七," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-8-1 8:00:00.000'))=0)),0)八," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-9-1 9:00:00.000'))=0)),0)九," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-10-1 10:00:00.000'))=0)),0)十," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-11-1 11:00:00.000'))=0)),0)十一," +
"isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true'   and datediff(month,PayTime,Convert(datetime,'" + strYear + "-12-1 12:00:00.000'))=0)),0)十二");
                return ds;
            }
        }
    }
}
