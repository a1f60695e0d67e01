/*
 * Handles the server-to-server payment notice. It reads orderId, status, v1_ssoUID and user from
 * the request, looks up the order and answers through CallBackHelp.ShowResults with a dictionary
 * holding pay, msg, isgame and orderid. Status "1" on an order already marked OnPay only
 * re-reports success, so a repeated notice does not complete the order twice. A first status "1"
 * runs PayComplete.OrderComplete, marks the order finished, saves it and records spread and score
 * rewards. Any other status is stored in GameResults, and an unknown order id answers failure
 * without touching storage.
 */
#region

using System.Collections.Generic;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.business.CallBack;
using com.ixvavia.business.View.Order;

#endregion

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    ///     CallBack 的摘要说明
    ///     威港支付服务端返回数据
    /// </summary>
    public class v1
    {
        /// <summary>
        ///     服务器端返回数据
        /// </summary>
        /// <param name="context"></param>
        public void CallBackSyn(HttpContext context)
        {
            Log.Debug("v1回调开始");
            var dic = new Dictionary<string, string>();
            // The handler wraps the request so that parameters are read through getParameter. The
            // v1_ssoUID and user values go only into log lines.
            var resHandler = new tenpayApp.ResponseHandler(context);

            var orderId = resHandler.getParameter("orderId");
            var code = resHandler.getParameter("status");
            var V1_SsoUID = resHandler.getParameter("v1_ssoUID");
            var user = resHandler.getParameter("user");

            var om = new OrderManage();
            var order = om.GetOrder(orderId);
            // A null order means the id matched nothing, and the outer else answers failure with
            // the same orderid echoed back.
            if (order != null)
            {
                // The OnPay test comes first so that a duplicate success notice takes this branch
                // and skips completion, the update and the rewards.
                if (code == "1" && order.OnPay == true)
                {
                    Log.Debug("v1:订单已完结，不再重复处理" + orderId + "当前充值ID：" + V1_SsoUID + "," + user + ".");
                    dic.Add("pay", "on");
                    dic.Add("orderid", orderId);
                    dic.Add("msg", "充值成功");
                    dic.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, dic);
                }
                else if (code == "1")
                {
                    // Completion runs before the order fields are set and saved, so OrderComplete
                    // sees the order as it was loaded.
                    new PayComplete().OrderComplete(order);

                    //更新平台信息
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";

                    // The update result is kept only for the log line below.
                    var res = om.Update(order);

                  
                    CallBackScore callbackscore = new CallBackScore();
                    // Spread bookkeeping is recorded for every newly completed order, separately
                    // from the two threshold checks below.
                    callbackscore.AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);
                    var pay_min = app.Setting("mall_spread_people_pay_min");
                    var pay_add = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);//金豆
                    var sysexp_spread_people_pay_min = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0);//经验
                     
                    // When XY.ToInt cannot read the setting it falls back to 99999999, so a
                    // missing threshold needs a PayMoney that large. For example, with pay_min
                    // "100", a PayMoney of 150 earns pay_add beans and a PayMoney of 50 earns
                    // none.
                    if (order.PayMoney >= XY.ToInt(pay_min, 99999999))
                        callbackscore.AddExpScore(order.UserId, pay_add, 0);
                    // The experience reward is a separate call with a bean amount of 0, so one
                    // payment can earn beans, experience, both or neither.
                    if (order.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                        callbackscore.AddExpScore(order.UserId, 0, sysexp_spread_people_pay_min); 
                    Log.Debug("v1:充值成功(到游戏/平台币成功)");
                    dic.Add("pay", "on");
                    dic.Add("orderid", orderId);
                    dic.Add("msg", "充值成功");
                    dic.Add("isgame", "game");

                    Log.Debug("v1:充值成功，游戏方反馈status=" + code + "。已完成订单更新。当前充值ID：" + V1_SsoUID + "," + user + "." + res + "");
                    CallBackHelp.ShowResults(context.Response, dic);
                }
                else
                {
                    Log.Debug("v1:充值失败，游戏方反馈status=" + code + "当前充值ID：" + V1_SsoUID + "," + user + ".");
                    // Only GameResults changes here and OnPay stays false, so a later status "1"
                    // notice for the same order can still complete it.
                    order.GameResults = code;
                    om.Update(order);

                    dic.Add("pay", "off");
                    dic.Add("msg", "充值失败");
                    dic.Add("isgame", "game");
                    dic.Add("orderid", orderId);

                    CallBackHelp.ShowResults(context.Response, dic);
                }
            }
            else
            {
                Log.Debug("v1:充值失败，订单号不存在" + orderId + "当前充值ID：" + V1_SsoUID + "," + user + ".");
                dic.Add("pay", "off");
                dic.Add("msg", "充值失败");
                dic.Add("isgame", "game");
                dic.Add("orderid", orderId);
                CallBackHelp.ShowResults(context.Response, dic);
            }
        }
    }
}
