/*
 * Handles a game-order payment notification inside a process-wide lock. It loads the order, its
 * user and the game's port record, rebuilds two candidate signatures from the request plus the
 * port's PayKey and Unid, and accepts the request when either one matches sign. An order already
 * marked completed only gets its success reply again; otherwise status "1" credits the user,
 * records spread and experience, marks the order completed and runs PayComplete. The reply is a
 * result page when type is "T" and the bare text "success" otherwise.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.Control;
using com.ixvavia.common.Enums;

namespace com.ixvavia.business.CallBack
{
    public class IxvaviaBack
    {
        private static readonly object CallBackLock = new object();

        /// <summary>
        /// Compares the strings by OR-ing the XOR of every character pair, so it walks the whole
        /// length instead of stopping at the first difference; different lengths return false at
        /// once.
        /// </summary>
        private static bool SignEquals(string a, string b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }
            int diff = 0;
            for (int i = 0; i < a.Length; i++)
            {
                diff |= a[i] ^ b[i];
            }
            return diff == 0;
        }
        public void CallBack(HttpContext context)
        {

            // The lock is static, so callbacks run one at a time; holding it across the
            // completed-status check and the later Update keeps two notifications for one order
            // from both crediting it.
            lock (CallBackLock)
            {
                Log.Info("ixvavia:" + context.Request.QueryString);
                System.Collections.Specialized.NameValueCollection pram = context.Request.Params;
               

                string orderid = pram["orderid"];
                string sign = pram["sign"];
                OrderManage om = new OrderManage();
                xy_order o = om.GetOrder(orderid);
                xy_users user = new User().GetUserByAccount(o.UserId);
                xy_ports port = new Port().GetPortByGameId(o.gameid);
                string time = pram["time"];

                // The two candidates differ only in the last field, the user's Account versus the
                // user's ID; for order A1, time T and status 1 the first is
                // "#A1#T#1#<PayKey>#<Unid>#<Account>".
                string sing = string.Format("#{0}#{1}#{2}#{3}#{4}#{5}", orderid, time, pram["status"], port.PayKey, port.Unid, user.Account);
                string sign2 = string.Format("#{0}#{1}#{2}#{3}#{4}#{5}", orderid, time, pram["status"], port.PayKey, port.Unid, user.ID);
                string mysign = XY.MD5(sing);
                string mysign2 = XY.MD5(sign2);
                Log.Info("ixvavia: mysign:" + mysign + "  mysign2:" + mysign2 + "   sign:" + sign);

                Dictionary<string, string> dic = new Dictionary<string, string>();
                string signLower = sign.ToLower();
                // Both sides are lowercased so hex in either case matches; when neither candidate
                // matches, nothing is written to the response here.
                if (SignEquals(mysign.ToLower(), signLower) | SignEquals(mysign2.ToLower(), signLower))
                {
                    // A completed order is not credited again; the notifier just gets the same
                    // success reply, so a repeated notification is harmless.
                    if (o.Staus == "已完结")
                    {
                        if (pram["type"] == "T")
                        {
                            dic.Add("pay", "on");
                            dic.Add("orderid", orderid);
                            dic.Add("msg", "充值成功");
                            dic.Add("isgame","game");
                            CallBackHelp.ShowResults(context.Response, dic);
                        }
                        else
                        {
                            context.Response.Clear();
                            context.Response.Write("success");
                            context.Response.End();
                        }
                        return;
                    }

                    // Only status "1" credits the account; any other value leaves the order
                    // unchanged and replies with the failure page.
                    if (pram["status"] == "1")
                    {
                        com.ixvavia.business.Control.torretix_dd_calvanor_com.Pay(user.ID, user.Account, o.PayMoney);

                        Log.Info(string.Format("游戏PAY_OK{0}", "  :ok"));

                        //推广
                        new CallBackScore().AddSpread(o.OrderId, o.UserId, o.PayMoney.ToString(), o.gameid, o.serverid);

                        new CallBackScore().AddExpScore(o.UserId, o.PayMoney, o.PayMoney);
                     

                        o.PayResults = "已完结";
                        o.Staus = "已完结";
                        o.GameResults = "已完结";
                        o.OnPay = true;
                        o.PayIp = XY.ClientIp;
                        o.PayTime =XY.NowTime;
                        // The order is saved as completed before the change log and PayComplete
                        // run, so a repeat notification after this point takes the early-return
                        // path above.
                        om.Update(o);
                        om.ChangeLog(o.UserId, o.ID, "已完结", o.PayMoney, OrderType.人民币充值);//订单日志

                        //回调
                        new PayComplete().OrderComplete(o);
                    
                        if (pram["type"] == "T")
                        {
                            dic.Add("pay", "on");
                            dic.Add("orderid", orderid);
                            dic.Add("msg", "充值成功");
                            dic.Add("isgame", "game");
                            CallBackHelp.ShowResults(context.Response, dic);
                        }
                        else
                        {
                            context.Response.Clear();

                            context.Response.Write("success");
                            context.Response.End();
                        }
                    }
                    else
                    {

                        dic.Add("pay", "off");
                        dic.Add("orderid", orderid);
                        dic.Add("msg", "充值失败");
                        dic.Add("isgame", "game");
                        CallBackHelp.ShowResults(context.Response, dic);

                    }

                }
            }

        }
    }

}
