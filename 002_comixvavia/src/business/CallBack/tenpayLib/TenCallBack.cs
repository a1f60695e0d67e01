/*
 * Handles Tenpay payment results in two forms: CallBack serves the browser return and renders a
 * result page, while CallBackSyn handles the server notification and answers with plain text. Both
 * first check the request signature with the merchant key from TenpayUtil. CallBackSyn also
 * confirms the notification by querying the gateway with its notify_id and checking that reply's
 * signature and retcode. On an instant-mode success, both route the merchant order number by
 * prefix. A "SON" prefix means a platform-currency order settled by StationCurrency.PayStation;
 * any other value is a game order settled by PayGame.GamePay. Both treat "200" as success.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using tenpayApp;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.games;

namespace com.ixvavia.business.CallBack.tenpayLib
{
    /// <summary>
    /// Has no fields; each handler builds its own request and response helpers.
    /// </summary>
    public class TenCallBack
    {
        /// <summary>
        /// Browser-return handler. It passes the outcome to CallBackHelp.ShowResults with the keys
        /// pay (on/off), orderid, msg and isgame.
        /// </summary>
        public void CallBack(HttpContext context)
        {
            Log.Debug("财付通 同步调用");

            Dictionary<string, string> results = new Dictionary<string, string>();
            /* 创建支付应答对象 */
            ResponseHandler resHandler = new ResponseHandler(context);
            // The key is set before isTenpaySign is called, so the signature check uses the
            // merchant key.
            resHandler.setKey(TenpayUtil.tenpay_key);

            //判断签名
            if (resHandler.isTenpaySign())
            {
                Log.Debug("财付通:签名正确");

                //通知id
                string notify_id = resHandler.getParameter("notify_id");

                //商户订单号
                string out_trade_no = resHandler.getParameter("out_trade_no");

                //财付通交易号
                string transaction_id = resHandler.getParameter("transaction_id");

                //金额,以分为单位
                string total_fee = resHandler.getParameter("total_fee");

                //如果有使用折扣券，discount有值，total_fee+discount=原请求的total_fee
                string discount = resHandler.getParameter("discount");

                //支付结果
                string trade_state = resHandler.getParameter("trade_state");
                //交易模式，1即时到帐模式，2中介担保模式
                string trade_mode = resHandler.getParameter("trade_mode");

                #region 逻辑
                // Only instant mode ("1") settles orders here. Escrow mode ("2") just writes a
                // text line, and any other mode writes nothing.
                if ("1".Equals(trade_mode))
                {
                    //即时到帐模式
                    if ("0".Equals(trade_state))
                    {
                        OrderManage _order = new OrderManage();
                        string Results = "";
                        // Example: "SON123" loads station order "123" and reports isgame "order",
                        // while "G456" loads game order "G456" and reports isgame "game".
                        if (out_trade_no.StartsWith("SON"))
                        {
                            xy_stationOrder order = _order.Get_S_Order(out_trade_no.Substring(3));
                            Results = new StationCurrency().PayStation(_order, order, context.Request, context.Response);
                            Log.Info("财付通:平台币充值到系统:" + Results);
                        }
                        else
                        {
                            xy_order order = _order.GetOrder(out_trade_no);
                            Results = new PayGame().GamePay(_order, order, context.Request, context.Response);
                        }
                        // A reply other than "200" means the payment was confirmed but the credit
                        // step did not succeed; the page still shows failure.
                        if (Results == "200")
                        {
                            Log.Debug("财付通:充值成功(到游戏/平台币成功)");
                            results.Add("pay", "on");
                            results.Add("orderid", out_trade_no.StartsWith("SON") ? out_trade_no.Substring(3) : out_trade_no);
                            results.Add("msg", "充值成功");
                            results.Add("isgame", out_trade_no.StartsWith("SON") ? "order" : "game");
                            CallBackHelp.ShowResults(context.Response, results);
                        }
                        else
                        {
                            Log.Debug("财付通:充值成功(到游戏/平台币失败)");
                            results.Add("pay", "off");
                            results.Add("orderid", out_trade_no.StartsWith("SON") ? out_trade_no.Substring(3) : out_trade_no);
                            results.Add("msg", "充值失败");
                            results.Add("isgame", out_trade_no.StartsWith("SON") ? "order" : "game");
                            CallBackHelp.ShowResults(context.Response, results);
                        }
                    }
                    else
                    {
                        //当做不成功处理
                        Log.Debug("财付通:支付失败");
                        // Even for an unpaid trade, the shown order id has its "SON" prefix
                        // stripped, the same as in the success case.
                        results.Add("pay", "off");
                        results.Add("orderid", out_trade_no.StartsWith("SON") ? out_trade_no.Substring(3) : out_trade_no);
                        results.Add("msg", "支付失败");
                        results.Add("isgame", out_trade_no.StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(context.Response, results);
                    }
                }
                else if ("2".Equals(trade_mode))
                {    //中介担保模式
                    if ("0".Equals(trade_state))
                    {  //付款成功
                        // In escrow mode no order is looked up; only a text line describing the
                        // state is written.
                        context.Response.Write("中介担保付款成功");
                    }
                    else
                    {
                        context.Response.Write("trade_state=" + trade_state);
                    }
                }
                #endregion
            }
            else
            {
                // With a bad signature no parameter is used, so the page shows an empty order id
                // and isgame "game".
                Log.Debug("财付通:认证签名失败");
                results.Add("pay", "off");
                results.Add("orderid", "");
                results.Add("msg", "认证签名失败");
                results.Add("isgame", "game");
                CallBackHelp.ShowResults(context.Response, results);
            }

        }


        /// <summary>
        /// Server notification handler. Every branch writes a plain-text reply. "success" is
        /// written only for a settled instant order or for an escrow-mode notification.
        /// </summary>
        public void CallBackSyn(HttpContext context)
        {
            Log.Debug("财付通:异步通知开始");
            // resHandler later parses the gateway's query reply, while resHandler2 parses the
            // incoming notification; the two must not be mixed up.
            ClientResponseHandler resHandler = new ClientResponseHandler();
            {
                /* 创建支付应答对象 */
                ResponseHandler resHandler2 = new ResponseHandler(context);
                resHandler2.setKey(TenpayUtil.tenpay_key);

                //判断签名
                if (resHandler2.isTenpaySign())
                {
                    Log.Debug("财付通:签名正确");

                    //通知id
                    string notify_id = resHandler2.getParameter("notify_id");

                    //------------------------------
                    //设置支付参数通过通知ID查询
                    //------------------------------
                    RequestHandler queryReq = new RequestHandler(context);
                    //初始化
                    queryReq.init();
                    // Builds a verification query signed with the same merchant key, carrying the
                    // partner id and the notify_id taken from the notification.
                    queryReq.setKey(TenpayUtil.tenpay_key);
                    queryReq.setGateUrl("https://gw.tenpay.com/gateway/simpleverifynotifyid.xml");
                    //-----------------------------
                    //设置通知id
                    queryReq.setParameter("partner", TenpayUtil.bargainor_id);
                    queryReq.setParameter("notify_id", notify_id);

                    //-----------------------------
                    //通信对象
                    TenpayHttpClient httpClient = new TenpayHttpClient();
                    //设置请求内容
                    httpClient.setTimeOut(5);
                    // The full URL from getRequestURL becomes the request content sent by the HTTP
                    // client.
                    httpClient.setReqContent(queryReq.getRequestURL());
                    //后台调用
                    if (httpClient.call())
                    {
                        // A true result from call() only means a reply arrived; its signature and
                        // retcode are still checked below.
                        Log.Debug("财付通:后台调用");
                        //设置结果参数
                        resHandler.setContent(httpClient.getResContent());
                        // The query reply is verified with the same merchant key as the
                        // notification.
                        resHandler.setKey(TenpayUtil.tenpay_key);
                        //--------------------------------------------
                        //连接支付平台不一定都成功需要解析status值
                        //--------------------------------------------
                        //判断签名
                        if (resHandler.isTenpaySign())
                        {
                            // The order number, transaction id and amounts are read from the query
                            // reply, while trade_state and trade_mode are read from the original
                            // notification.
                            Log.Debug("财付通:(只有签名正确,retcode为0，trade_state为0才是支付成功)");
                            //-----------------------------
                            //判断签名及结果（即时到帐）
                            //只有签名正确,retcode为0，trade_state为0才是支付成功
                            //商户需要比较返回的total_fee和商户数据库中订单金额相等，才能算支付成功
                            //-----------------------------
                            //商户订单号
                            string out_trade_no = resHandler.getParameter("out_trade_no");
                            //财付通交易号
                            string transaction_id = resHandler.getParameter("transaction_id");
                            //金额,以分为单位
                            string total_fee = resHandler.getParameter("total_fee");
                            //如果有使用折扣券，discount有值，total_fee+discount=原请求的total_fee
                            string discount = resHandler.getParameter("discount");
                            //支付结果
                            string trade_state = resHandler2.getParameter("trade_state");
                            //交易模式，1即时到帐模式，2中介担保模式
                            string trade_mode = resHandler2.getParameter("trade_mode");
                            //判断签名及结果
                            if ("0".Equals(resHandler.getParameter("retcode")))
                            {
                                //查询请求成功，可以解析返回参数了
                                if ("1".Equals(trade_mode))
                                {
                                    //即时到帐模式
                                    if ("0".Equals(trade_state))
                                    {
                                        // Settlement mirrors CallBack: a "SON" prefix strips three
                                        // characters to get the station order, otherwise the full
                                        // number is a game order.
                                        OrderManage _order = new OrderManage();
                                        string Results = "";
                                        if (out_trade_no.StartsWith("SON"))
                                        {
                                            xy_stationOrder order = _order.Get_S_Order(out_trade_no.Substring(3));
                                            Results = new StationCurrency().PayStation(_order, order, context.Request, context.Response);
                                            Log.Info("财付通:平台币充值到系统:" + Results);
                                        }
                                        else
                                        {
                                            xy_order order = _order.GetOrder(out_trade_no);
                                            Results = new PayGame().GamePay(_order, order, context.Request, context.Response);
                                        }

                                        // The gateway receives "success" only when settlement
                                        // returns "200"; otherwise it receives "pay game error".
                                        if (Results == "200")
                                        {
                                            Log.Debug("财付通:输出:success");
                                            context.Response.Write("success");
                                        }
                                        else
                                        {
                                            Log.Debug("财付通:输出:pay game error");
                                            context.Response.Write("pay game error");
                                        }
                                    }
                                    else
                                    {
                                        Log.Debug("财付通:输出:即时到账支付失败");
                                        // A non-zero trade_state in instant mode leaves the order
                                        // untouched.
                                        context.Response.Write("即时到账支付失败");
                                    }
                                }
                                else if ("2".Equals(trade_mode))
                                {    //中介担保模式
                                    // Escrow states are parsed as integers, but no case takes any
                                    // action; every parsed state ends with the "success" reply
                                    // below.
                                    switch (Convert.ToInt32(trade_state))
                                    {
                                        case 0:  //付款成功
                                            break;
                                        case 1:  //交易创建
                                            break;
                                        case 2:  // 收获地址填写完毕
                                            break;
                                        case 4:  //卖家发货成功
                                            break;
                                        case 5:  //买家收货确认，交易成功
                                            break;
                                        case 6:  //交易关闭，未完成超时关闭
                                            break;
                                        case 7:  //修改交易价格成功
                                            break;
                                        case 8:  //收获地址发生改变
                                            break;
                                        case 9:  //退款中
                                            break;
                                        case 10:  //退款成功
                                            break;
                                    }
                                    context.Response.Write("success");
                                }
                            }
                            else
                            {
                                //查询验证签名失败或id验证失败
                                context.Response.Write("查询验证签名失败或id验证失败");

                                //获取查询的debug信息
                                context.Response.Write("retcode:" + resHandler.getParameter("retcode"));
                            }
                        }
                        else
                        {
                            Log.Debug("财付通:输出:通知ID查询签名验证失败");
                            // Reached when the notification passed its signature check but the
                            // query reply did not.
                            context.Response.Write("通知ID查询签名验证失败");
                        }
                    }
                    else
                    {
                        // No order is touched when the query fails; the client's error info and
                        // response code go to the debug log.
                        context.Response.Write("后台调用通信失败");
                        Log.Debug("财付通:输出:后台调用通信失败");
                        Log.Debug("call err:" + httpClient.getErrInfo() + "<br>" + httpClient.getResponseCode() + "<br>");
                        //有可能因为网络原因，请求已经处理，但未收到应答
                    }
                }
                else
                {
                    Log.Debug("财付通:输出:签名验证失败");
                    // The notification signature failed, so no query is sent and no order is
                    // loaded.
                    context.Response.Write("签名验证失败");
                }
            }
            // Ends the response after every branch, so nothing else is written after the
            // plain-text reply.
            context.Response.End();
        }

    }
}
