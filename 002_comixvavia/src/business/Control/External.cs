/*
 * Builds a signed request to a game server for one of four purposes and, except for plain game
 * links, sends it and turns the reply into a status code. Gateway fills the common parameters and
 * picks a signature layout by RequestType. It passes that string through XY.MD5 and uppercases the
 * result as Sign. It then renders the parameters either as an auto-submitting HTML form or as a
 * GET URL. Results carries that HTML or URL together with a byte status code, whose text comes
 * from a fixed code-to-message table.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace com.ixvavia.business.Control
{
    public class External
    {

        /// <summary>
        /// 外部请求
        /// </summary>
        /// <param name="_post_url">URL</param>
        /// <param name="pid">平台ID</param>
        /// <param name="uid">用户ID</param>
        /// <param name="gid">游戏ID</param>
        /// <param name="sid">服务器ID</param>
        /// <param name="key">私钥</param>
        /// <param name="oid">订单号</param>
        /// <param name="moy">充值的金额</param>
        /// <param name="postType">内容的发送格式</param>
        /// <param name="requestType">请求类型</param>
        public Results Gateway(string _post_url, string pid, string uid, string gid, string sid, string key, string oid, int moy, PostType postType, RequestType requestType)
        {
            string game_url = _post_url;
            string fix_station_id = pid;
            string user_id = uid;
            string game_id = gid;
            string server_id = sid;
            string fix_key = key;
            string order_string = oid;
            int pay_score = moy;
            string fix_game_secret_key = "";
            string gme_url_key = "";
            Dictionary<string, string> post_parms = new Dictionary<string, string>();
            // The same XY.TimeSpan value is used both as the Time parameter and inside the
            // signature, so the two always agree.
            long time_span = XY.TimeSpan;
            post_parms.Add("StationId", fix_station_id);  //平台ID
            post_parms.Add("UserId", user_id);  //用户ID
            post_parms.Add("GameId", game_id);  //游戏ID
            post_parms.Add("Time", time_span.ToString());  //服务器时间
            post_parms.Add("ServerId", server_id);
            //_game_secret_key:加密规则，加密内容和规则有游戏方提供，这里需仿照写出
            switch (requestType)
            {
                case RequestType.Game:
                    // Each request type joins the same values in a different order and with
                    // different separators. Game ends with key_time, while Role and Card put the
                    // time directly after the key. The receiving side has to build the identical
                    // string for Sign to match.
                    fix_game_secret_key = string.Format("{0}&{1}&{2}&{3}&{4}_{5}", fix_station_id, user_id, game_id, server_id, fix_key, time_span);
                    gme_url_key = XY.MD5(fix_game_secret_key).ToUpper();
                    break;
                case RequestType.Money:
                    // Money is the only type that adds orderId and payMoney, and both are also
                    // inside its signature. payMoney is the integer moy as text, so 30 is sent as
                    // "30".
                    fix_game_secret_key = string.Format("{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}", user_id, fix_station_id, game_id, server_id, fix_key, order_string, pay_score, time_span);
                    gme_url_key = XY.MD5(fix_game_secret_key).ToUpper();
                    post_parms.Add("orderId", order_string);  //充值订单号
                    post_parms.Add("payMoney", pay_score.ToString());  //充值金额
                    break;
                case RequestType.Role:
                    fix_game_secret_key = string.Format("{0}&{1}&{2}&{3}&{4}{5}", game_id, fix_station_id, user_id, server_id, fix_key, time_span);
                    gme_url_key = XY.MD5(fix_game_secret_key).ToUpper();
                    break;
                case RequestType.Card:
                    fix_game_secret_key = string.Format("{0}&{1}&{2}&{3}&{4}{5}", user_id, fix_station_id, game_id, server_id, fix_key, time_span);
                    gme_url_key = XY.MD5(fix_game_secret_key).ToUpper();
                    break;
            }
            // If RequestType matches no case, gme_url_key stays empty and Sign is sent empty.
            post_parms.Add("Sign", gme_url_key.ToUpper());
            StringBuilder html_post_forms = new StringBuilder();
            StringBuilder html_post_urls = new StringBuilder();
            switch (postType)
            {
                case External.PostType.Post:
                    // Post output is an HTML form with one hidden input per parameter, followed by
                    // a script that submits it on load. html_post_urls collects the same pairs as
                    // a key=value& body for the server-side post below.
                    html_post_forms.AppendLine("<form id='singame' name='singame' action='" + game_url + "' method='post'>");
                    foreach (var link in post_parms)
                    {
                        html_post_forms.AppendLine("<input type='hidden' name='" + link.Key + "' value='" + link.Value + "'/>");
                        html_post_urls.Append(link.Key + "=" + link.Value + "&");
                    }
                    html_post_forms.AppendLine("<input type='submit' value='提交订单' style='display:block;'></form>");
                    html_post_forms.Append("<script>document.forms['singame'].submit();</script>");
                    break;
                case External.PostType.Get:
                    // Get output is the full URL with a trailing '&'. That URL is both the Html
                    // returned and the address fetched below.
                    html_post_forms.Append(game_url + "?");
                    foreach (var link in post_parms)
                    {
                        html_post_forms.Append(link.Key + "=" + link.Value + "&");
                        html_post_urls.Append(link.Key + "=" + link.Value + "&");
                    }
                    break;
            }

            Results ret = new Results();
            ret.Html = html_post_forms.ToString();
            // status_code starts at 200, but it is copied into Code only for Money, Role and Card.
            // A Game request leaves Code at 0, which maps to the empty message.
            int status_code = 200;
            switch (requestType)
            {
                case RequestType.Game:
                    break;
                case RequestType.Money:
                case RequestType.Role:
                case RequestType.Card:
                    if (postType == External.PostType.Get)
                    {
                        // The reply body is passed to XY.ToInt with 33 as second argument, and 33
                        // is the table's "other error" entry. The byte cast below keeps only the
                        // low eight bits, so 200 stays 200 but 300 becomes 44.
                        status_code = XY.ToInt(XY.GetUrlByStream(ret.Html, "utf-8"), 33);
                    }
                    else
                    {
                        // For Post, the parameters are sent from the server to _post_url as a body
                        // through XY.GetUrlByWebClient, not through the HTML form.
                        status_code = XY.ToInt(XY.GetUrlByWebClient(_post_url, html_post_urls.ToString()), 33);
                    }
                    ret.Code = (byte)status_code;
                    break;
            }
            return ret;

        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public enum RequestType : byte
        {
            /// <summary>
            /// 游戏的链接
            /// </summary>
            Game = 0,
            /// <summary>
            /// 充值的链接
            /// </summary>
            Money = 1,
            /// <summary>
            /// 角色领取
            /// </summary>
            Role = 2,
            /// <summary>
            /// 礼品卡
            /// </summary>
            Card = 3
        }
        /// <summary>
        /// 提交的数据格式
        /// </summary>
        public enum PostType : byte
        {
            /// <summary>
            /// 通过POST请求
            /// </summary>
            Post = 0,
            /// <summary>
            /// 通过GET方式请求
            /// </summary>
            Get = 1
        }
 

        /// <summary>
        /// Result of Gateway: the generated form or URL plus a status code. Error looks up Code in
        /// the table and falls back to a fixed message for codes it does not list.
        /// </summary>
        public class Results
        {


            private byte _code = 0;
            /// <summary>
            /// Keys are the status codes a game can return, and 0 maps to an empty message. 200,
            /// the value Gateway starts from, is not a key, so Error for 200 gives the fallback
            /// text.
            /// </summary>
            private Dictionary<byte, string> _eror = new Dictionary<byte, string>()
                { 
                    {0,""}, 
                    {1,"禁止该IP请求"},
                    {2,"账号在游戏中没有角色"},
                    {3,"游戏不存在"},
                    {4,"服务器不存在"},
                    {5,"游戏禁止接入"},
                    {6,"服务器禁止接入"},
                    {7,"游戏禁止充值"},
                    {8,"服务器禁止充值"},
                    {9,"账号未登陆过游戏"},
                    {10,"合作商编号错误"},  
                    {11,"加密密匙错误,请游戏方修改!"},
                    {12,"游戏ID错误"},
                    {13,"服务器ID错误"},
                    {14,"请求链接已超时,平台方需重新发起请求"},
                    {15,"游戏服已正式开启,不能发起测试请求"},
                    {16,"充值金额超出处理范围,小于零或者大于游戏方可处理最大值"},
                    {17,"订单号重复,相同订单已经进入游戏方数据库"},
                    {18,"新手卡暂时未发放"},
                    {19,"新手卡发放完毕"},
                    {20,"玩家角色未达到领取要求"},
                    {21,"游戏不提供新手卡领取功能"},
                    {33,"其他错误,请直接联系游戏方"},
                };
            /// <summary>
            /// 获取错误状态码
            /// </summary>
            public byte Code
            {
                get { return _code; }
                set { _code = value; }
            }
            /// <summary>
            /// 获取错误信息
            /// </summary>
            public string Error
            {
                get
                {
                    if (_eror.ContainsKey(_code))
                    {
                        return _eror[_code];
                    }
                    return "未指定的返回值,请游戏方修改接口返回值";
                }
            }
            /// <summary>
            /// 返回Html控件
            /// </summary>
            public string Html
            {
                get { return _html; }
                set { _html = value; }
            }
            private string _html;
        }

    }
}
