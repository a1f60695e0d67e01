/*
 * Business layer for promoter records and reports. Add inserts a registration row and, when the
 * insert succeeds, grants the promoter experience and points taken from settings. Most search
 * methods read filter fields from the request, turn empty dates into null bounds and delegate to
 * the data class held in _spread. chaxun, url, huoquren and huoquqian instead build SQL text
 * themselves, passing string filter values through SqlText, and run it on an engine created per
 * call by EngineFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.model;
using System.Data;
using com.ixvavia.database;
using com.ixvavia.DB.Interface;
using System.Web;

namespace com.ixvavia.business.View.Sociaty
{
    public class tg_SpreadAdmin
    {
        /// <summary>
        /// Data-access object used by the delegating methods; the raw-SQL methods do not use it.
        /// </summary>
        private com.ixvavia.database.tg_Spread_Admin _spread = new com.ixvavia.database.tg_Spread_Admin();

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null is returned as null, which concatenates as an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 添加注册
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="GameID"></param>
        /// <param name="GameName"></param>
        /// <param name="ip"></param>
        /// <param name="ServerID"></param>
        /// <param name="ServerName"></param>
        /// <param name="muid"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public string Add(string Account
                           , int GameID
                           , string GameName
                           , string ip
                           , int ServerID
                           , string ServerName
                           , int muid
                           , int userid
                           , string username)
        {
            // The promoter id muid is stored as SpreadID and is also the user rewarded below;
            // date_ZC takes the server's local time.
            com.ixvavia.model.tg_Spread_Admin model = new com.ixvavia.model.tg_Spread_Admin()
                {
                    Account = Account,
                    date_ZC = DateTime.Now,
                    GameID = GameID,
                    GameName = GameName,
                    IP = ip,
                    ServerID = ServerID,
                    ServerName = ServerName,
                    SpreadID = muid,
                    UserID = userid,
                    UserName = username
                };
            long AddResutl = _spread.Add<com.ixvavia.model.tg_Spread_Admin>(model);
            if (AddResutl > 0)
            {
                decimal spread; decimal mall;
                spread = 0;
                mall = 0;
                // A missing or non-numeric setting leaves its amount at 0 because the exception is
                // swallowed.
                try
                {
                    spread = decimal.Parse(app.Setting("sysexp_spread_people"));
                }
                catch
                {
                }
                try
                {
                    mall = decimal.Parse(app.Setting("mall_spread_people"));
                }
                catch
                {
                }
                var vip = new VIP();
                // The experience amount is truncated to int, e.g. 12.7 becomes 12, while mall
                // stays decimal; the return value of UserAddExp is not checked, so "200" follows
                // any positive insert.
                vip.UserAddExp(muid, mall, (int)spread, "推广注册获得");
                return "200";
            }
            else
                return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// 根据ID查询推广信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public model.tg_Spread_Admin GetSpreadUserAdmin(int Id)
        {
            return _spread.GetSpreadUserAdmin(Id);
        }
        public model.tg_Spread_Admin GetSpreadUserByUid(int Id)
        {
            return _spread.GetSpreadUserByUid(Id);
        }

        /// <summary>
        /// 推广员查询明细
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<model.tg_Spread_Admin> GetSpread_Admin(int id, int pageSize, int pageIndex, out int count)
        {
            return _spread.GetSpread_Admin(id, pageSize, pageIndex, out count);
        }
        #region 第二次处理
        /// <summary>
        /// Returns one page of link rows with game and server names, the number of registered users
        /// sharing each sui (ren) and a computed paid total (qian); count receives the number of
        /// matching rows.
        /// </summary>
        public DataSet chaxun(HttpContext content, string id, int shu, int ye, out int count)
        {
            IDataBase d = com.ixvavia.engine.EngineFactory.CreateEngine();
            string youxi = content.Request.Params["gameid"];
            string fu = content.Request.Params["serverid"];
            string dizhi = content.Request.Params["href"];
            string whe = "";
            // gameid and serverid are skipped when "-1", empty or null, href when empty or null,
            // and id only when empty; each condition starts with " and " so it attaches after
            // "where 1=1".
            if (youxi != "-1" && youxi != "" && youxi != null)
            {whe = whe + " and tg_youxilian.youxi='" + SqlText(youxi) + "'";}
            if (fu != "-1" && fu != "" && fu != null)
                { whe = whe + " and tg_youxilian.fu='" + SqlText(fu) + "'"; }
            if (dizhi != "" && dizhi != null)
                { whe = whe + " and tg_youxilian.dizhi='" + SqlText(dizhi) + "'"; }
            if (id != "")
                { whe = whe + " and tg_youxilian.name='" + SqlText(id) + "'"; }

            // The count query reuses the same filter, so it matches the rows being paged.
            string c = "select count(*) from tg_youxilian left join xy_games on tg_youxilian.youxi=xy_games.id left join cynelios on tg_youxilian.fu=cynelios.ID where 1=1 "+whe;
            // Paging skips the newest shu*(ye-1) matching ids and takes the next shu by id
            // descending: with shu=20 and ye=3 the inner select excludes 40 ids and rows 41 to 60
            // are returned. A fu of '-1' shows a fixed label instead of a server name.
            string sql = "select top " + shu + @" tg_youxilian.id,xy_games.Name as youxi,case when tg_youxilian.fu='-1' then '最新服' else cynelios.Name end fu,tg_youxilian.dizhi,ren,tg_youxilian.sui from tg_youxilian left join (select COUNT(tg_youxilian.sui) as ren,tg_youxilian.sui from tg_youxilian left join xy_user_fields on xy_user_fields.sui=tg_youxilian.sui where xy_user_fields.sui is not null group by tg_youxilian.sui) as cc on cc.sui=tg_youxilian.sui left join xy_games on xy_games.ID=tg_youxilian.youxi left join cynelios on cynelios.ID=tg_youxilian.fu where 1=1 "+whe+ " and tg_youxilian.id not in (select top (" + shu + "*( " + ye + "-1)) id from tg_youxilian where 1=1 " + whe + @" order by tg_youxilian.id desc) order by tg_youxilian.id desc";
            DataSet ds = d.QueryDataSet(sql);
            // qian is added as a string column and filled one row at a time.
            ds.Tables[0].Columns.Add("qian");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Sums PayMoney of OnPay=1 orders from users sharing this row's sui, excluding pay
                // types that contain a fixed text, converted to decimal(18,2); one query runs per
                // row.
                string sui = "select CONVERT(decimal(18,2), SUM(PayMoney)) as qian from xy_order where Userid in( select UserId from xy_user_fields where sui='" + SqlText(ds.Tables[0].Rows[i]["sui"].ToString()) + "') and OnPay=1 and paytype not like '%内充%'";
                // The cache entry keyed by the MD5 of this exact SQL text is deleted before the
                // query runs, so no earlier entry under that key remains when the sum is read.
                XY.Cache.Delete(XY.MD5(sui));
                DataSet dsqian = d.QueryDataSet(sui);
                // A sum over no orders is NULL, which reads as an empty string in qian.
                string cai = dsqian.Tables[0].Rows[0]["qian"].ToString();
                ds.Tables[0].Rows[i]["qian"] = cai;
            }
            // count is taken from the first cell of the count query, which runs after the page
            // query.
            count = Convert.ToInt32(d.QueryDataSet(c).Tables[0].Rows[0][0].ToString());
            return ds;
        }
        #endregion
        /// <summary>
        /// Looks up the link row for a sui and reads columns by position: dizhi is returned, youxi
        /// goes to game, fu to fu and name to uid. When no row matches, the indexing throws and the
        /// catch returns "kong", two empty strings and a relative page path.
        /// </summary>
        public string url(string sui, out string game, out string fu, out string uid)
        {
            IDataBase d = com.ixvavia.engine.EngineFactory.CreateEngine();
            string url = "select dizhi,youxi,fu,name from tg_youxilian  where sui='" + SqlText(sui) + "'";
            DataSet ds = d.QueryDataSet(url);
            try
            {
                game = ds.Tables[0].Rows[0][1].ToString();
                fu = ds.Tables[0].Rows[0][2].ToString();
                uid = ds.Tables[0].Rows[0][3].ToString();
                string resdr = ds.Tables[0].Rows[0][0].ToString();
                return resdr;
            }
            catch
            {
                game = "kong";
                fu = "";
                uid = "";
                return "../shanchu.html";
            }
        }

        /// <summary>
        /// Counts registration rows whose promoter is a ji=1 user in tg_Recharge_Bl matching the
        /// filters, or a user whose ji is one of those users' ids, so two levels are covered by one
        /// count.
        /// </summary>
        public string huoquren(string acc, string addtime_start, string addtime_end)
        {
            IDataBase d = com.ixvavia.engine.EngineFactory.CreateEngine();
            // acc is trimmed and matched as a substring with LIKE.
            string whe = "";if(!string.IsNullOrEmpty(acc)&&acc!="")
            { whe = whe + " and Account like '%" + SqlText(acc.Trim()) + "%'"; }
            DateTime? start = null;
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            { start = XY.ToDateTime(addtime_start); whe = whe + " and DATEDIFF(DAY,'" + start + "',datetime)>=0"; }
            DateTime? end = null;
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            { end = XY.ToDateTime(addtime_end); whe = whe + " and DATEDIFF(DAY,'" + end + "',datetime)<=0"; }
           
            // The filter sits only inside the ji=1 subqueries, and in both of them, so the same
            // filtered promoters select both levels.
            string code = "select COUNT(*) from dbo.tg_Spread_Admin where SpreadID in (select UserID from tg_Recharge_Bl where 1=1 and ji=1 " + whe + ") " + " or SpreadID in (select UserID from tg_Recharge_Bl where ji in (select UserID from tg_Recharge_Bl where 1=1 and ji=1 " + whe + ")) ";
            DataSet ds = d.QueryDataSet(code);
            string youjian = "";
            // An empty cell text falls back to "0".
            if (ds.Tables[0].Rows[0][0].ToString() != null && ds.Tables[0].Rows[0][0].ToString() != "")
            {
                youjian = ds.Tables[0].Rows[0][0].ToString();
            }
            else
            {
                youjian = "0";
            }
            return youjian;
        }
        /// <summary>
        /// Returns the total PayMoney and, through count, the total commission PayMoney*SPro/100,
        /// both as decimal(18,2), over orders linked to promoters chosen as in huoquren; e.g.
        /// PayMoney 100 with SPro 15 adds 15.00 to count.
        /// </summary>
        public string huoquqian(string acc, string addtime_start, string addtime_end, out string count)
        {
            IDataBase d = com.ixvavia.engine.EngineFactory.CreateEngine();
            // Unlike huoquren, acc is not trimmed, and a null acc passes this check, giving LIKE
            // '%%'.
            string whe = "";if(acc!="")
            { whe = whe + " and Account like'%" + SqlText(acc) + "%'"; }
            DateTime? start = null;
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            { start = XY.ToDateTime(addtime_start); whe = whe + " and DATEDIFF(DAY,'" + start + "',DateTime)>=0"; }
            DateTime? end = null;
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            { end = XY.ToDateTime(addtime_end); whe = whe + " and DATEDIFF(DAY,'" + end + "',DateTime)<=0"; }
           
            // Each order joins only the tg_Recharge row with the highest id for its dingdan, so
            // repeated rows for one order are counted once.
            string code = "select CONVERT(decimal(18,2), SUM(PayMoney)), CONVERT(decimal(18,2), SUM(PayMoney*tg_Recharge.SPro/100)) from xy_order left join (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge on tg_Recharge.dingdan=xy_order.OrderId where 1=1 and tg_Recharge.Spread_ID in (select userid from tg_Recharge_Bl where 1=1 and ji=1 " + whe + ") or tg_Recharge.Spread_ID in (select UserID from tg_Recharge_Bl where ji in (select UserID from tg_Recharge_Bl where 1=1 and ji=1 " + whe + ")) ";
            DataSet ds = d.QueryDataSet(code);
            string youjian = "";
            // SUM over no rows is NULL and reads as an empty string, so both outputs fall back to
            // "0".
            if (ds.Tables[0].Rows[0][0].ToString() != null && ds.Tables[0].Rows[0][0].ToString() != "")
            {
                youjian = ds.Tables[0].Rows[0][0].ToString();
            }
            else
            {
                youjian = "0";
            }
            if (ds.Tables[0].Rows[0][1].ToString() != null && ds.Tables[0].Rows[0][1].ToString() != "")
            {
                count = ds.Tables[0].Rows[0][1].ToString();
            }
            else
            {
                count = "0";
            }
            return youjian;
        }


        /// <summary>
        /// 查询一级下线充值的玩家信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<model.tg_Spread_Admin> SeachRen(string id, HttpContext content, int pagesize, int index, out int count)
        {
            // The id argument is not used; rows are filtered by the request's sui.
            string sui = content.Request.Params["sui"];
            return _spread.SeachRen(sui,pagesize,index,out count);
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="id"></param>
        /// <param name="content"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="jinris"></param>
        /// <returns></returns>
        public IList<model.tg_Spread_Admin> Seach_zc(string id, HttpContext content, int pagesize, int index, out int count, out int jinris)
        {
            string name = content.Request.Params["username"];
            string mail = content.Request.Params["Account"];
            string ip = content.Request.Params["ipzc"];
            string quchong = content.Request.Params["quchong"];
            // Absent dates stay null; the end date is passed as given, without the end-of-day time
            // that Seach_Admin adds.
            DateTime? start = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            DateTime? end = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_end"]))
            {
                end = XY.ToDateTime(content.Request.Params["addtime_end"]);
            }
            string iphidden = content.Request.Params["ipzc"];
            string gameid = content.Request.Params["compgame"];
            string serverid = content.Request.Params["compserver"];
            string lianjie = content.Request.Params["lianjie"];
            return _spread.Seach_zc(id, lianjie, ip, quchong, name, mail, start, end, gameid, serverid, pagesize, index, out count,out jinris);
        }
        public IList<model.tg_Spread_Admin> er_Seach(string id, HttpContext content, int pagesize, int index, out int count, out int jinris)
        {
            string name = null;
            // txtuser, trimmed, takes priority over name; the end date comes from time_end rather
            // than addtime_end.
            if (content.Request.Params["txtuser"] != null)
            {
                name = content.Request.Params["txtuser"].ToString().Trim();
            }
            else
            {
                name = content.Request.Params["name"];
            }
            string mail = content.Request.Params["Account"];
            string quchong = content.Request.Params["quchong"];
            DateTime? start = null;
            if (!string.IsNullOrEmpty(content.Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(content.Request.Params["addtime_start"]);
            }
            DateTime? end = null;
            if (!string.IsNullOrEmpty(content.Request.Params["time_end"]))
            {
                end = XY.ToDateTime(content.Request.Params["time_end"]);
            }
            string ip = content.Request.Params["txt_ip"];
            string gameid = content.Request.Params["compgame"];
            string serverid = content.Request.Params["compserver"];
            return _spread.er_Seach(id, name, mail, quchong, start, end, gameid, serverid, ip, pagesize, index, out count,out jinris);
        }

        public IList<model.tg_Spread_Admin> Seach_Admin(HttpRequest Request, int id, int pagesize, int index, out int count)
        {
            // Filters come from the request, with the promoter id passed in separately by the
            // caller.
            string UserName = Request.Params["username"];
            string Account = Request.Params["Account"];
            DateTime? stratTime = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                stratTime = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                // Appending " 23:59:59" makes the end bound cover the whole last day.
                endTime = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }
            string IP = Request.Params["ip"];
            string gameid = Request.Params["compgame"];
            string serverid = Request.Params["compserver"];


            return _spread.Seach_admin(UserName
                                        , Account
                                        , id
                                        , stratTime
                                        , endTime
                                        , gameid
                                        , serverid
                                        , IP
                                        , pagesize
                                        , index
                                        , out count
                                        );
        }


        /// <summary>
        /// 内充记录
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public DataSet Seach_Neichong(HttpRequest Request, int pagesize, int index, out int count)
        {
            string PayType = Request.Params["PayType"];
            string Account = Request.Params["Account"];
            string dingdan = Request.Params["dingdan"];
            DateTime? stratTime = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                stratTime = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                endTime = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }
            // Amount bounds pass through as raw strings for the data class to interpret.
            string meony_start = Request.Params["meony_start"];
            string meony_end = Request.Params["meony_end"];
            string gameid = Request.Params["gameid"];
            string serverid = Request.Params["serverid"];


            return _spread.Seach_Neichong(dingdan
                                        , PayType
                                        , Account
                                        , stratTime
                                        , endTime
                                        , meony_start
                                        , meony_end
                                        , gameid
                                        , serverid
                                        , pagesize
                                        , index
                                        , out count
                                        );
        }

        public DataSet getdataSource(string acc, string timestr, string timeend, int shu, int ye, out int count)
        {
            // acc is passed through as the first argument; an empty time string means no bound.
            string timestr1 = acc;
            DateTime? start = null;
            if (timestr != "")
            { start = XY.ToDateTime(timestr); }
            DateTime? end = null;
            if (timeend != "")
            { end = XY.ToDateTime(timeend); }
            return _spread.getdataSource(timestr1, start, end, shu, ye, out count);
        }
        public DataSet getliebiao(string acc, string timestr, string timeend, int shu, int ye, out int count)
        {
            string timestr1 = acc;
            DateTime? start = null;
            if (timestr != "")
            { start = XY.ToDateTime(timestr); }
            DateTime? end = null;
            if (timeend != "")
            { end = XY.ToDateTime(timeend); }
            return _spread.getliebiao(timestr1, start, end, shu, ye, out count);
        }
        public DataSet bili(int gid, int sid, int nian, int yue, string names)
        {
            return _spread.bili(gid, sid, nian, yue, names);
        }
        /// <summary>
        /// Uses the same bound handling as getdataSource, delegating to getgongzi.
        /// </summary>
        public DataSet DatasetGongzi(string id, string timestr, string timeend, int shu, int ye, out int count)
        {
            DateTime? start = null;
            if (timestr != "")
            { start = XY.ToDateTime(timestr); }
            DateTime? end = null;
            if (timeend != "")
            { end = XY.ToDateTime(timeend); }
            return _spread.getgongzi(id, start, end, shu, ye, out count);
        }
    }
}
