/*
 * Handles completion calls for game orders from a recharge partner. CallBack answers the browser
 * return with a result page, and CallBackSyn answers the server notification with plain text. Both
 * read parameters through tenpayApp.ResponseHandler and load the order with OrderManage. On status
 * "1", both mark the order paid and completed in one update and then grant promotion and score
 * bonuses through CallBackScore. CallBackSyn skips orders already completed and also requires
 * gamestatus "1". CallBack has neither check but also calls Control.torretix_dd_calvanor_com.Pay.
 */
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    public class wu911
    {

        /// <summary>
        /// 5911回调
        /// </summary>
        /// <param name="context"></param>
        public void CallBack(HttpContext context)
        {
            Log.Debug("5911回调开始");
            Dictionary<string, string> results = new Dictionary<string, string>();
            tenpayApp.ResponseHandler resHandler = new tenpayApp.ResponseHandler(context);

            string userId = resHandler.getParameter("username");
            // The browser return names the order "pno", while the notification in CallBackSyn uses
            // "order".
            string orderId = resHandler.getParameter("pno");
            string status = resHandler.getParameter("status");

            OrderManage orderView = new OrderManage();
            xy_order order = orderView.GetOrder(orderId);
            // An unknown order number still renders a failure page with the given id.
            if (order != null)
            {
                // Only status "1" completes the order; any other value is stored in GameResults
                // and the page shows failure.
                if (status == "1")
                {
                    // Pay is called before the order is saved, using the account found for the
                    // order's user id.
                    Control.torretix_dd_calvanor_com.Pay(order.UserId, new com.ixvavia.business.View.Account.Account().GetUserByAccount(order.UserId).Account, order.PayMoney);
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    // Paid and completed are set together in one update, so no intermediate "已充值"
                    // state is saved; count is only logged.
                    long count = orderView.Update(order);

                    //
                    //赠点-充值
                    //
                    new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);

                    string mall_spread_people_pay_min = app.Setting("mall_spread_people_pay_min"); //bigint(20) NULL DEFAULT '0' COMMENT '充值满足金额赠送人脉积分',
                    //查看充值获得经验比率
                    int mall_spread_people_pay_add = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);
                    int sysexp_spread_people_pay_add = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0);
                    //bigint(20) NULL DEFAULT '0' COMMENT '一级好友付款积分赠送比率',
                    if (!((int)order.PayMoney < XY.ToInt(mall_spread_people_pay_min, 99999999)))
                    {
                        // The configured value itself is passed as the score, not scaled by
                        // PayMoney; for example, a setting of 5 adds 5 whatever the amount.
                        new CallBackScore().AddExpScore(order.UserId, mall_spread_people_pay_add, 0);
                    }

                    //bigint(20) NULL DEFAULT '0' COMMENT '充值满足金额赠送交易币',
                    if (!((int)order.PayMoney < XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999)))
                    {
                        // The second bonus is also the fixed configured value, passed as the third
                        // argument instead of the second.
                        new CallBackScore().AddExpScore(order.UserId, 0, sysexp_spread_people_pay_add);
                    }

                    Log.Debug("5911:充值成功(到游戏/平台币成功)");
                    results.Add("pay", "on");
                    results.Add("orderid", orderId);
                    results.Add("msg", "充值成功");
                    results.Add("isgame", "game");
                    Log.Debug("5911:充值成功，游戏方反馈status=" + status + "。已完成订单更新。" + count);
                    CallBackHelp.ShowResults(context.Response, results);
                }
                else
                {
                    Log.Debug("5911:充值失败，游戏方反馈status=" + status);
                    order.GameResults = status;
                    orderView.Update(order);
                    results.Add("pay", "off");
                    results.Add("msg", "充值失败");
                    results.Add("isgame", "game");
                    results.Add("orderid", orderId);
                    CallBackHelp.ShowResults(context.Response, results);
                }
            }
            else
            {
                Log.Debug("5911:充值失败，订单号不存在" + orderId);
                results.Add("pay", "off");
                results.Add("msg", "充值失败");
                results.Add("isgame", "game");
                results.Add("orderid", orderId);
                CallBackHelp.ShowResults(context.Response, results);
            }
        }

        public void CallBackSyn(HttpContext context)
        {
            Log.Debug("5911异步通知开始");
            Dictionary<string, string> results = new Dictionary<string, string>();
            tenpayApp.ResponseHandler resHandler = new tenpayApp.ResponseHandler(context);

            string userId = resHandler.getParameter("username");
            string orderId = resHandler.getParameter("order");
            string status = resHandler.getParameter("status");
            string gamestatus = resHandler.getParameter("gamestatus");
            
            OrderManage orderView = new OrderManage();
            xy_order order = orderView.GetOrder(orderId);
            if (order != null)
            {
                // An order completed in both status fields is acknowledged with "SUCCESS" and left
                // unchanged, so a repeated notification grants no bonus again.
                if (order.Staus == "已完结" && order.GameResults == "已完结")
                {
                    Log.Debug("5911:充值成功(到游戏/平台币成功,订单状态为已完结，无需更新订单状态。)");
                    context.Response.Write("SUCCESS");
                    return;
                }

                // Both status and gamestatus must be "1"; otherwise the order stays unchanged and
                // the reply carries the status value.
                if (status == "1")
                {
                    if (gamestatus == "1")
                    {
                        order.PayResults = "已充值";
                        order.OnPay = true;
                        order.PayIp = XY.ClientIp;
                        order.PayTime = XY.NowTime;
                        order.Staus = "已完结";
                        order.GameResults = "已完结";
                        // Same completion steps as CallBack, except that the Pay call is not made
                        // here.
                        long count = orderView.Update(order);

                        //
                        //赠点-充值
                        //
                        new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);

                        string mall_spread_people_pay_min = app.Setting("mall_spread_people_pay_min"); //bigint(20) NULL DEFAULT '0' COMMENT '充值满足金额赠送人脉积分',
                        //查看充值获得经验比率
                        int mall_spread_people_pay_add = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);
                        int sysexp_spread_people_pay_add = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0); 
                        //bigint(20) NULL DEFAULT '0' COMMENT '一级好友付款积分赠送比率',
                        if (!((int)order.PayMoney < XY.ToInt(mall_spread_people_pay_min, 99999999)))
                        {
                            new CallBackScore().AddExpScore(order.UserId, mall_spread_people_pay_add, 0);
                        }

                        //bigint(20) NULL DEFAULT '0' COMMENT '充值满足金额赠送交易币',
                        if (!((int)order.PayMoney < XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999)))
                        {
                            new CallBackScore().AddExpScore(order.UserId, 0, sysexp_spread_people_pay_add);
                        }

                        Log.Debug("5911:充值成功(到游戏/平台币成功,以更新订单状态。)");
                        context.Response.Write("SUCCESS");
                    }
                    else
                    {
                        Log.Debug("5911:充值失败，游戏内没到账gamestatus=" + gamestatus);
                        context.Response.Write("5911:充值失败，游戏方反馈status=" + status);
                    }
                }
                else
                {
                    Log.Debug("5911:充值失败，游戏方反馈status=" + status);
                    context.Response.Write("5911:充值失败，游戏方反馈status=" + status);
                }
            }
            else
            {
                Log.Debug("5911:充值失败，订单号不存在" + orderId);
                context.Response.Write("5911:充值失败，订单号不存在" + orderId);
            }
            // Ends the response after every branch except the already-completed case, which
            // returns before reaching it.
            context.Response.End();
        }
    }    
}
