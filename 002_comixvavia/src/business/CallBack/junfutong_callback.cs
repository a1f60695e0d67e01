/*
 * Handles the asynchronous payment notification from this channel. It reads five request
 * parameters, rebuilds a signature from four of them plus the configured key, and compares the
 * result with p5_sign. On a match with status "1", an order whose number starts with "SON" goes to
 * the platform-currency path and any other order goes to the game top-up path. A result other than
 * "200" is stored in GameResults, while a failed signature or another status is stored in
 * PayResults. Every branch past the key check writes "success" and ends the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
namespace com.ixvavia.business.CallBack
{
    public class junfutong_callback
    {   
        /// <summary>
        /// 竣付通回调
        /// </summary>
        /// <param name="context"></param>
        public void CallBack(HttpContext context)
        {
            Log.Debug("竣付通异步回调通知开始");
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The handler is used here only to read the posted parameters by name.
            tenpayApp.ResponseHandler resHandler = new tenpayApp.ResponseHandler(context);
            string Merchant_code = resHandler.getParameter("p1_usercode");
            string Order_No = resHandler.getParameter("p2_order");
            string Order_Amount =resHandler.getParameter("p3_money");
            string Status =resHandler.getParameter("p4_status");//返回状态
            string Sign =resHandler.getParameter("p5_sign");
            string Key = app.Setting("junfutong_pay_key");
            // Without a key no signature can be checked, so the method answers through ShowResults
            // with a failure dictionary and returns before any order is loaded.
            if (string.IsNullOrEmpty(Key))
            {
                Log.Info("支付:参数未设置");
                dic.Add("pay", "off");
                dic.Add("msg", "支付失败");
                dic.Add("orderid", "NONE");
                dic.Add("isgame", "");
                CallBackHelp.ShowResults(context.Response, dic);
                return;
            }
            OrderManage om = new OrderManage();
            // The order is loaded before verification so each outcome below can record a result on
            // it; every update is guarded by a null check.
            xy_order model = om.GetOrder(Order_No);
            //生成签名
            string str =string.Format("{0}&{1}&{2}&{3}&{4}", Merchant_code,Order_No,Order_Amount,Status, Key);
            // The four parameters and the key are joined with "&" in this fixed order, e.g.
            // "m&o&10.00&1&k", and the lower-cased digest must equal p5_sign exactly, so changing
            // the order or any value makes verification fail.
            string resultMD5=XY.MD5(str).ToLower();
            //竣付通返回的p5_sign与Merchant_code&Order_No&Order_Amount&Status&Key的MD5值比较以验证返回的参数
            if (resultMD5 == Sign)
            {
                Log.Debug("竣付通:p5_sign校验通过！)");
                //p4_status 支付结果返回状态：1：支付成功
                if (Status == "1")
                {
                    string resultStr = "";
                    if (Order_No.StartsWith("SON"))
                    {
                        // "SON123" looks up sub-order "123", and that sub-order, not model, is
                        // passed on.
                        var _s_order = om.Get_S_Order(Order_No.Substring(3));
                        resultStr = new com.ixvavia.business.CallBack.StationCurrency().PayStation(om, _s_order, context.Request, context.Response);
                    }
                    else
                    {
                        resultStr = new PayGame().GamePay(om, model, context.Request, context.Response);
                    }
                    if (resultStr == "200")
                    {
                        Log.Debug("竣付通:充值成功(到游戏/平台币成功,以更新订单状态。)");
                        context.Response.Write("success");
                    }
                    else
                    {
                        // The payment is still acknowledged with "success" even though delivery
                        // failed; only the order record carries the failure text.
                        Log.Debug("竣付通:充值已到帐，(游戏充值失败：)" + Order_No);
                        if (model != null)
                        {
                            model.GameResults = "游戏：" + resultStr;
                            om.Update(model);
                        }
                        context.Response.Write("success");
                    }

                }
                else
                {
                    Log.Debug("竣付通:充值失败，反馈p4_status=" + Status);
                    if (model != null)
                    {
                        model.PayResults = "竣付通:" + Status;
                        om.Update(model);
                    }
                    context.Response.Write("success");
                }
            }
            else
            {
                Log.Debug("竣付通:充值失败，p5_sign校验失败");
                if (model != null)
                {
                    model.PayResults = "p5_sign校验失败";
                    om.Update(model);
                }
                context.Response.Write("success");
            }
            context.Response.End();
        }
    }
}
