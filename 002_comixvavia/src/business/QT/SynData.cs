/*
 * Synchronizes local users and balances with a remote game service through signed HTTP GET
 * requests, whose XML replies carry /root/returnCode, where "0" means success. Each call joins its
 * parameters with key, passes that text through XY.MD5 and sends the result as sign. On -1002,
 * WanJiaJinBiBaDou, Curr_User, GengXinJinBibaDou and JinBiBaDouDuiHuan call RegUser and repeat the
 * request, sending at most three requests in all. JinBiChongZhi checks limits against the remote
 * coin balance from Curr_User and changes remote coins through GengXinJinBibaDou. Only after that
 * returns "200" does it update the local xy_currency row and write an exchange log. ZengSong moves
 * coins between two remote accounts.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Xml;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.database.QT;
using System.Security.Cryptography;

namespace com.ixvavia.business.QT
{
    public class SynData
    {
        /// <summary>
        /// SITEID
        /// </summary>
        /// <param name="siteid"></param>
        /// <returns></returns>
        private string GetSiteId(string siteid)
        {
            // The argument is not used; every caller gets the qt_site_id setting.
            return app.Setting("qt_site_id");
        }
        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public string RegUser(int uid)
        {
            // Registers uid with the remote service. An unknown uid throws Exception("UID ERROR"),
            // which propagates out of every retry loop that calls this method.
            View.Account.Account account = new View.Account.Account();
            xy_users users = account.GetUserByAccount(uid);
            if (users == null)
            {
                throw new Exception("UID ERROR");
            }
            xy_user_fields field = account.GetUserFieldById(users.ID);
            string api = "http://api.partner.example/syn/api/synUserInfo.jsp";
            string userName = users.ID + "";
            string nickName = users.Name;
            // The avatar link uses the sys_site setting as host and the user ID in the file name,
            // e.g. user 42 gives user_face42.jpg under /upload/userface.
            string headImage = "http://" + app.Setting("sys_site") + "/upload/userface/user_face" + users.ID + ".jpg";
            string gender = "0";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string rsignStr = "";
            // Only userName, headImage, gender and key enter the signature; nickName and siteId
            // appear in the query unsigned.
            rsignStr = XY.MD5("userName=" + uid + "&headImage=" + headImage + "&gender=" + gender + "&key=" + key);
            string url = string.Format("{0}?userName={1}&nickName={2}&headImage={3}&gender={4}&siteId={5}&sign={6}",
                api, userName, nickName, headImage, gender, siteId, rsignStr
                );
            string result = XY.GetUrlByStream(url, "utf-8");
            return "error";
        }
        /// <summary>
        /// 积分同步
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="glor"></param>
        /// <returns></returns>
        public string JiFenTongBu(int uid, string glor, string _score)
        {
            string api = "http://api.partner.example/syn/api/synScore.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string gameId = glor;
            string score = _score;
            string rsignStr = "";
            // The signature covers userName, score and siteId but not gameId, which appears only
            // in the query string.
            rsignStr = XY.MD5("userName=" + uid + "&score=" + score + "&siteId=" + siteId + "&key=" + key);
            string url = string.Format("{0}?userName={1}&siteId={2}&gameId={3}&score={4}&sign={5}",
                api, userName, siteId, gameId, score, rsignStr
                );
            return "error";
        }

        /// <summary>
        /// 数据同步
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="glor"></param>
        /// <returns></returns>
        public string ShuJuTongBu(int uid, string glor)
        {
            string api = "http://api.partner.example/syn/api/queryPlayerInfo.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string gameId = glor;
            string rsignStr = "";
            // Only userName and key are signed here; siteId and gameId are appended unsigned.
            rsignStr = XY.MD5("userName=" + uid + "&key=" + key);
            string url = string.Format("{0}?userName={1}&siteId={2}&gameId={3}&sign={4}",
                api, userName, siteId, gameId, rsignStr
                );
            return "error";
        }

        /// <summary>
        /// 房间类别数据
        /// </summary>
        /// <param name="glor"></param>
        /// <returns></returns>
        public List<GRooms> FangJianLeiBiao(string glor)
        {
            // Fetches the room list for one game. Any returnCode other than "0" gives null, and a
            // reply that is not XML, or lacks /root/returnCode, makes the parse or the InnerText
            // read throw.
            string api = "http://api.partner.example/syn/api/queryRoomList.jsp";
            string gameId = glor;
            string rsignStr = "";
            rsignStr = XY.MD5("gameId=" + gameId + "&key=" + key);
            string url = string.Format("{0}?gameId={1}&sign={2}",
                api, gameId, rsignStr
                );
            string r = XY.GetUrlByStream(url, "utf-8");
            XmlDocument doc = new XmlDocument();
            // Clearing XmlResolver stops the parser from resolving external DTDs or entities named
            // in the remote reply.
            doc.XmlResolver = null;
            doc.LoadXml(r);
            string res = doc.SelectSingleNode("/root/returnCode").InnerText;
            if (res == "0")
            {
                XmlNodeList list = doc.SelectNodes("/root/room");

                List<GRooms> lm = new List<GRooms>();
                foreach (XmlNode x in list)
                {
                    int Cnt = x.ChildNodes.Count;
                    GRooms g = new GRooms();
                    // Each child element of a room is matched by its exact, case-sensitive name;
                    // unknown elements are ignored and missing ones leave their property null.
                    for (int i = 0; i < Cnt; i++)
                    {
                        XmlNode item = x.ChildNodes[i];
                        if (item.Name == "roomId") g.roomid = item.InnerText;
                        if (item.Name == "gameId") g.gameId = item.InnerText;
                        if (item.Name == "runStatus") g.runStatus = item.InnerText;
                        if (item.Name == "maxPeople") g.maxPeople = item.InnerText;
                        if (item.Name == "currentPeople") g.currentPeople = item.InnerText;
                        if (item.Name == "minScore") g.minScore = item.InnerText;
                        if (item.Name == "maxScore") g.maxScore = item.InnerText;
                        if (item.Name == "roomName") g.roomName = item.InnerText;
                        if (item.Name == "bootFile") g.bootFile = item.InnerText;
                        if (item.Name == "baseScore") g.baseScore = item.InnerText;
                        if (item.Name == "limitScore") g.limitScore = item.InnerText;
                        if (item.Name == "host") g.Host = item.InnerText;
                        if (item.Name == "port") g.port = item.InnerText;
                    }
                    lm.Add(g);
                }
                return lm;
            }
            return null;
        }
        /// <summary>
        /// Room record that keeps every field as raw element text with no parsing, so numbers such
        /// as maxPeople and port stay strings.
        /// </summary>
        public class GRooms
        {
            private string _runStatus;

            public string runStatus
            {
                get { return _runStatus; }
                set { _runStatus = value; }
            }
            private string _roomid;

            public string roomid
            {
                get { return _roomid; }
                set { _roomid = value; }
            }
            private string _gameId;

            public string gameId
            {
                get { return _gameId; }
                set { _gameId = value; }
            }
            private string _maxPeople;

            public string maxPeople
            {
                get { return _maxPeople; }
                set { _maxPeople = value; }
            }
            private string _currentPeople;

            public string currentPeople
            {
                get { return _currentPeople; }
                set { _currentPeople = value; }
            }
            private string _minScore;

            public string minScore
            {
                get { return _minScore; }
                set { _minScore = value; }
            }
            private string _maxScore;

            public string maxScore
            {
                get { return _maxScore; }
                set { _maxScore = value; }
            }
            private string _roomName;

            public string roomName
            {
                get { return _roomName; }
                set { _roomName = value; }
            }
            private string _bootFile;

            public string bootFile
            {
                get { return _bootFile; }
                set { _bootFile = value; }
            }
            private string _baseScore;

            public string baseScore
            {
                get { return _baseScore; }
                set { _baseScore = value; }
            }
            private string _limitScore;

            public string limitScore
            {
                get { return _limitScore; }
                set { _limitScore = value; }
            }
            private string _Host;

            public string Host
            {
                get { return _Host; }
                set { _Host = value; }
            }
            private string _port;

            public string port
            {
                get { return _port; }
                set { _port = value; }
            }
        }



        /// <summary>
        /// Reads remote coin and experience plus the local platform balance without retrying: -1002
        /// or any other non-zero code yields three zeros.
        /// </summary>
        public void WanJiaJinBiBaDou2S(int uid, out int jinbi, out int pingtaibi, out int exp)
        {
            string api = "http://api.partner.example/syn/api/queryPlayerCoin.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string rsignStr = "";
            rsignStr = XY.MD5("userName=" + uid + "&siteId=" + siteId + "&key=" + key);
            string url = string.Format("{0}?userName={1}&siteId={2}&sign={3}",
                api, userName, siteId, rsignStr
                );
            string r = XY.GetUrlByStream(url, "utf-8");
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(r);
            string res = doc.SelectSingleNode("/root/returnCode").InnerText;
            if (res == "-1002")
            {
                jinbi = 0;
                exp = 0;
                pingtaibi = 0;
                return;
            }

            // The local balance is loaded for every code except -1002 but used only on success; a
            // missing xy_currency row counts as 0.
            com.ixvavia.model.xy_currency cur = new Currency().GetMoney(uid);
            decimal cb = 0;
            if (cur != null)
            {
                cb = cur.CanCurrency;
            }
            if (res == "0")
            {
                int _exp = XY.ToInt(doc.SelectSingleNode("/root/DetailInfo/exp").InnerText, 0);
                
                jinbi = XY.ToInt(doc.SelectSingleNode("/root/DetailInfo/coin").InnerText, 0);
                exp = _exp;
                // The cast truncates the decimal balance, e.g. 12.9 becomes 12.
                pingtaibi = (int)cb;
                return;
            }
            jinbi = 0;
            exp = 0;
            pingtaibi = 0;
            return;
        }
        /// <summary>
        /// 玩家兑换平台经费余额
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public string WanJiaJinBiBaDou(int uid)
        {
            // Returns balances as JSON: on success a Rest with empty error and a CBS holding
            // remote coin text, local CanCurrency as bean and the level for exp; otherwise a Rest
            // carrying the non-zero returnCode.
            string api = "http://api.partner.example/syn/api/queryPlayerCoin.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string rsignStr = "";
            rsignStr = XY.MD5("userName=" + uid + "&siteId=" + siteId + "&key=" + key);
            string url = string.Format("{0}?userName={1}&siteId={2}&sign={3}",
                api, userName, siteId, rsignStr
                );
            int ra = 1;
            string r = "";
            XmlDocument doc = null;
            string res = null;
            // Retry loop: ra counts attempts, so a third -1002 in a row, after two RegUser calls,
            // returns the error JSON instead of looping again.
            while (true)
            {
                r = XY.GetUrlByStream(url, "utf-8");
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(r);
                res = doc.SelectSingleNode("/root/returnCode").InnerText;
                if (res == "-1002")
                {
                    if (ra > 2)
                        return XY.JToJson(new Rest { error = res });
                    ra++;
                    RegUser(uid);
                    continue;
                }
                break;
            }
            com.ixvavia.model.xy_currency cur = new Currency().GetMoney(uid);
            decimal cb = 0;
            if (cur != null)
            {
                cb = cur.CanCurrency;
            }
            if (res == "0")
            {
                // The experience value drives the level lookup in HuoQuWanjiaDengji.
                int exp = XY.ToInt(doc.SelectSingleNode("/root/DetailInfo/exp").InnerText, 0);
                XULive live = HuoQuWanjiaDengji(exp);

                // bean uses format f0, so a balance of 12.6 is shown as "13".
                return XY.JToJson(new Rest
                {
                    error = "",
                    OBJ = new CBS
                    {
                        coin = doc.SelectSingleNode("/root/DetailInfo/coin").InnerText,
                        bean = cb.ToString("f0"),
                        lives = live
                    }
                });
            }
            return XY.JToJson(new Rest { error = res });
        }


        /// <summary>
        /// Returns the remote coin balance as a decimal for limit checks, with the same -1002
        /// registration retry. Exhausted retries, any other non-zero code or unparsable coin text
        /// all give 0, which callers then treat as the balance.
        /// </summary>
        private decimal Curr_User(int uid)
        {
            string api = "http://api.partner.example/syn/api/queryPlayerCoin.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string rsignStr = "";
            rsignStr = XY.MD5("userName=" + uid + "&siteId=" + siteId + "&key=" + key);
            string url = string.Format("{0}?userName={1}&siteId={2}&sign={3}",
                api, userName, siteId, rsignStr
                );
            int ra = 1;
            string r = "";
            XmlDocument doc = null;
            string res = null;
            while (true)
            {
                r = XY.GetUrlByStream(url, "utf-8");
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(r);
                res = doc.SelectSingleNode("/root/returnCode").InnerText;
                if (res == "-1002")
                {
                    if (ra > 2)
                        return 0;
                    ra++;
                    RegUser(uid);
                    continue;
                }
                break;
            }
            com.ixvavia.model.xy_currency cur = new Currency().GetMoney(uid);
            decimal cb = 0;
            if (cur != null)
            {
                cb = cur.CanCurrency;
            }
            // The local currency fetched above plays no part in the value returned here.
            if (res == "0")
            {

                try
                {
                    return decimal.Parse(doc.SelectSingleNode("/root/DetailInfo/coin").InnerText);
                }
                catch
                {
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Writes one exchange record through Manage.AddLog; the amount given up is passed negative
        /// and the amount received positive.
        /// </summary>
        private void DuiHuanJiLu(int uid, string msg, decimal pingTaiBi, decimal youXiBi)
        {
            Control.Manage manage = new Control.Manage();
            manage.AddLog(uid, msg, pingTaiBi, youXiBi);
        }

        /// <summary>
        /// 金币兑换平台币
        /// </summary>
        /// <returns></returns>
        public string JinBiChongZhi(int uid, string _coin, string _station)
        {
            // Converts between local platform currency and remote coins. _coin "0" means platform
            // to coins, with _station as the amount; otherwise _station "0" means coins to
            // platform, with _coin as the amount. If both are "0" the first branch runs, and if
            // neither is, "ERR 232" is returned. "200" means success; anything else is a message
            // for the user.
            Log.Error(string.Format("兑换开始:{0}-{1}-{2}", uid, _coin, _station));
            string two = app.Setting("qt_money_tojinbi"); //平台币兑换
            string sfour = app.Setting("qt_money_toptb");  //平台币兑换
            string stationname = app.Setting("sys_station_moneyname");
            decimal station = 0;
            Currency currency = new Currency();
            Log.Error(string.Format("兑换开始:A"));
            // A user without an xy_currency row gets one with all balances 0 before either branch
            // runs; such a user is then refused in the first branch, since 0 < 1.
            com.ixvavia.model.xy_currency cur = currency.GetMoney(uid);
            if (cur == null)
            {
                cur = new xy_currency
                {
                    CanCurrency = 0,
                    Currency =0,
                    LockCurrency =0,
                    UserId =uid
                };
                  currency.Add(cur);
            }
            if (_coin == "0")//平台币兑换金币
            {
                decimal jibi = 0;
                if (cur != null)
                {
                    jibi = cur.CanCurrency;
                }
                if(jibi  <1)
                {
                    return "您当前的" + stationname + "太少,不能兑换";
                }
                
                try
                {
                    // A parse failure, a zero or negative amount, or an amount above CanCurrency
                    // is refused before any remote call.
                    station = decimal.Parse(_station);
                    if (station <= 0)
                    {
                        return stationname + "输入错误,不能兑换";
                    }
                    if (station > jibi)
                    {
                        return stationname + "不足,不能兑换";
                    }
                }
                catch
                {
                    return stationname + "输入错误,不能兑换";
                }
                // Coins granted = station times qt_money_tojinbi; if that setting were 1000, 3
                // units would give 3000 coins. A non-numeric setting throws here, outside the try.
                decimal sf = station * decimal.Parse(two);

                // The remote credit comes first; the local row changes only after it returns
                // "200".
                string ret = GengXinJinBibaDou(uid, sf.ToString());
                if (ret == "200")
                {
                    cur.CanCurrency = cur.CanCurrency - station;
                    // The spent amount moves from CanCurrency into LockCurrency, so their sum
                    // stays the same.
                    cur.LockCurrency += station;
                    currency.Update(cur);
                    DuiHuanJiLu(uid, "兑换游戏币", station * -1, sf);
                    Log.Error(string.Format("完成,记录已添加"));
                    return "200";
                }
                else
                {
                    return ret;
                }
            }
            else if (_station == "0") //金币兑换平台币
            {
                decimal jinbi = 0;
                try
                {
                    // An unparsable coin amount becomes 0 and is then refused by the < 1 check.
                    jinbi = decimal.Parse(_coin);
                }
                catch (Exception ex)
                {
                    jinbi = 0;
                }
                if(jinbi <1)
                {
                    return "您输入金币数量错误";
                }
                // Rules in order: at least 1, a multiple of 5000, no more than the remote balance,
                // a remote balance of at least 100000, and at least 20000 left afterwards. With
                // 130000 coins, 115000 is refused (15000 left) while 110000 passes (20000 left).
                if (jinbi % 5000 != 0)
                {
                    return "您必须输入5000的倍数!";
                }
                decimal per_curr = Curr_User(uid);

                if(jinbi > per_curr)
                {
                    return "您输入兑换数量大于您拥有金币数量!";
                }
                if(per_curr < 100000)
                {
                    return "您持有金币数量必须要大于等于100000才能兑换";
                }
                if (per_curr - jinbi < 20000)
                {
                    return "兑换后金币数量少于20000,不能兑换";
                }
                // The debit sends "-" prefixed to the caller's original text, not to the parsed
                // value.
                string ret = GengXinJinBibaDou(uid, "-" + _coin);
                if (ret == "200")
                {
                    // Platform units = coins divided by qt_money_toptb; with a setting of 5000,
                    // 110000 coins give 22. The result is a decimal, so an uneven ratio keeps its
                    // fraction.
                    decimal ptb = jinbi / decimal.Parse(sfour);
                    cur.CanCurrency = cur.CanCurrency + ptb;
                    // CanCurrency and Currency both grow by the same amount.
                    cur.Currency += ptb;
                    currency.Update(cur);
                    DuiHuanJiLu(uid, "兑换平台币", ptb, jinbi * -1);
                    Log.Error(string.Format("完成,记录已添加"));
                    return "200";
                }
                else
                {
                    return ret;
                }
            }
            else return "ERR 232";
        }



        /// <summary>
        /// Adds _coin, negative to debit, to the player's remote coins via synCoin, with bean fixed
        /// at "0". Returns "200" on code 0, the error JSON after three -1002 replies, a mapped
        /// message for listed codes, or otherwise a generic failure text.
        /// </summary>
        public string GengXinJinBibaDou(int uid, string _coin)
        {
            // Listed failure codes map to user-facing texts: missing parameters, failed signature
            // check, and coin or bean limits enforced by the remote side.
            Dictionary<string, string> erm = new Dictionary<string, string>
            {
                {"-1000","缺少必要参数"},
                {"-1001","签名验证失败"},
                {"-1003","玩家拥有的金币数小于10000，不能进行兑换"},
                {"-1004","玩家兑换后的金币数小于5000，不能进行兑换"},
                {"-1005","玩家兑换的吧豆数量大于了当前拥有的吧豆数量，不能进行兑换"}
            };

            Log.Error("兑换接口开始:");

            string api = "http://api.partner.example/syn/api/synCoin.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string coin = _coin;
            string bean = "0";
            // The signed text lists the parameters in query order but ends with key instead of
            // sign, e.g. userName=7&coin=-5000&bean=0&siteId=S&key=K.
            string rsignStr0 = String.Format("userName={0}&coin={1}&bean={2}&siteId={3}&key={4}", userName, coin, bean, siteId, key);


            string rsignStr = XY.MD5(rsignStr0);
            string url = String.Format("{0}?userName={1}&coin={2}&bean={3}&siteId={4}&sign={5}", api, userName, coin, bean, siteId, rsignStr);
            Log.Error("url:" + url);
            string r = XY.GetUrlByStream(url, "utf-8");
            Log.Error("synCoin:" + r);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // The reply is trimmed first, so whitespace before the XML declaration does not make
            // LoadXml fail.
            doc.LoadXml(r.Trim());
            string _returnCode = doc.SelectSingleNode("/root/returnCode").InnerText;

            int ra = 1;
            // Here the first request is sent before the loop and repeats happen inside the -1002
            // branch; the attempt limit matches the other retry loops.
            while (true)
            {
                Log.Error("兑换结果:" + _returnCode);
                if (_returnCode == "0")
                {
                    Log.Error("兑换接口结束:200");
                    return "200";
                }
                if (_returnCode == "-1002")
                {
                    if (ra > 2)
                        return XY.JToJson(new Rest { error = _returnCode });
                    ra++;
                    RegUser(uid);
                    r = XY.GetUrlByStream(url, "utf-8");
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(r.Trim());
                    _returnCode = doc.SelectSingleNode("/root/returnCode").InnerText;
                    continue;
                }
                break;
            }

            if (erm.ContainsKey(_returnCode))
            {

                Log.Error("兑换接口结束:" + erm[_returnCode]);
                return erm[_returnCode];
            }

            Log.Error("兑换接口结束:兑换失败");
            return "兑换失败";
        }

        /// <summary>
        /// Calls CoinToBean with coin, bean and changeType; changeType is appended after sign and
        /// is not covered by it. Results follow the same scheme as GengXinJinBibaDou.
        /// </summary>
        public string JinBiBaDouDuiHuan(int uid, string _coin, string _bean, string _changeType)
        {

            Dictionary<string, string> erm = new Dictionary<string, string>
            {
                {"-1000","缺少必要参数"},
                {"-1001","签名验证失败"},
                {"-1003","玩家拥有的金币数小于10000，不能进行兑换"},
                {"-1004","玩家兑换后的金币数小于5000，不能进行兑换"},
                {"-1005","玩家兑换的吧豆数量大于了当前拥有的吧豆数量，不能进行兑换"}
            };
            string api = "http://api.partner.example/syn/api/CoinToBean.jsp";
            string userName = uid + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string coin = _coin;
            string bean = _bean;
            string changeType = _changeType;
            string rsignStr0 = String.Format("userName={0}&coin={1}&bean={2}&siteId={3}&key={4}", userName, coin, bean, siteId, key);


            string rsignStr = XY.MD5(rsignStr0);
            string url = String.Format("{0}?userName={1}&coin={2}&bean={3}&siteId={4}&sign={5}&changeType={6}", api, userName, coin, bean, siteId, rsignStr, changeType);
            int ra = 1;
            string r = "";
            XmlDocument doc = null;
            string res = null;
            while (true)
            {
                r = XY.GetUrlByStream(url, "utf-8");
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(r.Trim());
                res = doc.SelectSingleNode("/root/returnCode").InnerText;
                if (res == "0")
                {
                    return "200";
                }
                if (res == "-1002")
                {
                    if (ra > 2)
                        return XY.JToJson(new Rest { error = res });
                    ra++;
                    RegUser(uid);
                    continue;
                }
                break;
            }
            if (erm.ContainsKey(res))
            {
                return erm[res];
            }

            return "兑换失败";

        }

        /// <summary>
        /// Maps an experience total to its configured level via QTGames.GetConfig and copies the
        /// level fields into an XULive, setting UEXP to exp; a null config makes the property reads
        /// throw.
        /// </summary>
        public XULive HuoQuWanjiaDengji(int exp)
        {
            QTGames qTGames = new QTGames();
            com.ixvavia.model.xy_QT_Starts qt = qTGames.GetConfig(exp);
            return new XULive
            {
                sLive = qt.sLive,
                sMax = qt.sMax,
                sName = qt.sName,
                sMin = qt.sMin,
                UEXP = exp
            };
        }
        /// <summary>
        /// Field initializer: qt_site_key is read once per SynData instance, and every signature
        /// appends it as the key parameter.
        /// </summary>
        private string key = app.Setting("qt_site_key");


        /// <summary>
        /// Envelope passed to XY.JToJson: error is "" on success or the remote returnCode
        /// otherwise, and OBJ carries the payload.
        /// </summary>
        class Rest
        {
            private string _error;

            public string error
            {
                get { return _error; }
                set { _error = value; }
            }

            private object _OBJ;

            public object OBJ
            {
                get { return _OBJ; }
                set { _OBJ = value; }
            }
        }



        /// <summary>
        /// Payload of WanJiaJinBiBaDou: remote coin text, local balance text and level.
        /// </summary>
        class CBS
        {
            private string _coin;

            public string coin
            {
                get { return _coin; }
                set { _coin = value; }
            }
            private string _bean;

            public string bean
            {
                get { return _bean; }
                set { _bean = value; }
            }
            private XULive _lives;

            public XULive lives
            {
                get { return _lives; }
                set { _lives = value; }
            }
        }
        /// <summary>
        /// Level record extended with the player's raw experience value.
        /// </summary>
        public class XULive : xy_QT_Starts
        {
            private int _UEXP;

            public int UEXP
            {
                get { return _UEXP; }
                set { _UEXP = value; }

            }
        }




        /// <summary>
        ///  赠送用户
        /// </summary>
        /// <param name="uid">uid</param>
        /// <param name="toUser"></param>
        /// <param name="coinzs"></param>
        /// <returns></returns>
        public string ZengSong(int uid, string toUser, int coinzs)
        {
            // Gifts coins from uid to the user found for toUser by crediting the recipient first
            // and then debiting the giver, both through synCoin; "200" means both calls returned
            // 0.
            Log.Error("-------------金币赠送----接口开始-----------------------");
            if (coinzs < 300000)
            {
                return "单次赠送必须最少为300000";
            }
            coinzs = System.Math.Abs(coinzs);
            if (coinzs < 0) {
                return "只能输入正整数";
            }

            View.Account.Account account = new View.Account.Account();
            // toUser goes to the string overload of GetUserByAccount; no match ends the gift
            // before any remote call.
            xy_users user = account.GetUserByAccount(toUser);
            if (user == null)
            {
                return "赠送用户不存在";
            }
            if (user.ID == uid)
            {
                return "您不能赠送给自己！";
            }
            decimal jbuid = Curr_User(uid);

            // Limits against the giver's remote balance: at least the gift, at least 300000, and
            // at least 100000 left. With 450000 a 300000 gift passes (150000 left); with 350000 it
            // is refused (50000 left). The int cast drops any fraction first.
            if ((int)jbuid < coinzs)
            {
                return "您拥有的金币小于您赠送的金币数量！";
            }
            if (jbuid < 300000)
            {
                return "您的金币必须大于300000才能赠送";
            }
            if (jbuid - coinzs < 100000)
            {
                return "赠送后金币必须大于100000才能赠送";
            }
             

            Log.Error("赠送：参数验证成功，开始尝试为用户赠送金币：");

            //第一步，增加接受用户的金币
            string api = "http://api.partner.example/syn/api/synCoin.jsp";
            string userName = user.ID + "";
            string siteId = GetSiteId(app.Setting("sys_site"));
            string coin = coinzs + "";
            string bean = "0";
            string rsignStr0 = String.Format("userName={0}&coin={1}&bean={2}&siteId={3}&key={4}", userName, coin, bean, siteId, key);

            string rsignStr = XY.MD5(rsignStr0);
            string url = String.Format("{0}?userName={1}&coin={2}&bean={3}&siteId={4}&sign={5}", api, userName, coin, bean, siteId, rsignStr);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            string r = XY.GetUrlByStream(url, "utf-8");
            doc.LoadXml(r.Trim());
            string _returnCode = doc.SelectSingleNode("/root/returnCode").InnerText;
            Log.Error("赠送：url:" + url + ";返回值：" + _returnCode);
            // A failed credit returns before the giver is debited. Codes longer than five
            // characters are cut, e.g. "ERROR_X" shows as "ERROR".
            if (_returnCode != "0")
            {
                if (_returnCode == "-1002")
                {
                    return "对方还未激活游戏，请先进入游戏后建立账户信息(-1002)";
                }
                if (_returnCode == "-1000" || _returnCode == "-1001")
                {
                    return "接口参数有变动，需重新开发(-1001)";
                }
                return "返回值异常（" + (_returnCode.Length > 5 ? _returnCode.Substring(0, 5) : _returnCode) + ")";
            }

            //第二步，接口减掉赠送用户的金币数
            if (_returnCode == "0") {

                Log.Error("赠送：成功,尝试减少赠送用户金币：");
                userName = uid + "";
                // The debit reuses api, bean and siteId from the credit but signs the giver's ID
                // with the negated amount.
                coin = coinzs * -1 + "";
                rsignStr0 = String.Format("userName={0}&coin={1}&bean={2}&siteId={3}&key={4}", userName, coin, bean, siteId, key);

                rsignStr = XY.MD5(rsignStr0);
                url = String.Format("{0}?userName={1}&coin={2}&bean={3}&siteId={4}&sign={5}", api, userName, coin, bean, siteId, rsignStr);
                doc = new XmlDocument();
                doc.XmlResolver = null;
                r = XY.GetUrlByStream(url, "utf-8");
                doc.LoadXml(r.Trim());
                _returnCode = doc.SelectSingleNode("/root/returnCode").InnerText;
                if (_returnCode == "0")
                {
                    Log.Error("赠送：成功,接口正常返回：200");
                    return "200";
                }
                // If the debit fails, a reversing synCoin call subtracts the gift from the
                // recipient. Its reply is only logged, not parsed, and the returned message
                // carries the debit's code.
                Log.Error("赠送：失败,尝试回退接收金币用户金币");
                {//退成功前的功绩
                    string userName2 = user.ID + "";
                    string coin2 = coinzs * -1 + "";


                    string bean2 = "0";
                    string rsignStr02 = String.Format("userName={0}&coin={1}&bean={2}&siteId={3}&key={4}", userName2, coin2, bean2, siteId, key);

                    string rsignStr2 = XY.MD5(rsignStr02);
                    string url2 = String.Format("{0}?userName={1}&coin={2}&bean={3}&siteId={4}&sign={5}", api, userName2, coin2, bean2, siteId, rsignStr2);
                    XmlDocument doc2 = new XmlDocument();
                    string r2 = XY.GetUrlByStream(url2, "utf-8");

                    Log.Error("赠送：金币回退：" + r2);

                }
                return "赠送失败（" + (_returnCode.Length > 5 ? _returnCode.Substring(0, 5) : _returnCode) + "）";
            }
            return "接口异常，无法请求。";
             
        }
    }
}
