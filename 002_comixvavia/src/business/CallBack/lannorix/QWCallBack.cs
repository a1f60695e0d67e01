/*
 * Handles a payment gateway's XML notification. It reads the request body, checks the MD5
 * signature against a configured key, then settles either a station-currency order or a game
 * order. It replies "success" or a failure text, and returns early with a text reply when the body
 * is not XML or the signature does not match.
 */
using System;
using System.Configuration;

using com.ixvavia.model;
using System.Xml;
using System.Collections.Generic;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.CPS;

namespace com.ixvavia.business.CallBack.lannorix
{
    /// <summary>
    /// 通知处理微信，威富通
    /// 
    /// </summary>
    public class QWCallBack
    {
        /// <summary>
        /// 通知处理
        /// </summary>
        /// <param name="context">程序上下文</param>
        /// <param name="gtw">网关：wft:威富通 wx:微信支付</param>
        public void CallBack(System.Web.HttpContext context, String gtw)
        {
            Log.Debug("威富通通知开始:" + gtw);
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities named in
            // the posted XML.
            xmlDoc.XmlResolver = null;
            String xmlBody = "";
            try
            {
                System.IO.StreamReader sreader =
                    new System.IO.StreamReader(
                                        context.Request.InputStream);
                xmlBody = sreader.ReadToEnd();
                sreader.Close();
                xmlDoc.LoadXml(xmlBody);
            }
            catch (Exception ex)
            {
                // Read or parse failures end here, before any order is looked up.
                context.Response.Write("通知是非XML形式");
                return;
            }
            Log.Debug("威富通:通知形式正确!");
            Dictionary<string, Object> retData = new Dictionary<string, object>();
            foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
            {
                // Each direct child of the root becomes a name/text pair; a repeated element name
                // makes Dictionary.Add throw.
                retData.Add(node.Name, node.InnerText);
            }
            // sign is left out of the hashed string because it is the value being checked.
            retData.Remove("sign");
            String signKey = app.Setting("wft_sr_key");
            SupperDictionary so = new SupperDictionary(retData);
            so.Sort(SupperDictionary.Sorted.ASC);
            String queryString = so.ToQueryString(StringSplitOptions.RemoveEmptyEntries);
            // The keys are sorted ascending and the configured key is appended, so fields b and a
            // are hashed in the order a, b, key.
            String lStr = queryString + "&key=" + signKey;
            // The comparison ignores case, and the XPath expects the root element to be named xml.
            if (!XY.MD5(lStr).Equals(xmlDoc.SelectSingleNode(@"/xml/sign").InnerText, StringComparison.OrdinalIgnoreCase))
            {
                Log.Debug("威富通:签名失败!本方加密前:" + queryString +
                    " [对方通知sign:]" + xmlDoc.SelectSingleNode("/xml/sign").InnerText);
                Log.Debug("威富通通知参数:" + xmlBody);
                context.Response.Write("验证签名失败");
                return;
            }
            else
            {
                Log.Debug("威富通:签名正确!");
            }

            //订单号
            String orderId = xmlDoc.SelectSingleNode(@"/xml/out_trade_no").InnerText;
            OrderManage rOrder = new OrderManage();
            String payMessage = "";

            // A SON prefix marks a station order stored without those three letters, so SON123 is
            // looked up as 123; any other id is a game order.
            if (orderId.StartsWith("SON"))
            {
                //站内币
                xy_stationOrder order =
                    rOrder.Get_S_Order(orderId.Substring(3));
                payMessage = new StationCurrency().PayStation(rOrder, order, context.Request, context.Response);
            }
            else
            {
                //平台币
                xy_order gmed = rOrder.GetOrder(orderId);
                payMessage = new PayGame().GamePay(rOrder, gmed, context.Request, context.Response);
            }

                Log.Debug("威富通:对游戏或平台币充值:" + payMessage);
                // Only "200" from either payment routine counts as success.
                if (payMessage == "200")
                {
                    context.Response.Write("success");
                }
                else
                {
                    context.Response.Write("充值失败");
                }
        }
    }
}
