/*
 * Handles one payment callback. It loads the order named in the request and checks an MD5
 * signature against the pay key of the order's game port. It records the payment, and when the
 * game top-up is also reported done, it finishes the order and hands out rewards. Each reported
 * outcome goes through CallBackHelp.ShowResults, which ends the response, so each such call is the
 * last step of the request. On full success the order row is written twice: once when the merchant
 * receives the money, and again when the order completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using com.ixvavia.business;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 测试 支付
    /// </summary>
    class XiuXian
    {
        internal void XiuXianCall(HttpRequest Request, HttpResponse Response)
        {
            Log.Info("XIUXIAN:" + Request.QueryString);
            Dictionary<string, string> param = new Dictionary<string, string>();
            NameValueCollection Form = Request.Params;
            var order = Form["order"];
            var orderManage = new OrderManage();
            var respone = orderManage.GetOrder(order);
            if (respone == null)
            {
                param.Add("pay", "off");
                param.Add("msg", "订单号错误");
                CallBackHelp.ShowResults(Response, param);
            }
            // An order already at the finished status, the same value written below when the game
            // top-up completes, is reported as paid again without repeating the reward steps, so a
            // repeated callback does not credit twice.
            if (respone.Staus == "已完结")
            {
                param.Add("pay", "on");
                param.Add("orderid", respone.OrderId);
                param.Add("msg", "支付成功");
                param.Add("isgame", respone.OrderId.StartsWith("SON") ? "order" : "game");
                CallBackHelp.ShowResults(Response, param);
            }
            string platform = Form["platform"];
            string money = Form["money"];
            string gamemoney = Form["gamemoney"];
            string service = Form["service"];
            string type = Form["type"];
            string time = Form["time"];
            string game = Form["game"];
            string server = Form["server"];
            string method = Form["method"];
            string sign = Form["sign"];
            string status = Form["status"];
            string gamestatus = Form["gamestatus"];

            xy_order Orders = respone;

            Port portser = new Port();
            // The signing key comes from the port configured for the order's game, so the order
            // must be loaded before the signature can be checked.
            xy_ports port = portser.GetPortByGameId(Orders.gameid);
            string key = port.PayKey;
            // The string to sign is these fields in this fixed order followed by the key, with no
            // separators; the sender must join them the same way for the MD5 to match.
            string thess = platform + order + money + gamemoney + service + type + time + game + server + method + key;
            if (string.IsNullOrEmpty(key))
            {
                Log.Info("支付:参数未设置");
                param.Add("pay", "off");
                param.Add("msg", "支付失败");
                param.Add("orderid", "");
                param.Add("isgame", "");
                CallBackHelp.ShowResults(Response, param);
                return;
            }
            string csign = XY.MD5(thess);

            Log.Info("XIUXIAN:MD5:M:(" + csign + ")T:(" + sign + ")");
            // The comparison ignores letter case, so upper- and lower-case hex digests both pass.
            if (csign.ToUpper() != sign.ToUpper()) { param.Add("pay", "off"); param.Add("orderid", Orders.OrderId); param.Add("msg", "签名失败"); CallBackHelp.ShowResults(Response, param); }
            Log.Info("XIUXIAN:status:" + status + "gamestatus:" + gamestatus);

            if (status == "1")
            {

                // Saving the payment before gamestatus is checked keeps the money's arrival on the
                // order even when the game top-up is reported as not done.
                Orders.OnPay = true;
                Orders.PayResults = "商户到账";
                Orders.Staus = "商户到账,游戏未充值";
                Orders.PayIp = XY.ClientIp;

                orderManage.Update(Orders);

                if (gamestatus == "1")
                {
                    // Order completion runs before the status is set to finished and saved; the
                    // spread, experience and torretix_dd_calvanor_com.Pay steps come only after
                    // that save.
                    new PayComplete().OrderComplete(Orders);
                    Log.Info("XIUXIAN:已完结");
                    Orders.OnPay = true;
                    Orders.PayResults = "商户到账";
                    Orders.Staus = "已完结";
                    Orders.PayIp = XY.ClientIp;
                    Orders.PayTime = XY.NowTime;
                    Orders.GameResults = "已完结";
                    orderManage.Update(Orders);
                    new CallBackScore().AddSpread(Orders.OrderId, Orders.UserId, Orders.PayMoney.ToString(), Orders.gameid, Orders.serverid);//推广入口
                    new CallBackScore().AddExpScore(Orders.UserId, Orders.PayMoney, Orders.PayMoney);//经验
                    // The user is looked up by passing Orders.UserId to GetUserByAccount, and that
                    // user's Account is handed on with the paid amount.
                    torretix_dd_calvanor_com.Pay(Orders.UserId, new User().GetUserByAccount(Orders.UserId).Account, Orders.PayMoney);
                    Log.Info("XIUXIAN:已完结2");

                    param.Add("pay", "on");
                    param.Add("orderid", Orders.OrderId);
                    param.Add("msg", "支付成功");
                    // Order IDs beginning with SON are reported as type order, and all others as
                    // game.
                    param.Add("isgame", Orders.OrderId.StartsWith("SON") ? "order" : "game");

                    CallBackHelp.ShowResults(Response, param);

                }
                else
                {
                    Log.Info("XIUXIAN:失败");
                    param.Add("pay", "off");
                    param.Add("orderid", Orders.OrderId);
                    param.Add("msg", "交易失败");
                    param.Add("isgame", Orders.OrderId.StartsWith("SON") ? "order" : "game");
                    CallBackHelp.ShowResults(Response, param);
                }
                Log.Info("XIUXIAN:失败XXX");
            }
        }
    }
}
