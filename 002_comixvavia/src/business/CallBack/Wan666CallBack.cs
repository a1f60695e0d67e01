/*
 * Handles the 666wan payment notification. It loads the local order named by order_id and takes
 * the signing values from the port registered for that order's game. When code is "1" and sign
 * matches, it completes the order once and answers. The p argument picks the reply form: 1 renders
 * a result page through CallBackHelp.ShowResults, and any other value writes a plain "success" or
 * "error". A code other than "1" stores the sender's message on the order and replies with
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;
using tenpayApp;
namespace com.ixvavia.business.CallBack
{
    class Wan666CallBack
    {

        /// <summary>
        /// 御游回调
        /// </summary>
        public void callBack(HttpRequest Request, HttpResponse Response,int p)
        {
            Log.Info("666wan:" + Request.QueryString);
            Dictionary<string, string> pram = new Dictionary<string, string>(); //返回给这边用来绘制模板的
            string payOrderId = Request.Params["order_id"];
            OrderManage P_Order = new OrderManage();
            xy_order _order = P_Order.GetOrder(payOrderId);//本地到订单

            xy_ports _Port = new Port().GetPortByGameId(_order.gameid);
            string userid = _Port.PayKey;//支付id
            // Without a PayKey on the port nothing is checked or saved, and the caller gets a
            // failure page whatever p is.
            if (string.IsNullOrEmpty(userid))
            {
                Log.Info("支付:参数未设置");
                pram.Add("pay", "off");
                pram.Add("msg", "支付失败");
                pram.Add("orderid", "");
                pram.Add("isgame", "");
                CallBackHelp.ShowResults(Response, pram);
                return;
            }
            string serviceid = _Port.Unid;//随机验证码
            string requestjson = _Port.Info2;//支付回调key

            string sign = Request.Params["sign"];

            string code = Request.Params["code"];//状态
            string message = Request.Params["message"];

            Log.Info("666wan:充值(1为成功)" + code);
            if (code == "1")
            {
                // The signed string is the order id, Info2, Unid and PayKey joined in that order
                // without separators. Both sides are lowercased before comparing.
                string str = payOrderId + requestjson + serviceid + userid;
                string MD5ForCoding = XY.MD5(str).ToLower();

                if (sign.ToLower() == MD5ForCoding.ToLower())
                {
                    Log.Info("666wan:签名正确");

                    // Guards against repeated notifications: PayComplete, the update and the Pay
                    // call run only while OnPay is not true. A repeat still gets the success reply
                    // below.
                    if (_order.OnPay != true)
                    {
                    new PayComplete().OrderComplete(_order);
                    _order.OnPay = true;
                    _order.PayIp = XY.ClientIp;
                    _order.PayTime = XY.NowTime;
                    _order.GameResults = "游戏到账";
                    _order.Staus = "已完结";
                    P_Order.Update(_order);
                    // Runs after Update, with the account looked up from the order's UserId.
                    torretix_dd_calvanor_com.Pay(_order.UserId, new User().GetUserByAccount(_order.UserId).Account, _order.PayMoney);
                    }
                    
                    if (p == 1)
                    {
                        Log.Info("666wan:同步回调");
                        pram.Add("pay", "on");
                        pram.Add("orderid", payOrderId);
                        pram.Add("msg", "充值成功");
                        CallBackHelp.ShowResults(Response, pram);
                    }
                    else
                    {
                        Log.Info("666wan:异步回调");
                        Response.Write("success");
                    }
                }
                else
                {
                    if (p == 1)
                    {
                        pram.Add("pay", "off");
                        pram.Add("orderid", payOrderId);
                        pram.Add("msg", "加密失败");
                        // Order ids starting with "SON" are flagged as "order", and all others as
                        // "game".
                        pram.Add("isgame", payOrderId.StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(Response, pram);
                    }
                    else
                    {
                        Response.Write("error");
                    }
                }
            }
            else
            {
                // The sender's message overwrites both result fields and is saved before replying.
                _order.GameResults = message;
                _order.PayResults = message;
                P_Order.Update(_order);
                if (p == 1)
                {
                    pram.Add("pay", "off");
                    pram.Add("orderid", payOrderId);
                    pram.Add("msg", "充值失败");
                    pram.Add("isgame",  payOrderId.StartsWith("SON") ? "order" : "game");
                    CallBackHelp.ShowResults(Response, pram);
                }
                else
                {
                    Response.Write("error");
                }
            }
        }
    }
}
