/*
 * Back-office operations for games, rooms, slider images, coin top-ups, level settings and money
 * logs; most of them create a fresh database.QT.QTGames and delegate to it. Add and edit methods
 * map posted form fields onto model objects and save them. They then clear the whole XY.Cache and
 * return "200" or a failure message. jijiangyijing builds its own SQL and returns upcoming and
 * recently started servers in one DataSet.
 */
using com.ixvavia.business.View.Account;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;

namespace com.ixvavia.business.QT
{
    public class Manage
    {
        /// <summary>
        /// Builds a game from the form with 10000 as the ToInt fallback for game_bitlv; success
        /// means Add returned a positive value.
        /// </summary>
        public string Addend(NameValueCollection f)
        {

            xy_QT_Game g = new xy_QT_Game() { qtBitlv = f["game_bitlv"].ToInt(10000), qtImage = f["game_image"], qtJianjie = f["game_jianjie"], qtMName = f["game_money"], qtName = f["game_title"], qtCode = f["game_GameId"] };
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            long b = qt.Add<xy_QT_Game>(g);
            // Clears every cache entry, not only game listings, so the next read of anything
            // cached is rebuilt.
            XY.Cache.Clear();

            return b > 0 ? "200" : "添加失败";
        }


        public IList<xy_QT_Game> Games()
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetGames();
        }

        public xy_QT_Game Games(int xid)
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetGames(xid);
        }


        /// <summary>
        /// Loads the game by xid, with -1 as the fallback for a missing value. It then overwrites
        /// every editable field from the form, so a text field missing from the post becomes null
        /// instead of keeping its old value.
        /// </summary>
        public string Edit(NameValueCollection f)
        {
            database.QT.QTGames qt = new database.QT.QTGames();

            var q = qt.GetGames(f["xid"].ToInt(-1));
            if (q != null)
            {
                q.qtBitlv = f["game_bitlv"].ToInt(10000);
                q.qtImage = f["game_image"];
                q.qtJianjie = f["game_jianjie"];
                q.qtMName = f["game_money"];
                q.qtName = f["game_title"];
                q.qtCode = f["game_GameId"];
                int d = qt.Edit(q);
                XY.Cache.Clear();
                return d > 0 ? "200" : "更新失败";
            }
            else
            {
                return "游戏不存在";
            }
        }

        public IList<xy_QT_room> WebRoom()
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetRooms();
        }

        public IList<xy_QT_Game> WebGames()
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetGames();
        }

        /// <summary>
        /// Maps the room_ form fields onto a new room; room_open counts as open only when it is
        /// exactly "1".
        /// </summary>
        public string AddRoom(NameValueCollection f)
        {
            xy_QT_room g = new xy_QT_room() { QID = f["room_game"].ToInt(), QRBase = f["room_difen"].ToInt(), QRIndex = f["room_index"].ToInt(), QRJoin = f["room_join"].ToInt(), QRMax = f["room_fengding"].ToInt(), QRName = f["room_name"], QROnlineBse = f["room_online"].ToInt(), QROpen = f["room_open"] == "1", QRBootFile= f["room_BootFile"], QRHost= f["room_Host"], QRPort= f["room_Port"], QRRecharge= f["room_Recharge"], QRReferrer= f["room_Referrer"], QRRoomId= f["room_RoomId"], QRSiteid= f["room_Siteid"] };
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            long b = qt.Add<xy_QT_room>(g);
            XY.Cache.Clear();
            return b > 0 ? "200" : "添加失败";
        }

        public IList<xy_QT_room> Rooms(int id)
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetRooms(id);
        }

        public xy_QT_room Room(int id)
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetRoom(id);
        }

        /// <summary>
        /// Uses the same field mapping as AddRoom, except that the owning game, QID, is kept from
        /// the stored room.
        /// </summary>
        public string EditRoom(NameValueCollection f)
        {
            database.QT.QTGames qt = new database.QT.QTGames();

            var q = qt.GetRoom(f["xid"].ToInt(-1));
            if (q != null)
            {
                q.QRBase = f["room_difen"].ToInt();
                q.QRIndex = f["room_index"].ToInt();
                q.QRJoin = f["room_join"].ToInt();
                q.QRMax = f["room_fengding"].ToInt();
                q.QRName = f["room_name"];
                q.QROnlineBse = f["room_online"].ToInt();
                q.QROpen = f["room_open"] == "1";
                q.QRBootFile = f["room_bootfile"];
                q.QRHost = f["room_Host"];
                q.QRPort = f["room_Port"];
                q.QRRecharge = f["room_Recharge"];
                q.QRReferrer = f["room_Referrer"];
                q.QRRoomId = f["room_RoomId"];
                q.QRSiteid = f["room_Siteid"];

                int d = qt.Edit(q);

                XY.Cache.Clear();
                return d > 0 ? "200" : "更新失败";
            }
            else
            {
                return "房间不存在";
            }
        }

        /// <summary>
        /// Returns the data layer's result string as is.
        /// </summary>
        public string DeleteRoom(int rid)
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.DelRom(rid);
        }

        public string DeleteGame(int gid)
        {
            database.QT.QTGames qt = new database.QT.QTGames();
            return qt.DelGame(gid);
        }

       

        public string AddendHD(NameValueCollection f)
        {
            xy_QT_slider  g = new xy_QT_slider() { qAlt = f["slide_img_alt"], qHref = f["slide_img_href1"], qImg = f["slide_img_path1"], qTitle = f["slide_img_title"] };
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            long b = qt.Add<xy_QT_slider>(g);
            XY.Cache.Clear();
            return b > 0 ? "200" : "添加失败";
        }
        public IList<xy_QT_slider> GetHDs()
        {
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetSliders();
        }
       
        
        /// <summary>
        /// Deletes the slider whose id is posted as evid and returns the data layer's result
        /// string.
        /// </summary>
        public string AddendSHANCCCHU(NameValueCollection f)
        {
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetSlidersDelete(f["evid"].ToInt());
        }

        /// <summary>
        /// Finds the user by the account name posted in game_title and passes the game_money text,
        /// unparsed, to SynData together with that user's ID.
        /// </summary>
        public string AddCoin(NameValueCollection f)
        {
            var user = new Account().GetUserByAccount(f["game_title"]);
            if (user==null)
            {
                return "用户不存在";
            }
            SynData q = new SynData();
            return q.GengXinJinBibaDou(user.ID, f["game_money"]);
        }

        /// <summary>
        /// Saves 30 levels by calling QTGames.LiveConfig once for each i from 1 to 30 with fields
        /// qt_starts_lv{i}_name, _min and _max. Unparseable bounds get 0 as the ToInt fallback, and
        /// "200" is returned once all 30 calls complete.
        /// </summary>
        public string LiveConfig(NameValueCollection f)
        {
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
          

            for (int i = 1; i <= 30; i++)
            {
                qt.LiveConfig(i, f["qt_starts_lv" + i + "_name"], f["qt_starts_lv" + i + "_min"].ToInt(0), f["qt_starts_lv" + i + "_max"].ToInt(0));
            }

            return "200";
        }

        internal void AddLog(int uid, string msg,decimal pingTaiBi, decimal youXiBi)
        {
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            qt.AddLog(uid, msg,pingTaiBi,youXiBi);

        }

        public IList<xy_QT_MoneyLog> GetMoneyLog(int uid, int pageSize, int pageIndex, out int count)
        {
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetMoneyLog(uid, pageSize, pageIndex, out count);
        }

        public string GetMoneyMsg(int uid_x)
        {
            com.ixvavia.database.QT.QTGames qt = new database.QT.QTGames();
            return qt.GetMoneyMsg(uid_x);
        }

        /// <summary>
        /// Sends two SELECT statements in one batch, so the DataSet holds two tables. The first has
        /// up to 8 servers starting now or later, soonest first; the second has up to 8 that
        /// started before now, latest first.
        /// </summary>
        public DataSet jijiangyijing(bool idAdmin)
        {
            // showGroup is inserted into "(a.ShowGroup = {1})". The default gives a.ShowGroup = 1,
            // while admins get "a.ShowGroup = 1 or a.ShowGroup =0" and so also see group 0
            // servers.
            string showGroup = " 1 ";
            if (idAdmin)
            {
                showGroup = " 1 or a.ShowGroup =0 ";
            }

            // DateTime.Now is written into a quoted literal in the current culture's format, so
            // the comparison depends on the database parsing that text as a date.
            string sql = string.Format("select top(8) b.img10 as gimg, a.Name as ServerName,b.Name as GameName,a.ID,b.id as gid,a.Img2,a.StartDate,a.IsDelete,b.IsDelete,b.ShowGroup,a.ShowGroup from cynelios a join xy_games b on(a.GameId=b.ID) where a.IsDelete=0 and b.IsDelete=0 and  a.StartDate>='{0}' and (a.ShowGroup = {1}) order by a.StartDate ;", DateTime.Now, showGroup);


            string sql2 = string.Format("select top(8)  a.Name as ServerName,b.Name as GameName,a.ID,b.id as gid ,a.StartDate  from cynelios a join xy_games b on(a.GameId=b.ID) where a.IsDelete=0 and b.IsDelete=0 and  a.StartDate < '{0}' and (a.ShowGroup = {1}) order by a.StartDate desc ; ", DateTime.Now, showGroup);

            database.General g = new database.General();

            return g.GetDataSet(sql + sql2);

        }
    }
}
