/*
 * Handles the Yeepay EPOS return request by branching on r0_Cmd and r1_Code, and answers through
 * CallBackHelp.ShowResults with pay, msg and, in the verified branches, orderid. A "Buy" with code
 * "1" is checked by EposSale.VerifySuccessCallback and, when valid, routed by order-id prefix to
 * the station-currency or the game payment flow. An "EposFailed" with code "-100" is checked by
 * VerifyFailedCallback but is reported as a failure either way. Any other combination gets a
 * generic failure with no order id.
 */
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Security.Cryptography;
using com.ixvavia.pays;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.games;
using com.ixvavia.business.Control;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 易宝EPOS支付 返回方法
    /// </summary>
    internal class YeeEposCallBack
    {



        /// <summary>
        /// 处理Request的请求参数,将请求参数表达成参数体。此方法会对参数进行hmac验证。
        /// </summary>
        /// <returns></returns>
        internal void YeepayCall(HttpRequest Request, HttpResponse Response)
        {

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string cmd = Request.Params["r0_Cmd"];
            NameValueCollection paramList = Request.Params;
            string status = Request.Params["r1_Code"];
            // Both values must match; a Buy with any other code falls through to the generic
            // failure branch at the end.
            if (cmd == "Buy" && status == "1")
            {
                //验证交易签名有效性

                SaleSuccessResult result = EposSale.VerifySuccessCallback(
                    paramList["p1_MerId"],
                    paramList["r0_Cmd"],
                    paramList["r1_Code"],
                    paramList["r2_TrxId"],
                    paramList["r3_Amt"],
                    paramList["r4_Cur"],
                    paramList["r5_Pid"],
                    paramList["r6_Order"],
                    paramList["r7_Uid"],
                    paramList["r8_MP"],
                    paramList["r9_BType"],

                    paramList["hmac"]);
                // An empty ErrorMsg is the only sign that the hmac and fields checked out;
                // anything else is reported as an invalid signature without touching the order.
                if (string.IsNullOrEmpty(result.ErrorMsg))
                {
                    //支付成功,回调

                    com.ixvavia.business.View.Order.OrderManage om = new OrderManage();
                    string sl = "";
                    // Ids starting with "SON" are station orders stored without the prefix, so
                    // "SON123" is looked up as "123"; every other id is treated as a game order.
                    if (result.R6_Order.StartsWith("SON"))
                    {
                        xy_stationOrder s_o = om.Get_S_Order(result.R6_Order.Substring(3));
                        sl = new StationCurrency().PayStation(om, s_o, Request, Response);
                    }
                    else
                    {
                        xy_order o = om.GetOrder(result.R6_Order);
                        sl = new PayGame().GamePay(om, o, Request, Response);
                    }
                    // Both payment flows report success as the string "200"; any other return
                    // value is shown as a failed payment.
                    if (sl == "200")
                    {
                        dic.Add("pay", "on");
                        dic.Add("orderid",result.R6_Order);
                        dic.Add("msg", "充值成功");
                        CallBackHelp.ShowResults(Response, dic);
                    }
                    else
                    {
                        dic.Add("pay", "off");
                        dic.Add("msg", "支付失败");
                        dic.Add("orderid", result.R6_Order);
                        CallBackHelp.ShowResults(Response, dic);
                    }
                }
                else
                {
                    dic.Add("pay", "off");
                    dic.Add("orderid", result.R6_Order);
                    dic.Add("msg",  "交易签名无效");
                    CallBackHelp.ShowResults(Response, dic);
                }
            }
            else if (cmd == "EposFailed" && status == "-100")
            {
                //验证交易签名有效性

                SaleFailedResult result = EposSale.VerifyFailedCallback(
                    paramList["p1_MerId"],
                    paramList["r0_Cmd"],
                    paramList["r1_Code"],
                    paramList["r2_TrxId"],
                    paramList["r3_Amt"],
                    
                    paramList["r6_Order"],
                    paramList["rp_TrxDate"],
                    paramList["rp_Msg"],
                    paramList["hmac"]);
                // A verified failure and an unverified one both reply pay off and differ only in
                // the message text.
                if (string.IsNullOrEmpty(result.ErrorMsg))
                {
                    dic.Add("pay", "off");
                    dic.Add("orderid", result.R6_Order);
                    dic.Add("msg", "epos信用卡无卡支付失败");
                    CallBackHelp.ShowResults(Response, dic);

                }
                else
                {

                    dic.Add("pay", "off");
                    dic.Add("orderid", result.R6_Order);
                    dic.Add("msg", "交易签名无效");
                    CallBackHelp.ShowResults(Response, dic);

                }
            }
            else
            {
                // No order id is added here because neither verifier ran to supply one.
                dic.Add("pay", "off");
                dic.Add("msg", "未知错误，请联系技术支持");
                CallBackHelp.ShowResults(Response, dic);
            }

        }
    }
}
