/*
 * Handles a gateway's payment notice for a game order. It reads uid, OrderID, amount, time and
 * sign, loads the order, and answers "200" straight away if the order is already paid. Otherwise
 * it checks an MD5 signature keyed with the game port's Info5 value, runs order completion, then
 * marks the order finished and saves it. Any exception is answered with an error text that carries
 * the order id.
 */
using System;

namespace com.ixvavia.business.CallBack.Awy
{
    public class UFOCall
    {
        public void CallBack(System.Web.HttpContext context)
        {
            string uid = context.Request.Params["uid"];
            string orderid = context.Request.Params["OrderID"];
            string amount = context.Request.Params["amount"];
            string time = context.Request.Params["time"];//时间，精确到秒
            string sign = context.Request.Params["sign"];

            try
            {
                var oManage = new business.View.Order.OrderManage();
                var order = oManage.GetOrder(orderid);
                if (order == null)
                {
                    context.Response.Write("订单号不存在:" + orderid);
                    return;
                }
                // A repeated notice for a paid order is acknowledged with "200" without running
                // completion again.
                if (order.OnPay == true)
                {
                    context.Response.Write("200");
                    return;
                }

                var port = new business.View.Games.Port().GetPortByGameId(order.gameid);
                //uid + OrderID + amount + time + cpkey
                string enStr = uid + orderid + amount + time + port.Info5;
                if (string.IsNullOrEmpty(port.Info5) || string.IsNullOrEmpty(port.Info5))
                {
                    business.Log.Info("支付:参数未设置");
                    return;
                }
                if (XY.MD5(sign) != XY.MD5(XY.MD5(enStr)))
                {
                    context.Response.Write("签名错误:" + orderid);
                    return;
                }

                // Completion runs before the order is marked paid, so if it throws, the catch
                // answers with an error and this call saves no update.
                new CallBack.PayComplete().OrderComplete(order);

                order.PayTime = DateTime.Now;
                order.PayResults = "已完结";
                order.OnPay = true;
                order.Staus = "已完结";
                order.GameResults = "已完结";
                order.PayIp = XY.ClientIp;
                oManage.Update(order);
                context.Response.Write("200");
            }
            catch (Exception ee)
            {
                context.Response.Write("未知错误:" + orderid);
            }


            


        }
    }
}
