/*
 * Handles a payment notification from the JubaoPay gateway and turns it into a credit on the
 * matching order. ReturnBack asks Call to decrypt and verify the posted message, and Call answers
 * with either the order number or a string starting with "err". A verified number starting with
 * "SON" is a platform-currency order stored under the id that follows the prefix; any other number
 * is a game order used whole. The isSyn flag picks the reply: "syn" gets a bare "success" or
 * "error", and anything else gets a result page through CallBackHelp.ShowResults.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.Control;
using com.jubaopay.Util;
namespace com.ixvavia.business.CallBack.JuBao
{
    public class CallBack
    {
        /// <summary>
        /// An isSyn of "syn" selects the plain-text reply for server-to-server notifications; every
        /// other value, null included, renders the page.
        /// </summary>
        public void ReturnBack(HttpContext context,string isSyn)
        {
            Log.Info( "聚宝支付:" + context.Request.Params);
            Dictionary<string, string> data = new Dictionary<string, string>();
            string OrderNo = "";
            OrderNo = Call(context);
            // Call marks every failure with an "err" prefix, so this test alone separates a
            // verified order number from a failure.
            if (OrderNo.StartsWith("err"))
            {
                if (isSyn != "syn")
                {
                    data.Add("pay", "off");
                    data.Add("msg", "验证失败");
                    data.Add("orderid", "");
                    CallBackHelp.ShowResults(context.Response, data);
                }
                else
                    context.Response.Write("error");
            }
            else
            {
                Log.Info("聚宝支付:验证成功");
                string msg = "";
                OrderManage order = new OrderManage();
                if (OrderNo.StartsWith("SON"))
                {
                    // Strips the three-character "SON" prefix, so "SON123" looks up station order
                    // "123".
                    model.xy_stationOrder sOrder = order.Get_S_Order(OrderNo.Substring(3));
                    msg = new StationCurrency().PayStation(order, sOrder, context.Request, context.Response);
                    Log.Info("alipay:平台币充值到系统:" + msg);
                }
                else
                {
                    model.xy_order o = order.GetOrder(OrderNo);
                    msg = new PayGame().GamePay(order, o, context.Request, context.Response);
                }
                Log.Info("聚宝支付:充值到游戏或平台币" + msg);
                // Both payment helpers report success as the string "200"; any other text, logged
                // above, counts as failure.
                if (msg == "200")
                {
                    if (isSyn != "syn")
                    {
                        data.Add("pay", "on");
                        data.Add("msg", "充值成功");
                        data.Add("orderid", OrderNo);
                        CallBackHelp.ShowResults(context.Response, data);
                    }
                    else
                        context.Response.Write("success");
                }
                else
                {
                    if (isSyn != "syn")
                    {
                        data.Add("pay", "off");
                        data.Add("msg", "验证失败");
                        data.Add("orderid", "");
                        CallBackHelp.ShowResults(context.Response, data);
                    }
                    else
                        context.Response.Write("error");
                }
            }
        }
        /// <summary>
        /// Returns the decrypted orderNo field, or an "err"-prefixed reason when the message
        /// parameter is absent or the signature does not verify.
        /// </summary>
        private string Call(HttpContext context)
        {
            string message = context.Request["message"];
            string signature = context.Request["signature"];
            if (message != null)
            {
                JubaoPay j = new JubaoPay(context.Server.MapPath("/config/X509/jubao/jubaopay.ini"));
                // The message is decrypted first, and the order number is read only after verify
                // passes.
                j.decrypt(message);
                if (!j.verify(signature)) return "err验证失败";
                return j.getEncrypt("orderNo");
            }
            else
                return "err无通知参数";
        }
    }
}
