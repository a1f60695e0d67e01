/*
 * Checks a payment result sent by a gateway and settles the order it names. It rejects any result
 * other than "1" and a missing merchant setting. It then rebuilds the signed string from the
 * request fields, the merchant id setting and the key setting, and compares it with the sent sign.
 * On a match, the order is routed like the other callbacks: a "SON" prefix goes to
 * StationCurrency.PayStation, anything else to PayGame.GamePay. The outcome is returned as a
 * result page when asyn is true, or as plain "ok"/"error" when it is false.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.games;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.business.View.Order;
using System.Web.UI;
using System.Web.Configuration;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace com.ixvavia.business
{
    class HuiPayCallBack
    {
        /// <summary>
        /// When asyn is true, the page is rendered through CallBackHelp.ShowResults; when false,
        /// the response is cleared and only "ok" or "error" is written.
        /// </summary>
        internal void HuiPayCall(HttpRequest Request, HttpResponse Response,bool asyn)
        {
            Log.Info("汇付宝:" + Request.QueryString);
            Dictionary<string, string> results = new Dictionary<string, string>();
            string orderId = Request.Params["agent_bill_id"];
            //支付结果0-支付失败、1-支付成功
            string resultsits =Request.Params["result"];
            Log.Info("汇付宝:支付结果" + resultsits);
            // Any result other than "1", including a missing one, ends here before the signature
            // is checked and without touching the order.
            if (resultsits != "1")
            {
                results.Add("pay", "off");
                results.Add("msg", "支付失败");
                results.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                results.Add("orderid", orderId);
                CallBack.CallBackHelp.ShowResults(Response, results);
                return;
            }

            // This setting supplies the agent_id field of the signed string, so without it no sign
            // can be rebuilt.
            string orderReturnId = app.Setting("huipay_MsgSender");
            if (string.IsNullOrEmpty(orderReturnId))
            {
                Log.Info("支付:参数未设置");
                results.Add("pay", "off");
                results.Add("msg", "支付失败");
                results.Add("orderid", "NONE");
                results.Add("isgame", "");
                CallBack.CallBackHelp.ShowResults(Response, results);
                return;
            }


            string i_trade_no = Request.Params["jnet_bill_no"];
            string i_out_trade_no = Request.Params["agent_bill_id"];
            string i_pay_type = Request.Params["pay_type"];
            string i_total_fee = Request.Params["pay_amt"];
            string i_attach = Request.Params["remark"];

            // The sign input joins the fields in a fixed order with the key last, then every space
            // is removed from the whole string, values included; for example, a remark of "a b" is
            // signed as "ab".
            string md5_key = app.Setting("huipay_md5_key");
            string sign =Request.Params["sign"];

            //MD5 (result={result}&agent_id={agent_id}&jnet_bill_no={jnet_bill_no}&agent_bill_id = {agent_bill_id}&pay_type = {pay_type}&pay_amt={pay_amt}&remark={remark}&key=md5key)

            string mySign = XY.MD5(string.Format(
                @"result={0}&agent_id={1}&jnet_bill_no={2}&agent_bill_id={3}&pay_type={4}&pay_amt={5}&remark={6}&key={7}",
           resultsits,orderReturnId,i_trade_no,i_out_trade_no,i_pay_type,i_total_fee,i_attach,md5_key).Replace(" ",""));

            Log.Info("汇付宝:sign:" + sign + "  mysign:" + mySign);
            //验证签名
            if (sign != mySign)
            {
                // The comparison is an exact, case-sensitive string match; on a mismatch no order
                // is loaded.
                results.Add("pay", "off");
                results.Add("msg", "验证失败");
                results.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                results.Add("orderid", orderId);
                CallBack.CallBackHelp.ShowResults(Response, results);
            }
            else
            {
                Log.Info("汇付宝:支付成功 验证通过");
                string returnMessage = "";
                OrderManage orderView = new OrderManage();
                if (orderId.StartsWith("SON"))
                {
                    // "SON" orders drop the three-letter prefix to get the station order id; the
                    // order id shown on success is stripped the same way.
                    xy_stationOrder order = orderView.Get_S_Order(orderId.Substring(3));
                    returnMessage = new CallBack.StationCurrency().PayStation(orderView, order, Request, Response);
                    Log.Info("alipay:平台币充值到系统:" + returnMessage);
                }
                else
                {
                    xy_order order = orderView.GetOrder(orderId);
                    returnMessage = new CallBack.PayGame().GamePay(orderView, order, Request, Response);
                }

                Log.Info("汇付宝:充值到系统(200代表成功):" + returnMessage);

                //支付成功
                if (asyn)
                {

                    Log.Info("汇付宝:同步回调:");

                    //支付成功 给游戏反馈
                    if (returnMessage == "200")
                    {
                        results.Add("pay", "on");
                        results.Add("orderid", orderId.StartsWith("SON") ? orderId.Substring(3) : orderId);
                        results.Add("msg", "充值成功");
                        results.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                        CallBack.CallBackHelp.ShowResults(Response, results);
                    }
                    else//支付成功 给游戏反馈 给游戏反馈发送失败
                    {
                        results.Add("pay", "off");
                        results.Add("msg", "充值失败");
                        results.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                        results.Add("orderid", orderId);
                        CallBack.CallBackHelp.ShowResults(Response, results);
                    }
                }
                else
                {
                    Log.Info("汇付宝:异步回调:");
                    Response.Clear();
                    // The plain-text reply is "ok" only when settlement returned "200".
                    Response.Write(returnMessage == "200" ? "ok" : "error");
                }
            }
        }
    }
}
