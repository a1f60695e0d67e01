/*
 * Handles the callback that pays a game order out of a user's platform-currency balance. It looks
 * up the server, game and order from the request and the order id, charges the balance at the
 * sys_station_btog rate, then asks PayEngine to credit the game. On a "200" reply it completes the
 * order and grants spread and experience rewards, each guarded by a per-order setting so a
 * repeated callback adds it only once. On any other reply it refunds the balance. Each outcome is
 * reported through CallBackHelp.ShowResults with pay, orderid, msg and isgame values.
 */
namespace com.ixvavia.business.CallBack
{
    using com.ixvavia.business.View.Games;
    using com.ixvavia.business.View.Order;
    using com.ixvavia.games;
    using com.ixvavia.model;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Web;

    public class StationCallBack
    {
        public void CallBack(HttpContext context, string order_id)
        {
            Log.Info("平台币回调:" + context.Request.QueryString);
            NameValueCollection parameters = context.Request.Params;
            string sv_id = parameters["server_id"];
            cynelios server = new Server().GetServer(XY.ToInt(sv_id));
            // The game comes from the server's GameId, and only the first game returned is used.
            xy_games game = new Game().GetGame(XY.ToInt(server.GameId))[0];
            xy_order orderInfo = new OrderManage().GetOrder(order_id);
            // An order that is missing or already has OnPay set gets a failure reply and nothing
            // is charged, so a repeated callback cannot pay the same order twice.
            if ((orderInfo == null) || orderInfo.OnPay)
            {
                Log.Info("平台币回调:订单不存在或已充值," + order_id);
                Dictionary<string, string> doneValues = new Dictionary<string, string>();
                doneValues.Add("pay", "off");
                doneValues.Add("orderid", order_id);
                doneValues.Add("msg", "充值失败");
                doneValues.Add("isgame", "game");
                CallBackHelp.ShowResults(context.Response, doneValues);
                return;
            }
            xy_ports gamePort = new Port().GetPortByGameId(server.GameId);
            xy_users userInfo = new View.Account.Account().GetUserByAccount(orderInfo.UserId);
            OrderManage manage = new OrderManage();
            decimal payMoney = orderInfo.PayMoney;
            // The rate is parsed as a double but truncated to int at each use. With PayMoney 10
            // and a setting of 2.5, (int)2.5 is 2 and 20 units are charged. A setting that does
            // not parse makes double.Parse throw.
            double num2 = double.Parse(app.Setting("sys_station_btog"));
            Dictionary<string, string> nameValues = new Dictionary<string, string>();
            Currency currency = new Currency();
            xy_currency money = currency.GetMoney(userInfo.ID);
            // The charge changes only the loaded object; it is saved at the currency.Update call
            // in the else branch, so a balance that would go negative is never written.
            money.CanCurrency -= payMoney * ((int)num2);
            if (money.CanCurrency < 0M)
            {
                Log.Info("平台币不足，禁止充值");
                nameValues.Add("pay", "off");
                nameValues.Add("orderid", orderInfo.OrderId);
                nameValues.Add("msg", "充值失败" + app.Setting("sys_station_moneyname") + "不足");
                nameValues.Add("isgame", "game");
                CallBackHelp.ShowResults(context.Response, nameValues);
            }
            else
            {
                // The deduction is saved before the game is credited, so the balance is already
                // charged while PayGame runs; the failure branch puts it back if the reply is not
                // 200.
                currency.Update(money);
                string str6 = new PayEngine().PayGame(userInfo, game, server, gamePort, orderInfo);
                if (str6.Trim() == "200")
                {
                    new PayComplete().OrderComplete(orderInfo);
                    Log.Info("平台币回调:对游戏充值成功");
                    // These fields mark the order paid and finished and are saved by
                    // manage.Update, so a later callback for the same order stops at the OnPay
                    // check.
                    orderInfo.PayResults = "已充值";
                    orderInfo.OnPay = true;
                    orderInfo.PayIp = XY.ClientIp;
                    orderInfo.PayTime = XY.NowTime;
                    orderInfo.Staus = "已完结";
                    orderInfo.GameResults = "已完结";
                    orderInfo.PayGameMoney = orderInfo.PayMoney;
                    manage.Update(orderInfo);
                    // Each reward step uses a setting named by the MD5 of a prefix plus the order
                    // id and stores the order id there once done. If the setting already holds
                    // this order id the step is skipped, so each reward is added at most once per
                    // order.
                    string str7 = XY.MD5("AddSpread_" + orderInfo.OrderId);
                    if (app.Setting(str7) != orderInfo.OrderId)
                    {
                        new CallBackScore().AddSpread(orderInfo.OrderId, orderInfo.UserId, orderInfo.PayMoney.ToString(), game.ID, server.ID);
                        app.Setting(str7, orderInfo.OrderId);
                    }
                    int num3 = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);
                    int num4 = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0);
                    // Example: with mall_spread_people_pay_add 3 and PayMoney 10, num5 is 30,
                    // passed to AddExpScore together with the num4 setting.
                    decimal num5 = num3 * orderInfo.PayMoney;
                    // The cast drops the fraction, so an order of 0.5 gets no experience score;
                    // the cache is cleared whenever the order is at least 1.
                    if (((int) orderInfo.PayMoney) > 0)
                    {
                        string str8 = XY.MD5("AddExpScore_" + orderInfo.OrderId);
                        if (app.Setting(str8) != orderInfo.OrderId)
                        {
                            new CallBackScore().AddExpScore(orderInfo.UserId, num5, num4);
                            app.Setting(str8, orderInfo.OrderId);
                        }
                        XY.Cache.Clear();
                    }
                    int num6 = XY.ToInt(app.Setting("mall_spread_people_pay"), 0);
                    int num7 = XY.ToInt(app.Setting("sysexp_spread_people_pay"), 0);
                    int num8 = XY.ToInt(app.Setting("mall_spread_people_pay_min"), 0);
                    int num9 = XY.ToInt(app.Setting("sysexp_spread_people_pay_min"), 0);
                    decimal num10 = num6 * orderInfo.PayMoney;
                    VIP vip = new VIP();
                    // Referrer rewards apply only when the paying user has a spread record. Each
                    // reward has its own minimum pay amount, and a missing setting reads as 0, so
                    // that reward then applies to every order.
                    xy_Spread_Admin admin = new View.Sociaty.SpreadAdmin().GetSpreadUserByUid(orderInfo.UserId);
                    if (admin != null)
                    {
                        if (orderInfo.PayMoney >= num8)
                        {
                            string str9 = XY.MD5("UserAddExp2_" + orderInfo.OrderId);
                            if (app.Setting(str9) != orderInfo.OrderId)
                            {
                                vip.UserAddExp(admin.SpreadID, num10, 0, "推广玩家充值增加");
                                app.Setting(str9, orderInfo.OrderId);
                            }
                        }
                        if (orderInfo.PayMoney >= num9)
                        {
                            string str10 = XY.MD5("UserAddExp3_" + orderInfo.OrderId);
                            if (app.Setting(str10) != orderInfo.OrderId)
                            {
                                // This reward goes to the referrer's second experience value,
                                // truncating num7 times PayMoney to int: 3 times 10.5 gives 31.
                                vip.UserAddExp(admin.SpreadID, 0M, (int)(num7 * orderInfo.PayMoney), "推广玩家充值增加");
                                app.Setting(str10, orderInfo.OrderId);
                            }
                        }
                        XY.Cache.Clear();
                    }
                    // The spent amount is logged using the same truncated rate as the charge.
                    xy_currency_log model = new xy_currency_log {
                        Userid = userInfo.ID,
                        Approach = "充值游戏消耗",
                        Currency = payMoney * ((int) num2),
                        Date = XY.NowTime
                    };
                    new database.Account().Add<xy_currency_log>(model);
                    nameValues.Add("pay", "on");
                    nameValues.Add("orderid", orderInfo.OrderId);
                    nameValues.Add("msg", "充值成功");
                    nameValues.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, nameValues);
                }
                else
                {
                    // The refund adds back exactly the amount deducted, restoring the balance that
                    // was saved before PayGame ran.
                    money.CanCurrency += payMoney * ((int)num2);
                    currency.Update(money);
                    xy_currency_log log2 = new xy_currency_log {
                        Userid = userInfo.ID,
                        Approach = "充值游戏消耗",
                        Currency = payMoney * ((int) num2),
                        Date = XY.NowTime
                    };
                    new database.Account().Add<xy_currency_log>(log2);
                    Log.Info("平台币回调:对游戏充值失败,回执:" + str6);
                    // The game's reply is kept in GameResults while OnPay stays false, so the
                    // order can still be paid by a later callback.
                    orderInfo.GameResults = str6;
                    manage.Update(orderInfo);
                    nameValues.Add("pay", "off");
                    nameValues.Add("orderid", orderInfo.OrderId);
                    nameValues.Add("msg", "充值失败");
                    nameValues.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, nameValues);
                }
            }
        }
    }
}
