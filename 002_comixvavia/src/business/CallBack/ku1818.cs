/*
 * Handles a payment notice. It reads the order number, amount, status, time and signature from the
 * request and rebuilds the signature with the shared key gKey. When the signature matches and the
 * status is success, it marks the order paid and complete and hands it to PayComplete. The type
 * argument picks the reply: "T" renders a result through CallBackHelp.ShowResults, and any other
 * value writes plain text. A bad signature, a non-success status and any exception all produce the
 * failure reply.
 */
using com.ixvavia.business.View.Order;
using System;
using System.Collections.Generic;
using System.Web;

namespace com.ixvavia.business.CallBack
{
    public class ku1818
    {
        public void CallBack(string type, HttpContext context, string gKey)
        {
                Log.Debug("ku1818异步回调开始");
                Dictionary<string, string> reDic = new Dictionary<string, string>();
                try
                {
                    string uid = context.Request.Params["pid"];
                    string cid = context.Request.Params["pid"];
                    string orderno = context.Request.Params["order_no"];
                    string money = context.Request.Params["amount"];
                    string state = context.Request.Params["status"];
                    string currtime = context.Request.Params["time"];
                    string sign = context.Request.Params["sign"];

                    // The signature input is plain concatenation with no separators, in the order
                    // pid, order_no, amount, status, time, then gKey. For example, pid 7, order
                    // A1, amount 10, status success and time 123 give "7A110success123" followed
                    // by the key. The MD5 is then compared ignoring case, so upper- and lower-case
                    // hex both match.
                    string localsign = uid + orderno + money + state + currtime + gKey;
                    // Both conditions must hold: a matching signature alone is not enough if
                    // status is anything other than success, in any letter case.
                    if (string.Equals(XY.MD5(localsign), sign, StringComparison.OrdinalIgnoreCase) && string.Equals(state, "success", StringComparison.OrdinalIgnoreCase)) //签名验证成功
                    {
                        OrderManage order = new OrderManage();
                        var thisorder = order.GetOrder(orderno);
                        thisorder.PayResults = "已充值";
                        thisorder.OnPay = true;
                        thisorder.PayIp = XY.ClientIp;
                        thisorder.PayTime = XY.NowTime;
                        thisorder.Staus = "已完结";
                        thisorder.GameResults = "已完结";//因为需要网游确认是否到账
                        // Update runs before OrderComplete, so the stored order already carries
                        // the paid fields when the completion step is called.
                        order.Update(thisorder);
                        new PayComplete().OrderComplete(thisorder);

                        if (type == "T")
                        {
                            reDic.Add("pay", "on");
                            reDic.Add("msg", "充值成功");
                            reDic.Add("isgame", "game");
                            reDic.Add("orderid", orderno ?? "");
                            CallBackHelp.ShowResults(context.Response, reDic);
                        }
                        else
                        {
                            // For non-"T" callers the only bodies written are the literal "OK" on
                            // success and 充值失败 on failure.
                            context.Response.Write("OK");
                        }
                    }
                    else
                    {
                        if (type == "T")
                        {
                            reDic.Add("pay", "off");
                            reDic.Add("msg", "充值失败");
                            reDic.Add("isgame", "game");
                            reDic.Add("orderid", orderno ?? "");
                            CallBackHelp.ShowResults(context.Response, reDic);
                        }
                        else
                        {
                            context.Response.Write("充值失败");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Debug("ku1818异步回调异常：" + ex);
                    if (type == "T")
                    {
                        reDic.Add("pay", "off");
                        reDic.Add("msg", "充值失败");
                        reDic.Add("isgame", "game");
                        // The order number is replaced by 异常 here because the exception may have
                        // been thrown before or while the request values were read.
                        reDic.Add("orderid", "异常");
                        CallBackHelp.ShowResults(context.Response, reDic);
                    }
                    else
                    {
                        context.Response.Write("充值失败");
                    }
                }
        }
    }
}
