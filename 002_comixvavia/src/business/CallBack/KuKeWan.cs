/*
 * Processes a payment notice for the game order named by the orderid parameter, replying in one of
 * two styles chosen by isSyn. A missing order or one already completed returns early. The MD5 of
 * type, orderid, username, money, status and the game port's PayKey must equal sign. Status "2"
 * adds referral commission once, runs completion and marks the order finished, and status "1"
 * marks it paid but not yet delivered in the game. OutPut turns each message into plain success or
 * fail text, or into a result page.
 */
using System;
using System.Collections.Generic;

namespace com.ixvavia.business.CallBack
{
    public class KuKeWan
    {
        public void CallBack(System.Web.HttpRequest Request, System.Web.HttpResponse Response, string isSyn)
        {
            try
            {

                string orderid = Request.Params["orderid"];
                com.ixvavia.business.View.Order.OrderManage orderManage = new com.ixvavia.business.View.Order.OrderManage();
                com.ixvavia.model.xy_order order = orderManage.GetOrder(orderid);
                if (order == null)
                {
                    // An isSyn of "syn" selects the plain-text reply (type 2); any other value,
                    // null included, selects the result page (type 1).
                    int type = 1;
                    if (isSyn == "syn") type = 2;
                    OutPut("订单不存在", type, Response,orderid);
                    return;
                }
                // A completed order answers "200", so a repeated notice is acknowledged without
                // crediting again.
                if (order.Staus == "已完结")
                {
                    int type = 1;
                    if (isSyn == "syn") type = 2;
                    OutPut("200", type, Response, orderid);
                    return;
                }


                string type2 = Request.Params["type"];
                string username = Request.Params["username"];
                string money = Request.Params["money"];
                string status = Request.Params["status"];
                string sign = Request.Params["sign"];

                string payKey = new business.View.Games.Port().GetPortByGameId(order.gameid).PayKey;

                // Field order matters: with type "1", orderid "A", username "u", money "10" and
                // status "2", the hashed string is "1Au102" followed by PayKey.
                string enStr = type2 + orderid + username + money + status + payKey;
                string endSign = XY.MD5(enStr);
                if (endSign != sign)
                {
                    Log.Error("KK:验证失败");
                    int type = 1;
                    if (isSyn == "syn") type = 2;
                    OutPut("验证失败", type, Response, orderid);
                    return;
                }
                if (status == "2")
                {
                    try
                    {
                        // A setting keyed by the hash of "AddSpread_" plus the order id serves as
                        // a done marker; once it holds the order id, later notices skip AddSpread.
                        string ConstantKey = XY.MD5("AddSpread_" + order.OrderId);
                        if (app.Setting(ConstantKey) != order.OrderId)
                        {
                            new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), order.gameid, order.serverid);
                            app.Setting(ConstantKey, order.OrderId);
                        }
                    }
                    catch (Exception ee)
                    {
                        Log.Info("充值,提成 积分 推广处有错误:" + ee.Message, ee);
                    }
                    new PayComplete().OrderComplete(order);
                    order.OnPay = true;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    orderManage.Update(order);

                    int type = 1;
                    if (isSyn == "syn") type = 2;
                    OutPut("200", type, Response, orderid);
                    return;
                }
                else if (status == "1")
                {
                    order.OnPay = true;
                    order.Staus = "已付款";
                    order.GameResults = "已付款,游戏未到账";
                    orderManage.Update(order);
                }
                {
                    int type = 1;
                    if (isSyn == "syn") type = 2;
                    OutPut("充值失败:" + status, type, Response, orderid);
                    return;
                }
            }
            catch(Exception ee)
            {
                // Any exception is logged and answered as a failure with an empty order id.
                Log.Error("KK:充值失败:" + ee.Message);
                int type = 1;
                if (isSyn == "syn") type = 2;
                OutPut("充值失败", type, Response, "");

            }

        }

        /// <summary>
        /// Type 2 reduces every message to "success" or "fail", with "200" as the only success
        /// value. Type 1 builds pay, msg, orderid and isgame fields, with isgame always "game", for
        /// CallBackHelp to render.
        /// </summary>
        public void OutPut(string msg, int type, System.Web.HttpResponse Response, string oid)
        {
            if (type == 2)
            {
                Response.Write(msg == "200" ? "success" : "fail");
            }
            else
            {
                System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
                if (msg == "200")
                {
                    dict.Add("pay", "on");
                    dict.Add("msg", "充值成功");
                }
                else
                {
                    dict.Add("pay", "off");
                    dict.Add("msg", msg);
                }
                dict.Add("orderid", oid);
                dict.Add("isgame", "game");
                CallBackHelp.ShowResults(Response, dict);
            }
        }

    }
}
