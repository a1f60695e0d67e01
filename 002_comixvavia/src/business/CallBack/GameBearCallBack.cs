/*
 * Handles the game-bear payment notification for one request. It decodes the params field twice,
 * maps the JSON onto the nested CallBackParam, and checks the sign field against an MD5 of the
 * seller id, the decoded params and the seller key, all read from app settings. With a matching
 * sign it loads the order by appTradeNo, passes it to PayGame.GamePay, marks the order finished
 * with the game's result and saves it through the same OrderManage. The syn argument picks the
 * reply form: "syn" gets a short plain-text reply, and any other value gets a result page built by
 * CallBackHelp.ShowResults from a key/value dictionary.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.business.View.Games;
using com.ixvavia.games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 游戏熊回调
    /// </summary>
    public class GameBearCallBack
    { 
        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="context"></param>
        /// <param name="syn"></param>
        public void CaccBack(HttpContext context ,string syn)
        {
            // Collects the pay, orderid, msg and isgame entries. Each reply path fills it once and
            // hands it to CallBackHelp.ShowResults, so every key is added only once per request.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Stays empty if parsing throws, but that path returns before the comparison below.
            string mySign = "";               //自己产生的Sign
            string theSign = context.Request.Params["sign"];        //代係付提交的Sign
            // Starts with empty-string fields and is replaced at the JSON step. Its appTradeNo
            // becomes the order id used in the replies.
            CallBackParam callBackParam = new CallBackParam();

            try
            {
                Log.Debug("GB:充值回调" + (syn == "syn" ? "异步" : "同步"));
                string theParams = context.Request.Params["params"];
                Log.Debug("GB:params 不做任何处理:" + theParams);
                // The value is decoded twice, and the signature is taken over the twice-decoded
                // text, so dropping a decode would change the string that gets hashed and
                // compared.
                theParams = XY.UrlDecode(theParams);
                Log.Debug("GB:params (1)次解码::" + theParams);
                theParams = XY.UrlDecode(theParams);
                Log.Debug("GB:params (2)次解码::" + theParams);

                // Any exception here, or in the settings and MD5 steps, lands in the catch below
                // and ends the request with a params error.
                callBackParam = XY.JToObject<CallBackParam>(theParams);

                string seller_pid = app.Setting("gbs_seller_pid");
                string seller_key = app.Setting("gbs_seller_key");
                Log.Debug("GB:params:" + theParams);
                // The hashed string is the seller id, then the decoded params JSON, then the key,
                // joined with no separators.
                mySign = XY.MD5(seller_pid + theParams + seller_key);
                Log.Debug("GB:myMD5:" + seller_pid + theParams);
                Log.Debug("GB:sign:" + theSign + " mysign:" + mySign);
            }
            catch (Exception exp)
            {
                Log.Debug("GB:返回参数:" + context.Request.Params["params"]);
                Log.Debug("GB:通知参数处理期间错误:" + exp.Message);
                if ("syn" == syn)
                {
                    context.Response.Write("params error");
                   
                }
                else
                {
                    dictionary.Add("pay", "off");
                    dictionary.Add("orderid", "error");
                    dictionary.Add("msg", "充值失败");
                    dictionary.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, dictionary);
                }
                return;
            }

            // This is an ordinal, case-sensitive comparison, so the sender's sign must match the
            // letter casing that XY.MD5 produces.
            if (mySign != theSign)
            {
                if ("syn" == syn)
                {
                    Log.Debug("GB:验证 异步输出error");
                    context.Response.Write("error sign");
                }
                else
                {
                    Log.Debug("GB:验证 同步页面跳转到失败");
                    dictionary.Add("pay", "off");
                    dictionary.Add("orderid", callBackParam.appTradeNo);
                    dictionary.Add("msg", "验证失败");
                    dictionary.Add("isgame", "game");
                    CallBackHelp.ShowResults(context.Response, dictionary);
                }
            }
            else
            {
                string gameResults = "";
                try
                {
                    // GamePay runs before the order fields are set, and the same OrderManage is
                    // passed into it and then used for Update.
                    OrderManage orderManage = new OrderManage();
                    //处理订单
                    xy_order _order = orderManage.GetOrder(callBackParam.appTradeNo);
                    //处理订单并充值到游戏
                     gameResults = new PayGame().GamePay(orderManage, _order, context.Request, context.Response);
                   
                    _order.PayIp = XY.ClientIp;
                    _order.PayTime = XY.NowTime;
                    // The order is marked paid and finished whatever GamePay returned. Only
                    // GameResults records whether the game answered "200".
                    _order.OnPay = true;
                    _order.Staus = "已完结";
                    if (gameResults == "200")
                    {
                        _order.GameResults = "已完结";
                    }
                    else
                    {
                        _order.GameResults = "游戏返回:" + gameResults;
                    }
                    //对订单表进行赋值
                    orderManage.Update(_order);


                    Log.Debug("GB:游戏充值返回:" + gameResults);

                    //回执
                    if (gameResults == "200")
                    {

                        // For the "syn" caller the reply is "success" both here and in the non-200
                        // branch, so a verified notification is acknowledged even when the game
                        // side failed. Only the result page shows pay off.
                        if ("syn" == syn)
                        {
                            
                            context.Response.Write("success");
                        }
                        else
                        {
                            dictionary.Add("pay", "on");
                            dictionary.Add("orderid", callBackParam.appTradeNo);
                            dictionary.Add("msg", "充值成功");
                            dictionary.Add("isgame", "game");
                            CallBackHelp.ShowResults(context.Response, dictionary);
                        }
                    }
                    else
                    {   
                        if ("syn" == syn)
                        {
                            
                            context.Response.Write("success");
                        }
                        else
                        {
                            dictionary.Add("pay", "off");
                            dictionary.Add("orderid", callBackParam.appTradeNo);
                            dictionary.Add("msg", "充值失败");
                            dictionary.Add("isgame", "game");
                            CallBackHelp.ShowResults(context.Response, dictionary);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Reached if the order lookup, GamePay or Update throws. gameResults then
                    // holds whatever was set before the throw, and is empty if GamePay never
                    // returned.
                    Log.Debug("GB:对游戏充值失败,但是返回success,游戏充值返回:" + gameResults + "{错误:"+exp.Message+"}");

                    if ("syn" == syn)
                    {
                        context.Response.Write("success");
                    }
                    else
                    {
                        dictionary.Add("pay", "off");
                        dictionary.Add("orderid", callBackParam.appTradeNo);
                        dictionary.Add("msg", "充值失败");
                        dictionary.Add("isgame", "game");
                        CallBackHelp.ShowResults(context.Response, dictionary);
                    }
                }
            }
        }
        /// <summary>
        /// 回调需要的参数
        /// </summary>
        class CallBackParam
        {
            /// <summary>
            /// Fields receive the values of the same-named JSON properties. In this file only
            /// appTradeNo is read.
            /// </summary>
            public DateTime payTime;
            public DateTime addTime;
            public string payType = "";
            public string payGateway = "";
            public string proKey = "";
            public string tradeNo = "";
            public string appTradeNo = "";
            public string userName = "";
            public string tradeMoney = "";
            public string subject = "";
            public string body = "";
            public string memo1 = "";
            public string memo2 = "";
            public string payState = "";
            public string payTradeNo = "";
            public string payMoney = "";
            public string payMemo = "";
            public string notifyUrl = "";
            public string returnUrl = "";
        }
    }
}
