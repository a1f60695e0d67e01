/*
 * Processes a payment notification for a game order. It looks the order up, checks an MD5
 * signature made with the pay key of the game's port, and, when the "success" value is "1",
 * completes the order and marks it finished. Every path ends by rendering a result page through
 * CallBackHelp.ShowResults, carrying the pay flag, a message, the order id and isgame "game".
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;
namespace com.ixvavia.business.CallBack
{
    class YeYou35CallBack
    {
        internal void CallSyn(HttpRequest Request, HttpResponse Response)
        {
            Log.Info("35yeyou:" + Request.QueryString);
            Dictionary<string, string> param = new Dictionary<string, string>();
            NameValueCollection parms = Request.Params;
            string OrderId = parms["orderid"];//"订单号",
            string payment = parms["payment"];// "支付金额",
            string time = parms["time"];//"交易时间戳/unix时间",
            string money = parms["money"];///"交易金额",
            string pid = parms["pid"];//"开发者密钥KEY",
            string sign = parms["sign"];//"32位小写MD5签名值", 

            OrderManage om = new OrderManage();
            model.xy_order order = om.GetOrder(OrderId);
            // An unknown order id ends here, before any signature check, with an empty orderid on
            // the page.
            if (order == null)
            {
                param.Add("pay", "off");
                param.Add("msg", "支付失败");
                param.Add("orderid", "");
                param.Add("isgame", "game");
                CallBackHelp.ShowResults(Response, param);
                return;
            }
            // An order already marked "已完结" is reported as paid and returned before the signature
            // check, so a repeated notification does not run completion a second time.
            if (order.Staus == "已完结")
            {
                param.Add("pay", "on");
                param.Add("msg", "支付成功");
                param.Add("orderid", order.OrderId);
                param.Add("isgame", "game");
                CallBackHelp.ShowResults(Response, param);
                return;
            }
            var port = new Port().GetPortByGameId(order.gameid);
            // The signing key belongs to the port found by the order's game id, so each game can
            // have its own key.
            string key = port.PayKey;

            // The signed text is the key followed by orderid, payment, money, time and pid with no
            // separators. The comparison below is an exact, case-sensitive match against the
            // posted sign.
            string mm=string.Format("{0}{1}{2}{3}{4}{5}", key,OrderId, payment, money, time,pid);
            string ms = XY.MD5(mm);
            string success = parms["success"];
            if (ms!= parms["sign"])
            {
                Log.Error("35yeyou:签名错误 orderid=" + order.OrderId);
                param.Add("pay", "off");
                param.Add("msg", "签名失败");
                param.Add("orderid", order.OrderId);
                param.Add("isgame", "game");
                CallBackHelp.ShowResults(Response, param);
                return;
            }
            // A success value of "1" completes the order. OrderComplete and the
            // torretix_dd_calvanor_com.Pay call run before the status fields are set and saved, so
            // if either one throws, the order keeps its earlier status.
            if (success == "1")
            {
                new PayComplete().OrderComplete(order);
                torretix_dd_calvanor_com.Pay(order.UserId,
                              new User().GetUserByAccount(order.UserId).Account,
                          (decimal)order.PayMoney);
                order.PayResults = "已充值";
                order.OnPay = true;
                order.PayIp = XY.ClientIp;
                order.PayTime = XY.NowTime;
                order.Staus = "已完结";
                order.GameResults = "已完结";
                om.Update(order);
                param.Add("pay", "on");
                param.Add("msg", "支付成功");
                param.Add("orderid", order.OrderId);
                param.Add("isgame", "game");
                CallBackHelp.ShowResults(Response, param);
                return;
            }
            // Any other success value is stored as GameResults while Staus stays unchanged, so a
            // later notification for the same order can still complete it.
            order.GameResults = success;
            om.Update(order);
            param.Add("pay", "off");
            param.Add("msg", "支付失败");
            param.Add("orderid", order.OrderId);
            param.Add("isgame", "game");
            CallBackHelp.ShowResults(Response, param);
        }
    }
}
