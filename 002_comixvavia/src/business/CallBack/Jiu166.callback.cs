/*
 * Processes the bank-payment server notice, which is keyed by PorderID and carries BorderID as the
 * bank's order number and sta as the result status, and answers through CallBackHelp.ShowResults.
 * An already-paid order with sta "1" only re-reports success. A first sta "1" completes, saves and
 * rewards the order. Any other sta is written to GameResults, and an unknown PorderID answers
 * failure. Whichever branch runs, the response is ended when the method finishes.
 */
#region

using System.Collections.Generic;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.business.CallBack;
using com.ixvavia.business.View.Order;
using com.ixvavia.engine;

using com.ixvavia.business;
using com.ixvavia.business.View.Order;
using com.ixvavia.engine;

#endregion

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    ///     jiu166_callback 的摘要说明
    ///     网银支付服务端返回数据
    /// </summary>
    public class Jiu166_callback
    {
        /// <summary>
        ///     服务器端返回数据
        /// </summary>
        /// <param name="context"></param>
        public void CallBack(HttpContext context)
        {
            Log.Debug("9166异步回调同步通知开始");
            var dic = new Dictionary<string, string>();
            // BorderID is used only in logs, and the order is found by the merchant id alone.
            var resHandler = new tenpayApp.ResponseHandler(context);

            var MerchantId = resHandler.getParameter("PorderID");
            var bankId = resHandler.getParameter("BorderID");
            var status = resHandler.getParameter("sta");

            var om = new OrderManage();
            var order = om.GetOrder(MerchantId);
            if (order != null)
            {
                // Checking OnPay first makes a repeated success notice answer success again
                // without running completion or rewards a second time.
                if (status == "1" && order.OnPay == true)
                {
                    Log.Debug("9166:订单已完结，重复通知" + MerchantId + "银行订单号为：" + bankId);
                    dic.Add("pay", "on");
                    dic.Add("orderid", MerchantId);
                    dic.Add("msg", "充值成功");
                    dic.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, dic);
                }
                else if (status == "1")
                {
                    // OrderComplete is called on the order as loaded, before the status fields
                    // below are changed and saved.
                    new PayComplete().OrderComplete(order);

                    //更新平台信息
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";

                    // The value returned by Update is used only in the success log line.
                    var res = om.Update(order);

                    CallBackScore callbackscore = new CallBackScore();
                    // The spread record is added for each first-time completion, whatever the two
                    // reward thresholds below decide.
                    callbackscore.AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid); 
                var pay_min = app.Setting("mall_spread_people_pay_min");
                    var pay_add = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);//金豆
                    var sysexp_spread_people_pay_min = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0);//经验
                 
                    // An unreadable or missing threshold setting becomes 99999999. For example,
                    // with a threshold of "100", a PayMoney of 100 qualifies because the test is
                    // >=, while 99 does not.
                    if (order.PayMoney >= XY.ToInt(pay_min, 99999999))
                        callbackscore.AddExpScore(order.UserId, pay_add, 0);
                    if (order.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                        callbackscore.AddExpScore(order.UserId, 0, sysexp_spread_people_pay_min);
                    Log.Debug("9166:充值成功(到游戏/平台币成功)");
                    dic.Add("pay", "on");
                    dic.Add("orderid", MerchantId);
                    dic.Add("msg", "充值成功");
                    dic.Add("isgame", "game");

                    Log.Debug("9166:充值成功，游戏方反馈status=" + status + "。已完成订单更新。" + res + "银行订单号为：" + bankId);
                    CallBackHelp.ShowResults(context.Response, dic);
                }
                else
                {
                    Log.Debug("9166:充值失败，游戏方反馈status=" + status);
                    // Storing the raw sta value shows the failed status on the order, while OnPay
                    // stays unset so a later success notice is still handled as first-time.
                    order.GameResults = status;
                    om.Update(order);

                    dic.Add("pay", "off");
                    dic.Add("msg", "充值失败");
                    dic.Add("isgame", "game");
                    dic.Add("orderid", MerchantId);

                    CallBackHelp.ShowResults(context.Response, dic);
                }
            }
            else
            {
                Log.Debug("9166:充值失败，订单号不存在" + MerchantId + "银行订单号为：" + bankId);

                dic.Add("pay", "off");
                dic.Add("msg", "充值失败");
                dic.Add("isgame", "game");
                dic.Add("orderid", MerchantId);
                CallBackHelp.ShowResults(context.Response, dic);
            }

            // Response.End runs after ShowResults in every branch, so nothing more is written to
            // this response. In ASP.NET it stops the request, normally by raising
            // ThreadAbortException.
            context.Response.End();
        }
    }
}
