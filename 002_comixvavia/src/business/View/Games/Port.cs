/*
 * Reads and writes per-game interface settings through Ports, and keeps a list of checked payment
 * options per game in app settings. GetPortByGameId passes the key, info and name fields through
 * sdk.UnHtml on the way out. Append saves form values as submitted, adding a row when the game has
 * none and updating the existing row otherwise. PayType writes a pipe-separated list under
 * "pay_not_allow" plus the game id, and GetPayType splits that same key back into names, so both
 * must use the same prefix and separator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.model;
using com.ixvavia.database;

namespace com.ixvavia.business.View.Games
{
    /// <summary>
    /// 游戏接口
    /// </summary>
    public class Port
    {
        /// <summary>
        /// 获取游戏接口
        /// </summary>
        /// <param name="gameid">游戏ID</param>
        /// <returns></returns>
        public xy_ports GetPortByGameId(int gameid)
        {
            // Returns null when no port exists for the game; the URL fields and PortEngine are
            // returned as stored.
            Ports port = new Ports();
            xy_ports p = port.GetPortByGameId(gameid);
            if (p != null)
            {
                p.CardKey = sdk.UnHtml(p.CardKey);
                p.GameKey = sdk.UnHtml(p.GameKey);
                p.PayKey = sdk.UnHtml(p.PayKey);
                p.UserKey = sdk.UnHtml(p.UserKey);

                p.Info1 = sdk.UnHtml(p.Info1);
                p.Info2 = sdk.UnHtml(p.Info2);
                p.Info3 = sdk.UnHtml(p.Info3);
                p.Info4 = sdk.UnHtml(p.Info4);
                p.Info5 = sdk.UnHtml(p.Info5);
                p.Info6 = sdk.UnHtml(p.Info6);
                p.Info7 = sdk.UnHtml(p.Info7);
                p.Info8 = sdk.UnHtml(p.Info8);
                p.Info9 = sdk.UnHtml(p.Info9);
                p.GameName = sdk.UnHtml(p.GameName);
                p.GameNubmer = sdk.UnHtml(p.GameNubmer);
                p.Unid = sdk.UnHtml(p.Unid);
            }
            return p;
        }

        /// <summary>
        /// 添加/修改游戏接口
        /// </summary>
        /// <param name="form">数据集</param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            // The game id comes from the "gamename" form field; whether a row exists for that id
            // decides between update and insert.
            int gameid = XY.ToInt(form["gamename"]);
            Ports port = new Ports();
            xy_ports p = port.GetPortByGameId(gameid);
            if (p != null)
            {
                // On update GameId is left as is, and every other editable field is overwritten,
                // so a field missing from the form becomes null.
                p.Unid = form["unid"];
                p.GameName = form["gameshotname"];
                p.GameNubmer = form["gamenubmer"];
                p.PortEngine = form["enginename"];
                p.GameUrl = form["gameurl"];
                p.GameKey = form["gamekey"];
                p.PayUrl = form["payurl"];
                p.PayKey = form["paykey"];
                p.UserUrl = form["userurl"];
                p.UserKey = form["userkey"];
                p.CardUrl = form["cardurl"];
                p.CardKey = form["cardkey"];
                p.Info1 = form["info1"];
                p.Info2 = form["info2"];
                p.Info3 = form["info3"];
                p.Info4 = form["info4"];
                p.Info5 = form["info5"];
                p.Info6 = form["info6"];
                p.Info7 = form["info7"];
                p.Info8 = form["info8"];
                p.Info9 = form["info9"];
                // Success means the update reported at least one row; otherwise the localized
                // message below is returned.
                long count = port.Update<xy_ports>(p);
                if (count > 0)
                {
                    return "200";
                }
            }
            else
            {
                xy_ports newp = new xy_ports();
                newp.GameId = XY.ToInt(form["gamename"]);
                newp.Unid = form["unid"];
                newp.GameName = form["gameshotname"];
                newp.GameNubmer = form["gamenubmer"];
                newp.PortEngine = form["enginename"];
                newp.GameUrl = form["gameurl"];
                newp.GameKey = form["gamekey"];
                newp.PayUrl = form["payurl"];
                newp.PayKey = form["paykey"];
                newp.UserUrl = form["userurl"];
                newp.UserKey = form["userkey"];
                newp.CardUrl = form["cardurl"];
                newp.CardKey = form["cardkey"];
                newp.Info1 = form["info1"];
                newp.Info2 = form["info2"];
                newp.Info3 = form["info3"];
                newp.Info4 = form["info4"];
                newp.Info5 = form["info5"];
                newp.Info6 = form["info6"];
                newp.Info7 = form["info7"];
                newp.Info8 = form["info8"];
                newp.Info9 = form["info9"];
                long count = port.Add<xy_ports>(newp);
                if (count > 0)
                {
                    return "200";
                }
            }
            // Both a failed update and a failed insert fall through to this message text.
            return Lng.Lang("MSG-0085");
        }


        public string PayType(System.Web.HttpContext context)
        {
            try
            {
                string gameid = sdk.Form(context.Request.Params)["gamename"];
                // "-1" is the unselected value; no setting is written for it.
                if (gameid == "-1")
                {
                    return "请选择游戏后设置!";
                }
                string[] pays = new string[] { "gpay_epay_pay", "gpay_alipay_pay", "gpay_huanpay_pay", "gpay_shengpay_pay", "gpay_eaypay_pay", "gpay_huipay_pay", "gpay_xiuxian_pay", "gpay_zhigame_pay", "gpay_yeyou35_pay", "gpay_g265_pay", "gpay_boof_pay", "gpay_zu76_pay" ,"gpay_wan945_pay"};
                string paytypes = "";
                // Each checked box adds its name plus "|". For example, alipay and huipay checked
                // give "gpay_alipay_pay|gpay_huipay_pay|", and with none checked an empty string
                // is saved.
                foreach (var v in pays)
                {
                    if (sdk.Form(context.Request.Params)[v] == "on")
                    {
                        paytypes = paytypes + v + "|";
                    }
                }

                // The new list replaces any previous value for this game.
                app.Setting("pay_not_allow" + gameid, paytypes);
                return "200";
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as "201" instead of "200".
                Log.Error(ex.Message, ex);
                return "201";
            }
        }

        public string[] GetPayType(string gameid)
        {
            string key = app.Setting("pay_not_allow" + gameid);
            // RemoveEmptyEntries drops the empty piece after the trailing "|", so the example
            // above yields exactly two names.
            string[] keys = key.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            return keys;
        }

        public IList<xy_ports> GetPorts()
        {
            // Returns every port row as stored, without the sdk.UnHtml pass done in
            // GetPortByGameId.
            return new General().GetDatas<xy_ports>("select * from xy_ports");
        }
    }
}
