#region 描述
////////////////////////////////////////////////////////////////
// 功能描述:手机数据查询辅助类
/////////////////////////////////////////////////////////////
#endregion

using System;
using System.Data;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.database
{
    public partial class SjManager
    {
        /// <summary>
        /// 获取用户每天联运用户数ARUP数据
        /// </summary>
        public DataSet GetUserARUP_Day(string datetime, string gamename, string servername)
        {
            // The next three lines rewrite the inputs before any branch is chosen, so every later
            // test sees the rewritten values rather than what the caller passed. Each id is pasted
            // into the SQL text without quotes, as a bare number after gameid= or serverid=. The
            // datetime is pasted inside a quoted literal. The rewriting keeps each value within
            // those two shapes. A null id is left as null, and later that sends the call to the
            // unfiltered query in the outer else, whatever the other id holds.
            long number;
            // A game id is replaced by the SQL keyword NULL when it is not null, not "-1", and not
            // text that long.TryParse accepts. For example, "abc" gives gameid=NULL, while "12"
            // and "-5" pass through unchanged. Because "NULL" differs from "-1", such a value
            // still takes a filtered branch. Under SQL Server's default ANSI_NULLS setting,
            // gameid=NULL matches no row, so each SUM is NULL and isnull reports 0 for all 24
            // hours. With its default number style, long.TryParse also accepts leading and
            // trailing spaces, so " 12" is kept as written and still forms valid SQL.
            if (gamename != null && gamename != "-1" && !long.TryParse(gamename, out number)) gamename = "NULL";
            // This applies the same rewrite to the server id. Take a numeric game id with the
            // server id "xyz". The server becomes NULL and the single-server branch runs, so under
            // the default ANSI_NULLS setting the result is a row of zeros. That differs from the
            // game-wide totals that "-1" would have selected. A numeric server id with game "-1"
            // is not rewritten here and still falls through to the all-games query, as the branch
            // comments describe.
            if (servername != null && servername != "-1" && !long.TryParse(servername, out number)) servername = "NULL";
            // The datetime sits between single quotes in Convert(datetime,'...'), so each
            // apostrophe is doubled, which T-SQL reads back as one literal quote; "a'b" becomes
            // "a''b". The value must still be a date that SQL Server can convert once "
            // H:00:00.000" is appended, for example text shaped like yyyy-MM-dd. If the text
            // already carries a time part, or is not a date at all, the conversion fails and the
            // query raises an error instead of returning zeros. A null datetime is left alone here
            // and is concatenated as empty text.
            if (datetime != null) datetime = datetime.Replace("'", "''");
            // If either id is null, the filters are skipped and the report covers all paid orders,
            // whatever the other id holds. "-1" acts as the "all" marker for each id.
            if (gamename!=null && servername!=null)
            {
                // Both ids are given, so the report covers one server of one game. A server id
                // with game "-1" does not narrow anything and falls through to the all-games
                // branch.
                if (gamename != "-1" && servername != "-1")
                {
                    // This builds one SELECT of 24 scalar subqueries and hands it to GetDataSet,
                    // which gives a single row with columns 一 to 二十四. Each subquery sums PayMoney
                    // over rows with OnPay='true' for this game and server where datediff(HH,
                    // PayTime, <datetime> H:00) is 0. Because datediff counts hour boundaries
                    // crossed, 0 means the same date and clock hour. For example, a payment at
                    // 14:35 on that date is 0 hours from 14:00 and lands in 十四, but 1 hour from
                    // 15:00. isnull turns an hour with no rows, where SUM yields NULL, into 0.
                    return
               GetDataSet(
               "select isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 1:00:00.000'))=0)),0)一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 2:00:00.000'))=0)),0)二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 3:00:00.000'))=0)),0)三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 4:00:00.000'))=0)),0)四,isnull(((select SUM(PayMoney) from dbo.xy_order where  OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 5:00:00.000'))=0)),0)五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 6:00:00.000'))=0)),0)六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 7:00:00.000'))=0)),0)七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 8:00:00.000'))=0)),0)八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 9:00:00.000'))=0)),0)九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 10:00:00.000'))=0)),0)十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 11:00:00.000'))=0)),0)十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 12:00:00.000'))=0)),0)十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 13:00:00.000'))=0)),0)十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 14:00:00.000'))=0)),0)十四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 15:00:00.000'))=0)),0)十五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 16:00:00.000'))=0)),0)十六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 17:00:00.000'))=0)),0)十七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 18:00:00.000'))=0)),0)十八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 19:00:00.000'))=0)),0)十九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 20:00:00.000'))=0)),0)二十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 21:00:00.000'))=0)),0)二十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 22:00:00.000'))=0)),0)二十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 23:00:00.000'))=0)),0)二十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
               gamename +
               " and serverid=" + servername + " and datediff(HH,PayTime,Convert(datetime,'" + datetime +
               " 00:00:00.000'))=0)),0)二十四");
                }
                else if (gamename != "-1" && servername == "-1")
                {
                    // This is the game-only report. It uses the same 24-column layout and hour
                    // buckets as the branch above, but leaves out the serverid condition, so each
                    // column sums paid orders across every server of the game. For example, game
                    // "7" with server "-1" adds up all servers of game 7 hour by hour. A game id
                    // rewritten to "NULL" also lands here when the server is "-1", and then yields
                    // zeros. Columns 一 to 二十三 hold hours 1 to 23, while 二十四 holds 00:00 to 00:59
                    // of the same date, so the day's first hour comes last.
                    return
               GetDataSet(
                   "select isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" + gamename +
                   "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 1:00:00.000'))=0)),0)一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 2:00:00.000'))=0)),0)二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 3:00:00.000'))=0)),0)三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 4:00:00.000'))=0)),0)四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 5:00:00.000'))=0)),0)五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 6:00:00.000'))=0)),0)六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 7:00:00.000'))=0)),0)七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 8:00:00.000'))=0)),0)八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 9:00:00.000'))=0)),0)九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 10:00:00.000'))=0)),0)十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 11:00:00.000'))=0)),0)十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 12:00:00.000'))=0)),0)十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 13:00:00.000'))=0)),0)十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 14:00:00.000'))=0)),0)十四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 15:00:00.000'))=0)),0)十五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 16:00:00.000'))=0)),0)十六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 17:00:00.000'))=0)),0)十七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 18:00:00.000'))=0)),0)十八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 19:00:00.000'))=0)),0)十九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 20:00:00.000'))=0)),0)二十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 21:00:00.000'))=0)),0)二十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 22:00:00.000'))=0)),0)二十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 23:00:00.000'))=0)),0)二十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and gameid=" +
                   gamename + "" +
                   "  and datediff(HH,PayTime,Convert(datetime,'" + datetime +
                   " 00:00:00.000'))=0)),0)二十四");
                }
                else
                {
                    // Reached when the game is "-1", or the server id is not "-1" while the game
                    // is. The SQL has no gameid or serverid condition, so each column sums PayMoney
                    // over every xy_order row with OnPay='true' in that hour, as the filtered
                    // branches do. Columns and hour mapping match the filtered branches, with 二十四
                    // again covering 00:00 to 00:59.
                    return GetDataSet(
                        "select isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 1:00:00.000'))=0)),0)一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 2:00:00.000'))=0)),0)二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 3:00:00.000'))=0)),0)三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 4:00:00.000'))=0)),0)四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 5:00:00.000'))=0)),0)五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 6:00:00.000'))=0)),0)六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 7:00:00.000'))=0)),0)七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 8:00:00.000'))=0)),0)八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 9:00:00.000'))=0)),0)九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 10:00:00.000'))=0)),0)十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 11:00:00.000'))=0)),0)十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 12:00:00.000'))=0)),0)十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 13:00:00.000'))=0)),0)十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 14:00:00.000'))=0)),0)十四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 15:00:00.000'))=0)),0)十五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 16:00:00.000'))=0)),0)十六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 17:00:00.000'))=0)),0)十七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 18:00:00.000'))=0)),0)十八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 19:00:00.000'))=0)),0)十九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 20:00:00.000'))=0)),0)二十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 21:00:00.000'))=0)),0)二十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 22:00:00.000'))=0)),0)二十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 23:00:00.000'))=0)),0)二十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                        datetime +
                        " 00:00:00.000'))=0)),0)二十四");
                }
            }
            else
            {
                // Reached when gamename or servername is null. The SQL text is the same as the
                // branch above, so a null id and a "-1" id give the same all-games report. Only
                // datetime affects the result here. A null datetime turns into an empty string in
                // the concatenation, leaving just " H:00:00.000" for SQL Server to convert.
                return GetDataSet(
                "select isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 1:00:00.000'))=0)),0)一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 2:00:00.000'))=0)),0)二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 3:00:00.000'))=0)),0)三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 4:00:00.000'))=0)),0)四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 5:00:00.000'))=0)),0)五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 6:00:00.000'))=0)),0)六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 7:00:00.000'))=0)),0)七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 8:00:00.000'))=0)),0)八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 9:00:00.000'))=0)),0)九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 10:00:00.000'))=0)),0)十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 11:00:00.000'))=0)),0)十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 12:00:00.000'))=0)),0)十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 13:00:00.000'))=0)),0)十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 14:00:00.000'))=0)),0)十四,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 15:00:00.000'))=0)),0)十五,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 16:00:00.000'))=0)),0)十六,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 17:00:00.000'))=0)),0)十七,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 18:00:00.000'))=0)),0)十八,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 19:00:00.000'))=0)),0)十九,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 20:00:00.000'))=0)),0)二十,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 21:00:00.000'))=0)),0)二十一,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 22:00:00.000'))=0)),0)二十二,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 23:00:00.000'))=0)),0)二十三,isnull(((select SUM(PayMoney) from dbo.xy_order where OnPay='true' and datediff(HH,PayTime,Convert(datetime,'" +
                datetime + " 00:00:00.000'))=0)),0)二十四");
            }
        }
    }
}
