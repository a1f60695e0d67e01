/*
 * Handles a station top-up. Jump reads the posted values, checks the receiving user and the
 * amount, creates a station order, then dispatches on the pay type's Away code. Some gateways
 * write or redirect the response themselves and return. The rest fill a parameter dictionary and a
 * PayGateway value that fall through to Recharge.CreatePay, whose result is either redirected to
 * or written out. ShowResults posts a result to /pay-results.html through an auto-submitting form.
 * JumpError shows a message and redirects after three seconds. Both end the response.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.business.CallBack;
using com.ixvavia.business.CallBack.ShenPay;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.common.Enums;
using com.ixvavia.pays;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Sociaty;

namespace com.ixvavia.modulecontrol.Payments
{
    public class StationJump
    {
        //本区充值
        public void Jump(HttpContext context)
        {
            NameValueCollection nvc = sdk.Form(context.Request.Params);
            Dictionary<string, string> param = new Dictionary<string, string>();

            //获得当前到账用户
            xy_users user = new User().GetUserByAccount(nvc["pay_user"]);
            // JumpError ends the response, so Jump does not go on with a null user.
            if (user == null)
            {
                JumpError("用户不存在", "/pay-station.html", context);
            }
            //获得充值金额
            int money = XY.ToInt(nvc["pay_money"], 0);
            // Amounts below 1, including 0 and negatives, are rejected the same way.
            if (money < 1)
            {
                JumpError("金额不能少于最小值 1 ", "/pay-station.html", context);
            }
            //获得支付方式
            string pay_away = nvc["pay_away"];
            com.ixvavia.business.PayParam.PayInfo pay_away_obj = com.ixvavia.business.PayParam.GetPayType(pay_away);
            OrderManage om = new OrderManage();
            string N = "";
            // The amount passed to CreateStationOrder is the GetPayBit rate times money times
            // sys_station_mtob, which falls back to 1 when the setting is missing. For example,
            // rate "1", money 50 and mtob 10 gives 500.
            string pay_rmb = new com.ixvavia.business.PayParam().GetPayBit(
                pay_away_obj.Premiun_Key, user.Account, "-99");
            int m_to_b = XY.ToInt(app.Setting("sys_station_mtob"), 1);
            string res0 = om.CreateStationOrder(pay_away_obj.Premiun_Key,
                 decimal.Parse(pay_rmb) * money * m_to_b, user.ID, money, pay_away_obj.PayName, out N);
            // Only the code "200" counts as success. Any other result stops here.
            if (res0 != "200")
            {
                JumpError("订单生成失败", "/pay-station.html", context);
            }
            // N carries a three-character prefix in front of the order id. Substring(3) strips it
            // for the lookup, while most gateways below are sent the full N as the order number.
            xy_stationOrder order = om.GetStationOrder(N.Substring(3));
            //商家初始配置
            PayGateway Gateway_id = PayGateway.yeepay;
            string bank_id = nvc["pay_bank"];
            // Cases that return write or redirect the response themselves and skip CreatePay.
            // Cases that break go on to CreatePay with param and Gateway_id.
            switch (pay_away_obj.Away)
            {
                case "tenpay":
                    new CaiFuTong().BuyPost(context, order.OrderId, order.PayMoney);
                    return;
                case "boopay":
                    Gateway_id = PayGateway.boofspot;
                    param.Add("boof_user_name", nvc["pama1"]);
                    // A PayCode of "-1" means the user chose the bank through pay_bank. Otherwise
                    // the pay type's fixed code is sent.
                    if (pay_away_obj.PayCode == "-1")
                    {
                        param.Add("boof_PayID", nvc["pay_bank"]);
                    }
                    else
                    {
                        param.Add("boof_PayID", pay_away_obj.PayCode);
                    }
                    param.Add("boof_order_number", N);
                    // The amount is sent in hundredths, so 12.5 becomes "1250".
                    param.Add("boof_order_money", (order.PayMoney * 100).ToString("F0"));
                    param.Add("boof_call", app.Setting("boof_seller_callback"));
                    param.Add("boof_call_syn", app.Setting("boof_seller_callbacksyn"));
                    param.Add("boof_MemberID", app.Setting("boof_seller_id"));
                    param.Add("boof_TerminalID", app.Setting("boof_seller_TerminalID"));
                    param.Add("boof_key", app.Setting("boof_seller_key"));
                    param.Add("post_url", app.Setting("boof_seller_posturl"));
                    param.Add("debug", "false");
                    break;
                case "epay":
                    Gateway_id = PayGateway.epay_card;
                    if (pay_away_obj.Away != "tyepaybank")
                    {
                        param.Add("debug", "false");
                        param.Add("auto", "auto");
                        // The card amount is sent as a whole number, while p3_Amt keeps two
                        // decimals, so 30 gives "30" and "30.00".
                        param.Add("pa7_cardAmt", (order.PayMoney).ToString("f0"));
                        param.Add("pa8_cardNo", nvc["sp_card"]);
                        param.Add("pa9_cardPwd", nvc["sp_password"]);
                        param.Add("pd_FrpId", pay_away_obj.PayCode);
                        param.Add("key", app.Setting("epay_MerchantKey"));
                        param.Add("post_url", app.Setting("epay_post_url_card"));
                        param.Add("p0_Cmd", "ChargeCardDirect");
                        param.Add("p1_MerId", app.Setting("epay_UserID"));
                        param.Add("p2_Order", N);
                        param.Add("p3_Amt", order.PayMoney.ToString("F2"));
                        param.Add("p4_verifyAmt", "false");
                        param.Add("p5_Pid", "pay_game");
                        param.Add("p6_Pcat", "pay_game");
                        param.Add("p7_Pdesc", "pay_game");
                        param.Add("p8_Url", app.Setting("epay_ReturnUrl_card"));
                        param.Add("pa_MP", "xykjgame");
                        param.Add("pr_NeedResponse", "1");
                        param.Add("pz_userId", user.ID.ToString());
                        param.Add("pz1_userRegTime", XY.NowTime.ToString());
                    }
                    break;
                case "yee_post":
                    Gateway_id = PayGateway.yeepay_Re;
                    param.Add("p1", nvc["pama1"]);
                    param.Add("p2", nvc["pama2"]);
                    param.Add("p3", nvc["pama3"]);
                    param.Add("p4", nvc["pama4"]);
                    param.Add("p5", nvc["pama5"]);
                    param.Add("p6", nvc["pama6"]);
                    param.Add("p7", nvc["pama7"]);
                    param.Add("p8", nvc["pama8"]);
                    param.Add("p9", nvc["pama9"]);
                    param.Add("p10", nvc["pama10"]);
                    param.Add("p11", nvc["pama11"]);
                    break;
                case "PayPal":
                    new PayPal().PayPalGame(context, N, (int)order.PayMoney);
                    return;
                case "dianka_pay":
                    //调用点卡充值函数
                    string cardid = nvc["diankahao"];
                    string pwd = nvc["mima"];
                    int cardmoney = new GameCards().xinka_chongcha(cardid, pwd);
                    // The card is accepted only when its value is positive and covers the order
                    // amount. For example, a 50 card pays a 30 order, but a 20 card does not.
                    if (cardmoney > 0 && cardmoney >= order.PayMoney)
                    {
                        Dictionary<string, string> param1 = new Dictionary<string, string>();
                        // A return of 200 from PayCurrency means the order was credited. Only then
                        // are bonuses given and a success result posted.
                        if (new Currency().PayCurrency(order) == 200)
                        {
                            //额外赠送
                            decimal sendcurrency = 0;
                            decimal sendExp = 0;
                            decimal sendToVipPay = 0;
                            decimal sendToVipExp = 0;
                            decimal addtovipPwd = 0;
                            xy_Spread_Admin admin = new SpreadAdmin().GetSpreadUserByUid(user.ID);
                            tg_Spread_Admin tgadmin = new tg_SpreadAdmin().GetSpreadUserByUid(user.ID);

                            // A missing or unparsable setting leaves its bonus at 0, because the
                            // empty catch skips the remaining assignments in that block.
                            try
                            {
                                sendExp = decimal.Parse(app.Setting("sysexp_spread_people_pay_add"));
                                sendToVipExp = decimal.Parse(app.Setting("sysexp_spread_people_pay"));
                            }
                            catch
                            {
                            }
                            try
                            {
                                sendcurrency = decimal.Parse(app.Setting("mall_spread_people_pay_add"));
                                sendToVipPay = decimal.Parse(app.Setting("mall_spread_people_pay"));
                                addtovipPwd = decimal.Parse(app.Setting("mall_spread_people_pay_min"));
                            }
                            catch
                            {

                            }
                            // Referral bonuses apply only when PayMoney reaches
                            // mall_spread_people_pay_min, which is 0 if unset. Currency is rate
                            // times amount, so 0.1 and 100 gives 10. Experience truncates both
                            // factors first, so 1.5 and 100 gives 100.
                            if (addtovipPwd <= order.PayMoney)
                            {
                                if (admin != null)
                                {
                                    new VIP().UserAddExp(admin.SpreadID, sendcurrency * order.PayMoney, (int)sendExp * (int)order.PayMoney, "推广充值获得");
                                }
                                // A user may have both kinds of spread record, and then each
                                // referrer gets the same bonus.
                                if (tgadmin != null)
                                {
                                    new VIP().UserAddExp(tgadmin.SpreadID, sendcurrency * order.PayMoney, (int)sendExp * (int)order.PayMoney, "推广充值获得");
                                }
                            }
                            // The paying user's own bonus does not depend on the threshold.
                            new VIP().UserAddExp(user.ID, sendToVipPay * order.PayMoney, (int)sendToVipExp * (int)order.PayMoney, "充值获得");

                            param1.Add("pay", "on");
                            param1.Add("msg", "点卡充值成功");
                            param1.Add("orderid", order.OrderId);
                            param1.Add("isgame", "order");
                            StationJump.ShowResults(context.Response, param1);
                        }
                        else
                        {
                            param1.Add("pay", "off");
                            param1.Add("msg", "点卡充值失败");
                            param1.Add("orderid", order.OrderId);
                            param1.Add("isgame", "order");
                            StationJump.ShowResults(context.Response, param1);
                        }
                    }
                    else
                    {
                        // A rejected card gets plain text. Nothing here cancels the station order
                        // that was already created.
                        context.Response.Clear();
                        context.Response.Write("充值点卡卡号或者密码错误");
                    }

                    return;
                case "quickmoney":
                    string banktype = "00";
                    string bankCode = "";
                    // The two bank pay keys send the chosen bank with bank type "10". Every other
                    // key sends type "00" with an empty bank code.
                    if (pay_away_obj.PayKey == "quickmoneybank2" || pay_away_obj.PayKey == "quickmoneybank")
                    {
                        bankCode = nvc["pay_bank"];
                        banktype = "10";
                    }
                    // The merchant id passed is the qm_pid_pid setting with "01" appended.
                    string res = new business.CallBack.QuickMoney().InitParam(
                        order.OrderId, order.PayMoney.ToString("f2"), banktype, bankCode, app.Setting("qm_pid_pid") + "01",
                        app.Setting("qm_call_url1"),
                        app.Setting("qm_call_url2"));
                    context.Response.Clear();
                    // QuickMoney's returned text is written to the client as it is.
                    context.Response.Write(res);

                    return;
                case "hfpay":
                    Gateway_id = PayGateway.cipayment;
                    bank_id = nvc["pay_bank"];
                    param.Add("payType", pay_away_obj.PayCode);
                    break;
                case "huipay":
                    Gateway_id = PayGateway.cipayment;
                    bank_id = nvc["pay_bank"];
                    param.Add("payType", pay_away_obj.PayCode);
                    break;
                case "senpay":
                    Gateway_id = PayGateway.bestpay;
                    bank_id = pay_away_obj.PayCode;
                    // For these three codes ShenPayServer.Pay runs first, and the case then still
                    // falls through to CreatePay with bestpay.
                    if (bank_id == "PT001" || bank_id == "PT021" || bank_id == "PT002")
                    {
                        new ShenPayServer().Pay(N, order.PayMoney, bank_id, param, context);
                    }
                    break;
                case "alipay":
                    Gateway_id = PayGateway.alipay_Old;
                    break;
                case "huanxun":
                    Gateway_id = PayGateway.ips;
                    break;
                case "chinapay":
                    // chinapay returns without writing anything to the response.
                    return;
                case "weixinpay":
                    new WeiXin().BuyPost(context, N, order.PayMoney);
                    return;
                case "alipaybank":
                    new Alipay_bank().BuyPost(context, N, order.PayMoney);
                    return;
                case "WuYiweixinpay":
                    new WuYiweixin().BuyPost(context, N, order.PayMoney);
                    return;
                case "WuYiqqpay":
                    new WuYiQQ().BuyPost(context, N, order.PayMoney);
                    return;
                case "junfutong":
                    new JunFuTong().BuyPost(context, order.PayType, N, order.PayMoney);
                    return;
                default:
                    // A fixed PayCode becomes the bank id with "-NET" appended, so "X" becomes
                    // "X-NET". When yeepay_card_ver is "2", YeeCardServer.Pay also runs before the
                    // fall-through to CreatePay.
                    if (pay_away_obj.PayCode != "-1")
                    {
                        bank_id = pay_away_obj.PayCode + "-NET";
                        if (app.Setting("yeepay_card_ver") == "2")
                        {
                            new YeeCardServer().Pay(order.OrderId, order.PayMoney, context.Request, pay_away_obj, context.Response);
                        }
                    }
                    Gateway_id = PayGateway.yeepay;
                    break;
            }
            var m_pays = new com.ixvavia.pays.Recharge();
            // PayMoney is rounded to whole units before CreatePay, so 12.4 becomes 12 and 12.6
            // becomes 13. Parameters built earlier in the switch already used the unrounded value.
            order.PayMoney = decimal.Parse(order.PayMoney.ToString("f0"));
            string res1 = m_pays.CreatePay(Gateway_id, N, order.PayMoney, bank_id, param);

            Log.Info("code:" + bank_id + " : " + pay_away_obj.PayKey + " : " + pay_away_obj.PayCode);
            // A result that starts with "http" is treated as a gateway address to redirect to. Any
            // other result is written out as it is.
            if (res1.StartsWith("http"))
            {
                context.Response.Redirect(res1);
            }
            else
            {
                context.Response.Write(res1);
            }
        }
        /// <summary>
        /// Writes a hidden input for each key/value pair inside a form that posts itself to
        /// /pay-results.html. Response.End then ends the request, so callers stop right after the
        /// call.
        /// </summary>
        internal static void ShowResults(HttpResponse Response, Dictionary<string, string> param)
        {
            StringBuilder sbStr = new StringBuilder();
            sbStr.AppendLine("<form id='results' name='results' action='/pay-results.html' method='post'>");
            foreach (var item in param)
            {
                sbStr.AppendLine("<input type='hidden' name='" + item.Key + "' value='" + item.Value + "'/>");
            }
            sbStr.AppendLine(" </form>");
            sbStr.Append("<script>document.forms['results'].submit();</script>");
            Response.Write(sbStr);
            Response.End();
        }
        /// <summary>
        /// Writes the message, a script timer that navigates to url after 3000 ms, and a link for
        /// browsers that do not follow it. Response.End ends the request, so Jump stops at the
        /// point of the failed check.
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
