/*
 * Sends a buyer to an external card or bank payment gateway and handles the gateway's reply, which
 * either credits a station order or a game order. OnPay fills query parameters from the request,
 * the order and settings, signs seven of them with MD5 and redirects. CallBack rebuilds the same
 * "|"-joined signature source from the returned fields and the configured key, and compares it
 * with P_PostKey. Only when the signature matches and P_ErrCode is "0" does it dispatch on the
 * order id prefix. The isSyn argument picks the reply form: plain text for "syn", otherwise a
 * result page through CallBackHelp.ShowResults.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.business.CallBack;
using System.Web;
using com.ixvavia.database;

namespace com.ixvavia.business.CallBack.KouDai
{
    public class KouDaiPay
    {
        /// <summary>
        /// Ends the current response through Response.End after redirecting, so no caller code
        /// after this call runs for the request.
        /// </summary>
        public void OnPay(HttpContext context, xy_order order, PayParam.PayInfo pay_away)
        {
            Dictionary<string, object> posts = new Dictionary<string, object>();

            posts.Add("P_CardId", context.Request.Params["sp_card"]);//网银ID充值卡ID
            posts.Add("P_CardPass", context.Request.Params["sp_password"]);//充值卡密码
            posts.Add("P_ChannelId", pay_away.PayCode);//银行卡ID 1:建设银行     2:工商银行     3:农业银行     21:招商银行     4:交通银行     5:邮政储蓄
            posts.Add("P_Description", context.Request.Params["pay_bank"]); //银行备注
            posts.Add("P_UserId", app.Setting("kd_pay_nid"));
            posts.Add("P_OrderId", order.OrderId);
            // The face value and the price both use two decimals, for example 12.5 becomes
            // "12.50". This exact string also goes into the signature source, so its format must
            // match what the gateway signs.
            posts.Add("P_FaceValue", order.PayMoney.ToString("f2"));
            posts.Add("P_Subject", "充值");
            posts.Add("P_Price", order.PayMoney.ToString("f2"));
            posts.Add("P_Quantity", "1");
            posts.Add("P_Notic", "ixvavia");
            posts.Add("P_Result_URL", app.Setting("kd_url_yb"));
            posts.Add("P_Notify_URL", app.Setting("kd_url_tb"));
            posts.Add("P_IsSmart", ""); //测试用参数
            //需要传值的顺序  P_UserId|P_OrderId|P_CardId|P_CardPass|P_FaceValue|P_ChannelId|KEY
            string sp = "|";
            string key = app.Setting("kd_pay_key");
            string url = "http://api.duqee.com/pay/card.aspx"; //支付URL

            // Only PayCode 1, 2, 3 and 21 switch to the bank endpoint. Every other code goes to
            // the card endpoint, including 4 and 5 from the list above.
            if (pay_away.PayCode == "1" || pay_away.PayCode == "2" || pay_away.PayCode == "3" || pay_away.PayCode == "21")
            {
                url = "http://api.duqee.com/pay/bank.aspx";
            }
            // The field order must match the gateway's verification. For example, it gives
            // "U|O|C|P|10.00|2|K". A missing card id or password becomes an empty string here,
            // which gives adjacent separators such as "||".
            string source = posts["P_UserId"] + sp + posts["P_OrderId"] + sp + posts["P_CardId"] + sp + posts["P_CardPass"] + sp + posts["P_FaceValue"] + sp + posts["P_ChannelId"] + sp + key;
            // P_PostKey is added only after the source string is built, so it never signs itself.
            posts.Add("P_PostKey", XY.MD5(source));
            // The query string is built as "?k=v&k=v&" and keeps a trailing "&". Values are
            // appended exactly as stored.
            string posturl = "?";
            foreach (var p in posts)
            {
                posturl += p.Key + "=" + p.Value + "&";
            }
            string redirectUrl = url + posturl;
            // The response is cleared before the redirect, so only the redirect reaches the
            // client.
            context.Response.Clear();
            context.Response.Redirect(redirectUrl);
            context.Response.End();
           
        }
       
        /// <summary>
        /// Any isSyn other than "syn", compared case-insensitively and including null, produces the
        /// result page instead of plain text.
        /// </summary>
        public void CallBack(HttpRequest Request, HttpResponse Response, string isSyn)
        {
            NameValueCollection parms = Request.Params;
            Dictionary<string, object> posts = new Dictionary<string, object>();
            posts.Add("P_UserId", parms["P_UserId"]);
            posts.Add("P_OrderId", parms["P_OrderId"]);
            posts.Add("P_CardId", parms["P_CardId"]);
            posts.Add("P_CardPass", parms["P_CardPass"]);
            posts.Add("P_FaceValue", parms["P_FaceValue"]);
            posts.Add("P_ChannelId", parms["P_ChannelId"]);
            posts.Add("P_PayMoney", parms["P_PayMoney"]);
            posts.Add("P_Subject", parms["P_Subject"]);
            posts.Add("P_Price", parms["P_Price"]);
            posts.Add("P_Quantity", parms["P_Quantity"]);
            posts.Add("P_Description", parms["P_Description"]);
            posts.Add("P_Notic", parms["P_Notic"]);
            posts.Add("P_ErrCode", parms["P_ErrCode"]);
            posts.Add("P_ErrMsg", parms["P_ErrMsg"]);
            posts.Add("P_PostKey", parms["P_PostKey"]);
            string key = app.Setting("kd_pay_key");
            // Uses the configured merchant id in place of the returned P_UserId, in the same order
            // as OnPay. A reply is therefore only accepted for this merchant's key and id.
            string source = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", app.Setting("kd_pay_nid"), posts["P_OrderId"], posts["P_CardId"], posts["P_CardPass"], posts["P_FaceValue"], posts["P_ChannelId"], key);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            Response.Clear();

            // Appending "" turns a missing P_PostKey into an empty string, so the comparison fails
            // instead of throwing. Hex case differences are ignored.
            if (string.Equals(posts["P_PostKey"] + "", XY.MD5(source), StringComparison.OrdinalIgnoreCase))
            {
                // Only an error code of exactly "0" counts as paid. Any other code, or a missing
                // one, takes the "支付失败" branch.
                if (posts["P_ErrCode"] + "" == "0")
                {
                    //支付成功-回调结果显示

                    OrderManage order = new OrderManage();
                    string orderId = posts["P_OrderId"] + "";
                    string result = "";
                    // For "SON123", the station order "123" is loaded and paid. Ids without the
                    // prefix are looked up whole as game orders.
                    if (orderId.StartsWith("SON"))
                    {
                        xy_stationOrder sonOrder = order.Get_S_Order(orderId.Substring(3));
                        result = new StationCurrency().PayStation(order, sonOrder, Request, Response);
                       
                        Log.Info("alipay:平台币充值到系统:" + result);
                    }
                    else
                    {
                        xy_order sysOrder = order.GetOrder(orderId);
                        result = new PayGame().GamePay(order, sysOrder, Request, Response);

                    }
                    Log.Error("KDP:对游戏或者平台币结果:" + result);
                    // A result of "200" from either payment path means the credit succeeded. Any
                    // other string is reported as a game payment failure.
                    if (result == "200")
                    {
                        if (string.Equals(isSyn, "syn", StringComparison.OrdinalIgnoreCase))
                        {
                            Response.Write("errCode=0");
                        }
                        else
                        {
                            dic.Add("pay", "on");
                            dic.Add("msg", "充值成功");
                            // For "SON123", the page shows order id "123" and isgame "order".
                            // Otherwise it shows the full id and "game".
                            dic.Add("orderid", (posts["P_OrderId"] + "").StartsWith("SON") ? (posts["P_OrderId"] + "").Replace("SON","") : posts["P_OrderId"] + "");
                            dic.Add("isgame", (posts["P_OrderId"] + "").StartsWith("SON") ? "order" : "game");
                            CallBackHelp.ShowResults(Response, dic);
                        }
                    }
                    else
                    {
                        if (string.Equals(isSyn, "syn", StringComparison.OrdinalIgnoreCase))
                        {
                            Response.Write("游戏支付失败");
                        }
                        else
                        {
                            dic.Add("pay", "off");
                            dic.Add("msg", "游戏支付失败");
                            dic.Add("orderid", (posts["P_OrderId"] + "").StartsWith("SON") ? (posts["P_OrderId"] + "").Replace("SON", "") : posts["P_OrderId"] + "");
                            dic.Add("isgame", (posts["P_OrderId"] + "").StartsWith("SON") ? "order" : "game");
                            CallBackHelp.ShowResults(Response, dic);
                        }
                    }
                }
                else
                {
                    if (string.Equals(isSyn, "syn", StringComparison.OrdinalIgnoreCase))
                    {
                        Response.Write("支付失败");
                    }
                    else
                    {
                        dic.Add("pay", "off");
                        dic.Add("msg", "支付失败");
                        dic.Add("orderid", (posts["P_OrderId"] + "").StartsWith("SON") ? (posts["P_OrderId"] + "").Replace("SON", "") : posts["P_OrderId"] + "");
                        dic.Add("isgame", (posts["P_OrderId"] + "").StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(Response, dic);
                    }
                }
            }
            else
            {
                // Logs the received signature next to the locally computed one, which helps to
                // trace mismatched keys or field values.
                Log.Error(string.Format("KDP:签名错误:{0} 我发{1}", posts["P_PostKey"] + "", XY.MD5(source)));
                if (string.Equals(isSyn, "syn", StringComparison.OrdinalIgnoreCase))
                {
                    Response.Write("验证失败");
                }
                else
                {
                    dic.Add("pay", "off");
                    dic.Add("msg", "验证失败");
                    dic.Add("orderid", (posts["P_OrderId"] + "").StartsWith("SON") ? (posts["P_OrderId"] + "").Replace("SON", "") : posts["P_OrderId"] + "");
                    dic.Add("isgame", (posts["P_OrderId"] + "").StartsWith("SON") ? "order" : "game");
                    CallBackHelp.ShowResults(Response, dic);
                }
            }
        }
    }
  
}
