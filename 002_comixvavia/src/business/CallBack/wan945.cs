/*
 * Handles the wan945 payment callback. It finds the order, loads the game's port settings, and
 * checks an MD5 signature built from the order id and the port's Info5 key. It then applies the
 * status: 1 finishes the order and grants rewards, 2 marks it failed, and anything else is
 * reported as an error. Every outcome is written through CallBackHelp.ShowResults with a pay flag
 * of on or off.
 */
using com.ixvavia.business.CallBack;
using com.ixvavia.business.CPS;
using com.ixvavia.engine;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Web;

namespace com.ixvavia.business.CallBack
{
    class wan945
    {

        internal void CallBack(HttpRequest Request, HttpResponse Response)
        {

            string orderid = Request.Params["order"];
            string status = Request.Params["status"];
            string sign = Request.Params["sign"];
            Dictionary<string, string> re = new Dictionary<string, string>();

            View.Order.OrderManage fOrder = new View.Order.OrderManage();
            model.xy_order order = fOrder.GetOrder(orderid);
            if (order == null)
            {
                re.Add("pay", "off");
                re.Add("msg", "订单号错误");
                CallBackHelp.ShowResults(Response, re);
                return;
            }
            com.ixvavia.business.View.Games.Port per = new View.Games.Port();
            model.xy_ports por = per.GetPortByGameId(order.gameid);
            // Info5 holds the signing key. Without it no signature can be computed, so the
            // callback is refused.
            if (string.IsNullOrEmpty(por.Info5))
            {
                Log.Info("支付:参数未设置");
                re.Add("pay", "off");
                re.Add("msg", "支付失败");
                re.Add("orderid", "");
                re.Add("isgame", "");
                CallBackHelp.ShowResults(Response, re);
                return;
            }
            // For example, for order A1 and key k, the expected sign is the MD5 of the text A1k.
            string mysign = XY.MD5(orderid + por.Info5);
            // The comparison ignores letter case on both sides.
            if (sign.ToLower() != mysign.ToLower())
            {
                re.Add("pay", "off");
                re.Add("msg", "sign错误！");
                CallBackHelp.ShowResults(Response, re);
                return;
            }
            if (status == "1")
            {
                // An order that is already finished only gets the success reply again, so the
                // rewards are granted once.
                if (order.Staus == "已完结")
                {
                    re.Add("pay", "on");
                    re.Add("msg", "充值成功！");
                    CallBackHelp.ShowResults(Response, re);
                    return;
                }
                // The order is saved before commission, score and OrderComplete run; the 265G
                // handler calls OrderComplete first.
                order.OnPay = true;
                order.PayResults = "商户到账";
                order.Staus = "已完结";
                order.PayIp = XY.ClientIp;
                order.GameResults = "已完结";
                fOrder.Update(order);
                new CallBackScore().AddSpread(order.OrderId,
                         order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);
                new CallBackScore().AddExpScore(order.UserId, order.PayMoney, order.PayMoney);
                new PayComplete().OrderComplete(order);
                com.ixvavia.business.Control.torretix_dd_calvanor_com.Pay(order.UserId,
                    new com.ixvavia.business.View.Account.User().GetUserByAccount(order.UserId).Account, order.PayMoney);
                re.Add("pay", "on");
                re.Add("msg", "充值成功！");
                CallBackHelp.ShowResults(Response, re);
            }
            else if (status == "2")
            {
                // A failed payment still sets OnPay and records the status code 2 in GameResults.
                order.OnPay = true;
                order.PayResults = "充值失败！";
                order.Staus = "充值失败！";
                order.PayIp = XY.ClientIp;
                order.GameResults = "2";
                fOrder.Update(order);
                re.Add("pay", "off");
                re.Add("msg", "充值失败！");
                CallBackHelp.ShowResults(Response, re);
            }
            else
            {
                // The unexpected status value is echoed in the message.
                re.Add("pay", "off");
                re.Add("msg", "返回值错误！" + status);
                CallBackHelp.ShowResults(Response, re);
            }
        }
    }
}
