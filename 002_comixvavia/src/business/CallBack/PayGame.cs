/*
 * Settles a paid game-recharge order. It marks the order as paid and sends the credit to the game
 * through PayEngine. On a "200" reply it finishes the order, grants promotion and referral
 * bonuses, and syncs the matching supply-side order. GamePay is the single entry point; the
 * payment callbacks call it after loading the order. The order object is shared state: its
 * PayMoney is swapped to the game amount for the engine call and swapped back before the final
 * save. A returned "200" means success or an order already handled; any other string is a message
 * for the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.games;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.business.View.Order;
using System.Web.UI;
using System.Web.Configuration;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.connect;
using com.ixvavia.business.CallBack;

// 支付功能
namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// Has no fields; each call to GamePay creates the helper objects it needs.
    /// </summary>
    class PayGame
    {

        /// <summary>
        /// 游戏充值
        /// </summary>
        /// <param name="orderView">订单业务</param>
        /// <param name="order">订单号</param>
        /// <param name="Request">请求对象</param>
        /// <param name="Response">相应对象</param>
        internal string GamePay(OrderManage _order, xy_order order, HttpRequest Request, HttpResponse Response)
        {
            // An order already marked "已完结" returns "200", so a repeated gateway notification is
            // reported as success without crediting the game again.
            if (order.Staus == "已完结")
            {
                return "200";
            }
            // Reads every log row for this order id; the row count guards the rest of the method.
            IList<xy_orderlog> ol = new General().GetDatas<xy_orderlog>("select * from xy_orderlog where OrderId=" + order.ID);
            // With more than three log rows the order is treated as handled, and "200" is returned
            // with no changes.
            if (ol.Count > 3)
            {
                return "200";
            }
            // The order is saved as "已充值" before the game is contacted, so the payment itself is
            // recorded even if the game credit fails below.
            order.PayResults = "已充值";
            order.Staus = "已充值";
            order.OnPay = true;
            order.PayIp = XY.ClientIp;
            order.PayTime = XY.NowTime;
            _order.Update(order);
            // Logged with the real paid amount, since PayMoney has not been swapped yet.
            _order.ChangeLog(order.UserId, order.ID, "已充值", order.PayMoney, com.ixvavia.common.Enums.OrderType.充值);
            Dictionary<string, string> results = new Dictionary<string, string>();
            xy_users user = new User().GetUserByAccount(order.UserId);
            int Gameid = order.gameid;
            int Serverid = order.serverid;
            xy_games fgame = new Game().GetGame(XY.ToInt(Gameid))[0];
            cynelios server = new Server().GetServer(XY.ToInt(Serverid));
            xy_ports port = new Port().GetPortByGameId(XY.ToInt(Gameid));
            // All four lookups must succeed, or the game cannot be addressed; otherwise the order
            // gets a parameter-error note instead.
            if (user != null && fgame != null && server != null && port != null)
            {
                // A game amount below 0.01, for example 0, is replaced by the paid amount before
                // crediting.
                if (order.PayGameMoney < new decimal(0.01))
                {
                    order.PayGameMoney = order.PayMoney;
                }

                // 保存 真实支付金额
                decimal truePayMoney = order.PayMoney;
                // PayEngine reads PayMoney, so PayMoney temporarily holds the game amount. For
                // example, a payment of 10 with a game amount of 12 sends 12, and truePayMoney
                // keeps 10 for restoring later.
                order.PayMoney = order.PayGameMoney;

                // Only a reply equal to "200" after trimming counts as success; anything else goes
                // to the failure branch.
                string Results = new PayEngine().PayGame(user, fgame, server, port, order);
                if (Results.Trim() == "200")
                {
                    //充值成功
                    new PayComplete().OrderComplete(order);
                    Log.Info(string.Format("游戏PAY_OK"));
                    Control.torretix_dd_calvanor_com.Pay(user.ID, user.Account, order.PayMoney);
                    //--作用：邀请赠送功能更改
                    try
                    {
                        //订单状态为已充值，推广业绩功能 开始
                        String key = XY.MD5("AddSpread_" + order.OrderId);
                        // Each bonus step has a key derived from the order id and stored in app
                        // settings. The step runs only when the stored value is not this order id,
                        // and then records it, so a repeat call grants nothing twice.
                        if (app.Setting(key) != order.OrderId)
                        {
                            new CallBackScore().AddSpread(order.OrderId, order.UserId, order.PayMoney.ToString(), fgame.ID, server.ID);
                            app.Setting(key, order.OrderId);
                        }
                        //推广业绩功能 结束

                        Log.Info(string.Format("U123-1"));
                        //查看充值获得经验比率
                        int mall_spread_people_pay_add = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);
                        int sysexp_spread_people_pay_add = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0); //bigint(20) NULL DEFAULT '0' COMMENT '一级好友付款积分赠送比率',
                        //充值金额 * 积分比率 =推荐人增加积分
                        decimal scorePayAdd = (int)mall_spread_people_pay_add * order.PayMoney;
                        // The cast drops the fraction, so an amount of 0.5 counts as 0 and no
                        // score is added.
                        if ((int)order.PayMoney > 0)
                        {
                            Log.Info(string.Format("U123-2"));
                            //加交易币
                            string keyScore = XY.MD5("AddExpScore_" + order.OrderId);
                            if (app.Setting(keyScore) != order.OrderId)
                            {
                                Log.Info(string.Format("U123-3"));
                                new CallBackScore().AddExpScore(order.UserId, scorePayAdd, sysexp_spread_people_pay_add * order.PayMoney);
                                Log.Info(string.Format("U123-4"));
                                app.Setting(keyScore, order.OrderId);
                            }

                            XY.Cache.Clear();
                        }

                        Log.Info(string.Format("U123-off"));
                        int mall_spread_people_pay = XY.ToInt(app.Setting("mall_spread_people_pay"), 0); //bigint(20) NULL DEFAULT '0' COMMENT '好友付款金额比率',
                        int sysexp_spread_people_pay = XY.ToInt(app.Setting("sysexp_spread_people_pay"), 0); //bigint(20) NULL DEFAULT '0' COMMENT '充值赠送游戏币比率',

                        int mall_spread_people_pay_min = XY.ToInt(app.Setting("mall_spread_people_pay_min"), 0);    //bigint(20) NULL DEFAULT '0' COMMENT '充值满足金额赠送返利',
                        int sysexp_spread_people_pay_min = XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 0);    //bigint(20) NULL DEFAULT '0' COMMENT '充值满足金额赠送游戏币',

                        // The referrer rebate is ratio times amount; for example, ratio 3 on 20
                        // gives 60. It is granted only when a promoter is linked to the buyer.
                        decimal mall = mall_spread_people_pay * order.PayMoney;  //推荐人得的返利数=充值金额 * 返点比率
                        VIP _vip = new VIP();
                        //推广员与推广玩家关系表 
                        xy_Spread_Admin _admin = new SpreadAdmin().GetSpreadUserByUid(order.UserId);
                        if (_admin != null)
                        {
                            Log.Info(string.Format("U123-5"));
                            //邀请赠送功能
                            if (order.PayMoney >= mall_spread_people_pay_min)
                            {
                                string keyUserAddExp2 = XY.MD5("UserAddExp2_" + order.OrderId);
                                if (app.Setting(keyUserAddExp2) != order.OrderId)
                                {
                                    _vip.UserAddExp(_admin.SpreadID, mall, 0,
                                     "推广玩家充值增加");
                                    app.Setting(keyUserAddExp2, order.OrderId);
                                }
                            }


                            //游戏币赠送功能 按比率赠送
                            if (order.PayMoney >= sysexp_spread_people_pay_min)
                            {
                                string keyUserAddExp3 = XY.MD5("UserAddExp3_" + order.OrderId);
                                if (app.Setting(keyUserAddExp3) != order.OrderId)
                                {
                                    // The game-currency bonus is truncated to an int; for example,
                                    // ratio 3 on 10.5 gives 31.5, which is sent as 31.
                                    _vip.UserAddExp(_admin.SpreadID, 0, (int)(sysexp_spread_people_pay * order.PayMoney),
                                        "推广玩家充值增加");
                                    app.Setting(keyUserAddExp3, order.OrderId);
                                }
                            }

                            XY.Cache.Clear();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Bonus failures are only logged, so the order is still completed below.
                        Log.Info("充值,提成 积分 推广处有错误:" + ex.Message, ex);
                    }

                    // Restores the real paid amount, so the completed order and its log entry
                    // carry what the user paid rather than the game amount.
                    order.PayMoney = truePayMoney;
                    order.Staus = "已完结";
                    order.GameResults = "已完结";
                    _order.Update(order);
                    _order.ChangeLog(order.UserId, order.ID, "已完结", order.PayMoney, com.ixvavia.common.Enums.OrderType.充值);

                    //同步到供应订单表
                    try
                    {
                        connect.CfOrder cfOrder = new connect.CfOrder();
                        cf_order cfOrderinfo = cfOrder.GetOrder(order.OrderId);
                        if (cfOrderinfo != null)
                        {
                            // The supply-side record with the same order id is marked as paid and
                            // delivered, with State set to 1 and its send count reset to 0.
                            cfOrderinfo.PayGameResult = "是";
                            cfOrderinfo.PayResult = "是";
                            cfOrderinfo.EndOff = false;
                            cfOrderinfo.SendCount = 0;
                            //订单状态
                            cfOrderinfo.State = 1;
                            _order.Update<cf_order>(cfOrderinfo);
                        }
                    }
                    catch (Exception)
                    {
                    }


                    return "200";
                }
                else
                {
                    // Braces are stripped from the engine reply before it is logged and stored in
                    // GameResults.
                    Results = Results.Replace("{", "").Replace("}", "");
                    Log.Info(string.Format("游戏PAY_ERROR: " + Results));
                    // Restores the paid amount. The status stays "已充值", so a later call reaches
                    // the game step again unless the log-count check stops it.
                    order.PayMoney = truePayMoney;
                    order.GameResults = Results;
                    _order.Update(order);
                    return "订单充值失败";
                }
            }
            else
            {
                // Reached when the user, server or port lookup returns null or the first game
                // entry is null; the order keeps its paid status.
                order.GameResults = "系统参数错误,参数为null";
                _order.Update(order);
                return "对游戏的充值失败了,系统参数错误!";
            }
        }
    }
}
