/*
 * Verifies a payment notification read through tenpayApp.ResponseHandler and, when it checks out,
 * credits the matching order to the game through PayGame.GamePay. The sn parameter names the
 * order, status must be "1", and verify must equal a lowercase MD5 over the port's Unid, passport,
 * money, sn, status and the port's Info2. Each failure writes "error" to the response and, when
 * the order exists, stores the cause in its GameResults.
 */
namespace com.ixvavia.business.CallBack
{
    using com.ixvavia.business.View.Games;
    using com.ixvavia.business.View.Order;
    using com.ixvavia.model;
    using System;
    using System.Collections.Generic;
    using System.Web;

    public class ykrk
    {
        public void CallBack(HttpContext context)
        {
            Log.Debug("1k2k回调开始");
            Dictionary<string, string> nameValues = new Dictionary<string, string>();
            tenpayApp.ResponseHandler handler = new tenpayApp.ResponseHandler(context);
            string parameter = handler.getParameter("sn");
            string str2 = handler.getParameter("status");
            string str3 = handler.getParameter("passport");
            string str4 = handler.getParameter("verify");
            string str5 = handler.getParameter("money");
            OrderManage manage = new OrderManage();
            xy_order orderInfo = manage.GetOrder(parameter);
            // The port is loaded only when the order exists, because its Unid and Info2 feed the
            // signature check below.
            xy_ports portByGameId = (orderInfo == null) ? null : new Port().GetPortByGameId(orderInfo.gameid);
            if (orderInfo == null)
            {
                Log.Debug("1k2k:充值失败，订单号不存在" + parameter + "," + str3 + ".");
                context.Response.Write("error");
            }
            else
            {
                // The six fields are joined with no separator in the order shown; changing that
                // order, or the source of Unid and Info2, makes every notification fail
                // verification.
                string str6 = XY.MD5(string.Format("{0}{1}{2}{3}{4}{5}", new object[] { portByGameId.Unid, str3, str5, parameter, str2, portByGameId.Info2 })).ToLower();
                if (str6.ToLower() == str4.ToLower())
                {
                    // Only status 1 means paid; any other value is stored as the game result and
                    // the order is not credited.
                    if (str2 == "1")
                    {
                        string str7 = new PayGame().GamePay(manage, orderInfo, context.Request, context.Response);
                        if (str7 == "200")
                        {
                            Log.Debug("1k2k:充值成功(到游戏/平台币成功)");
                            context.Response.Write("\"success\":\"fail\"");
                        }
                        else
                        {
                            // A reply other than 200 from GamePay is saved, so the order shows why
                            // crediting failed.
                            orderInfo.GameResults = str7;
                            manage.Update(orderInfo);
                            Log.Debug("1k2k:充值失败！接口返回：" + str7);
                            context.Response.Write("error");
                        }
                    }
                    else
                    {
                        Log.Debug("1k2k:充值失败，游戏方反馈status=" + str2 + "," + str3 + ".");
                        orderInfo.GameResults = str2;
                        manage.Update(orderInfo);
                        context.Response.Write("error");
                    }
                }
                else
                {
                    Log.Debug("1k2k:充值失败，校验出错，verify=" + str4 + ",sign=" + str6 + ".");
                    orderInfo.GameResults = "校验出错";
                    manage.Update(orderInfo);
                    context.Response.Write("error");
                }
            }
        }
    }
}
