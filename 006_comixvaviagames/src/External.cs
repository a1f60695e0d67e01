/*
 * Builds a signed request to a game provider's endpoint and, for some request types, sends it and
 * reads back a numeric status. Gateway puts the platform, user, game and server ids and a time
 * value into a dictionary. It adds an MD5 sign whose input layout depends on RequestType, then
 * renders the fields as an auto-submitting HTML form for Post or a query URL for Get. Game
 * requests stop there and leave Code at 0. Money, Role and Card requests are sent at once, and the
 * reply, parsed to an int, becomes Results.Code.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace com.ixvavia.games
{
    /// <summary>
    /// 与游戏方同步
    /// </summary>
    public class External
    {
        /// <summary>
        /// 调用游戏方接口传递数据
        /// </summary>
        /// <param name="_post_url">接口的地址</param>
        /// <param name="pid">平台的ID</param>
        /// <param name="uid">用户的ID</param>
        /// <param name="gid">游戏的ID</param>
        /// <param name="sid">服务器的ID</param>
        /// <param name="key">密钥</param>
        /// <param name="oid">订单号</param>
        /// <param name="moy">充值金额</param>
        /// <returns>返回html代码</returns>
        public Results Gateway(string _post_url, string pid, string uid, string gid, string sid, string key, string oid, int moy, PostType postType, RequestType requestType)
        {
            string gourl = _post_url;
            string stationid = pid;
            string userid = uid;
            string gameid = gid;
            string serverid = sid;
            string md5key = key;
            string orderid = oid;
            int payMoney = moy;
            // XY.TimeSpan is read once, so the Time field and the time mixed into the sign are the
            // same number.
            long time = XY.TimeSpan;
            string originStr = string.Empty;
            string sign = string.Empty;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("StationId", stationid);
            dict.Add("UserId", userid);
            dict.Add("GameId", gameid);
            dict.Add("Time", time.ToString());
            dict.Add("ServerId", serverid);
            // Every layout joins the ids with '&' but in a different order per type. Game puts '_'
            // between key and time, while Role and Card put the key directly against the time.
            switch (requestType)
            {
                case RequestType.Game:
                    originStr = string.Format("{0}&{1}&{2}&{3}&{4}_{5}", stationid, userid, gameid, serverid, md5key, time);
                    sign = XY.MD5(originStr);
                    break;
                case RequestType.Money:
                    // Order id and amount are joined with no separator: with order id A1, amount
                    // 50 and time 100, the tail reads key&A150&100. Only Money adds orderId and
                    // payMoney to the sent fields.
                    originStr = string.Format("{0}&{1}&{2}&{3}&{4}&{5}{6}&{7}", userid, stationid, gameid, serverid, md5key, orderid, payMoney, time);
                    sign = XY.MD5(originStr);
                    dict.Add("orderId", orderid);
                    dict.Add("payMoney", payMoney.ToString());
                    break;
                case RequestType.Role:
                    originStr = string.Format("{0}&{1}&{2}&{3}&{4}{5}", gameid, stationid, userid, serverid, md5key, time);
                    sign = XY.MD5(originStr);
                    break;
                case RequestType.Card:
                    originStr = string.Format("{0}&{1}&{2}&{3}&{4}{5}", userid, stationid, gameid, serverid, md5key, time);
                    sign = XY.MD5(originStr);
                    break;
            }
            // Sign is added after every other field, including Money's order fields.
            dict.Add("Sign", sign);
            StringBuilder htmlCode = new StringBuilder(); //数据特征的html表单
            // result collects the same pairs as key=value&, keeping a trailing '&'; the immediate
            // Post send uses it as its body.
            StringBuilder result = new StringBuilder();
            switch (postType)
            {
                case PostType.Post:
                    htmlCode.AppendLine("<form id='singame' name='singame' action='" + gourl + "' method='post'>");
                    foreach (KeyValuePair<string, string> il in dict)
                    {
                        htmlCode.AppendLine("<input type='hidden' name='" + il.Key + "' value='" + il.Value + "'/>");
                        result.Append(il.Key + "=" + il.Value + "&");
                    }
                    htmlCode.AppendLine("<input type='submit' value='提交订单' style='display:block;'></form>");
                    // The script submits the form as soon as a browser renders the returned HTML.
                    htmlCode.Append("<script>document.forms['singame'].submit();</script>");
                    break;
                case PostType.Get:
                    // For Get, Html becomes the full request URL, such as
                    // url?StationId=...&Sign=...&, ending in '&'.
                    htmlCode.Append(gourl + "?");
                    foreach (KeyValuePair<string, string> il in dict)
                    {
                        htmlCode.Append(il.Key + "=" + il.Value + "&");
                        result.Append(il.Key + "=" + il.Value + "&");
                    }
                    break;
            }
            Results r = new Results();
            r.Html = htmlCode.ToString();
            int code = 200;
            switch (requestType)
            {
                // Nothing is sent for Game, so Code stays 0 and Error returns the empty entry.
                case RequestType.Game:
                    break;
                case RequestType.Money:
                case RequestType.Role:
                case RequestType.Card:
                    // Get requests the URL already held in Html. Post sends the collected pairs to
                    // the endpoint directly, so the form in Html plays no part in this call.
                    if (postType == PostType.Get)
                    {
                        code = XY.ToInt(XY.GetUrlByStream(r.Html, "utf-8"));
                    }
                    else
                    {
                        code = XY.ToInt(XY.GetUrlByWebClient(gourl, result.ToString())); //立即请求
                    }
                    // The parsed reply is matched against the table in Results; for example, 17
                    // yields the duplicate-order message.
                    r.Code = (byte)code;
                    break;
            }
            return r;
        }
    }
    /// <summary>
    /// 数据传输的类型
    /// </summary>
    public enum PostType : byte
    {
        /// <summary>
        /// POST 方式
        /// </summary>
        Post,
        /// <summary>
        /// Get方式
        /// </summary>
        Get
    }
    /// <summary>
    /// 请求的类型
    /// </summary>
    public enum RequestType : byte
    {
        /// <summary>
        /// 游戏启动
        /// </summary>
        Game,
        /// <summary>
        /// 充值
        /// </summary>
        Money,
        /// <summary>
        /// 创建角色
        /// </summary>
        Role,
        /// <summary>
        /// 领取新手卡
        /// </summary>
        Card
    }
}
