/*
 * Turns a posted recharge form into a payment hand-off. It reads the game, user, server, amount
 * and payment method, checks each one, and either creates an order or reuses a posted order
 * number. It then reloads the order to confirm it is unpaid and belongs to this user.
 * Station-balance payments go to StationPayGame, and every other method is picked by the payment
 * record's Away value. Some cases call a dedicated handler and return, point-card payments are
 * charged on the spot, and the rest fill a parameter dictionary that Recharge.CreatePay turns into
 * a redirect URL or page content.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.Web;
using System.Security.Cryptography;


using com.ixvavia.business;
using com.ixvavia.pays;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.business.CallBack;
using com.ixvavia.business.CallBack.ShenPay;
using com.ixvavia.common;
using com.ixvavia.games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.common.Enums;
using com.ixvavia.business.CallBack.KouDai;

namespace com.ixvavia.modulecontrol.Payments
{
    public class PayJump
    {
        /// <summary>
        /// Used only by Update, so dianka_pay results are saved through this instance.
        /// </summary>
        private OrderServer os = new OrderServer();

        public void Jump(HttpContext context)
        {
            //解析参数
            NameValueCollection nvc = sdk.Form(context.Request.Params);

            // Gateway-specific fields collected by the switch and handed to CreatePay at the end.
            // Cases that call their own handler do not fill it.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            //游戏
            int gid = XY.ToInt(nvc["gname_id"],0);
            // gid is only checked here and used in the error return links. The game that is
            // actually charged is loaded from server.GameId further down.
            if (gid < 1)JumpError("游戏不存在", "/pay.html", context);
            //用户
            com.ixvavia.model.xy_users user = new User().GetUserByAccount(nvc["pay_user"]);
            if (user == null) JumpError("用户不存在", "/pay-order.html?gid=" + gid, context);
            //服务器
            int sid = XY.ToInt(nvc["server_id"], 0);
            //金额
            int money = XY.ToInt(nvc["pay_money"], 0);
            // The amount is a whole number of currency units and must be at least 1.
            if (money < 1) JumpError("金额不能少于最小值 1 ", "/pay-order.html?gid=" + gid, context);
            //获取游戏
            cynelios server = new Server().GetServer(sid);
            // JumpError ends the response, which in classic ASP.NET aborts the request thread, so
            // server.GameId on the next line is read only once a server was found.
            if (server == null) JumpError("服务器选择错误", "/pay-order.html?gid=" + gid, context);
            xy_games game = new Game().GetGameByID(server.GameId);
            if (game == null) JumpError("游戏选择错误", "/pay.html", context);
            //获取端口配置
            xy_ports port = new Port().GetPortByGameId(server.GameId);
            if (port == null) { JumpError("服务器未搭建完全", "/pay.html", context); port = new xy_ports(); }
            string payType = nvc["pay_away"];
            // pay_away selects a PayInfo record whose PayKey, PayCode, PayName, Away and
            // Premiun_Key drive order pricing and the gateway choice below.
            com.ixvavia.business.PayParam.PayInfo paywy = com.ixvavia.business.PayParam.GetPayType(payType);
            OrderManage om = new OrderManage();
            string OrderNumber = "";
            string str_result = "";
            // A posted hforderid longer than 6 characters reuses that order instead of creating
            // one. str_result is forced to "200" so the check below passes, and the reload that
            // follows still enforces ownership and unpaid state.
            if (!string.IsNullOrEmpty(nvc["hforderid"]) && nvc["hforderid"].Length > 6)
            {
                str_result = "200";
                OrderNumber = nvc["hforderid"];
            }
            else
            {
                // The amount is multiplied by a per-method, per-user, per-game rate from
                // GetPayBit. For example, 50 at a rate of 1.2 gives 60, and this is then divided
                // by the game's BitMoney to form the first argument to Order.
                decimal count = (decimal)(money * System.Convert.ToDecimal(new com.ixvavia.business.PayParam().GetPayBit(paywy.Premiun_Key, user.Account, server.GameId.ToString())));
                // Station-balance payments use the sys_station_btog setting instead of the
                // pay-method rate, in both the first argument and the amount passed to Order.
                if (paywy.PayKey == "stationpay")
                {
                    int bit = XY.ToInt(app.Setting("sys_station_btog"));
                    str_result = om.Order((decimal)(100 * money / (game.BitMoney * bit)), OrderType.OnLinePay, server.GameId, server.ID, (decimal)(money / bit), user.ID, paywy.PayName, out OrderNumber);
                }
                else
                {
                    str_result = om.Order(count / game.BitMoney, OrderType.OnLinePay, server.GameId, server.ID, money, user.ID, paywy.PayName, out OrderNumber);
                }
            }
            // Order signals success with the string "200" and returns the new order number through
            // its out parameter.
            if (str_result != "200")
            {
                JumpError("订单生成失败", "/pay.html", context);
                return;
            }
            xy_order ddh = om.GetOrder(OrderNumber);
            // The order is reloaded by number so that a reused hforderid is rejected when it is
            // missing, already paid, or owned by a different user.
            if (ddh == null || ddh.OnPay || ddh.UserId != user.ID)
            {
                JumpError("订单不存在或已支付", "/pay.html", context);
                return;
            }
            if(paywy.PayKey == "stationpay") {
                new StationPayGame().StationGame(context, OrderNumber);
            }
            else {
                // Default gateway for any case that breaks without choosing one, including the
                // yeepay/default branch, which sets it again explicitly.
                PayGateway payGateway = PayGateway.KuaiQian;
                // The user's bank choice is the default pay code. Several cases below overwrite
                // it, and epay falls back to "CCB" when it is empty.
                string payCode = nvc["pay_bank"];
                string Away = paywy.Away;
                // Cases that return skip the shared CreatePay step at the end. Cases that break
                // continue to it unless the handler they called has already ended the response.
                switch (Away)
                {
                    case "koudai"://口袋付
                        new KouDaiPay().OnPay(context, ddh, paywy);
                        break;

                    case "zf18":
                        new zf18().Pay(context, ddh);
                        break;
                    case "51weixin":
                        new zhifuka_51_weixin().Pay(context, ddh);
                        break;
                    case "dianka_pay":
                        {
                            xy_users userinfo = user;
                            xy_games game_info = game;
                            cynelios server_info = server;
                            xy_ports port_info = port;
                            xy_order order_info = ddh;
                            PayEngine pe = new PayEngine();
                            int iPayState = 0;
                            // The point-card charge and the order update happen right here. The
                            // user sees a result page instead of being sent to an external
                            // gateway.
                            try
                            {
                                // PayGame reports success as "200". Any other string is stored as
                                // the order's game result.
                                string result = pe.PayGame(userinfo, game_info, server_info, port_info, order_info);
                                if (result == "200")
                                {
                                    //充值结果
                                    ddh.GameResults = "点卡充值";
                                    //支付时间
                                    ddh.PayTime = XY.NowTime;
                                    //支付ip
                                    ddh.PayIp = XY.ClientIp;
                                    //是否支付
                                    ddh.OnPay = true;
                                    //支付结果
                                    ddh.PayResults = "点卡充值";
                                    //订单状态
                                    ddh.Staus = "已完结";
                                    Update(ddh);
                                    // iPayState stays 0 on a non-"200" result or an exception, and
                                    // that value selects the failure page below.
                                    iPayState = 1;
                                }
                                else
                                {
                                    ddh.GameResults = result;
                                    //是否支付
                                    ddh.OnPay = false;
                                    //支付结果
                                    ddh.PayResults = "充值失败";
                                    //订单状态
                                    ddh.Staus = "充值失败";
                                    Update(ddh);
                                }
                            }
                            catch (Exception ex)
                            {
                                // On an exception the order is left unchanged and only a log line
                                // is written. The user then gets the failure page.
                                Log.Info("dianka_pay error: " + ddh.OrderId + " : " + ex.Message);
                            }
                            Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                            if (iPayState > 0)
                            {
                                decimal SpreadPay = new decimal(0);
                                decimal SpreadPays = new decimal(0);
                                decimal Spread = new decimal(0);
                                decimal Spreads = new decimal(0);

                                xy_Spread_Admin xj_spread = new SpreadAdmin().GetSpreadUserByUid(userinfo.ID);
                                com.ixvavia.model.tg_Spread_Admin xj_spreads = new tg_SpreadAdmin().GetSpreadUserByUid(userinfo.ID);
                                // An unreadable or missing setting leaves the matching rate at 0,
                                // which makes that reward 0 without stopping the flow.
                                try
                                {
                                    SpreadPay = decimal.Parse(app.Setting("sysexp_spread_people_pay_add"));
                                    Spread = decimal.Parse(app.Setting("sysexp_spread_people_pay"));
                                }
                                catch
                                {
                                }
                                try
                                {
                                    SpreadPays = decimal.Parse(app.Setting("mall_spread_people_pay_add"));
                                    Spreads = decimal.Parse(app.Setting("mall_spread_people_pay"));
                                }
                                catch
                                {
                                }
                                // Referrer rewards are paid only when the order amount reaches the
                                // mall_spread_people_pay_min threshold.
                                if (decimal.Parse(app.Setting("mall_spread_people_pay_min")) <= ddh.PayMoney)
                                {
                                    if (xj_spread != null)
                                    {
                                        // Both referrer records get the same reward: a decimal
                                        // from the mall setting times PayMoney, and an int from
                                        // the sysexp setting times PayMoney. Both factors are
                                        // truncated by the casts, so a rate of 2.7 on 30 gives 2 *
                                        // 30 = 60.
                                        new VIP().UserAddExp(xj_spread.SpreadID, SpreadPays * ddh.PayMoney, (int)SpreadPay * (int)ddh.PayMoney, "推广充值获得");
                                    }
                                    if (xj_spreads != null)
                                    {
                                        new VIP().UserAddExp(xj_spreads.SpreadID, SpreadPays * ddh.PayMoney, (int)SpreadPay * (int)ddh.PayMoney, "推广充值获得");
                                    }
                                }
                                // The payer is rewarded on every successful card charge, whatever
                                // the threshold. For example, rates of 0.1 and 2.9 on 100 give 10
                                // and 200.
                                new VIP().UserAddExp(userinfo.ID, Spreads * ddh.PayMoney, (int)Spread * (int)ddh.PayMoney, "充值获得");
                                param.Add("pay", "on");
                                param.Add("msg", "点卡充值成功");
                                param.Add("orderid", ddh.OrderId);
                                // ShowResults ends the response, so the shared CreatePay step is
                                // never reached from this case.
                                ShowResults(context.Response, param);
                            }
                            else
                            {
                                param.Add("pay", "off");
                                param.Add("msg", "点卡充值失败");
                                param.Add("orderid", ddh.OrderId);
                                ShowResults(context.Response, param);
                            }
                        }
                        break;

                    case "JUBAO":
                        new JuBaoPay().Pay(context, ddh);
                        break;
                    case "tenpay":
                        new CaiFuTong().BuyPost(context, ddh.OrderId, ddh.PayMoney);
                        return;
                    case "zu76":
                        payGateway = PayGateway.Zu76;
                        // The zu76 fields end up in dic. sign is added empty here, and CreatePay
                        // receives the whole set.
                        dic.Add("debug", "true");
                        dic.Add("pid", app.Setting("zu76_seller_pid"));
                        dic.Add("payment", paywy.PayCode);
                        // With PayCode "Alipay_Bank" the bank the user picked is sent. Otherwise
                        // the pay code doubles as the bank value.
                        if (paywy.PayCode == "Alipay_Bank")
                        {
                            dic.Add("bank", nvc["pay_bank"]);
                        }
                        else
                        {
                            dic.Add("bank", paywy.PayCode);
                        }
                        // F0 rounds to whole units, so 12.4 is sent as "12".
                        dic.Add("money", ddh.PayMoney.ToString("F0"));
                        dic.Add("note", app.Setting("zu76_seller_note"));
                        dic.Add("notify_url", app.Setting("zu76_seller_notify_url"));
                        dic.Add("orderid", OrderNumber);
                        dic.Add("key", app.Setting("zu76_seller_key"));
                        dic.Add("sign", "");
                        dic.Add("posturl", app.Setting("zu76_seller_posturl"));
                        break;

                    case "boopay":
                        payGateway = PayGateway.Boss98;
                        dic.Add("boof_user_name", user.Account);
                        // PayCode "-1" means the user picks the bank, so the form's pay_bank is
                        // sent instead.
                        if (paywy.PayCode == "-1")
                        {
                            dic.Add("boof_PayID", nvc["pay_bank"]);
                        }
                        else
                        {
                            dic.Add("boof_PayID", paywy.PayCode);
                        }
                        dic.Add("boof_order_number", OrderNumber);
                        // This gateway takes the amount in cents, so 25 becomes "2500".
                        dic.Add("boof_order_money", (ddh.PayMoney * new decimal(100)).ToString("F0"));
                        dic.Add("boof_call", app.Setting("boof_seller_callback"));
                        dic.Add("boof_call_syn", app.Setting("boof_seller_callbacksyn"));
                        dic.Add("boof_MemberID", app.Setting("boof_seller_id"));
                        dic.Add("boof_TerminalID", app.Setting("boof_seller_TerminalID"));
                        dic.Add("boof_key", app.Setting("boof_seller_key"));
                        dic.Add("post_url", app.Setting("boof_seller_posturl"));
                        dic.Add("debug", "false");
                        break;

                    case "PayPal":
                        new PayPal().PayPalGame(context, OrderNumber, (int)ddh.PayMoney);
                        break;

                    case "epay":
                        payGateway = PayGateway.Yeepay;
                        // Card fields, including the posted card number and password, are added
                        // only when the method is not one of the two epay bank keys. Bank payments
                        // send only the gateway and pay code.
                        if (paywy.PayKey != "tyepaybank" && paywy.PayKey != "epaybank")
                        {
                            dic.Add("debug", "false");
                            dic.Add("auto", "auto");
                            dic.Add("pa7_cardAmt", ddh.PayMoney.ToString("f0"));
                            dic.Add("pa8_cardNo", nvc["sp_card"]);
                            dic.Add("pa9_cardPwd", nvc["sp_password"]);
                            dic.Add("pd_FrpId", paywy.PayCode);
                            dic.Add("key", app.Setting("epay_MerchantKey"));
                            dic.Add("post_url", app.Setting("epay_post_url_card"));
                            dic.Add("p0_Cmd", "ChargeCardDirect");
                            dic.Add("p1_MerId", app.Setting("epay_UserID"));
                            dic.Add("p2_Order", OrderNumber);
                            dic.Add("p3_Amt", ddh.PayMoney.ToString("F2"));
                            dic.Add("p4_verifyAmt", "false");
                            dic.Add("p5_Pid", "pay_game");
                            dic.Add("p6_Pcat", "pay_game");
                            dic.Add("p7_Pdesc", "pay_game");
                            dic.Add("p8_Url", app.Setting("epay_ReturnUrl_card"));
                            dic.Add("pa_MP", "xykjgame");
                            dic.Add("pr_NeedResponse", "1");
                            dic.Add("pz_userId", user.ID.ToString());
                            dic.Add("pz1_userRegTime", XY.NowTime.ToString());
                        }
                        if (string.IsNullOrEmpty(payCode))
                        {
                            payCode = "CCB";
                        }
                        break;

                    case "yee_post":
                        payGateway = PayGateway.YeePost;
                        // The posted pama1 to pama11 values are passed through unchanged as p1 to
                        // p11.
                        dic.Add("p1", nvc["pama1"]);
                        dic.Add("p2", nvc["pama2"]);
                        dic.Add("p3", nvc["pama3"]);
                        dic.Add("p4", nvc["pama4"]);
                        dic.Add("p5", nvc["pama5"]);
                        dic.Add("p6", nvc["pama6"]);
                        dic.Add("p7", nvc["pama7"]);
                        dic.Add("p8", nvc["pama8"]);
                        dic.Add("p9", nvc["pama9"]);
                        dic.Add("p10", nvc["pama10"]);
                        dic.Add("p11", nvc["pama11"]);
                        break;

                    case "g265":
                        payGateway = PayGateway.FuYou;
                        dic.Add("debug", "false");
                        dic.Add("oid", ddh.OrderId);
                        dic.Add("uid", user.ID.ToString());
                        dic.Add("gid", port.GameNubmer);
                        dic.Add("sid", server.ServerNumber);
                        dic.Add("money", ddh.PayMoney.ToString("F0"));
                        dic.Add("mid", port.Unid);
                        // Pay codes "1" and "10" are sent as their own pid with an empty bank. Any
                        // other code is sent as pid "2" with the chosen bank, or with the pay code
                        // when no bank was posted.
                        if (paywy.PayCode == "1")
                        {
                            dic.Add("pid", "1");
                            dic.Add("bank", "");
                        }
                        else if (paywy.PayCode == "10")
                        {
                            dic.Add("pid", "10");
                            dic.Add("bank", "");
                        }
                        else
                        {
                            dic.Add("pid", "2");
                            if (string.IsNullOrEmpty(nvc["pay_bank"]))
                            {
                                dic.Add("bank", paywy.PayCode);
                            }
                            else
                            {
                                dic.Add("bank", nvc["pay_bank"]);
                            }
                        }
                        dic.Add("paykey", port.PayKey);
                        dic.Add("post_url", port.PayUrl);
                        break;

                    case "yeyou35":
                        payGateway = PayGateway.YinFu;
                        // hbl is a percentage read from the setting named by Premiun_Key, and it
                        // defaults to 100 when missing.
                        int hbl = XY.ToInt(app.Setting(paywy.Premiun_Key), 100);
                        dic.Add("uname", user.Account);
                        dic.Add("pid", port.Unid);
                        dic.Add("gid", port.GameNubmer);
                        dic.Add("sid", server.ServerNumber);
                        dic.Add("payment", paywy.PayCode);
                        dic.Add("bank", nvc["pay_bank"]);
                        dic.Add("orderid", ddh.OrderId);
                        // The amount is truncated to whole units and then sent in cents. gold is
                        // the truncated amount times BitMoney times hbl / 100, so 10 units with
                        // BitMoney 100 and hbl 120 gives 1200.
                        dic.Add("money", ((int)ddh.PayMoney * 100).ToString());
                        dic.Add("gold", ((int)ddh.PayMoney * game.BitMoney * hbl / 100).ToString());
                        dic.Add("note", "fenratix");
                        dic.Add("notify_url", port.Info7);
                        dic.Add("pay_key", port.PayKey);
                        dic.Add("post_url", port.PayUrl);
                        dic.Add("debug", "false");
                        break;

                    case "xiuxian1073":
                        payGateway = PayGateway.ZhongWei;
                        dic.Add("payMoney", nvc["PayMoney"]);
                        dic.Add("payType", paywy.PayCode);
                        // When the port's Info9 is "acc" the gateway identifies the user by
                        // account name. Otherwise it uses the numeric user ID.
                        if (port.Info9 == "acc")
                        {
                            dic.Add("uid", user.Account);
                        }
                        else
                        {
                            dic.Add("uid", user.ID.ToString());
                        }
                        dic.Add("sNo", server.ServerNumber);
                        dic.Add("sNo2", server.ServerNumber2);
                        dic.Add("payUrl", port.PayUrl);
                        dic.Add("payKey", port.PayKey);
                        dic.Add("oId", ddh.OrderId);
                        dic.Add("stationId", port.Unid);
                        dic.Add("gameNo", port.GameNubmer);
                        dic.Add("callBackUrl", port.Info7);
                        dic.Add("notifyUrl", port.Info8);
                        dic.Add("bankCode", nvc["pay_bank"]);
                        break;

                    case "zhigame":
                        payGateway = PayGateway.ZhiHui;
                        dic.Add("uid", user.ID.ToString());
                        dic.Add("uname", user.Account);
                        dic.Add("sno1", server.ServerNumber);
                        dic.Add("sno2", server.ServerNumber2);
                        dic.Add("payUrl", port.PayUrl);
                        dic.Add("PayKey", port.PayKey);
                        dic.Add("pId", port.Unid);
                        dic.Add("gameId", port.GameNubmer);
                        dic.Add("type", paywy.PayCode);
                        dic.Add("banktype", nvc["pay_bank"]);
                        dic.Add("pidqz", port.Info3);
                        break;

                    case "quickmoney":
                        string type = "00";
                        string invoiceInfo = "";
                        // The two bank pay keys send type "10" with the chosen bank as
                        // invoiceInfo. Every other key sends type "00" with no bank.
                        if (paywy.PayKey == "quickmoneybank2" || paywy.PayKey == "quickmoneybank")
                        {
                            invoiceInfo = nvc["pay_bank"];
                            type = "10";
                        }
                        // The merchant id sent is the qm_pid_pid setting with "01" appended. The
                        // returned text is written as the whole response.
                        string qmResult = new QuickMoney().InitParam(ddh.OrderId
                               , ddh.PayMoney.ToString("f2")
                               , type
                               , invoiceInfo
                               , app.Setting("qm_pid_pid") + "01"
                               , app.Setting("qm_call_url1")
                               , app.Setting("qm_call_url2")
                               );
                        context.Response.Clear();
                        context.Response.Write(qmResult);
                        return;
                    case "chinapay":
                        new ChinaPay().Pay(context, ddh.OrderId, ddh.PayMoney,ddh.CreateTime);
                        return;
                    case "hfpay":
                    // Both Away values share one gateway, with the bank as the pay code and the
                    // pay-method code under payType.
                    case "huipay":
                        payGateway = PayGateway.Hf;
                        payCode = nvc["pay_bank"];
                        dic.Add("payType", paywy.PayCode);
                        break;

                    case "senpay":
                        payGateway = PayGateway.ShenPay;
                        payCode = paywy.PayCode;
                        // ShenPayServer.Pay is called only for these four codes. Other codes just
                        // set the gateway and pay code for CreatePay.
                        if (payCode == "PT001" || payCode == "PT002" || payCode == "PT021" || payCode == "99999")
                        {
                            new ShenPayServer().Pay(OrderNumber, ddh.PayMoney, payCode, dic, context);
                        }
                        break;

                    case "alipay":
                        payGateway = PayGateway.Alipay;
                        break;

                    case "huanxun":
                        payGateway = PayGateway.IPS;
                        break;

                    case "weixinpay":
                        new WeiXin().BuyPost(context, ddh.OrderId, ddh.PayMoney);
                        return;
                    case "WuYiweixinpay":
                        new WuYiweixin().BuyPost(context, ddh.OrderId, ddh.PayMoney);
                        return;
                    case "WuYiqqpay":
                        new WuYiQQ().BuyPost(context, ddh.OrderId, ddh.PayMoney);
                        return;
                    case "alipaybank":
                        new Alipay_bank().BuyPost(context, ddh.OrderId, ddh.PayMoney);
                        return;
                    case "junfutong"://俊付通
                        new JunFuTong().BuyPost(context, ddh.PayType, ddh.OrderId, ddh.PayMoney);
                        return;
                    case "yeepay":
                    default:
                        // Any pay code other than "-1" marks the request as a card payment and
                        // becomes payCode. When yeepay_card_ver is "2", YeeCardServer handles the
                        // card directly.
                        if (paywy.PayCode != "-1")
                        {
                            if (!dic.ContainsKey("yeecard")) dic.Add("yeecard", "yeecard");
                            payCode = paywy.PayCode;
                            if (app.Setting("yeepay_card_ver") == "2")
                            {
                                new YeeCardServer().Pay(ddh.OrderId, ddh.PayMoney, context.Request, paywy, context.Response);
                            }
                        }
                        // The zhengtuka pay_away value, compared case-insensitively after
                        // trimming, overrides the pay code with "ZHENGTU".
                        if (payType.Trim().ToUpper() == "zhengtuka".ToUpper())
                            payCode = "ZHENGTU";
                        payGateway = PayGateway.KuaiQian;
                        break;
                }
                com.ixvavia.pays.Recharge pp = new com.ixvavia.pays.Recharge();
                // The amount is rounded to whole units on the in-memory order before CreatePay, so
                // 19.6 is passed as 20. This change is not saved here.
                ddh.PayMoney = decimal.Parse(ddh.PayMoney.ToString("f0"));
                string parameter = pp.CreatePay(payGateway, OrderNumber, ddh.PayMoney, payCode, dic);

                Log.Info("code:" + payCode + " : " + paywy.PayKey + " : " + paywy.PayCode);
                // CreatePay returns either a URL, which gets a redirect, or content that is
                // written straight into the response.
                if (parameter.StartsWith("http"))
                {
                    context.Response.Redirect(parameter);
                }
                else
                {
                    context.Response.Write(parameter);
                }
            }
        }

        /// <summary>
        /// Saves the order through the shared OrderServer and returns its long result unchanged.
        /// </summary>
        public long Update(com.ixvavia.model.xy_order order)
        {
            return os.Update(order);
        }

        /// <summary>
        /// Builds a hidden form with one input per entry, posts it to /pay-results.html by script
        /// as soon as the page loads, then ends the response. Keys and values are inserted into the
        /// markup as given.
        /// </summary>
        internal static void ShowResults(HttpResponse Response, Dictionary<string, string> param)
        {
            StringBuilder param2 = new StringBuilder();
            param2.AppendLine("<form id='results' name='results' action='/pay-results.html' method='post'>");
            foreach (var item in param)
            {
                param2.AppendLine("<input type='hidden' name='" + item.Key + "' value='" + item.Value + "'/>");
            }
            param2.AppendLine(" </form>");
            param2.Append("<script>document.forms['results'].submit();</script>");
            Response.Write(param2);
            Response.End();
        }

        /// <summary>
        /// Writes the message, a script that sends the browser to url after 3000 ms, and a fallback
        /// link. It then ends the response, and in classic ASP.NET that aborts the request thread,
        /// so the caller's following lines do not run.
        /// </summary>
        private void JumpError(string msg, string url, HttpContext context)
        {
            context.Response.Clear();
            context.Response.Write(msg);
            context.Response.Write("<script>");
            context.Response.Write("window.setTimeout('window.location.href=\"" + url + "\"',3000)");
            context.Response.Write("</script><br/>");
            context.Response.Write("如果您的浏览器没有跳转,请<a href='" + url + "'>点击跳转</a>");
            context.Response.End();
        }
    }
}
