/*
 * Handles a payment notification that arrives as request parameters read through
 * tenpayApp.ResponseHandler. The order is looked up by sn, and the port record is looked up by
 * that order's gameid. A verification string is then rebuilt from the port's Unid and Info2 plus
 * the request fields and compared with verify. If they match and status is "1", the order goes to
 * PayGame.GamePay. A mismatch, any other status, or a GamePay result other than "200" is saved in
 * the order's GameResults through OrderManage.Update. An unknown sn is only logged.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Xml.XPath;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.engine;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.business.CallBack
{
    public class yxwg
    {
        #region 支付回调

        public void CallBack(HttpContext context)
        {
            Log.Debug("游戏王国回调开始");
            Dictionary<string, string> keys = new System.Collections.Generic.Dictionary<string, string>();

            tenpayApp.ResponseHandler resHandler = new tenpayApp.ResponseHandler(context);

            string sn = resHandler.getParameter("sn");//游戏币发货订单号
            string status = resHandler.getParameter("status");//订单状态： 1成功
            string passport = resHandler.getParameter("passport");//用户名
            string verify = resHandler.getParameter("verify");//校验串

            string money = resHandler.getParameter("money");//游戏币充值金额

            OrderManage order = new OrderManage();
            xy_order m = order.GetOrder(sn);
            Port port = new Port();
            // model is left null whenever no order was found, so the port lookup only runs for a
            // known order.
            xy_ports model = m != null ? port.GetPortByGameId(m.gameid) : null;

            if (m != null)
            {
                // Info2 is the last piece of the verification string. Without it the callback
                // writes a pay=off result with an empty orderid and isgame, and stops before the
                // order is changed.
                if (string.IsNullOrEmpty(model.Info2))
                {
                    Log.Info("支付:参数未设置");
                    keys.Add("pay", "off");
                    keys.Add("msg", "支付失败");
                    keys.Add("orderid", "");
                    keys.Add("isgame", "");
                    CallBackHelp.ShowResults(context.Response, keys);
                    return;
                }
                // The pieces are joined with no separators in the order Unid, passport, money, sn,
                // status, Info2. For example, Unid "7", passport "u", money "10", sn "A1", status
                // "1" and Info2 "k" give "7u10A11k", which is passed to XY.MD5. The result is
                // lowercased.
                string local_verify = XY.MD5(string.Format("{0}{1}{2}{3}{4}{5}", model.Unid, passport, money, sn, status, model.Info2)).ToLower();
                // Both sides are lowercased, so a verify sent in upper case still matches.
                if (local_verify.ToLower() == verify.ToLower())
                {
                    if (status == "1")
                    {

                        // GamePay receives the order manager, the order and the request and
                        // response. Only the exact string "200" counts as delivered; any other
                        // string is saved as GameResults.
                        string result = new PayGame().GamePay(order, m, context.Request, context.Response);
                        if (result == "200")
                        {
                            Log.Debug("游戏王国:充值成功(到游戏/平台币成功)");
                        }
                        else
                        {
                            m.GameResults = result;
                            order.Update(m);
                            Log.Debug("游戏王国:充值失败！接口返回：" + result);
                        }
                    }
                    else
                    {
                        Log.Debug("游戏王国:充值失败，游戏方反馈status=" + status + "," + passport + ".");
                        // The raw status text from the request is saved as the order's result.
                        m.GameResults = status;
                        order.Update(m);
                    }
                }
                else
                {
                    Log.Debug("游戏王国:充值失败，校验出错，verify=" + verify + ",sign=" + local_verify + ".");
                    m.GameResults = "校验出错";
                    order.Update(m);
                }
            }
            else
            {
                Log.Debug("游戏王国:充值失败，订单号不存在" + sn + "," + passport + ".");
            }

        }
        #endregion
    }
}
