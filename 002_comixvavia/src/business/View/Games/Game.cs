/*
 * Business operations for games and their navigation bars, built mostly on database.Games with a
 * new instance per call. Append and EditGame read an admin form, validate website, name, currency
 * and ratio, then map the form fields onto an xy_games record and save it. Deletion is soft: it
 * sets IsDelete and hands the item to the recycle bin. Lookups page through games, fetch by id or
 * name, and match a request path against each game's website. The navigation-bar region saves
 * styled entries parsed from form keys and edits single entries.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Linq;
using System.Web;

using System.IO;
using System.Text.RegularExpressions;
using System.Configuration.Provider;
using System.Web.Security;
using System.Data;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using com.ixvavia.model;
using com.ixvavia.common.Enums;
using com.ixvavia.database;
using com.ixvavia.business.View;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Account.Administrator;

namespace com.ixvavia.business.View.Games
{
    /// <summary>
    /// 游戏管理
    /// </summary>
    public class Game
    {
        /// <summary>
        /// 登陆登记信息
        /// </summary>
        public void MyGame(int uid, int gid, int sid)
        {
            // Records which server of which game the user entered, through MyGame.Append.
            MyGame my = new MyGame();
            my.Append(new xy_mygame
            {
                GameId = gid,
                ServerId = sid,
                UserId = uid
            });
        }
        public IList<xy_games> GetMyGame(int uid)
        {
            // The flag passed to MyGame.GetMyGame is 1 when the user's group is an admin group. It
            // stays 0 otherwise, including when the user is not found.
            bool r = false;
            xy_users u = new User().GetUserByAccount(uid);
            if (u != null)
            {
                r = new GroupManage().GetGroupById(u.Group).IsAdmin;
            }
            MyGame my = new MyGame();
            return my.GetMyGame(uid, r ? 1 : 0);
        }
        /// <summary>
        /// 加载游戏风格
        /// </summary>
        /// <returns></returns>
        public IList<string> LoadGameStyle(HttpContext content)
        {
            List<string> list = new List<string>();
            // Style names are the .svt file names in the theme play folder with the extension
            // removed, e.g. "classic.svt" gives "classic".
            string url = content.Server.MapPath("/theme/common/play/");
            string[] name = System.IO.Directory.GetFiles(url, "*.svt");
            FileInfo fi;
            foreach (string s in name)
            {
                fi = new FileInfo(s);
                list.Add(fi.Name.Replace(".svt", ""));
            }
            return list;
        }
        /// <summary>
        /// 创建一款游戏
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            // 校验参数有效性
            string err = "";
            string gamename = form["gamename"];
            string currency = form["currency"];
            int bitlv = XY.ToInt(form["bitlv"]);
            DateTime gamejointime = XY.ToDateTime(form["addtime"]);
            string website = form["website"];

            // Index and OthIndex default to 0 and keep the submitted value only when it is zero or
            // positive, so -5 is stored as 0.
            int index = 0;
            if (XY.ToInt(form["Index"]) >= 0)
            {
                index = XY.ToInt(form["Index"]);
            }
            int othindex = 0;
            if (XY.ToInt(form["OthIndex"]) >= 0)
            {
                othindex = XY.ToInt(form["OthIndex"]);
            }

            // Website checks run before any other field. An empty value, more than 500 characters,
            // or one of the placeholders "/", "#", "/default.html" or "/index.html" returns a
            // message immediately.
            if (string.IsNullOrEmpty(website)) return "游戏官网必须填写!";
            else if (website.Length > 500) return "官网地址过长，不能超过500位，请检查！";
            else if (website == "/" || website == "#" || website == "/default.html" || website == "/index.html") return "官网地址格式有误，请重新填写！";
            else
            {
                if (string.IsNullOrEmpty(gamename))
                {
                    err = Lng.Lang("MSG-0049");
                    return Lng.Lang("MSG-0047", err);
                }

                if (string.IsNullOrEmpty(currency))
                {
                    err = Lng.Lang("MSG-0072");
                    return Lng.Lang("MSG-0047", err);
                }

                // The currency ratio must be at least 1, and the message suggests 10 or 100.
                if (bitlv < 1)
                {
                    err = Lng.Lang("MSG-0074");
                    return Lng.Lang("MSG-0048", err, " 10 or 100 ");
                }

                // Option fields become booleans by comparing with "yes" (or "all" for ShowGroup),
                // so a missing field means false. A new game always gets G_Index 1 and IsDelete
                // false. IsRecommend and OthIsRecommend go through bool.Parse, so the form must
                // send them as boolean text.
                xy_games game = new xy_games
                {
                    PayPage = form["PayPage"],
                    G_PlayStyle = form["playstyle"], //详情页面风格
                    G_Index = 1,
                    Disc = form["disc"], //介绍
                    Bbs = form["gamebbs"], //论坛
                    BitMoney = bitlv, //充值比例
                    CreateTime = XY.NowTime, // 创建时间
                    Currency = currency, //货币
                    Hot = (form["gamehot"] == "yes"), //热门
                    IsDelete = false, // 删除
                    WebSite = form["website"], //官网
                    Type = form["gametype"], //类型
                    OnPay = (form["canrecharge"] == "yes"), //充值
                    ShowGroup = (form["gamedisplay"] == "all"), //显示
                    OnFream = (form["gameifream"] == "yes"), //边框
                    Name = gamename,
                    Live = XY.ToInt(form["gamelive"]), //生命值
                    JoinTime = gamejointime, //开服时间
                    Img1 = form["img1"],
                    Img2 = form["img2"],
                    Img3 = form["img3"],
                    Img4 = form["img4"],
                    Img5 = form["img5"],
                    Img6 = form["img6"],
                    Img7 = form["img7"],
                    Img8 = form["img8"],
                    Img9 = form["img9"],
                    Img10 = form["img10"],
                    Img11 = form["img11"],
                    Img12 = form["img12"],
                    Img13 = form["img13"],
                    Img14 = form["img14"],
                    Img15 = form["img15"],
                    Img16 = form["img16"],
                    Img17 = form["img17"],
                    Img18 = form["img18"],
                    Img19 = form["img19"],
                    Img20 = form["img20"],
                    Index = index,
                    OthIndex = othindex,
                    IsRecommend = bool.Parse(form["IsRecommend"]),
                    OthIsRecommend = bool.Parse(form["OthIsRecommend"]),
                };

                database.Games _game = new database.Games();
                var r = _game.Add(game);
                // Only a positive insert result counts as success and is logged with the admin
                // account. Anything else falls through to the generic failure message.
                if (r > 0)
                {
                    Log.Info(Lng.Lang("MSG-0095", Admin.Account, Lng.Lang("Game"), game.Name));
                    return "200";
                }
            }
            return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// 加载游戏
        /// </summary>
        /// <returns>返回游戏数据</returns>
        public IList<xy_games> GetGame(string games)
        {
            // Asks for a single first page of up to UInt16.MaxValue (65535) rows, and the total
            // count is discarded.
            int count = 0;
            return GetGame(UInt16.MaxValue, 1, out count, games);
        }
        public IList<xy_games> GetGame()
        {
            int count = 0;
            return GetGame(UInt16.MaxValue, 1, out count);
        }
        public IList<xy_games> GetGame(int pagesize, int pageindex, out int count)
        {
            database.Games _game = new database.Games();

            return _game.GetDatas<xy_games>(string.Empty, pagesize, pageindex, "", out count);
        }
        public IList<xy_games> GetGame(int pagesize, int pageindex, out int count, string games)
        {
            database.Games _game = new database.Games();

            return _game.GetDatas<xy_games>(string.Empty, pagesize, pageindex, "", out count,games);
        }

        /// <summary>
        /// 根据编号加载游戏
        /// </summary>
        /// <param name="id">游戏编号</param>
        /// <returns></returns>
        public IList<xy_games> GetGame(int id)
        {
            database.Games _game = new database.Games();

            // The id is passed to GetDatas as a string key, the same lookup EditGame and Delete
            // make with raw form ids.
            return _game.GetDatas<xy_games>(id.ToString());
        }

        public xy_games GetGameByID(int id)
        {
            IList<xy_games> games = this.GetGame(id);
            // Returns the first row, or null when the id matches nothing.
            if (games.Count > 0)
            {
                return games[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 综合查询
        /// </summary>
        /// <returns></returns>
        public IList<xy_games> Seach(HttpContext content, int size, int index, out int count)
        {
            database.Games _games = new database.Games();
            string gamename = content.Request.Params["GameName"];
            count = 0;
            string gametype = "";
            // A GameType that is empty or "-1" means no type filter. The game name is passed
            // through as given, even when absent.
            if (!string.IsNullOrEmpty(content.Request.Params["GameType"]) && content.Request.Params["GameType"].ToString() != "-1")
            {
                gametype = content.Request.Params["GameType"];
            }
            return _games.Seach(gamename, gametype, size, index, out count);

        }

        /// <summary>
        /// 修改游戏
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string EditGame(NameValueCollection form)
        {
            database.Games _game = new database.Games();
            // Exactly one record must match the id. None or several returns the not-found message
            // before any field is validated.
            IList<xy_games> games = _game.GetDatas<xy_games>(form["gameid"]);
            if (games.Count != 1)
                return Lng.Lang("MSG-0093");

            string err = "";
            string gamename = form["gamename"];
            string currency = form["currency"];
            int bitlv = XY.ToInt(form["bitlv"]);
            DateTime gamejointime = XY.ToDateTime(form["addtime"]);


            if (string.IsNullOrEmpty(gamename))
            {
                err = Lng.Lang("MSG-0049");
                return Lng.Lang("MSG-0047", err);
            }

            if (string.IsNullOrEmpty(currency))
            {
                err = Lng.Lang("MSG-0072");
                return Lng.Lang("MSG-0047", err);
            }

            if (bitlv < 1)
            {
                err = Lng.Lang("MSG-0074");
                return Lng.Lang("MSG-0048", err, " 10 or 100 ");
            }

            int index = 0;
            if (XY.ToInt(form["Index"]) >= 0)
            {
                index = XY.ToInt(form["Index"]);
            }
            int othindex = 0;
            if (XY.ToInt(form["OthIndex"]) >= 0)
            {
                othindex = XY.ToInt(form["OthIndex"]);
            }
            // Unlike Append, the website is checked after name, currency and ratio, so the same
            // bad form can report a different first error.
            if (string.IsNullOrEmpty(form["website"])) return "游戏官网必须填写!";
            else if (form["website"].Length > 500) return "官网地址过长，不能超过500位，请检查！";
            else if (form["website"] == "/" || form["website"] == "#" || form["website"] == "/default.html" || form["website"] == "/index.html") return "官网地址格式有误，请重新填写！";
            else
            {
                xy_games g = games[0];
                g.Disc = form["disc"];
                g.G_PlayStyle = form["playstyle"]; //详情页面风格
                g.G_Index = 1;
                g.PayPage = form["PayPage"];
                g.Bbs = form["gamebbs"];
                g.BitMoney = bitlv;
                // IsDelete is taken from the form here, so saving with ondelete set to "yes"
                // soft-deletes the game in the same update.
                g.IsDelete = (form["ondelete"] == "yes");
                g.Currency = currency;
                g.Hot = (form["gamehot"] == "yes");
                g.WebSite = form["website"];
                g.Type = form["gametype"];
                g.OnPay = (form["canrecharge"] == "yes");
                g.ShowGroup = (form["gamedisplay"] == "all");
                g.OnFream = (form["gameifream"] == "yes");
                g.Name = gamename;
                g.Live = XY.ToInt(form["gamelive"]);
                g.JoinTime = gamejointime;
                g.Img1 = form["img1"];
                g.Img2 = form["img2"];
                g.Img3 = form["img3"];
                g.Img4 = form["img4"];
                g.Img5 = form["img5"];
                g.Img6 = form["img6"];
                g.Img7 = form["img7"];
                g.Img8 = form["img8"];
                g.Img9 = form["img9"];
                g.Img10 = form["img10"];
                g.Img11 = form["img11"];
                g.Img12 = form["img12"];
                g.Img13 = form["img13"];
                g.Img14 = form["img14"];
                g.Img15 = form["img15"];
                g.Img16 = form["img16"];
                g.Img17 = form["img17"];
                g.Img18 = form["img18"];
                g.Img19 = form["img19"];
                g.Img20 = form["img20"];
                g.Index = index;
                g.OthIndex = othindex;
                g.IsRecommend = bool.Parse(form["IsRecommend"]);
                g.OthIsRecommend = bool.Parse(form["OthIsRecommend"]);

                var r = _game.Update(g);
                if (r > 0)
                {
                    Log.Warning(Lng.Lang("MSG-0096", Admin.Account, Lng.Lang("Game"), g.Name));
                    // A delete made through edit is logged at risk level and sent to the recycle
                    // bin with the logged-in user's account name, as Delete does.
                    if (form["ondelete"] == "yes")
                    {
                        Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("Game"), g.Name));
                        Control.Recycle ct = new Control.Recycle();
                        string passportname = Account.Account.LoginUser.Account;
                        ct.DeleteItem(r, Recycles.Game, g.Name, passportname);
                    }
                    return "200";
                }
            }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 删除游戏
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public string Delete(string gid)
        {
            database.Games _games = new database.Games();
            IList<xy_games> games = _games.GetDatas<xy_games>(gid);
            if (games.Count != 1)
                return Lng.Lang("MSG-0093");
            // The row stays in the table, and only IsDelete changes.
            xy_games g = games[0];
            g.IsDelete = true;
            var r = _games.Update(g);

            if (r > 0)
            {
                Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("Game"), g.Name));
                Control.Recycle ct = new Control.Recycle();
                string passportname = Account.Account.LoginUser.Account;
                ct.DeleteItem(r, Recycles.Game, g.Name, passportname);
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// An exact website match wins first. Otherwise the first game whose website, with ".html"
        /// replaced by "/", prefixes the path is returned, e.g. website "/games/abc.html" matches
        /// "/games/abc/news.html". Games with an empty website are skipped in that second pass.
        /// </summary>
        public xy_games IsOffical(string requestPath) {
            var games = GetGame();
            var d = games.Where(idc => idc.WebSite == requestPath);
            if (d.Count() > 0) { return d.ToList()[0]; }
            d = games.Where(idc => !string.IsNullOrEmpty(idc.WebSite) && requestPath.StartsWith(idc.WebSite.Replace(".html","/")));
            if (d.Count() > 0) { return d.ToList()[0]; }
            return null;
        }

        /// <summary>
        /// 获取用户最近登陆的服务器
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public xy_mygame LastServer(string uid, string gid)
        {
            database.Games _game = new database.Games();
            return _game.LastServer(uid, gid);
        }
        //根据游戏名字查询游戏
        public xy_games GetGameByName(string gamex)
        {
            database.Games _game = new database.Games();
            return _game.GetGameByName(gamex);
        }



        /// <summary>
        /// 导航条查询
        /// </summary>
        /// <param name="gameid"></param>
        /// <returns></returns>
        public IList<xy_daohang> xy_daohang(string gameid)
        {
            database.Games _games = new database.Games();
            return _games.daohangtiao(gameid);
        }

        public string xy_daoyang(string yangshi, string neirong, string gameid)
        {
            database.Games _games = new database.Games();
            return _games.daoyang(yangshi, neirong, gameid);
        }
        public string xy_daogai(string id, string yangshi, string neirong)
        {
            database.Games _games = new database.Games();
            return _games.daogai(id, yangshi, neirong);
        }
        public string xy_daocha(string cha, out string neirong)
        {
            database.Games _games = new database.Games();
            return _games.daocha(cha, out neirong);
        }




        #region 导航条

        /// <summary>
        /// Saves a navigation bar for the game chosen in compgame. It writes a header record from
        /// moshi and yinxian, then up to 12 entries assembled from form keys, then two image
        /// entries. It returns the header result with any error notes appended.
        /// </summary>
        public string daoyang(NameValueCollection form)
        {
            xy_daohang daohang = new xy_daohang();
            database.Games _games = new database.Games();
            string gamename = form["compgame"];
            string name = form["moshi"];
            string weburl = form["yinxian"];
            if (gamename == "-1" || gamename == "")
            {
                return "请选择游戏！";
            }
            string str = _games.daoyang(gamename, name, weburl);

            // Parallel arrays of 12 slots. Index j advances only after name, style and content for
            // the current slot have all been filled.
            string[] yangshis = new string[12];
            string[] xiaoyangshi = new string[12];
            string[] neirong = new string[12];
            string[] bianhaos = new string[12];
            int j = 0;
            for (int i = 0; i < form.AllKeys.Length; i++)
            {

                string fkey = form.AllKeys[i];
                // Keys are matched by substring. A key containing "na" supplies the entry name and
                // its id (the key without "na", e.g. "na3" gives "3"), "di" the style and "pa" the
                // content. Entries therefore depend on the form listing each group's keys
                // together, and one key can match several of these.
                if (fkey.IndexOf("na") >-1)
                {
                    yangshis[j] = form[form.AllKeys[i]];
                    bianhaos[j] = fkey.Replace("na","");
                }

                if (fkey.IndexOf("di") > -1)
                {
                    xiaoyangshi[j] = form[form.AllKeys[i]];

                }
                if (fkey.IndexOf("pa") > -1)
                {
                    neirong[j] = form[form.AllKeys[i]];
                }

                // The j < 12 guard caps written entries at 12.
                if (j < 12)
                {

                    if (yangshis[j] != null && xiaoyangshi[j] != null && neirong[j] != null)
                    {
                        // An entry whose save does not return "200" appends its name and a
                        // save-error note to the returned string.
                        string dd = _games.daoyangs(bianhaos[j], yangshis[j], xiaoyangshi[j], neirong[j],gamename);
                        if (dd != "200")
                        {
                            str = str + " " + yangshis[j] + "保存出错";
                        }
                        j = j + 1;
                    }
                }
            }

            // The two image entries reuse daoyangs with fixed labels and "1" as the content value,
            // taking their id and file from the tupian and File fields.
            string dds = _games.daoyangs(form["tupian1"], "导航图片1", form["File1"], "1", gamename);
            if (dds != "200")
            {
                str = str + " " + yangshis[j] + "保存出错";
            }
            string dds2 = _games.daoyangs(form["tupian2"], "导航图片2", form["File2"], "1", gamename);
            if (dds2 != "200")
            {
                str = str + " " + yangshis[j] + "保存出错";
            }
            return str;

        }

        /// <summary>
        /// Updates one navigation entry by id, and ServerID is always set to 1. OnPay accepts
        /// "1"/"True" or "0"/"False"; any other value leaves the new object's default. Returns
        /// "200" when the update result is positive and "0" otherwise.
        /// </summary>
        public string Edit_daohang(NameValueCollection form)
        {
            xy_daohang daohang = new xy_daohang();
            database.Games _games = new database.Games();
            daohang.ID = XY.ToInt(form["id"]);
            string s1 = form["OnPay"];
            if (form["OnPay"] == "1" || form["OnPay"] == "True")
            { daohang.OnPay = true; }
            if (form["OnPay"] == "0" || form["OnPay"] == "False")
            { daohang.OnPay = false; }
            daohang.ServerID = 1;
            daohang.GameID = XY.ToInt(form["gameid"]);
            daohang.Name = form["Name"];
            daohang.WebSite = form["WebSite"];
            long f = _games.Update(daohang);
            if (f > 0)
            {
                return "200";
            }
            else
            {
                return "0";
            }
        }

        #endregion

    }
}
