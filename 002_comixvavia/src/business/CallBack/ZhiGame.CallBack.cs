/*
 * Settles a game-side recharge notice for an order. The status parameter picks the branch, and
 * status 1 marks the stored order finished, saves it, then runs the reward and completion steps.
 * CallBack answers a browser through CallBackHelp.ShowResults with pay, msg, orderid and isgame
 * values, while CallBackSyn answers a server with plain text and ends the response. Both methods
 * repeat the same settlement sequence, so a change to one usually has to be copied into the other.
 * An order whose Staus already holds the finished value is reported as paid without repeating any
 * step.
 */
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business.View;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Account;
using com.ixvavia.business;
using tenpayApp;

namespace com.ixvavia.business.CallBack
{
    class ZhiGameCallBack
    {
        /// <summary>
        /// Only status values 2, 0 and 1 produce output here; for any other value, including a
        /// missing parameter, nothing is written to the response.
        /// </summary>
        internal void CallBack(HttpRequest Request, HttpResponse Response)
        {
            Log.Debug("智游同步回调开始！");
            Dictionary<string, string> d = new Dictionary<string, string>();
            string orderid = Request.Params["orderid"];
            string status = Request.Params["status"];
            if (status == "2")
            {
                Log.Debug("充值失败：游戏回执" + status);
                d.Add("pay", "off");
                d.Add("orderid", orderid);
                d.Add("msg", "兑换失败");
                CallBackHelp.ShowResults(Response, d);
            }
            else if (status == "0")
            {
                Log.Debug("充值失败：游戏回执" + status);
                d.Add("pay", "off");
                d.Add("orderid", orderid);
                d.Add("msg", "用户末兑换");
                CallBackHelp.ShowResults(Response, d);
            }
            else if (status == "1")
            {
                Log.Debug("充值成功：游戏回执" + status);
                OrderManage om = new OrderManage();
                xy_order order = om.GetOrder(orderid);
                // A repeated notice for an order that is already finished stops here, so the
                // spread, bonus, OrderComplete and Pay calls below are not run again for it.
                if (order.Staus == "已完结")
                {
                    Log.Debug("充值成功：订单已完结！");
                    d.Add("pay", "on");
                    d.Add("msg", "支付成功");
                    d.Add("orderid", order.OrderId);
                    d.Add("isgame", "game");
                    CallBackHelp.ShowResults(Response, d);
                    return;
                }
                // The order is saved as finished before any reward or completion call runs, and
                // the finished check above relies on this Staus value.
                Log.Debug("充值成功：更新订单状态！");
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
                // The two bonus checks are independent and can both pass. PayMoney is cast to int,
                // so any fraction is dropped before the comparison. With a minimum setting of 100
                // and an add setting of 10, a payment of 150 calls AddExpScore(user, 10, 0).
                if ((int)order.PayMoney >= XY.ToInt(mall_spread_people_pay_min1, 99999999))
                {
                    new CallBackScore().AddExpScore(order.UserId, money, 0);
                }
                // Same rule with the sysexp settings, except the amount goes in the third
                // AddExpScore argument instead of the second.
                if ((int)order.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                {
                    new CallBackScore().AddExpScore(order.UserId, 0, cmoeny);
                }
                new PayComplete().OrderComplete(order);
                xy_users usernf = new User().GetUserByAccount(order.UserId);
                com.ixvavia.business.Control.torretix_dd_calvanor_com.Pay(order.UserId, usernf.Account, order.PayMoney);
                /*返回状态信息*/
                d.Add("pay", "on");
                d.Add("msg", "支付成功");
                d.Add("orderid", order.OrderId);
                d.Add("isgame", "game");
                CallBackHelp.ShowResults(Response, d);
            }
        }
        /// <summary>
        /// Server-to-server variant. Response.Clear drops anything already buffered so the reply is
        /// only the status text. Unlike CallBack, status 3 is also answered as not exchanged, and
        /// unknown values get "error".
        /// </summary>
        internal void CallBackSyn(HttpRequest Request, HttpResponse Response)
        {
            Log.Debug("智游异步回调开始！");
            Response.Clear();
            Dictionary<string, string> d = new Dictionary<string, string>();
            string orderid = Request.Params["orderid"];
            string status = Request.Params["status"];
            if (status == "2")
            {
                Log.Debug("充值失败：游戏回执" + status);
                Response.Write("兑换失败");
            }
            else if (status == "3")
            {
                Log.Debug("充值失败：游戏回执" + status);
                Response.Write("用户末兑换");
            }
            else if (status == "0")
            {
                Log.Debug("充值失败：游戏回执" + status);
                Response.Write("用户末兑换");
            }
            else if (status == "1")
            {
                Log.Debug("充值成功：游戏回执" + status);
                OrderManage om = new OrderManage();
                xy_order order = om.GetOrder(orderid);
                // When the order is already finished, the method replies OK and ends the response
                // here, because the return skips the Response.End at the bottom.
                if (order.Staus == "已完结")
                {
                    Log.Debug("充值成功：订单已完结！");
                    d.Add("pay", "on");
                    d.Add("msg", "支付成功");
                    d.Add("orderid", order.OrderId);
                    d.Add("isgame", "game");
                    Response.Write("OK");
                    Response.End();
                    return;
                }
                // Same settlement sequence as CallBack: save as finished first, then spread, the
                // two bonus checks, OrderComplete and Pay, and only then the OK reply.
                Log.Debug("充值成功：更新订单状态！");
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
                new PayComplete().OrderComplete(order);
                xy_users usernf = new User().GetUserByAccount(order.UserId);
                com.ixvavia.business.Control.torretix_dd_calvanor_com.Pay(order.UserId, usernf.Account, order.PayMoney);
                /*返回状态信息*/
                Response.Write("OK");
            }
            else
            {
                Log.Debug("充值出错：状态为" + status);
                Response.Write("error");
            }
            Response.End();
        }
    }
}
