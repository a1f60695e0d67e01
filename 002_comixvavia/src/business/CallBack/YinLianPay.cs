/*
 * Sends a payment request to UnionPay through the ACP SDK and handles the notifications that come
 * back. Post fills in the request fields, lets AcpService.Sign sign the dictionary, and writes the
 * auto-submitting form that AcpService.CreateAutoFormHtml builds. CallBack copies all posted form
 * fields and validates them with AcpService.Validate. It then credits a "SON"-prefixed order as
 * platform currency, or any other id as a game order. Its issyn argument chooses between
 * plain-text replies for "syn" and a result page for anything else.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using com.unionpay.acp.sdk;

namespace com.ixvavia.business.CallBack
{
    public class YinLianPay
    {
        /// <summary>
        /// Ends the response after writing the form, so the caller cannot write anything further to
        /// it.
        /// </summary>
        public void Post(HttpContext context, string OrderId, decimal PayMoney,DateTime dateTime)
        {
            Dictionary<String, String> param = new Dictionary<String, String>();
            param["version"] = "5.0.0";               //版本号
            param["encoding"] = "UTF-8";              //编码方式
            param["txnType"] = "01";                  //交易类型
            param["txnSubType"] = "01";               //交易子类
            param["bizType"] = "000201";              //业务类型
            param["signMethod"] = "01";               //签名方法
            param["channelType"] = "08";              //渠道类型，07-PC，08-手机
            param["accessType"] = "0";               //接入类型
            param["frontUrl"] = app.Setting("chinapay_BgRetUrl");      //前台通知地址，控件接入方式无作用
            param["backUrl"] = app.Setting("chinapay_PageRetUrl");      //后台通知地址
            param["currencyCode"] = "156";            //交易币种
            param["merId"] = app.Setting("chinapay_MerId");                     //商户代码
            param["orderId"] = OrderId;                   //商户订单号，8-32位数字字母，不能含“-”或“_”
            param["txnTime"] = dateTime.ToString("yyyyMMddHHmmss");     //订单发送时间，格式为YYYYMMDDhhmmss
            // Converts the amount to the smallest currency unit with no decimals: a PayMoney of
            // 12.34 becomes 1234.00, formatted as "1234".
            param["txnAmt"] = (PayMoney * 100).ToString("f0");          //交易金额，单位分
            // Sign is given the same dictionary that is rendered next, so the form posts whatever
            // fields the dictionary holds after signing.
            AcpService.Sign(param, Encoding.UTF8);
            String html = AcpService.CreateAutoFormHtml(app.Setting("chinapay_post"), param, System.Text.Encoding.UTF8);
            context.Response.ContentEncoding = Encoding.UTF8;
            context.Response.Write(html);
            context.Response.End();
        }

        public void CallBack(string issyn, HttpContext context)
        {
            Log.Info("银联5.0回调开始");
            Dictionary<String, String> rDic = new Dictionary<String, String>();

            Dictionary<String, String> parms = new Dictionary<String, String>();
            // Every posted form field is copied, so Validate sees the notification exactly as it
            // was posted.
            foreach (string key in context.Request.Form)
            {
                parms.Add(key, context.Request.Form[key]);
            }
            // The order id is read before validation because the failure replies below also report
            // it.
            string OrderCode = parms["orderId"];
            if (AcpService.Validate(parms, Encoding.UTF8))
            {
                OrderManage order = new OrderManage();
                string msg = "";
                // A "SON" prefix marks a platform-currency order stored under the id after its
                // three characters; other ids are game orders.
                if(OrderCode.StartsWith("SON"))
                {
                    model.xy_stationOrder sOrder = order.Get_S_Order(OrderCode.Substring(3));
                    msg = new StationCurrency().PayStation(order, sOrder, context.Request, context.Response);
                    Log.Info("alipay:平台币充值到系统:" + msg);
                }
                else
                {
                    model.xy_order o = order.GetOrder(OrderCode);
                    msg = new PayGame().GamePay(order, o, context.Request, context.Response);
                }
                // "200" is the only success reply from either payment helper.
                if (msg == "200")
                {
                    if (issyn == "syn")
                    {
                        context.Response.Write("success");
                    }
                    else
                    {
                        rDic.Add("pay", "on");
                        rDic.Add("msg", "支付成功");
                        rDic.Add("orderid", OrderCode);
                        rDic.Add("isgame", OrderCode.StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(context.Response, rDic);
                    }
                }
                else
                {
                    if (issyn == "syn")
                    {
                        context.Response.Write("error");
                    }
                    else {
                        rDic.Add("pay", "off");
                        rDic.Add("msg", "游戏支付失败");
                        rDic.Add("orderid", OrderCode);
                        rDic.Add("isgame", OrderCode.StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(context.Response, rDic);
                    }
                }
            }
            else
            {
                // With "syn", a failed validation writes "签名错误" as text rather than "error".
                if (issyn == "syn")
                {
                    context.Response.Write("签名错误");
                }
                else
                {
                    rDic.Add("pay", "off");
                    rDic.Add("msg", "签名失败");
                    rDic.Add("orderid", OrderCode);
                    rDic.Add("isgame", OrderCode.StartsWith("SON") ? "order" : "game");
                    CallBackHelp.ShowResults(context.Response, rDic);
                }
            }
        }
    }
}
