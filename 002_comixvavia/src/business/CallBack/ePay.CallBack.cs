/*
 * Handles the payment gateway's return for orders tagged with AttachString "singame". It rebuilds
 * the signed parameter string from the request plus the merchant settings, compares the XY.MD5
 * result with VerifyString, and on Status 2 credits either a station order or a game order. A
 * SerialNo starting with "SON" selects the station path, with the three-letter prefix removed
 * before lookup; other serial numbers are game order ids. ePayCall renders a result page through
 * CallBackHelp.ShowResults, while ePayCallSyn writes short text codes for the gateway. In both
 * methods, only the value "200" from PayStation or GamePay counts as a completed credit.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Account;

namespace com.ixvavia.business.CallBack
{
    class ePay
    {
        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="Response"></param>
        internal void ePayCall(HttpRequest Request, HttpResponse Response)
        {
            // Browser return. Every outcome, including a bad tag, a missing setting or a signature
            // mismatch, ends in a ShowResults page with pay set to off or on.
            Log.Info("易付通:" + Request.Form);

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string SerialNo = Request.Params["SerialNo"];
            string VerifyString = Request.Params["VerifyString"];
            string Status = Request.Params["Status"];
            string AttachString = Request.Params["AttachString"];
            string Money = Request.Params["Money"];
            // Requests without the "singame" tag are rejected before any setting is read or any
            // order is touched.
            if (AttachString == "singame")
            {
                string UserID = app.Setting("epay_UserID");
                string MerchantKey = app.Setting("epay_MerchantKey");
                // If either setting is missing or empty, processing stops here with a failure page
                // whose orderid and isgame are empty.
                if (string.IsNullOrEmpty(MerchantKey) || string.IsNullOrEmpty(UserID))
                {
                    Log.Info("支付:参数未设置");
                    dic.Add("pay", "off");
                    dic.Add("msg", "支付失败");
                    dic.Add("orderid", "");
                    dic.Add("isgame", "");
                    CallBackHelp.ShowResults(Response, dic);
                    return;
                }
                //签名
                string postData = string.Format("SerialNo={0}&UserID={1}&Money={2}&Status={3}&AttachString={4}&MerchantKey={5}",
                  SerialNo, UserID, Money, Status, AttachString, MerchantKey);

                // The field names and their order must match exactly what the gateway signs, with
                // the merchant key appended last. For SerialNo SON42, the string begins
                // "SerialNo=SON42&UserID=".
                string singText = XY.MD5(postData);
                // Both sides are lower-cased, so a signature sent in either upper or lower case
                // matches.
                if (singText.ToLower() == VerifyString.ToLower())
                {
                    Log.Info("易付通:签名正确");
                    OrderManage om = new OrderManage();
                    string s = "";
                    // For example, SerialNo "SON1001" loads station order "1001" through
                    // Get_S_Order, while "1001" alone loads game order "1001" through GetOrder.
                    if (Status == "2" && SerialNo.StartsWith("SON"))
                    {
                        xy_stationOrder sorder = om.Get_S_Order(SerialNo.Substring(3));
                        s = new StationCurrency().PayStation(om, sorder, Request, Response);
                    }
                    else if (Status == "2")
                    {
                        xy_order order = om.GetOrder(SerialNo);
                        s = new PayGame().GamePay(om, order, Request, Response);
                    }

                    // With a valid signature but a Status other than 2, no order is loaded and the
                    // page reports an order error.
                    if (Status == "2")
                    {
                        Log.Info("易付通:充值成功");
                        if (s == "200")
                        {
                            Log.Info("易付通:游戏充值成功");
                            dic.Add("pay", "on");
                            // The reported orderid has the SON prefix stripped. isgame becomes
                            // "order" for station orders and "game" otherwise, so the result page
                            // can tell the two kinds apart.
                            dic.Add("orderid", SerialNo.StartsWith("SON") ? SerialNo.Substring(3) : SerialNo);
                            dic.Add("msg", "充值成功");
                            dic.Add("isgame", SerialNo.StartsWith("SON") ? "order" : "game");
                            CallBackHelp.ShowResults(Response, dic);
                        }
                        else
                        {
                            // This branch means the gateway reported payment but the credit step
                            // returned something other than "200".
                            Log.Info("易付通:已到账 游戏充值失败:" + SerialNo);
                            dic.Add("pay", "off");
                            dic.Add("msg", "支付失败");
                            dic.Add("orderid", SerialNo);
                            dic.Add("isgame", SerialNo.StartsWith("SON") ? "order" : "game");
                            CallBackHelp.ShowResults(Response, dic);
                        }
                    }
                    else
                    {
                        dic.Add("pay", "off");
                        dic.Add("msg", "订单错误");
                        CallBackHelp.ShowResults(Response, dic);
                    }
                }
                else
                {
                    dic.Add("pay", "off");
                    dic.Add("msg", "签名错误");
                    CallBackHelp.ShowResults(Response, dic);
                }
            }
            else
            {
                dic.Add("pay", "off");
                dic.Add("msg", "非系统订单");
                CallBackHelp.ShowResults(Response, dic);
            }
        }

        /// <summary>
        /// 异步回调
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="Response"></param>
        internal void ePayCallSyn(HttpRequest Request, HttpResponse Response)
        {
            // Gateway notice. It replies "success" only when the credit step returns "200"; the
            // suffixes ERR, SGN and ATT separate a failed credit, a signature mismatch and a
            // missing tag. A missing setting, or a valid signature with Status other than 2,
            // returns without writing a body.
            Log.Info("易付通:异步通知:" + Request.Form);
            string SerialNo = Request.Params["SerialNo"];
            string VerifyString = Request.Params["VerifyString"];
            string Status = Request.Params["Status"];
            string AttachString = Request.Params["AttachString"];
            string Money = Request.Params["Money"];
            if (AttachString == "singame")
            {
                string UserID = app.Setting("epay_UserID");
                string MerchantKey = app.Setting("epay_MerchantKey");
                if (string.IsNullOrEmpty(MerchantKey) || string.IsNullOrEmpty(UserID))
                {
                    Log.Info("支付:参数未设置");
                    return;
                }
                //签名
                string postData = string.Format("SerialNo={0}&UserID={1}&Money={2}&Status={3}&AttachString={4}&MerchantKey={5}",
                  SerialNo, UserID, Money, Status, AttachString, MerchantKey);

                // The signature is built the same way as in ePayCall, so both methods must change
                // together.
                string singText = XY.MD5(postData);
                if (singText.ToLower() == VerifyString.ToLower())
                {
                    Log.Info("易付通:签名正确");
                    if (Status == "2")
                    {
                        Log.Info("易付通:充值成功");
                        OrderManage om = new OrderManage();
                        string code = "";
                        /*平台币*/
                        if (SerialNo.StartsWith("SON"))
                        {
                            // Same routing as ePayCall: the SON prefix is stripped before the
                            // station lookup, and the full SerialNo is used for game orders.
                            xy_stationOrder sorder = om.Get_S_Order(SerialNo.Substring(3));
                            code = new StationCurrency().PayStation(om, sorder, Request, Response);
                        }
                        else
                        {
                            xy_order order = om.GetOrder(SerialNo);
                            code = new PayGame().GamePay(om, order, Request, Response);
                        }
                        Log.Info("易付通:对游戏或平台币充值:" + code);
                        if (code == "200")
                        {
                            Response.Write("success");
                        }
                        else
                        {
                            Response.Write("交易失败-ERR");
                        }
                    }
                }
                else
                {
                    Log.Info("易付通:签名错误");
                    Response.Write("交易失败-SGN");
                }
            }
            else
            {
                Response.Write("交易失败-ATT");
            }
        }
    }
}
