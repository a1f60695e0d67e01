/*
 * Handles return requests from a payment gateway. Each handler reads the gateway's fields from the
 * request, rebuilds an MD5 signature from them plus the configured merchant secret, and compares
 * it with the posted Md5Sign. Only a matching signature with Result "1" reaches PayGame, which
 * credits the order named by the transaction id. CallBack answers with a result page built by
 * CallBackHelp.ShowResults, while CallBackSyn answers with short text tokens. PayGame treats an
 * order already marked complete as a success, so a repeated notification does not credit it twice.
 */
using System.Collections.Generic;
using System.Web;
using System;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 宝付支付接口回调
    /// </summary>

    internal class BooCallBack
    {
        /// <summary>
        /// Every outcome fills the dictionary with pay, msg, orderid and isgame and passes it to
        /// CallBackHelp.ShowResults once. The pay key is "on" only when the signature matches,
        /// Result is "1" and PayGame succeeds.
        /// </summary>
        internal void CallBack(HttpRequest Request, HttpResponse Response)
        {
            
            Log.Info("宝付回调:" + Request.QueryString);
           Dictionary<string, string> dic = new Dictionary<string, string>();
           string MemberID = Request.Params["MemberID"];
           string TerminalID = Request.Params["TerminalID"];
          string TransID = Request.Params["TransID"];
           string Result = Request.Params["Result"];
           string ResultDesc = Request.Params["ResultDesc"];
          string FactMoney = Request.Params["FactMoney"];
           string AdditionalInfo = Request.Params["AdditionalInfo"];
          string SuccTime = Request.Params["SuccTime"];
          // The posted signature is lower-cased here and again at the comparison, so the match
          // does not depend on the case of the hex digest sent.
          string Md5Sign = Request.Params["Md5Sign"].ToLower();

            string sPaySecret = app.Setting("boof_seller_key");

            string sKey = "~|~";

            // If the member id or the configured secret is missing, no signature check is
            // attempted, and the page reports failure with empty orderid and isgame.
            if (string.IsNullOrEmpty(MemberID) || string.IsNullOrEmpty(sPaySecret))
            {
                Log.Info("支付:参数未设置");

                dic.Add("pay", "off");
                dic.Add("msg", "支付失败");
                dic.Add("orderid", "");
                dic.Add("isgame", "");

                CallBackHelp.ShowResults(Response, dic);
                return;
            }

            // Field order and the separator must match the string the gateway signs, and the
            // secret goes in the last slot under the Md5Sign name. For example, MemberID "1" and
            // TerminalID "2" start the string as "MemberID=1~|~TerminalID=2~|~". A null field adds
            // only its name and "=", because concatenation treats null as empty.
            string sNewSign = "MemberID=" + MemberID + sKey
                       + "TerminalID=" + TerminalID + sKey
                       + "TransID=" + TransID + sKey
                       + "Result=" + Result + sKey
                       + "ResultDesc=" + ResultDesc + sKey
                       + "FactMoney=" + FactMoney + sKey
                       + "AdditionalInfo=" + AdditionalInfo + sKey
                       + "SuccTime=" + SuccTime + sKey
                       + "Md5Sign=" + sPaySecret;

            if (Md5Sign.ToLower() == XY.MD5(sNewSign).ToLower())
            {
                Log.Info("宝付回调:签名正确,充值结果(1:成功,0:失败):" + Result);

                // Result "1" marks a successful charge. Any other value, including a missing one,
                // ends in the failure page without touching the order.
                if (Result == "1")
                {
                    bool oksub = PayGame(TransID);

                    Log.Info("宝付回调:游戏或平台币:" + oksub);
                    if (oksub)
                    {

                        dic.Add("pay", "on");
                        dic.Add("orderid", TransID);
                        dic.Add("msg", "支付成功");
                        dic.Add("isgame", "game");

                        CallBackHelp.ShowResults(Response, dic);

                    }
                    else
                    {

                        dic.Add("pay", "off");
                        dic.Add("orderid", TransID);
                        dic.Add("msg", "支付失败");
                        dic.Add("isgame", "game");

                        CallBackHelp.ShowResults(Response, dic);
                    }
                }
                else
                {
                    dic.Add("pay", "off");
                    dic.Add("orderid", TransID);
                    dic.Add("msg", "支付失败");
                    dic.Add("isgame", "game");

                    CallBackHelp.ShowResults(Response, dic);

                }

            }
            else 
            {
                Log.Info("宝付回调:签名错误");


                dic.Add("pay", "off");
                dic.Add("orderid", TransID);
                dic.Add("msg", "签名失败");
                dic.Add("isgame", "game");

                CallBackHelp.ShowResults(Response, dic);
            }

        }


        /// <summary>
        /// Runs the same signature check as CallBack but skips the empty-parameter test and writes
        /// a bare token instead of a page. It writes "OK" when the order is credited and "ERROR"
        /// when PayGame fails. It writes "Md5CheckFail" both for a bad signature and for a
        /// correctly signed non-success Result.
        /// </summary>
        internal void CallBackSyn(HttpRequest Request, HttpResponse Response)
        { 
          Log.Info("宝付异步回调:" + Request.QueryString);


          string MemberID = Request.Params["MemberID"];
          string TerminalID = Request.Params["TerminalID"];
          string TransID = Request.Params["TransID"];
          string Result = Request.Params["Result"];
          string ResultDesc = Request.Params["ResultDesc"];
          string FactMoney = Request.Params["FactMoney"];
          string AdditionalInfo = Request.Params["AdditionalInfo"];
          string SuccTime = Request.Params["SuccTime"];
          string Md5Sign = Request.Params["Md5Sign"].ToLower();

          string sPaySecret = app.Setting("boof_seller_key");

          string sKey = "~|~";

          string sNewSign = "MemberID=" + MemberID + sKey
                     + "TerminalID=" + TerminalID + sKey
                     + "TransID=" + TransID + sKey
                     + "Result=" + Result + sKey
                     + "ResultDesc=" + ResultDesc + sKey
                     + "FactMoney=" + FactMoney + sKey
                     + "AdditionalInfo=" + AdditionalInfo + sKey
                     + "SuccTime=" + SuccTime + sKey
                     + "Md5Sign=" + sPaySecret;


          if (Md5Sign.ToLower() == XY.MD5(sNewSign).ToLower())
          {
              Log.Info("宝付回调:签名正确,充值结果(1:成功,0:失败):" + Result);

              if (Result == "1")
              {
                  bool oksub = PayGame(TransID);

                  Log.Info("宝付异步回调:游戏或平台币:" + oksub);
                  if (oksub)
                  {


                      Response.Write("OK");
                  }
                  else
                  {


                      Response.Write("ERROR");
                  }
              }
              else
              {
                  Log.Info("宝付回调:签名正确,充值失败");
                  Response.Write("Md5CheckFail");
              }

          }
          else
          {
              Log.Info("宝付回调:签名错误");
              Response.Write("Md5CheckFail");
          }


      }



        /// <summary>
        /// Dispatches on the transaction id. An id starting with "SON" is a platform-currency order
        /// keyed by the rest of the id, so "SON123" loads order "123" through Get_S_Order. Any
        /// other id is looked up whole as a game order.
        /// </summary>
        private bool PayGame(string out_trade_no)
        {
            OrderManage order = new OrderManage();
            string errstr = "";

            if (out_trade_no.StartsWith("SON"))
            {
                var so = order.Get_S_Order(out_trade_no.Substring(3));
                // An order already completed counts as success without paying again, which keeps
                // repeated callbacks from crediting it twice.
                if (so.PayResults == "已完结")
                {
                    return true;
                }

                errstr = new StationCurrency().PayStation(order, so, null, null);

                Log.Info("alipay:平台币充值到系统:" + errstr);
            }
            else
            {
                var so = order.GetOrder(out_trade_no);
                if (so.Staus == "已完结")
                {
                    return true;
                }

                errstr = new PayGame().GamePay(order, so, null, null);
            }


            // Both payment routines report success with the string "200". Any other text is their
            // error and yields false.
            if (errstr == "200")
            {
                return true;
            }

            return false;

        }

    }
}
