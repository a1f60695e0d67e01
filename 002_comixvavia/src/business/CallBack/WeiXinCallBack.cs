/*
 * Handles a payment notification posted as an XML body and answers with an XML reply carrying
 * return_code and return_msg. The body's fields are collected, and the sign field is checked
 * against a signature rebuilt from the other fields and the configured seller key. When
 * result_code is SUCCESS, the order is delivered either as station currency or as a game payment,
 * depending on its id prefix. The order is marked complete only when delivery returns "200". Any
 * other result_code is saved on the order, and exceptions are only logged.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using com.ixvavia.business;
using com.ixvavia.business.CallBack;
using com.ixvavia.business.View.Order;

#endregion

namespace com.ixvavia.business.CallBack
{
    public class WeiXinCallBack
    {
        public void CallBack(HttpContext context)
        {
            Log.Debug("微信支付异步回调开始");

            try
            {
                var resMap = new Dictionary<string, string>();
                var xmlDoc = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities referenced
                // in the posted body.
                xmlDoc.XmlResolver = null;
                var reader = new System.IO.StreamReader(context.Request.InputStream);
                var xmlStr = reader.ReadToEnd();
                reader.Close();
                Log.Debug("微信支付异步回调2" + xmlStr);
                xmlDoc.LoadXml(xmlStr);
                foreach (XmlNode node in xmlDoc.SelectNodes("/xml/*"))
                {
                    // The signature covers only non-empty fields other than sign, so those are
                    // left out of the map; a repeated element name keeps its last value.
                    if (node.Name != "sign" && node.InnerText != "") resMap[node.Name] = node.InnerText;
                }
                var sign = xmlDoc.SelectSingleNode("/xml/sign");
                // Keys are sorted ordinally, so uppercase sorts before lowercase; fields b=2 and
                // a=1 give "a=1&b=2&key=" followed by the seller key.
                var signStr = string.Join("&", resMap.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value)) + "&key=" + app.Setting("weixin_seller_key");
                // A missing sign node or a mismatch, compared case-insensitively, rejects the call
                // with FAIL before any order is looked up.
                if (sign == null || !string.Equals(XY.MD5(signStr), sign.InnerText, StringComparison.OrdinalIgnoreCase))
                {
                    Log.Debug("微信支付:签名验证失败");
                    const string k = "\r\n";
                    var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml>";
                    xml += string.Format(k + "<return_code><![CDATA[{0}]]></return_code>", "FAIL");
                    xml += string.Format(k + "<return_msg><![CDATA[{0}]]></return_msg>", "签名失败");
                    xml += k + "</xml>";
                    context.Response.Write(xml);
                    context.Response.End();
                    return;
                }
                // Both nodes must exist; a missing one throws on InnerText, lands in the catch
                // block and leaves no reply body.
                var orderid = xmlDoc.SelectSingleNode("/xml/out_trade_no").InnerText;
                var fee = xmlDoc.SelectSingleNode("/xml/result_code").InnerText;
                var om = new OrderManage();
                // The order is fetched by its full id even for SON orders, because completion and
                // failure updates below use this object.
                var myOrder = om.GetOrder(orderid);

                if (fee == "SUCCESS")
                {
                    string s = "";
                    // The "SON" prefix is stripped before lookup, so "SON123" looks up "123".
                    if (orderid.StartsWith("SON"))
                    {
                        var o = om.Get_S_Order(orderid.Substring(3));
                        StationCurrency sc = new StationCurrency();
                        s = sc.PayStation(om, o, context.Request, context.Response);

                    }
                    else
                    {
                        var pg = new PayGame();
                        s = pg.GamePay(om, myOrder, context.Request, context.Response);
                    }
                    // Only the exact string "200" counts as delivered; any other value answers
                    // ERROR without completing the order.
                    if (s == "200")
                    {
                        new PayComplete().OrderComplete(myOrder);

                        Log.Debug("微信支付:充值成功(到游戏/平台币成功)");
                        const string k = "\r\n";
                        var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml>";
                        xml += string.Format(k + "<return_code><![CDATA[{0}]]></return_code>", "SUCCESS");
                        xml += string.Format(k + "<return_msg><![CDATA[{0}]]></return_msg>", "OK");
                        xml += k + "</xml>";
                        context.Response.Write(xml);
                    }
                    else
                    {
                        const string k = "\r\n";
                        var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml>";
                        xml += string.Format(k + "<return_code><![CDATA[{0}]]></return_code>", "ERROR");
                        xml += string.Format(k + "<return_msg><![CDATA[{0}]]></return_msg>", "ERROR");
                        xml += k + "</xml>";
                        context.Response.Write(xml);
                    }
                }
                else
                {
                    Log.Debug("微信支付:充值失败，微信方反馈result_code=" + fee);
                    // The received result_code is recorded on the order before replying FAIL.
                    myOrder.GameResults = fee;
                    om.Update(myOrder);

                    const string k = "\r\n";
                    var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml>";
                    xml += string.Format(k + "<return_code><![CDATA[{0}]]></return_code>", "FAIL");
                    xml += string.Format(k + "<return_msg><![CDATA[{0}]]></return_msg>", "微信方反馈result_code=" + fee + "");
                    xml += k + "</xml>";
                    context.Response.Write(xml);
                }
                context.Response.End();
            }
            catch (Exception ex)
            {
                // The exception and the request's form, query, params and files collections are
                // logged, and no reply body is written.
                Log.Debug(ex.Message);
                Log.Debug(ex.StackTrace);
                Log.Debug(context.Request.Form.ToString());
                Log.Debug(context.Request.QueryString.ToString());
                Log.Debug(context.Request.Params.ToString());
                Log.Debug(context.Request.Files.ToString());
            }
        }
    }
}
