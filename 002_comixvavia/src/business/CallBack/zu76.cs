/*
 * Handles a payment notification for an order. It loads the order from the orderid parameter,
 * checks the paid amount and an MD5 signature built with the key of the game's port, then marks
 * the order paid and calls PayEngine to credit the game. When the game answers "200", the order is
 * completed and the partner sync, change log, spread and experience score steps follow. Each
 * outcome is reported through CallBackHelp.ShowResults as a dictionary with pay, msg, optional
 * isgame and orderid entries.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.Control;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 负责返回支付通知。
    /// </summary>
    class zu76
    {
        internal void CallBack(HttpRequest Request, HttpResponse Response)
        {
            Log.Info("76ZU:" + Request.Url);
            //站点秘钥 在下方位置
            var result = new System.Collections.Generic.Dictionary<string, string>();
            var orderid = Request.Params["orderid"];
            var manage = new OrderManage();
            // An unknown order id comes back as null, which the next branch answers with pay=off
            // and msg set to an order id error.
            var order = manage.GetOrder(orderid);
            if (order == null)
            {
                Log.Info("76ZU:订单号为空:" + orderid);
                result.Add("pay", "off");
                result.Add("msg", "订单号错误");
                result.Add("isgame", "game");
                result.Add("orderid", Request.QueryString["orderid"]);
                CallBackHelp.ShowResults(Response, result);

            }
            // An order that already carries the completed status is answered with pay=on and a
            // success message.
            if (order.Staus == "已完结")
            {
                Log.Info("76ZU:订单已充值到游戏:" + orderid);
                result.Add("pay", "on");
                result.Add("msg", "充值成功");
                result.Add("isgame", "game");
                result.Add("orderid", Request.QueryString["orderid"]);
                CallBackHelp.ShowResults(Response, result);
            }
            // The port record for the order's game holds the merchant key in Info2. An empty key
            // ends the request with pay=off before any amount or signature check.
            var port = new Port().GetPortByGameId(XY.ToInt(order.gameid));
            
            var pid = Request.Params["pid"];
            var payment = Request.Params["payment"];
            var bank = Request.Params["bank"];
            var money = Request.Params["money"];
            var time = Request.Params["time"];
            var sign = Request.Params["sign"];
            var key= port.Info2  ; //此处为商户Key，务必跟支付服务中设置的Key一致
            if (string.IsNullOrEmpty(key))
            {
                Log.Info("支付:参数未设置");
                result.Add("pay", "off");
                result.Add("msg", "支付失败");
                result.Add("orderid", "");
                result.Add("isgame", "");
                CallBackHelp.ShowResults(Response, result);
                return;
            }
            // The signed text is key, orderid, payment, money, time and pid joined in that order
            // with no separators. The digest is later compared with the sign parameter
            // case-insensitively, so an upper-case hex sign still matches.
            var value = key + orderid + payment + money + time + pid;
            var md5 = XY.MD5(value);
            Log.Info("76ZU:MD5" + orderid + payment + money + time + pid);
            Log.Info("76ZU:MD5 加密值比较 我方:" + md5 + " 76UZ:" + sign);
            decimal paidMoney;
            // The amount is parsed with invariant culture and compared as a decimal, so "10.00"
            // matches a PayMoney of 10, since decimal equality ignores trailing zeros. Text that
            // does not parse also fails.
            if (!decimal.TryParse(money, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out paidMoney) || paidMoney != Convert.ToDecimal(order.PayMoney))
            {
                Log.Info("76ZU:支付金额不符:" + money);
                result.Add("pay", "off");
                result.Add("msg", "支付金额错误");
                result.Add("orderid", Request.QueryString["orderid"]);
                CallBackHelp.ShowResults(Response, result);
                return;
            }
            //这里对 我方生成的sign 和支付返回的 sign 进行比对
            
            if (md5.ToLower() == sign.ToLower())
            {
                Log.Info("76ZU:验证通过");
                // The order is saved as paid before the game credit. If PayGame does not return
                // "200", the payment stays recorded and GameResults keeps the game's reply.
                order.PayResults =  "已充值";
                order.Staus = "已充值";
                order.OnPay = true;
                order.PayIp =XY.ClientIp;
                order.PayTime = XY.NowTime;
                manage.Update(order);
                var user=new User().GetUserByAccount(order.UserId);
                // Uses the first game in the list returned for the id.
                var game = new Game().GetGame(XY.ToInt(order.gameid))[0];
                var server = new Server().GetServer(XY.ToInt(order.serverid));
                var payengine=new com.ixvavia.games.PayEngine();
                var res=payengine.PayGame(user,game,server,port,order);
                Log.Info("76ZU:游戏充值:" + res);
                // Only the exact text "200", after trimming whitespace, counts as a credited game.
                // The order then moves to the completed status, which the earlier status check
                // answers as success.
                if (res.Trim() == "200")
                {
                    var com=new PayComplete();
                    com.OrderComplete(order);
                    torretix_dd_calvanor_com.Pay(user.ID, user.Account, order.PayMoney);
                    order.Staus = "已完结";
                    order.GameResults ="已完结";
                    manage.Update(order);
                    manage.ChangeLog(order.UserId, order.ID, "已完结", order.PayMoney, common.Enums.OrderType.人民币充值); 
                    new CallBackScore().AddSpread(order.OrderId,order.UserId,order.PayMoney.ToString(),order.gameid,order.serverid);
                    new CallBackScore().AddExpScore(order.UserId,order.PayMoney,order.PayMoney);
                    Log.Info("76ZU:充值完成");
                    result.Add("pay", "on");
                    result.Add("msg", "充值成功");
                    result.Add("isgame", "game");
                    result.Add("orderid", Request.QueryString["orderid"]);
                    CallBackHelp.ShowResults(Response, result);
                }
                else
                {
                    Log.Info("76ZU:充值到账,游戏返回:" + res);
                    order.GameResults =  res ;
                    manage.Update(order);
                    result.Add("pay", "off");
                    result.Add("msg", "游戏充值失败");
                    result.Add("isgame", "game");
                    result.Add("orderid", Request.QueryString["orderid"]);
                    CallBackHelp.ShowResults(Response, result);
                }
            }
            else
            {
                Log.Info("76ZU:交易签名无效");
                result.Add("pay", "off");
                result.Add("msg", "交易签名无效");
                result.Add("orderid", Request.QueryString["orderid"]);
                CallBackHelp.ShowResults(Response, result);
            }
        }
    }
}
