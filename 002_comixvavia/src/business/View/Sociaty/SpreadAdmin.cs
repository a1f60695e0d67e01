/*
 * Reads and writes promotion-administration records, partly through one shared Spread_Admin data
 * object and partly by building SQL text and running it on an engine created per call. Query
 * methods start from "where 1=1" and append one " and ..." filter for each supplied value, with
 * quotes doubled through SqlText. Request-driven methods parse date strings into nullable DateTime
 * bounds, often stretching the end bound to 23:59:59, before delegating. Aggregate methods turn an
 * empty database result into the string "0".
 */
using System;
using System.Data;
using System.Web;

namespace com.ixvavia.business.View.Sociaty
{
    public class SpreadAdmin
    {
        /// <summary>
        /// One data-access instance per SpreadAdmin, used by every delegating method; the
        /// SQL-building methods use a fresh engine instead.
        /// </summary>
        private com.ixvavia.database.Spread_Admin _spread = new com.ixvavia.database.Spread_Admin();

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil and stays inside the '...' literal
        /// it is concatenated into; null is returned as null, which concatenation then writes as
        /// empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Stamps the record with the server's local time and stores muid as SpreadID; returns
        /// "200" only when the data layer reports a positive id or row count, otherwise the
        /// localized message for key MSG-0085.
        /// </summary>
        public string Add(string Account, int GameID, string GameName, string ip, int ServerID, string ServerName, int muid, int userid, string username)
        {
            com.ixvavia.model.xy_Spread_Admin model = new com.ixvavia.model.xy_Spread_Admin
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
            long i = this._spread.Add(model);
            if (i > 0L)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

        public com.ixvavia.model.xy_Spread_Admin GetSpreadUserAdmin(int Id)
        {
            return this._spread.GetSpreadUserAdmin(Id);
        }

        public com.ixvavia.model.xy_Spread_Admin GetSpreadUserByUid(int Id) {
            return this._spread.GetSpreadUserByUid(Id);
        }

        public System.Collections.Generic.IList<com.ixvavia.model.xy_Spread_Admin> GetSpread_Admin(int id, int pageSize, int pageIndex, out int count)
        {
            return this._spread.GetSpread_Admin(id, pageSize, pageIndex, out count);
        }

        /// <summary>
        /// A game or server value of "-1" or null means no filter, while id is skipped only when it
        /// equals the empty string.
        /// </summary>
        public DataSet chaxun(string game, string server, string id, int shu, int ye, out int count)
        {
             var db = com.ixvavia.engine.EngineFactory.CreateEngine();
            string where = "";
            if (game != "-1" && game!=null)
            {
                where += " and youxilian.youxi='" + SqlText(game) + "'";
            }
            if (server != "-1" && server != null)
            {
                where += " and youxilian.fu='" + SqlText(server) + "'";
            }
            if (id != "")
            {
                where += " and youxilian.name='" + SqlText(id) + "'";
            }
            // Uses the same filters without paging, so count is the filtered total, not the page
            // size.
            string Count = "select count(*) from youxilian left join xy_games on youxilian.youxi=xy_games.id left join cynelios on youxilian.fu=cynelios.ID where 1=1 " + where;
            // Pages by excluding the first shu*(ye-1) ids in descending order: shu=10, ye=3 skips
            // the 20 newest matching ids and returns the next 10, and ye=1 excludes none. ren
            // counts rows per sui that have a matching xy_user_fields row, and fu '-1' is shown as
            // a fixed label instead of a server name.
            string sql = "select top " + shu + " youxilian.id,xy_games.Name as youxi,case when youxilian.fu='-1' then '最新服' else cynelios.Name end fu,youxilian.dizhi,ren,youxilian.sui from youxilian left join (select COUNT(youxilian.sui) as ren,youxilian.sui from youxilian left join xy_user_fields on xy_user_fields.sui=youxilian.sui where xy_user_fields.sui is not null group by youxilian.sui) as cc on cc.sui=youxilian.sui left join xy_games on xy_games.ID=youxilian.youxi left join cynelios on cynelios.ID=youxilian.fu where 1=1 " + where + " and youxilian.id not in (select top (" + shu + "*( " + ye + "-1)) id from youxilian where 1=1 " + where + " order by youxilian.id desc) order by youxilian.id desc";
            DataSet ds = db.QueryDataSet(sql);
            // The added qian column is filled below with one extra query per returned row.
            ds.Tables[0].Columns.Add("qian");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Keeps only the highest-id xy_Recharge row for each dingdan, then sums R_Money
                // for the users whose sui equals this row's sui.
                string sql2 = "select SUM(R_Money) as qian from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge where Userid in( select UserId from xy_user_fields where sui='"+SqlText(ds.Tables[0].Rows[i]["sui"].ToString())+"')";
                XY.Cache.Delete(XY.MD5(sql2));
                DataSet ds2 = db.QueryDataSet(sql2);
                // When no recharge matches, SUM yields NULL, which ToString turns into an empty
                // qian value.
                ds.Tables[0].Rows[i]["qian"] = ds2.Tables[0].Rows[0]["qian"].ToString();
            }
            count =Convert.ToInt32(db.QueryDataSet(Count).Tables[0].Rows[0][0].ToString());
            return ds;
        }

        /// <summary>
        /// Returns the dizhi of the first row for this sui and sets game, fu and uid from the same
        /// row.
        /// </summary>
        public string url(string sui , out string game, out string fu, out string uid)
        {
            var db = com.ixvavia.engine.EngineFactory.CreateEngine();
            string sql = "select dizhi,youxi,fu,name from youxilian  where sui='" + SqlText(sui)+"'";
            DataSet ds = db.QueryDataSet(sql);
            try
            {
                game = ds.Tables[0].Rows[0][1].ToString();
                fu = ds.Tables[0].Rows[0][2].ToString();
                uid = ds.Tables[0].Rows[0][3].ToString();
                string dizhi = ds.Tables[0].Rows[0][0].ToString();
                return dizhi;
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
        /// Counts xy_Spread_Admin rows whose SpreadID belongs to an xy_SpreadUser row matching the
        /// account substring and date filters.
        /// </summary>
        public string huoquren(string acc, string addtime_start, string addtime_end)
        {
            var db = com.ixvavia.engine.EngineFactory.CreateEngine();
            string where = "";
            if (!string.IsNullOrEmpty(acc)&&acc!="")
            {
                where += " and Account like '%" + SqlText(acc.Trim()) + "%'";
            }
            DateTime? time1 = null;
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            {
                // DATEDIFF by DAY compares calendar days only, so both the start and the end day
                // are included whole without adding a time.
                time1 = XY.ToDateTime(addtime_start);
                where += " and  DATEDIFF(DAY,'" + time1 + "',datetime)>=0";
            }
            DateTime? time2 = null;
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            {
                time2 = XY.ToDateTime(addtime_end);
                where += " and  DATEDIFF(DAY,'" + time2 + "',datetime)<=0";
            }
            string sql = "select COUNT(*) from dbo.xy_Spread_Admin where SpreadID in (select Spread_ID from xy_SpreadUser  where 1=1 " + where + ") ";
            DataSet ds = db.QueryDataSet(sql);
            string count = "";
            // COUNT(*) always returns one row; the "0" branch only covers empty text.
            if (ds.Tables[0].Rows[0][0].ToString() != null && ds.Tables[0].Rows[0][0].ToString() !="")
            {
                count = ds.Tables[0].Rows[0][0].ToString();
            }
            else
            {
                count = "0";
            }
            return count;
        }
        /// <summary>
        /// Returns the summed R_Money as the result and the summed D_Money through count, each "0"
        /// when the sum is empty.
        /// </summary>
        public string huoquqian(string acc, string addtime_start, string addtime_end,out string count)
        {
            var db = com.ixvavia.engine.EngineFactory.CreateEngine();
            string where = "";
            if (acc != "")
            {
                where += " and xy_Recharge_Bl.Account like'%"+SqlText(acc)+"%'";
            }
            DateTime? time1 = null;
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            {
                time1 = XY.ToDateTime(addtime_start);
                where += " and xy_Recharge_Bl.DateTime >= '" + time1 + "' ";
            }
            DateTime? time2 = null;
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            {
                // Appending 23:59:59 makes the end bound cover the whole end day.
                time2 = XY.ToDateTime(addtime_end+" 23:59:59");
                where += " and xy_Recharge_Bl.DateTime <= '" + time2 + "' ";
            }
            // The same filter text is applied twice, to the joined xy_Recharge_Bl rows and to the
            // subquery that restricts Spread_ID, and only the newest xy_Recharge row per dingdan
            // is summed.
            string sql = "select sum(R_Money),sum(D_Money) from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge left join xy_Recharge_Bl on xy_Recharge.Spread_ID=xy_Recharge_Bl.userid where 1=1 " + where+" and xy_Recharge.Spread_ID in (select userid from xy_Recharge_Bl where 1=1 " + where + ")";
            DataSet ds = db.QueryDataSet(sql);
            string qian = "";
            if (ds.Tables[0].Rows[0][0].ToString() != null && ds.Tables[0].Rows[0][0].ToString() != "")
            {
                qian = ds.Tables[0].Rows[0][0].ToString();
            }
            else
            {
                qian = "0";
            }

            if (ds.Tables[0].Rows[0][1].ToString() != null && ds.Tables[0].Rows[0][1].ToString() != "")
            {
                count = ds.Tables[0].Rows[0][1].ToString();
            }
            else
            {
                count = "0";
            }
            return qian;
        }

        public System.Collections.Generic.IList<com.ixvavia.model.xy_Spread_Admin> SeachRen(string id,System.Web.HttpContext content,int pagesize, int index, out int count)
        {
            // The sui filter is taken from the request query string of the passed context.
            string sui = content.Request.QueryString["sui"];
            return this._spread.SeachRen(sui, pagesize, index, out count);
        }
        /// <summary>
        /// acc is passed as the name filter and the account filter is always empty; the end date is
        /// stretched to 23:59:59.
        /// </summary>
        public System.Collections.Generic.IList<com.ixvavia.model.xy_Spread_Admin> Seach(string id, string acc, string addtime_start, string addtime_end, string gameid, string serverid, int pagesize, int index, out int count)
        {
            string Account = "";
            string name = acc;
            DateTime? time1 = null;
            if (addtime_start != "")
            {
                time1 = XY.ToDateTime(addtime_start);
            }
            DateTime? time2 = null;
            if (addtime_end != "")
            {
                time2 = XY.ToDateTime(addtime_end + " 23:59:59");
            }
           
            return this._spread.Seach(id, Account, name, time1, time2, gameid, serverid, pagesize, index, out count);
        }
        /// <summary>
        /// Request.Params merges query string, form, cookie and server variables; compgame and
        /// compserver become the game and server filters.
        /// </summary>
        public System.Collections.Generic.IList<com.ixvavia.model.xy_Spread_Admin> Seach_Admin(System.Web.HttpRequest Request, int id, int pagesize, int index, out int count)
        {
            string name = Request.Params["username"];
            string Account = Request.Params["Account"];
            DateTime? time1 =null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                time1 = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? time2 = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                time2 = XY.ToDateTime(Request.Params["addtime_end"] + " 23:59:59");
            }
            string ip = Request.Params["ip"];
            string gameid = Request.Params["compgame"];
            string serverid = Request.Params["compserver"];
            return this._spread.Seach_admin(name, Account, id, time1, time2, gameid, serverid, ip, pagesize, index, out count);
        }

        /// <summary>
        /// Unlike the other search methods, the end date is passed as parsed, without 23:59:59
        /// added.
        /// </summary>
        public DataSet getdataSource(string acc, string timestr, string timeend, int shu, int ye, out int count)
        {
            string account = acc;
            DateTime? time1 = null;
            if (timestr != "")
            {
                time1 = XY.ToDateTime(timestr);
            }
            DateTime? time2 = null;
            if (timeend != "")
            {
                time2 = XY.ToDateTime(timeend);
            }
           return  this._spread.getdataSource(account,time1,time2,shu,ye, out count);
        }

    }
}
