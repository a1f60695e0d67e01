/*
 * Turns web request parameters into filter arguments for the database-layer tg_Recharge queries,
 * and stores recharge rows as SQL text. Most query methods read query-string or form values from
 * the passed HttpContext or HttpRequest, fill in missing dates, and hand everything to the
 * matching method on the _recharge field, which also fills the out count. Add checks the numeric
 * slots of its values array against NumberFields. Only then does it build an insert guarded by an
 * existence check on the order number, and it reports success as "200". Methods that take an
 * HttpRequest or end in _Admin leave absent dates null instead of filling defaults.
 */
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.ixvavia.business.View.Sociaty
{
    /// <summary>
    /// Apart from _recharge, the class keeps no state; each call reads its filters from the context
    /// it is given, so one instance can serve any number of successive queries.
    /// </summary>
    public class tg_Recharge
    {
        /// <summary>
        /// The name is fully qualified because this class is also called tg_Recharge, and an
        /// unqualified name here would refer to itself. Every query method delegates to this one
        /// object, which is created with the instance and never reassigned.
        /// </summary>
        private com.ixvavia.database.tg_Recharge _recharge = new com.ixvavia.database.tg_Recharge();

        /// <summary>
        /// Positions in the Add values array that are written into the SQL without quotes, so each
        /// must parse as a number. Positions 2, 8, 9 and 12 are text; they are quoted and escaped
        /// through SqlText instead, which means the array needs at least 13 entries.
        /// </summary>
        private static readonly int[] NumberFields = { 0, 1, 3, 4, 5, 6, 7, 10, 11 };

        /// <summary>
        /// Doubles every single quote so the value can sit between quotes in a SQL literal, for
        /// example O'Neil becomes O''Neil. A null stays null, and string concatenation then writes
        /// nothing between the surrounding quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 添加套现表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public string Add(string[] values)
        {
            // The loop returns at the first position that does not parse, before any SQL is built.
            // A values array shorter than 12 entries throws IndexOutOfRangeException here rather
            // than returning the message.
            foreach (int i in NumberFields)
            {
                decimal number;
                // The parse uses NumberStyles.Float with the invariant culture, so "12.50", "-3"
                // and "1e3" pass, while "1,000" (no thousands separators allowed) and "12,5"
                // (comma as decimal mark) fail. A null entry also fails. The parsed number is
                // discarded; the original string is what goes into the SQL.
                if (!decimal.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    // The same message key is returned here and at the end of the method, so a
                    // caller cannot tell a bad number from a failed insert. Only the literal "200"
                    // signals success.
                    return Lng.Lang("MSG-0085");
                }
            }
            // The "if not exists" guard keys on values[12], which is also written to the Dingdan
            // column. A second call with an order number already in the table inserts nothing.
            // Column-to-value mapping: Userid=0, Spread_ID=1, R_Account=2, R_Money=3, GameID=4,
            // ServerID=5, SPro=6, D_Money=7, GameName=8, ServerName=9, Dingdan=12, SProEr=10,
            // D_MoneyEr=11. DateTime comes from XY.NowTime, not from the array.
            string sql = "if not exists (select * from tg_Recharge where dingdan='" + SqlText(values[12]) + "') insert into tg_Recharge (Userid,Spread_ID,R_Account,R_Money,GameID,ServerID,SPro,D_Money,DateTime,GameName,ServerName,Dingdan,SProEr,D_MoneyEr) values(" + values[0].ToString() + "," + values[1].ToString() + ",'" + SqlText(values[2]) + "'," + values[3].ToString() + "," + values[4].ToString() + "," + values[5].ToString() + "," + values[6].ToString() + "," + values[7].ToString() +
            ",'" + XY.NowTime + "','" + SqlText(values[8]) + "','" + SqlText(values[9]) + "','" + SqlText(values[12]) + "'," + values[10].ToString() + "," + values[11].ToString() + ")";
            // Reached only after every numeric slot has passed, so this log line marks that
            // validation succeeded.
            Log.Info(string.Format("推广参数OK"));
            // The result decides success below. Any count above zero counts as success, so a
            // skipped duplicate insert ends in the failure message.
            int reCount = new com.ixvavia.database.General().EngineSql(sql);
            Log.Info(string.Format("推广返回:{0}", reCount));
            if (reCount > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// Looks up the moshi value of the gongzi row for the given user id. When several rows
        /// match, only the first is used.
        /// </summary>
        public string leixing(string ids)
        {
            string sql = "select moshi from gongzi where userid=" + XY.ToInt(ids) + "";
            string a = "";
            try
            {
                // When no row matches, Rows[0] throws and the catch turns that into an empty
                // string. A database NULL also becomes an empty string, because DBNull.ToString()
                // returns "".
                a = new com.ixvavia.database.General().GetDataTable(sql).Rows[0][0].ToString();
            }
            catch
            {
                a = "";
            }
            return a;
        }
        /// <summary>
        /// 查询套现
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<com.ixvavia.model.tg_Recharge> SeachQian(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            // Reads "sui" from the query string only, not from posted form fields, unlike the
            // other methods, which use Params. An absent key passes null on to the data layer
            // together with the paging values.
            string sui = content.Request.QueryString["sui"];

            return _recharge.SeachQian(sui, pagesize, index, out count);
        }

        /// <summary>
        /// 查询分成
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public System.Data.DataSet Seach_fen(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {


            // Request.Params merges query string, form, cookies and server variables, so these
            // keys can arrive from a GET link or a POSTed form alike. An absent key yields null.
            string ren = content.Request.Params["account"];
            string compzhuang = content.Request.Params["zhuang"];//新注册的人数

            // This method reads the headcount range start from "str_ren", whereas Seach and the
            // statistics methods read "sta_ren"; a form feeding this method must use this key.
            string staren = content.Request.Params["str_ren"];
            string endren = content.Request.Params["end_ren"];//开始结束人数

            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额

            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["str_fen"];//开始结束分成

            // The index argument the caller passed is replaced by the "pg" request value. Any
            // result below 1 is raised to 1, so page numbering starts at 1.
            index = XY.ToInt(content.Request.Params["pg"]);
            if (index < 1) { index = 1; }

            DateTime? addtime_start = null;
            // IsNullOrEmpty treats an absent key and an empty field the same, so a blank
            // start-date box falls back to the fixed start date below.
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime_start = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            else
            {
                addtime_start = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime_end = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                // Appending " 23:59:59" makes a bare date from a date picker cover the whole end
                // day. Without it, rows later than midnight on that day would drop out of the
                // range.
                addtime_end = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                // With no end date given, the range runs up to the moment of the request.
                addtime_end = XY.ToDateTime(DateTime.Now);
            }

            string ame = content.Request.Params["compgame"];//游戏
            string ser = content.Request.Params["compserver"];//服务器

            // Argument order matters to the data layer: id, account, new-registration filter, date
            // range, headcount range, share range, then money range, then paging.
            return _recharge.Seach_fen(id, ren, compzhuang, addtime_start, addtime_end, staren, endren, startfen, endfen, startqian, endqian, pagesize, index, out count);
        }

        /// <summary>
        /// 查询提现
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<com.ixvavia.model.tg_Recharge> Seach(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {

            // Reads the common set of filters: account, order number, game and server ids, plus
            // headcount, money and share ranges. The share range comes from "str_fen" and
            // "end_fen".
            string account = content.Request.Params["account"];
            string dingdan = content.Request.Params["dingdan"];
            string addtime_start = content.Request.Params["addtime_start"];
            string addtime_end = content.Request.Params["addtime_end"];
            string compgame = content.Request.Params["gameid"];
            string compserver = content.Request.Params["serverid"];
            string sta = content.Request.Params["sta_ren"];
            string staend = content.Request.Params["end_ren"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["str_fen"];//开始结束分成

            DateTime? addtime1 = null;
            // The date defaults work as in Seach_fen: a missing start falls back to a fixed early
            // date, a missing end to now, and a given end is stretched to 23:59:59.
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            // The ranges go to the data layer in the order headcount, share, money, then dates,
            // then game and server.
            return _recharge.Seach(id, account, dingdan, sta, staend, startfen, endfen, startqian, endqian, addtime1, addtime2, compgame, compserver, pagesize, index, out count);

        }

        /// <summary>
        /// 查询内测
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ji"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public System.Data.DataSet SeachNeichong(string id, int ji, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            // Besides the shared filters, this method reads "moshi" as a mode, "Select1" as a
            // further selector and "sta_bili"/"end_bili" as a ratio range. Its share-range start
            // comes from "sta_fen", not "str_fen".
            string account = content.Request.Params["account"];
            string dingdan = content.Request.Params["dingdan"];
            string leix = content.Request.Params["moshi"];
            string addtime_start = content.Request.Params["addtime_start"];
            string addtime_end = content.Request.Params["addtime_end"];
            string compgame = content.Request.Params["gameid"];
            string compserver = content.Request.Params["serverid"];
            string sele = content.Request.Params["Select1"];
            string start1 = content.Request.Params["sta_bili"];
            string end1 = content.Request.Params["end_bili"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["sta_fen"];//开始结束分成

            DateTime? addtime1 = null;
            // The date checks use the locals read above, which hold the same Params values, so the
            // result matches the methods that re-read Params.
            if (!string.IsNullOrEmpty(addtime_start))
            {
                addtime1 = XY.ToDateTime(addtime_start);
            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(addtime_end))
            {
                addtime2 = XY.ToDateTime(addtime_end + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            // Calls SeachNeicha, passing the mode and ji right after id and the Select1 value just
            // before paging.
            return _recharge.SeachNeicha(id, leix, ji, account, dingdan, startfen, endfen, start1, end1, startqian, endqian, addtime1, addtime2, compgame, compserver, sele, pagesize, index, out count);

        }


        /// <summary>
        /// Same inputs and date handling as SeachNeichong, minus the "moshi" and "Select1" filters.
        /// It returns the DataSet built by SeachDateSet.
        /// </summary>
        public System.Data.DataSet Seachc(string id, int ji, System.Web.HttpContext content, int pagesize, int index, out int count)
        {

            // The share range again uses "sta_fen"/"end_fen", and the ratio range uses
            // "sta_bili"/"end_bili".
            string account = content.Request.Params["account"];
            string dingdan = content.Request.Params["dingdan"];
            string addtime_start = content.Request.Params["addtime_start"];
            string addtime_end = content.Request.Params["addtime_end"];
            string compgame = content.Request.Params["gameid"];
            string compserver = content.Request.Params["serverid"];
            string start1 = content.Request.Params["sta_bili"];
            string end1 = content.Request.Params["end_bili"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["sta_fen"];//开始结束分成

            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(addtime_start))
            {
                addtime1 = XY.ToDateTime(addtime_start);
            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(addtime_end))
            {
                addtime2 = XY.ToDateTime(addtime_end + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            return _recharge.SeachDateSet(id, ji, account, dingdan, startfen, endfen, start1, end1, startqian, endqian, addtime1, addtime2, compgame, compserver, pagesize, index, out count);
        }


        /// <summary>
        /// 充值提现记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public System.Data.DataSet re_Seachc(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            string name = null;
            string account = content.Request.Params["account"];
            string dingdan = content.Request.Params["dingdan"];
            // A non-null "zihao" takes precedence over "name" and is trimmed, even when it is only
            // whitespace, which trims to "". "name" is passed untrimmed.
            if (content.Request.Params["zihao"] != null)
            {
                name = content.Request.Params["zihao"].ToString().Trim();
            }
            else
            {
                name = content.Request.Params["name"];
            }
            string addtime_start = content.Request.Params["addtime_start"];
            string addtime_end = content.Request.Params["addtime_end"];
            string compgame = content.Request.Params["gameid"];
            string compserver = content.Request.Params["serverid"];
            // Headcount range from "sta_ren"/"end_ren", and share range from "str_fen"/"end_fen",
            // as in Seach.
            string sta = content.Request.Params["sta_ren"];
            string staend = content.Request.Params["end_ren"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["str_fen"];//开始结束分成

            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            // The name filter goes right after id, ahead of account and order number.
            return _recharge.re_Seach(id, name, account, dingdan, sta, staend, startfen, endfen, startqian, endqian, addtime1, addtime2, compgame, compserver, pagesize, index, out count);
        }
        /// <summary>
        /// 统计查询
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ji"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetSeachTCs(string id, int ji, System.Web.HttpContext content, int pagesize, int index, out int count)
        {

            // Keys mix conventions: headcount from "sta_ren", money from "str_qian", and share
            // from "sta_fen".
            string account = content.Request.Params["account"];
            string conuntk = content.Request.Params["zhuang"];
            string staren = content.Request.Params["sta_ren"];
            string endren = content.Request.Params["end_ren"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["sta_fen"];//开始结束分成
            string start1 = content.Request.Params["sta_bili"];
            string end1 = content.Request.Params["end_bili"];
            string dingdan = content.Request.Params["dingdan"];
            string compgame = content.Request.Params["gameid"];
            string compserver = content.Request.Params["serverid"];
            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);

            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            // GetSeachTC_QT takes the order number before the account, then dates, then money,
            // share and ratio ranges. This order differs from Seach, so arguments must be kept in
            // this sequence.
            return _recharge.GetSeachTC_QT(id, ji, dingdan, account, addtime1, addtime2, startqian, endqian, startfen, endfen, start1, end1, compgame, compserver, pagesize, index, out count);

        }
        /// <summary>
        /// 充值统计查询
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] re_GetSeachTCs(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            string account = content.Request.Params["account"];
            string name = null;
            // "zihao" overrides "name" exactly as in re_Seachc.
            if (content.Request.Params["zihao"] != null)
            {
                name = content.Request.Params["zihao"].ToString().Trim();
            }
            else
            {
                name = content.Request.Params["name"];
            }
            string dingdan = content.Request.Params["dingdan"];
            string compgame = content.Request.Params["gameid"];
            string compserver = content.Request.Params["serverid"];
            string conuntk = content.Request.Params["zhuang"];
            string staren = content.Request.Params["sta_ren"];
            string endren = content.Request.Params["end_ren"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["str_fen"];//开始结束分成

            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);

            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            // Passes name, account and order number, then headcount, share and money ranges,
            // dates, and game and server.
            return _recharge.re_GetSeachTC_QT(id, name, account, dingdan, staren, endren, startfen, endfen, startqian, endqian, addtime1, addtime2, compgame, compserver, pagesize, index, out count);

        }

        /// <summary>
        /// Reads nothing from the request. Every filter argument is an empty string or null, and ji
        /// is fixed at 1; only id and paging vary.
        /// </summary>
        public string[] GetSeachTC_tx(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            string account = "";
            DateTime? addtime1 = null;
            DateTime? addtime2 = null;
            string dingdan = "";
            string compgame = "";
            string compserver = "";
            string endqian = "";
            string startqian = "";//开始结束金额
            string endfen = "";
            string startfen = "";
            return _recharge.GetSeachTC_QT(id, 1, startfen, account, addtime1, addtime2, compgame, compserver, startqian, endqian, endfen, startfen, compgame, compserver, pagesize, index, out count);
        }
        /// <summary>
        /// 提现统计查询
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetSeachTC(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {

            // Fixed to ji 1. The ratio-range slot is filled from "fen_strat"/"fen_end", and game
            // and server come from "compgame"/"compserver" rather than "gameid"/"serverid".
            string account = content.Request.Params["account"];
            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);

            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            // A given end date is stretched to 23:59:59 and a missing one becomes now, matching
            // the other context-based methods.
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["str_fen"];//开始结束分成
            string endcunt = content.Request.Params["fen_end"];
            string startcunt = content.Request.Params["fen_strat"];//开始结束分成
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            string dingdan = content.Request.Params["dingdan"];
            // Arguments follow the GetSeachTC_QT order: order number, account, dates, money range,
            // share range, ratio range, game, server.
            return _recharge.GetSeachTC_QT(id, 1, dingdan, account, addtime1, addtime2, startqian, endqian, startfen, endfen, startcunt, endcunt, compgame, compserver, pagesize, index, out count);
        }
        /// <summary>
        /// 提现查询
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetSeachTX(string id, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            // Filters only by account, date range, money range, order number, and game and server
            // read from "compgame"/"compserver". No share or headcount range is read.
            string account = content.Request.Params["account"];
            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);

            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额

            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            string dingdan = content.Request.Params["dingdan"];
            // Calls GetSeachTX_QT with ji fixed at 1.
            return _recharge.GetSeachTX_QT(id, 1, dingdan, account, addtime1, addtime2, startqian, endqian, compgame, compserver, pagesize, index, out count);
        }
        /// <summary>
        ///  新自营
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public System.Data.DataSet xinziyue(System.Web.HttpContext content)
        {
            // The user id comes from the logged-in account, not from a request parameter. Only the
            // year is taken from the request.
            int userid = com.ixvavia.business.View.Account.Account.LoginUser.ID;
            string year = content.Request.Params["year"];

            // Only a missing key (null) falls back to the current year; "year=" with no value
            // passes an empty string on.
            if (year == null)
            {
                year = DateTime.Now.Year.ToString();
            }


            return _recharge.xinziyue(year, userid);
        }
        /// <summary>
        /// 新自营
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public System.Data.DataSet xinzi(System.Web.HttpContext content, string lei)
        {
            // As in xinziyue, the user id comes from the login. The lei argument is passed through
            // untouched.
            int userid = com.ixvavia.business.View.Account.Account.LoginUser.ID;
            string year = content.Request.Params["year"];
            string month = content.Request.Params["month"];

            // A missing month becomes the current month as an unpadded number, for example "3"
            // rather than "03". As with year, an empty value is passed on as "".
            if (month == null)
            {
                month = DateTime.Now.Month.ToString();
            }
            if (year == null)
            {
                year = DateTime.Now.Year.ToString();
            }

            return _recharge.xinzi(year, month, userid, lei);
        }
        /// <summary>
        /// 内充统计查询
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ji"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetNeichong(string id, int ji, System.Web.HttpContext content, int pagesize, int index, out int count)
        {
            // Game and server come from "compgame"/"compserver" here, and the date defaults match
            // the other context-based methods.
            string account = content.Request.Params["account"];
            string dingdan = content.Request.Params["dingdan"];
            string compgame = content.Request.Params["compgame"];
            string compserver = content.Request.Params["compserver"];
            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);

            }
            else
            {
                addtime1 = XY.ToDateTime("2010-1-1");
            }
            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }
            else
            {
                addtime2 = XY.ToDateTime(DateTime.Now);
            }
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            // This local named leixing holds the "Select1" value and is unrelated to the leixing
            // method above.
            string leixing = content.Request.Params["Select1"];
            string start1 = content.Request.Params["sta_bili"];
            string end1 = content.Request.Params["end_bili"];
            string moshi = content.Request.Params["moshi"];
            // Passes the mode before the order number and account, and passes the Select1 value
            // last, just before paging.
            return _recharge.GetNeichong(id, moshi, dingdan, account, addtime1, addtime2, startqian, endqian, compgame, compserver, leixing, pagesize, index, out count);

        }

        /// <summary>
        /// Unlike the HttpContext overloads, absent dates stay null here instead of defaulting. The
        /// int user id is sent to the data layer as a string.
        /// </summary>
        public IList<com.ixvavia.model.tg_Recharge> Seach(System.Web.HttpRequest Request, int userid, int pagesize, int index, out int count)
        {

            string dingdan = Request.Params["dingdan"];
            string sta = Request.Params["sta_ren"];
            string staend = Request.Params["end_ren"];
            string endqian = Request.Params["end_qian"];
            string startqian = Request.Params["str_qian"];//开始结束金额
            string endfen = Request.Params["end_fen"];
            string startfen = Request.Params["str_fen"];//开始结束分成
            string gname = Request.Params["gameid"];
            string sname = Request.Params["serverid"];
            string account = Request.Params["account"];

            DateTime? addtime1 = null;
            // Only a non-empty start date is set; a given end date is still stretched to 23:59:59.
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(Request.Params["addtime_start"]);
            }

            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }


            // Same argument order as the context-based Seach: headcount, share and money ranges,
            // dates, then game and server ids.
            return _recharge.Seach(userid.ToString(), account, dingdan, sta, staend,
                startfen, endfen, startqian, endqian, addtime1, addtime2, gname, sname, pagesize, index, out count);
        }

        /// <summary>
        /// Same filters and null-date behavior as the HttpRequest overload of Seach, read through
        /// the context instead; the target id is supplied by the caller.
        /// </summary>
        public IList<com.ixvavia.model.tg_Recharge> Seach_Admin(System.Web.HttpContext content, int id, int pagesize, int index, out int count)
        {

            string dingdan = content.Request.Params["dingdan"];
            string sta = content.Request.Params["sta_ren"];
            string staend = content.Request.Params["end_ren"];
            string endqian = content.Request.Params["end_qian"];
            string startqian = content.Request.Params["str_qian"];//开始结束金额
            string endfen = content.Request.Params["end_fen"];
            string startfen = content.Request.Params["str_fen"];//开始结束分成
            string gname = content.Request.Params["gameid"];
            string sname = content.Request.Params["serverid"];
            string account = content.Request.Params["account"];

            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }

            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(content.Request.Params["addtime_end"] + " 23:59:59");
            }

            // The int id is converted to a string for the data layer.
            return _recharge.Seach(id.ToString(), account, dingdan, sta, staend,
                startfen, endfen, startqian, endqian, addtime1, addtime2, gname, sname, pagesize, index, out count);
        }

        /// <summary>
        /// 统计查询
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="userid"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetSeachTC_Admin(System.Web.HttpRequest Request, int userid, int pagesize, int index, out int count)
        {

            // Absent dates stay null. Unlike every other method here, a given end date is used as
            // typed, without appending 23:59:59.
            string account = Request.Params["account"];
            DateTime? addtime1 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                addtime1 = XY.ToDateTime(Request.Params["addtime_start"]);

            }

            DateTime? addtime2 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                addtime2 = XY.ToDateTime(Request.Params["addtime_end"]);
            }

            string compgame = Request.Params["compgame"];
            string compserver = Request.Params["compserver"];
            // GetSeachTC takes the account before the user id, then dates, game and server; no
            // range filters are read for this query.
            return _recharge.GetSeachTC(account, userid.ToString(), addtime1, addtime2, compgame, compserver, pagesize, index, out count);


        }
        /// <summary>
        /// Passes the user id as a string together with ji and returns the data layer's string
        /// array unchanged.
        /// </summary>
        public string[] chazhi(int userid, int ji)
        {
            return _recharge.chazhi(userid.ToString(), ji);
        }
    }
}
