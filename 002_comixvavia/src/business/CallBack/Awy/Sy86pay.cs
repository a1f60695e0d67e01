/*
 * Handles a payment gateway's notification for an order. It reads the request fields, looks up the
 * order, checks an MD5 signature built with the game port's key and, when the status is "1", marks
 * the order paid and completed. Every outcome is answered through ShowMessage, whose reply format
 * depends on the type field.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.engine;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.games;
using com.ixvavia.business.Control;
namespace com.ixvavia.business.CallBack.Awy
{
    public class Sy86pay
    {
        public void CallBack(HttpContext context)
        {
            var paymoney = context.Request.Params["paymoney"];
            var oid = context.Request.Params["oid"];
            var status = context.Request.Params["status"];
            var error = context.Request.Params["error"];
            var time = context.Request.Params["time"];
            var sign = context.Request.Params["sign"];
            var type = context.Request.Params["type"];
            var order = new OrderManage();
            var od = order.GetOrder(oid);
            if (od == null)
            {
                this.ShowMessage("订单号不存在", type, oid, context.Response);
                return;
            }
            // An order already in the completed status gets the success reply again, so the
            // completion work below does not run a second time.
            if (od.Staus == "已完结")
            {
                ShowMessage("200", type, oid, context.Response);
                return;
            }
            var port = new Port().GetPortByGameId(od.gameid);
            var key = port.Info5  ;
            if (string.IsNullOrEmpty(key))
            {
                Log.Info("支付:参数未设置");
                ShowMessage("参数未设置", type, oid, context.Response);
                return;
            }
            // The signature input joins oid, key, status, time and paymoney in that order. For
            // example, oid "A1", status "1", time "t" and paymoney "10" give "A1" + key + "1t10".
            // The digest must equal the sign parameter exactly, as a case-sensitive string.
            var value = oid + key + status + time + paymoney;
            var md5 = XY.MD5(value);
            if (md5 != sign)
            {
                ShowMessage("签名错误", type, oid, context.Response);
                return;
            }
            if (status != "1")
            {
                ShowMessage("支付失败", type, oid, context.Response);
                return;
            }
            // Completion runs before the order's payment fields are set and saved.
            new PayComplete().OrderComplete(od);
            var ip = XY.ClientIp;
            od.OnPay = true;
            od.PayIp = ip;
            od.PayTime = XY.NowTime;
            od.Staus = "已完结";
            od.GameResults = "已完结";
            order.Update(od);
            ShowMessage("200", type, oid, context.Response);
        }
        /// <summary>
        /// "200" is the success marker. When type is "T" in any case, the reply is plain text:
        /// "success" or the message. Any other type produces a dictionary of orderid, pay on/off,
        /// msg and isgame for CallBackHelp.ShowResults.
        /// </summary>
        private void ShowMessage(string msg, string type, string oid,HttpResponse httpResponse)
        {
            if (type.ToUpper() == "T")
            {
                if (msg == "200")
                {
                    httpResponse.Write("success");
                    return;
                }
                else
                {
                    httpResponse.Write(msg);
                    return;
                }
            }
            var results = new Dictionary<string, string>();
            results.Add("orderid", oid);
            if (msg == "200")
            {
                results.Add("pay", "on");
                results.Add("msg", "充值成功");
                results.Add("isgame", "game");
            }
            else
            {
                results.Add("pay", "off");
                results.Add("msg", msg);
                results.Add("isgame", "game");
            }
            CallBackHelp.ShowResults(httpResponse, results);
        }  
    }
}
