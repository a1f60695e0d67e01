/*
 * Settles the 32wan game's recharge result, read through tenpayApp's ResponseHandler with paysn as
 * the order id and status as the game's result code. Code "01" marks the order finished, saves it
 * and grants spread and bonus rewards; any other code is treated as a failure. CallBack renders a
 * page through CallBackHelp.ShowResults and, on failure, stores a readable reason in the order's
 * GameResults. CallBackSyn replies with plain text and ends the response. Both methods skip all
 * work when Staus and GameResults already hold the finished value, so a repeated notice does not
 * reward twice.
 */
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business.View.Order;
using tenpayApp;

namespace com.ixvavia.business.CallBack
{
    public class wan32
    {
        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="context"></param>
        public void CallBack(HttpContext context)
        {
            // Browser-facing callback. Unlike CallBackSyn, it calls PayComplete().OrderComplete,
            // and on failure it writes the mapped reason into GameResults.
            Log.Debug("32wan回调开始");
            Dictionary<string, string> d = new Dictionary<string, string>();
            ResponseHandler resHandler = new ResponseHandler(context);
            string paysn = resHandler.getParameter("paysn");
            string status = resHandler.getParameter("status");
            OrderManage om = new OrderManage();
            xy_order order = om.GetOrder(paysn);
            // An unknown paysn gets a failure page that carries the same paysn back.
            if (order != null)
            {
                // Both fields must be finished to skip. An order whose Staus is finished but whose
                // GameResults differs goes on to be processed again by status.
                if (order.Staus == "已完结" && order.GameResults == "已完结")
                {
                    Log.Debug("32wan:充值成功(订单状态为已完结，无需更新订单状态。)");
                    d.Add("pay", "on");
                    d.Add("orderid", paysn);
                    d.Add("msg", "充值成功");
                    d.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, d);
                    return;
                }
                if (status == "01")
                {
                    // OrderComplete receives the order before its payment fields are changed and
                    // saved, whereas ZhiGameCallBack calls it after saving.
                    new PayComplete().OrderComplete(order);
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    long result = om.Update(order);
                    /*代理推广应返金币*/
                    new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);
                    string mall_spread_people_pay_min1 = app.Setting("mall_spread_people_pay_min");
                    int money = XY.ToInt(app.Setting("mall_spread_people_pay_add"));
                    int cmoeny = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"));
                    // Both thresholds are checked on the integer part of PayMoney and can both
                    // pass. For example, with both minimums at 100, a payment of 100 triggers
                    // AddExpScore(user, money, 0) and then AddExpScore(user, 0, cmoeny).
                    if ((int)order.PayMoney >= XY.ToInt(mall_spread_people_pay_min1, 99999999))
                    {
                        new CallBackScore().AddExpScore(order.UserId, money, 0);
                    }
                    if ((int)order.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                    {
                        new CallBackScore().AddExpScore(order.UserId, 0, cmoeny);
                    }
                    Log.Debug("32wan:充值成功(到游戏/平台币成功)");
                    d.Add("pay", "on");
                    d.Add("orderid", paysn);
                    d.Add("msg", "充值成功");
                    d.Add("isgame", "game");
                    Log.Debug("32wan:充值成功，游戏方反馈status=" + status + "。已完成订单更新。" + result);
                    CallBackHelp.ShowResults(context.Response, d);
                }
                else
                {
                    string msg = "";
                    // Codes 02 to 15 map to fixed reasons. Any other code, including a missing
                    // status, leaves msg empty, and that empty string is what gets saved to
                    // GameResults.
                    switch (status)
                    {
                        case "02":
                            msg = "游戏编号错误";
                            break;
                        case "03":
                            msg = "服务器编号错误";
                            break;
                        case "04":
                            msg = "合作渠道ID错误";
                            break;
                        case "05":
                            msg = "签名错误";
                            break;
                        case "06":
                            msg = "超时";
                            break;
                        case "07":
                            msg = "未到开放时间";
                            break;
                        case "08":
                            msg = "维护中";
                            break;
                        case "09":
                            msg = "未授权游戏及服务器";
                            break;
                        case "10":
                            msg = "未授权IP";
                            break;
                        case "11":
                            msg = "订单号重复";
                            break;
                        case "12":
                            msg = "帐号不存在";
                            break;
                        case "13":
                            msg = "充值金额错误,充值金额必须大于或等于1,或充值超过1万";
                            break;
                        case "14":
                            msg = "充值失败";
                            break;
                        case "15":
                            msg = "未知错误";
                            break;
                    }
                    Log.Debug("32wan:充值失败，游戏方反馈status=" + msg);
                    // Only GameResults changes here; Staus and PayResults stay as they were.
                    // Because the skip check needs both fields finished, a later "01" notice can
                    // still settle the order.
                    order.GameResults = msg;
                    om.Update(order);
                    d.Add("pay", "off");
                    d.Add("msg", "充值失败");
                    d.Add("isgame", "game");
                    d.Add("orderid", paysn);
                    CallBackHelp.ShowResults(context.Response, d);
                }
            }
            else
            {
                Log.Debug("32wan:充值失败，订单号不存在" + paysn);
                d.Add("pay", "off");
                d.Add("msg", "充值失败");
                d.Add("isgame", "game");
                d.Add("orderid", paysn);
                CallBackHelp.ShowResults(context.Response, d);
            }
        }

        /// <summary>
        /// 异步回调
        /// </summary>
        /// <param name="context"></param>
        public void CallBackSyn(HttpContext context)
        {
            // Server notice variant. It writes SUCCESS after settling, echoes the status or paysn
            // in the failure text, and never records a failure reason on the order.
            Log.Debug("32wan异步通知开始");
            Dictionary<string, string> d = new Dictionary<string, string>();
            ResponseHandler resHandler = new ResponseHandler(context);
            string paysn = resHandler.getParameter("paysn");
            string status = resHandler.getParameter("status");
            OrderManage om = new OrderManage();
            xy_order order = om.GetOrder(paysn);
            if (order != null)
            {
                // This early return skips the Response.End at the bottom, so the reply body is
                // empty rather than SUCCESS.
                if (order.Staus == "已完结" && order.GameResults == "已完结")
                {
                    Log.Debug("32wan:充值成功(到游戏/平台币成功,订单状态为已完结，无需更新订单状态。)");
                    return;
                }
                if (status == "01")
                {
                    // Same save-then-reward order as in CallBack, but no OrderComplete call is
                    // made on this path.
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    long result = om.Update(order);
                    /*代理推广应返金币*/
                    new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);
                    string mall_spread_people_pay_min1 = app.Setting("mall_spread_people_pay_min");
                    int money = XY.ToInt(app.Setting("mall_spread_people_pay_add"));
                    int cmoeny = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"));
                    if ((int)order.PayMoney >= XY.ToInt(mall_spread_people_pay_min1, 99999999))
                    {
                        new CallBackScore().AddExpScore(order.UserId, money, 0);
                    }
                    if ((int)order.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                    {
                        new CallBackScore().AddExpScore(order.UserId, 0, cmoeny);
                    }
                    Log.Debug("32wan:充值成功(到游戏/平台币成功,以更新订单状态。)");
                    context.Response.Write("SUCCESS");
                }
                else
                {
                    Log.Debug("32wan:充值失败，游戏方反馈status=" + status);
                    context.Response.Write("32wan:充值失败，游戏方反馈status=" + status);
                }
            }
            else
            {
                Log.Debug("32wan:充值失败，订单号不存在" + paysn);
                context.Response.Write("32wan:充值失败，订单号不存在" + paysn);
            }
            // Ends the response after both the success and the failure text, so nothing else is
            // appended.
            context.Response.End();
        }
    }
}
