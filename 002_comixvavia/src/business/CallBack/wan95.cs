/*
 * Processes wan95 payment results in two forms: a server-to-server notice (CallBack) and a browser
 * return (CallBackSyn). Both read the same six parameters and load the order and its game's port
 * settings. Each then recomputes an MD5 over agentid, ordernum, amount, status, time and the
 * port's PayKey to compare with sign. A matching signature with status "success" finalizes the
 * order, unless its Staus and GameResults both already hold the completed value. A numeric error
 * code is turned into a message and stored in GameResults. CallBack answers with plain text OK,
 * while CallBackSyn renders the result map via CallBackHelp.ShowResults and also grants
 * amount-scaled credits.
 */
using System.Collections.Generic;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using Com.Alipay;
using tenpayApp;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    public class wan95
    {
        /// <summary>
        /// Asynchronous notice handler. Apart from the missing-PayKey case, every branch writes OK
        /// to the response whatever the outcome. The outcome itself is kept only in the order
        /// record and the log.
        /// </summary>
        public void CallBack(HttpContext context)
        {
            Log.Debug("wan95异步回调开始" + context.Request.Params);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            ResponseHandler resHandler = new ResponseHandler(context);
            string agentid = resHandler.getParameter("agentid");
            string amount = resHandler.getParameter("amount");
            string time = resHandler.getParameter("time");
            string sign = resHandler.getParameter("sign");
            string ordernum = resHandler.getParameter("ordernum");
            string status = resHandler.getParameter("status");
            OrderManage om = new OrderManage();
            xy_order od = om.GetOrder(ordernum);
            // The port is looked up from the order's gameid. Its PayKey is the shared secret that
            // closes the signature string below.
            xy_ports port = new Port().GetPortByGameId(od.gameid);
            // Without a PayKey no signature can be checked. The request is answered through
            // ShowResults with an empty order id, and the order is not touched.
            if (string.IsNullOrEmpty(port.PayKey))
            {
                Log.Info(string.Format("支付:参数未设置"));
                dic.Add("pay", "off");
                dic.Add("msg", "支付失败");
                dic.Add("orderid", "");
                dic.Add("isgame", "");
                CallBackHelp.ShowResults(context.Response, dic);
                return;
            }

            // The six values are concatenated with no separators, key last, then hashed. Example:
            // agentid A1, ordernum 100, amount 10, status success, time T and key K give the input
            // "A110010successTK". The comparison is an exact string match, so letter case must
            // agree with the sender's.
            string mysign = XY.MD5(string.Format("{0}{1}{2}{3}{4}{5}", agentid, ordernum, amount, status, time, port.PayKey));
            if (mysign == sign)
            {
                if (od != null)
                {
                    // The success branch sets both fields to the completed value together. An
                    // order that already has both is re-acknowledged without running OrderComplete
                    // or AddSpread again.
                    if (od.Staus == "已完结" && od.GameResults == "已完结")
                    {
                        Log.Debug("wan95:充值成功(到游戏/平台币成功,订单状态为已完结，无需更新订单状态。)");
                        dic.Add("pay", "on");
                        dic.Add("orderid", ordernum);
                        dic.Add("msg", "充值成功");
                        dic.Add("isgame", "game");
                        context.Response.Write("OK");
                    }
                    else
                    {
                        if (status == "success")
                        {
                            // OrderComplete sees the order before its fields change. The completed
                            // state is then saved, and referral credit is recorded only after the
                            // save.
                            new PayComplete().OrderComplete(od);
                            od.PayResults = "已充值";
                            od.OnPay = true;
                            od.PayIp = XY.ClientIp;
                            od.PayTime = XY.NowTime;
                            od.Staus = "已完结";
                            od.GameResults = "已完结";
                            long reuslt = om.Update(od);
                            new CallBackScore().AddSpread(od.OrderId, od.UserId, od.PayMoney.ToString(), od.gameid, od.serverid);
                            Log.Debug("wan95:充值成功(到游戏/平台币成功)");
                            dic.Add("pay", "on");
                            dic.Add("orderid", ordernum);
                            dic.Add("msg", "充值成功");
                            dic.Add("isgame", "game");
                            Log.Debug("wan95:充值成功，游戏方反馈status=" + status + "。已完成订单更新。" + reuslt);
                            context.Response.Write("OK");
                        }
                        else
                        {
                            string msg = "";
                            // Codes 02 to 15 map to readable messages. Any other non-success value
                            // leaves msg empty, and that empty text is what gets stored.
                            switch (status)
                            {
                                case "02":
                                    msg = "游戏编号错误";
                                    break;
                                case "03":
                                    msg = "服务器编号错误";
                                    break;
                                case "04":
                                    msg = "合作渠道ID错误";
                                    break;
                                case "05":
                                    msg = "签名错误";
                                    break;
                                case "06":
                                    msg = "超时";
                                    break;
                                case "07":
                                    msg = "未到开放时间";
                                    break;
                                case "08":
                                    msg = "维护中";
                                    break;
                                case "09":
                                    msg = "未授权游戏及服务器";
                                    break;
                                case "10":
                                    msg = "未授权IP";
                                    break;
                                case "11":
                                    msg = "订单号重复";
                                    break;
                                case "12":
                                    msg = "帐号不存在";
                                    break;
                                case "13":
                                    msg = "充值金额错误,充值金额必须大于或等于1,或充值超过1万";
                                    break;
                                case "14":
                                    msg = "充值失败";
                                    break;
                                case "15":
                                    msg = "未知错误";
                                    break;

                            }
                            Log.Debug("wan95:充值失败，游戏方反馈status=" + msg);
                            // GameResults receives the message rather than the code, and Staus is
                            // left as it was. The completed check above therefore still fails for
                            // this order, so a later success notice can finalize it.
                            od.GameResults = msg;
                            om.Update(od);
                            dic.Add("pay", "off");
                            dic.Add("msg", "充值失败");
                            dic.Add("isgame", "game");
                            dic.Add("orderid", ordernum);
                            context.Response.Write("OK");
                        }
                    }

                }
                else
                {
                    Log.Debug("wan95:充值失败，订单号不存在" + ordernum);
                    od.GameResults = status;
                    om.Update(od);
                    dic.Add("pay", "off");
                    dic.Add("msg", "充值失败");
                    dic.Add("isgame", "game");
                    dic.Add("orderid", ordernum);
                    context.Response.Write("OK");
                }
            }
            else
            {
                // A signature mismatch changes nothing on the order. Both signatures are logged
                // side by side, and OK is still returned.
                Log.Debug("wan95:充值失败，sign校验出错" + sign + "," + mysign);
                dic.Add("pay", "off");
                dic.Add("msg", "充值失败");
                dic.Add("isgame", "game");
                dic.Add("orderid", ordernum);
                context.Response.Write("OK");
            }

        }

        /// <summary>
        /// Browser return handler with the same signature and completion rules as CallBack. Here
        /// results are shown through CallBackHelp.ShowResults, and success also grants credits that
        /// scale with the amount.
        /// </summary>
        public void CallBackSyn(HttpContext context)
        {
            Log.Debug("wan95同步回调开始" + context.Request.Params);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            ResponseHandler resHandler = new ResponseHandler(context);
            string agentid = resHandler.getParameter("agentid");
            string amount = resHandler.getParameter("amount");
            string time = resHandler.getParameter("time");
            string sign = resHandler.getParameter("sign");
            string ordernum = resHandler.getParameter("ordernum");
            string status = resHandler.getParameter("status");
            OrderManage om = new OrderManage();
            xy_order od = om.GetOrder(ordernum);
            xy_ports port = new Port().GetPortByGameId(od.gameid);
            if (string.IsNullOrEmpty(port.PayKey))
            {
                Log.Info(string.Format("支付:参数未设置"));
                dic.Add("pay", "off");
                dic.Add("msg", "支付失败");
                dic.Add("orderid", "");
                dic.Add("isgame", "");
                CallBackHelp.ShowResults(context.Response, dic);
                return;
            }
            string mysign = XY.MD5(string.Format("{0}{1}{2}{3}{4}{5}", agentid, ordernum, amount, status, time, port.PayKey));
            if (mysign == sign)
            {
                if (od != null)
                {
                    // An order the asynchronous notice has already completed just shows the
                    // success page. Reloading the return address therefore repeats no credits.
                    if (od.Staus == "已完结" && od.GameResults == "已完结")
                    {
                        dic.Add("pay", "on");
                        dic.Add("orderid", ordernum);
                        dic.Add("msg", "充值成功");
                        dic.Add("isgame", "game");
                        CallBackHelp.ShowResults(context.Response, dic);
                    }
                    else if (status == "success")
                    {
                        new PayComplete().OrderComplete(od);
                        od.PayResults = "已充值";
                        od.OnPay = true;
                        od.PayIp = XY.ClientIp;
                        od.PayTime = XY.NowTime;
                        od.Staus = "已完结";
                        od.GameResults = "已完结";
                        long reuslt = om.Update(od);
                        new CallBackScore().AddSpread(od.OrderId, od.UserId, od.PayMoney.ToString(), od.gameid, od.serverid);
                        string minValue = app.Setting("mall_spread_people_pay_min");
                        int addmoney = XY.ToInt(app.Setting("mall_spread_people_pay_add"), 0);
                        int addExp = XY.ToInt(app.Setting("sysexp_spread_people_pay_add"), 0);
                        // Credits here scale with the amount: assets are
                        // mall_spread_people_pay_add times PayMoney, and experience is
                        // sysexp_spread_people_pay_add times PayMoney. Missing settings count as
                        // 0. Example: add 2, exp 5 and PayMoney 30 give 60 and 150 in a single
                        // AddExpScore call.
                        decimal addAssets = addmoney * od.PayMoney;
                        // The int cast truncates, so a PayMoney below 1, such as 0.5, counts as 0
                        // and grants nothing.
                        if ((int)od.PayMoney > 0)
                        {
                            new CallBackScore().AddExpScore(od.UserId, addAssets, addExp * od.PayMoney);
                        }
                        Log.Debug("wan95:充值成功(到游戏/平台币成功)");
                        dic.Add("pay", "on");
                        dic.Add("orderid", ordernum);
                        dic.Add("msg", "充值成功");
                        dic.Add("isgame", "game");
                        Log.Debug("wan95:充值成功，游戏方反馈status=" + status + "。已完成订单更新。" + reuslt);
                        CallBackHelp.ShowResults(context.Response, dic);
                    }
                    else
                    {
                        string msg = "";
                        // Same code-to-message table as in CallBack. Unlisted codes leave msg
                        // empty.
                        switch (status)
                        {
                            case "02":
                                msg = "游戏编号错误";
                                break;
                            case "03":
                                msg = "服务器编号错误";
                                break;
                            case "04":
                                msg = "合作渠道ID错误";
                                break;
                            case "05":
                                msg = "签名错误";
                                break;
                            case "06":
                                msg = "超时";
                                break;
                            case "07":
                                msg = "未到开放时间";
                                break;
                            case "08":
                                msg = "维护中";
                                break;
                            case "09":
                                msg = "未授权游戏及服务器";
                                break;
                            case "10":
                                msg = "未授权IP";
                                break;
                            case "11":
                                msg = "订单号重复";
                                break;
                            case "12":
                                msg = "帐号不存在";
                                break;
                            case "13":
                                msg = "充值金额错误,充值金额必须大于或等于1,或充值超过1万";
                                break;
                            case "14":
                                msg = "充值失败";
                                break;
                            case "15":
                                msg = "未知错误";
                                break;

                        }
                        Log.Debug("wan95:充值失败，游戏方反馈status=" + msg);
                        // The specific reason is stored on the order, while the page only shows a
                        // generic failure message.
                        od.GameResults = msg;
                        om.Update(od);
                        dic.Add("pay", "off");
                        dic.Add("msg", "充值失败");
                        dic.Add("isgame", "game");
                        dic.Add("orderid", ordernum);
                        CallBackHelp.ShowResults(context.Response, dic);
                    }
                }
                else
                {
                    Log.Debug("wan95:充值失败，订单号不存在" + ordernum);
                    od.GameResults = status;
                    om.Update(od);
                    dic.Add("pay", "off");
                    dic.Add("msg", "充值失败");
                    dic.Add("isgame", "game");
                    dic.Add("orderid", ordernum);
                    context.Response.Write("OK");
                    CallBackHelp.ShowResults(context.Response, dic);
                }
            }
            else
            {
                // A signature mismatch leaves the order untouched and renders a failure result.
                Log.Debug("wan95:充值失败，sign校验出错" + sign + "," + mysign);
                dic.Add("pay", "off");
                dic.Add("msg", "充值失败");
                dic.Add("isgame", "game");
                dic.Add("orderid", ordernum);
                CallBackHelp.ShowResults(context.Response, dic);
            }
        }
    }
}
