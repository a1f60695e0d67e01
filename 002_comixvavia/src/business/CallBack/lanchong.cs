/*
 * Handles a game-side recharge notification that carries the order id in PorderID and the status
 * in sta, and updates the matching order. An order already marked paid is left as it is. sta 1
 * completes the order, writes its paid fields, records spread credit and may add bonus points. Any
 * other sta stores the raw status in GameResults. Each outcome is written to the debug log and
 * collected in a local dictionary.
 */
using System.Collections.Generic;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    public class lanchong
    {
        /// <summary>
        /// 云游戏回调
        /// </summary>
        public void CallBack(System.Web.HttpContext context)
        {

            Log.Debug("lanchong回调开始");
            Dictionary<string, string> retAttach = new Dictionary<string, string>();
            // PorderID is the order id and sta the status reported by the game side.
            var resHandler = new tenpayApp.ResponseHandler(context);
            string orderid = resHandler.getParameter("PorderID");
            string s = resHandler.getParameter("sta");
            OrderManage ordMange = new OrderManage();
            var order = ordMange.GetOrder(orderid);
            if (order != null)
            {
                // A repeated notice for a paid order is treated as success without calling
                // OrderComplete again, so completion runs once per order.
                if (order.OnPay)
                {
                    Log.Debug("lanchong:订单已完成，忽略重复通知" + orderid);
                    retAttach.Add("pay", "on");
                    retAttach.Add("orderid", orderid);
                    retAttach.Add("msg", "充值成功");
                    retAttach.Add("isgame", "game");
                }
                else if (s == "1")
                {
                    //更新直充/充值
                    new PayComplete().OrderComplete(order);

                    // These fields are set only after OrderComplete returns. Setting OnPay to true
                    // is what sends later notices for this order into the already-paid branch.
                    order.PayResults = "已充值";
                    order.OnPay = true;
                    order.PayIp = XY.ClientIp;
                    order.PayTime = XY.NowTime;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    long res = ordMange.Update(order);

                    new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);

                    //赠送游戏币/平台币
                    string mall_spread_people_pay_min = app.Setting("mall_spread_people_pay_min");
                    int mall_spread_people_pay_add = XY.ToInt(app.Setting("mall_spread_people_pay_add"));
                    int sysexp_spread_people_pay_add = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"));
                    // Each bonus applies only when the whole part of PayMoney reaches its
                    // configured minimum, and 99999999 is passed as XY.ToInt's second argument for
                    // that minimum. For example, with a minimum of 100, a PayMoney of 99.9 is cast
                    // to 99 and earns no bonus.
                    if ((int)order.PayMoney >= XY.ToInt(mall_spread_people_pay_min, 99999999))
                    {
                        // The mall bonus goes in AddExpScore's second argument and the sysexp
                        // bonus in its third. The two thresholds are checked independently, so one
                        // payment can earn both.
                        new CallBackScore().AddExpScore(order.UserId, mall_spread_people_pay_add, 0);
                    }
                    if ((int)order.PayMoney >= XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 99999999))
                    {
                        new CallBackScore().AddExpScore(order.UserId, 0, sysexp_spread_people_pay_add);
                    }

                    Log.Debug("lanchong:充值成功(到游戏/平台币成功)");
                    retAttach.Add("pay", "on");
                    retAttach.Add("orderid", orderid);
                    retAttach.Add("msg", "充值成功");
                    retAttach.Add("isgame", "game");
                    Log.Debug("lanchong:充值成功，游戏方反馈status=" + s + "。已完成订单更新。");
                }
                else
                {
                    Log.Debug("lanchong:充值失败，游戏方反馈status=" + s);
                    // OnPay stays false here, so a later notice with sta 1 can still complete the
                    // order.
                    order.GameResults = s;
                    ordMange.Update(order);
                    retAttach.Add("pay", "off");
                    retAttach.Add("msg", "充值失败");
                    retAttach.Add("isgame", "game");
                    retAttach.Add("orderid", orderid);
                }
            }
            else
            {
                // An unknown order id changes nothing in the database.
                Log.Debug("lanchong:充值失败，订单号不存在" + orderid);
                retAttach.Add("pay", "off");
                retAttach.Add("msg", "充值失败");
                retAttach.Add("isgame", "game");
                retAttach.Add("orderid", orderid);
            }
        }
    }
}
