/*
 * Manages game server records of type cynelios for the admin and web pages. Append and EditServer
 * validate the posted form fields in the same order and stop at the first failure, then save
 * through the Servers instance held in _server. Delete and EditServer mark a record with IsDelete
 * rather than removing it, then register a recycle entry. Most lookups pass straight through to
 * _server, while GetUrlByGid, GameServers and UpdateAll run SQL text through the engine. Changing
 * methods return "200" on success and a localized Lng.Lang message otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.common.Enums;
using com.ixvavia.model;
using System.Web.UI. WebControls;
using System.Collections.Specialized;
using System.Data;
using com.ixvavia.engine;
using com.ixvavia.database;
using com.ixvavia.DB.Interface;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;
using System.Web;

namespace com.ixvavia.business.View.Games
{
    public class Server
    {
        /// <summary>
        /// 动作区域
        /// </summary>
        private Servers _server = new Servers();

        /// <summary>
        /// 新增服务
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            // Checks the fields in a fixed order: name, number, date and time, then the parsed
            // start moment, then the line. Only the first problem found is reported.
            string error = "";

            string servername = form["servername"];
            string servernumber = form["servernumber"];
            string dt = form["startdate"];
            string tm = form["starttime"];
            string serverline = form["serverline"];

            

            // Each empty-field case wraps its field message in MSG-0047, so the caller receives a
            // single formatted string rather than an error code.
            if (string.IsNullOrEmpty(servername))
            {
                error = Lng.Lang("MSG-0099");
                return Lng.Lang("MSG-0047", error);
            }
            else if (string.IsNullOrEmpty(servernumber))
            {
                error = Lng.Lang("MSG-0104");
                return Lng.Lang("MSG-0047", error);
            }
            else if (string.IsNullOrEmpty(dt) || string.IsNullOrEmpty(tm))
            {
                error = Lng.Lang("MSG-0106");
                return Lng.Lang("MSG-0047", error);
            }
            // The start moment is the date field and the time field joined by one space.
            DateTime sdate = XY.ToDateTime(dt + " " + tm);
            // Start moments earlier than the hard-coded cutoff are rejected with MSG-0048, which
            // is also passed a sample date-time string to show the expected format.
            if (sdate < new DateTime(2010, 1, 1))
            {
                error = Lng.Lang("MSG-0106");
                return Lng.Lang("MSG-0048", error, "2012-1-1 11:20");
            }
            else if (string.IsNullOrEmpty(serverline))
            {
                error = Lng.Lang("MSG-0115");
                return Lng.Lang("MSG-0047", error);
            }

            
            // The flags are true only for exact values: OnPay only when onpay is "yes", ShowGroup
            // only when serverdisplay is "all". Image fields are copied as sent and may be null. A
            // new record is never created as deleted.
            cynelios server = new cynelios
            {
                Circuit = serverline,
                CreateDate = XY.NowTime,
                GameId = XY.ToInt(form["servergameid"]),
                IsDelete = false,
                OnPay = form["onpay"] == "yes",
                Name = servername,
                ServerNumber = servernumber,
                ServerNumber2 = form["servernumber2"],
                ShowGroup = form["serverdisplay"] == "all",
                StartDate = sdate,
                State = form["serverstate"],
                Img1 = form["img1"],
                Img2 = form["img2"],
                Img3 = form["img3"],
                Img4 = form["img4"],
                Img5 = form["img5"],
                Img6 = form["img6"],
                Img7 = form["img7"],
                Img8 = form["img8"],
                Img9 = form["img9"],
                Img10 = form["img10"]
            };
            // A positive result from Add is treated as success; zero or less gives MSG-0085.
            long rs = _server.Add(server);

            

            if (rs > 0)
            {
                Log.Info(Lng.Lang("MSG-0095", Account.Administrator.Admin.Account, Lng.Lang("Server"), server.Name));
                return "200";
            }
            else
                return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 管理者查看游戏下的服务器
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public IList<cynelios> GetServerByGid(int gid, int pagesize, int pageindex, out int count)
        {
            // The admin and promoter versions below call the same query with the same arguments,
            // so they return the same page and count.
            return this._server.GetServerByGid(gid, pagesize, pageindex, out count);
        }

        /// <summary>
        /// 推广员查看游戏下的服务器
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public IList<cynelios> tg_GetServerByGid(int gid, int pagesize, int pageindex, out int count)
        {
            return this._server.GetServerByGid(gid, pagesize, pageindex, out count);
        }

        public string GetServerid(int gid)
        {
            return this._server.GetServerid(gid);
        }

        public DataSet GetUrlByGid(int gid, int sid)
        {
            IDataBase database = EngineFactory.CreateEngine();
            // Lists every youxiurl row, with xian set to '1' when its id is among the chuangid
            // values of youxitankuang for this game and server, and '0' otherwise.
            string selectAll = "  select id,name,dizhi, case when id in(select chuangid from youxitankuang where game='" + gid + "' and fu='" + sid + "' ) then '1'  else '0' end as xian from youxiurl";
            DataSet dsup = database.QueryDataSet(selectAll);
            return dsup;
        }

        public DataSet tg_GetUrlByGid(int gid, int sid)
        {
            IDataBase database = EngineFactory.CreateEngine();
            // Same shape as GetUrlByGid, but reads the tg_ copies of both tables.
            string selectAll = "  select id,name,dizhi, case when id in(select chuangid from tg_youxitankuang where game='" + gid + "' and fu='" + sid + "' ) then '1'  else '0' end as xian from tg_youxiurl";
            DataSet dsup = database.QueryDataSet(selectAll);
            return dsup;
        }
        /// <summary>
        /// 根据所选游戏和当前登录用户查询服务器
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public IList<cynelios> GetServerByGidWeb(int gid, int pagesize, int pageindex, out int count)
        {
            //----当前判断是不是管理员
            bool isAdmin = false;

            // With no logged-in user isAdmin stays false; otherwise it is the IsAdmin flag of that
            // user's group.
            if (Account.Account.LoginUser != null)
                isAdmin = new GroupManage().GetGroupById(Account.Account.LoginUser.Group).IsAdmin;

            return this._server.GetServerByGidWeb(gid, pagesize, pageindex, isAdmin, out count);
        }
        /// <summary>
        /// 删除服务
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public string Delete(int sid)
        {
            // Uses a new Servers instance and requires exactly one record for the id; none or
            // several give MSG-0093.
            Servers dbservers = new Servers();
            IList<cynelios> ileserver = dbservers.GetDatasById(sid);
            if (ileserver.Count != 1)
                return Lng.Lang("MSG-0093");
            cynelios obj = ileserver[0];
            // This is a soft delete: the record stays and only IsDelete is set before the update.
            obj.IsDelete = true;
            long result = dbservers.Update(obj);

            if (result > 0)
            {
                Log.Risk(Lng.Lang("MSG-0097", Account.Administrator.Admin.Account, Lng.Lang("Server"), obj.Name));
                Control.Recycle recycle = new Control.Recycle();
                string controler = Account.Account.LoginUser.Account;
                // The recycle entry is given the update result, the server name and the current
                // account, and is filed under Recycles.platform, whereas EditServer files its
                // deletions under Recycles.game.
                recycle.DeleteItem(result, Recycles.platform, obj.Name, controler);
                return "200";
            }
            else
                return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 根据ID查询获取服务器
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public cynelios GetServer(int sid)
        {
            // Returns the first match or null; EditServer relies on the null to report MSG-0093.
            IList<cynelios> xs = _server.GetDatasById(sid);
            if (xs.Count > 0)
                return xs[0];
            else
                return null;
        }

        /// <summary>
        /// 根据数量查询服务器
        /// </summary>
        /// <param name="scount"></param>
        /// <returns></returns>
        public IList<cynelios> GetServers(int scount)
        {
            return this._server.GetDatasCounts(scount);

        }
        /// <summary>
        /// 根据数量查询服务器
        /// </summary>
        /// <param name="scount"></param>
        /// <returns></returns>
        public IList<cynelios> GetServerss(int scount)
        {
            return this._server.GetDatasCountss(scount);

        }

        /// <summary>
        /// 编辑服务器信息
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string EditServer(NameValueCollection form)
        {
            // The record is looked up before the form is validated, so an unknown id gives
            // MSG-0093 even when the other fields are also invalid.
            cynelios server = GetServer(XY.ToInt(form["serverid"]));
            if (server == null)
                return Lng.Lang("MSG-0093");

            string error = "";

            string servername = form["servername"];
            string servernumber = form["servernumber"];
            string dt = form["startdate"];
            string tm = form["starttime"];
            string serverline = form["serverline"];

            if (string.IsNullOrEmpty(servername))
            {
                error = Lng.Lang("MSG-0099");
                return Lng.Lang("MSG-0047", error);
            }
            else if (string.IsNullOrEmpty(servernumber))
            {
                error = Lng.Lang("MSG-0104");
                return Lng.Lang("MSG-0047", error);
            }
            else if (string.IsNullOrEmpty(dt) || string.IsNullOrEmpty(tm))
            {
                error = Lng.Lang("MSG-0106");
                return Lng.Lang("MSG-0047", error);
            }

            DateTime sdate = XY.ToDateTime(dt + " " + tm);
            if (sdate < new DateTime(2010, 1, 1))
            {
                error = Lng.Lang("MSG-0106");
                return Lng.Lang("MSG-0048", error, "2012-1-1 11:20");
            }
            else if (string.IsNullOrEmpty(serverline))
            {
                error = Lng.Lang("MSG-0115");
                return Lng.Lang("MSG-0047", error);
            }

            // Unlike Append, the deleted flag comes from the form, and GameId and CreateDate are
            // left as stored.
            server.IsDelete = form["ondelete"] == "yes";
            server.Circuit = serverline;
            server.OnPay = form["onpay"] == "yes";
            server.Name =  servername;
            server.ServerNumber = servernumber;
            server.ServerNumber2 = form["servernumber2"];
            server.ShowGroup = form["serverdisplay"] == "all";
            server.StartDate = sdate;
            server.State = form["serverstate"];
            server.Img1 = form["img1"];
            server.Img2 = form["img2"];
            server.Img3 = form["img3"];
            server.Img4 = form["img4"];
            server.Img5 = form["img5"];
            server.Img6 = form["img6"];
            server.Img7 = form["img7"];
            server.Img8 = form["img8"];
            server.Img9 = form["img9"];
            server.Img10 = form["img10"];
            long result = _server.Update(server);

            if (result > 0)
            {
                Log.Warning(Lng.Lang("MSG-0096", Account.Administrator.Admin.Account, Lng.Lang("Server"), server.Name));
                // On every successful save with ondelete set to "yes", a risk log and a recycle
                // entry are written, even when the record was already marked deleted.
                if (form["ondelete"] == "yes")
                {
                    Log.Risk(Lng.Lang("MSG-0097", Account.Administrator.Admin.Account, Lng.Lang("Server"), server.Name));
                    Control.Recycle recycle = new Control.Recycle();
                    string controler = Account.Account.LoginUser.Account;
                    recycle.DeleteItem(result, Recycles.game, server.Name, controler);
                }

                
                return "200";
            }
            else
                return Lng.Lang("MSG-0085");
        }

        public void Update(cynelios server)
        {
            // The result of the update is discarded, so callers cannot tell whether any row
            // changed.
            this._server.Update(server);
        }

        /** 获取最近登录的游戏 **/
        public IList<Gamese> GameServers(int userid, int top)
        {
            // Takes the user's most recently joined servers, newest LastJoin first, joining
            // xy_mygame to xy_games and cynelios. The column aliases match Gamese property names
            // so the rows can map onto that type.
            string sql = string.Concat("select top(", top, ") m.id as id, g.Name as GameName,s.Name as ServerName,s.ID as Serverid, s.Img5 as ServerImg5,s.StartDate as StartDate, g.id as GameId,g.Disc as Disc,g.Img5 as GameImg5 from xy_mygame m join xy_games g on (m.GameId=g.id) join cynelios s on (s.ID=m.ServerId) where m.UserId=", userid, " order by m.LastJoin desc");
            return _server.GetDatas<Gamese>(sql);
        }

        /// <summary>
        /// 获取默认启动的服务器
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public cynelios GetMostServer(string p)
        {
            return _server.GetMostServer(p);
        }

        /// <summary>
        /// 根据服务器标识符，游戏查找服务器
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public cynelios GetServerByNumber(string sid,int gid)
        {
            // Looks a server up by its number string within a game, through an overload of
            // GetMostServer.
            return _server.GetMostServer(sid,gid);
        }

        /// <summary>
        /// 根据服务器名称提交的参数，游戏查找服务器
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public cynelios GetServerByName(string Name, int gid)
        {
            return _server.GetMostServerByName(Name, gid);
        }

        /// <summary>
        /// 全部修改
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string UpdateAll(NameValueCollection form)
        {
            // Cleans the comma list so that only whole numbers reach the SQL text. For "3,
            // 7,x,12," the trailing comma is trimmed, "x" is dropped and the list becomes
            // "3,7,12".
            string id = form["id"].TrimEnd(',');
            List<string> safeIds = new List<string>();
            foreach (string part in id.Split(','))
            {
                int value;
                if (int.TryParse(part.Trim(), out value))
                    safeIds.Add(value.ToString());
            }
            id = string.Join(",", safeIds);
            string Type = form["servertype"];
            // Nothing valid left in the list, or a servertype of "-1", leaves the table untouched
            // and returns MSG-0198.
            if (!string.IsNullOrEmpty(id) && Type != "-1")
            {
                // Single quotes in the state value are doubled so it stays inside its SQL string
                // literal; a null type is written as an empty state.
                string sql = "update cynelios set [State] ='" + (Type ?? "").Replace("'", "''") + "' where ID in (" + id + ")";
                int i = new General().EngineSql(sql);
                if (i > 0)
                {
                    // The cache is cleared only when at least one row changed.
                    XY.Cache.Clear();
                    return Lng.Lang("MSG-0196");
                }
                else
                {
                    return Lng.Lang("MSG-0197");
                }
            }
            else
            {
                return Lng.Lang("MSG-0198");
            }
           
        }
    }

    /// <summary>
    /// Row shape for GameServers: each property is filled from the query column with the same
    /// alias.
    /// </summary>
    public class Gamese : IModelContext
    {
        public string GameName { get; set; }

        public string ServerName { get; set; }

        public int Serverid { get; set; }

        public string ServerImg5 { get; set; }

        public int GameId { get; set; }

        public string GameImg5 { get; set; }

        public string Disc { get; set; }
    }
}
