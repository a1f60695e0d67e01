/*
 * Handles ChinaPay return and notify requests. Both entry points first call CheckValue, which
 * needs a configured merchant id, Priv1 equal to "ixvavia", status "1001", a public key file under
 * /config, and a checkvalue that NetPay verifies. Only after that does OnPay credit the order. Ids
 * that start with "SON" go to the platform-currency order table with the prefix stripped, and all
 * other ids go to game orders. CallBack renders a result page through CallBackHelp, while
 * CallBackSyn writes a bare "200" or "error".
 */
using System;
using System.Collections.Generic;

namespace com.ixvavia.business.CallBack.Awy
{
    public class chinapays
    {


        public void CallBack(System.Web.HttpContext context)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string orderId = context.Request.Params["OrderNo"];
            // A missing OrderNo becomes an empty string, so the StartsWith calls below do not fail
            // on null.
            if(string.IsNullOrEmpty(orderId))
            {
                orderId = "";
            }
           
          

            if (CheckValue(context))
            {
                // OnPay returns the text produced by PayStation or GamePay. Only the exact text
                // "200" counts as success, and any other text falls through to the failure page.
                if (OnPay(orderId) == "200")
                {
                    dict.Add("pay", "on");
                    // For "SON123" the page gets orderid "123" and isgame "order", while "G456"
                    // keeps its id and gets isgame "game".
                    dict.Add("orderid", orderId.StartsWith("SON")?orderId.Substring(3):orderId);
                    dict.Add("msg", "充值成功");
                    dict.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                    CallBackHelp.ShowResults(context.Response, dict);
                    return;
                }
            }
          
            dict.Add("pay", "off");
            dict.Add("msg", "支付失败");
            dict.Add("orderid", context.Request.QueryString["out_trade_no"]);

            dict.Add("isgame", orderId.StartsWith("SON")?"order":"game");
            CallBackHelp.ShowResults(context.Response, dict);
        }

        public void CallBackSyn(System.Web.HttpContext context)
        {
            string orderId = context.Request.Params["orderno"];
         
          
            if (CheckValue(context))
            {
                if (OnPay(orderId) == "200")
                {
                    context.Response.Write("200");
                    return;
                }
            }
           
           context.Response.Write("error");
        }
        private bool CheckValue(System.Web.HttpContext context)
        {
            // Each check returns false at the first failure, so with no merchant id configured
            // every request is rejected before any file or key work is done.
            string merid = app.Setting("chinapay_MerId");
            
            string OrderNo = context.Request.Params["OrderNo"];
            string Amount = context.Request.Params["Amount"];
            string CurrencyCode = context.Request.Params["CurrencyCode"];
            string TransDate = context.Request.Params["TransDate"];
            string TransType = context.Request.Params["TransType"];
            string Priv1 = context.Request.Params["Priv1"];
            string GateId = context.Request.Params["GateId"];
            string status = context.Request.Params["status"];
            string checkvalue = context.Request.Params["checkvalue"];
            
            if(string.IsNullOrEmpty(merid))
            {
                return false;
            }

            if (Priv1 != "ixvavia")
            {
                return false;
            }
            if (status != "1001")
            {
                return false;
            }
            // MapPath resolves the site-relative key path to a physical file, and no request can
            // pass if that file is absent.
            string Pubkey = context.Request.MapPath("/config/PgPubk.key");
            
            if (!System.IO.File.Exists(Pubkey))
            {
                return false;
            }

            NetPay np = new NetPay();

            bool buildKey = np.buildKey("999999999999999", 0, Pubkey);
            if (!buildKey)
            {
                return false;
            }
            if (!np.PublicKeyFlag)
            {
                return false;
            }

            // The merchant id checked here comes from settings, not from the request; the other
            // fields in the signature check are taken from the request as sent.
            bool verifyData = np.verifyTransResponse(merid, OrderNo, Amount, CurrencyCode,
                TransDate, TransType, status, checkvalue);

            if(verifyData == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the result text of the credit call, which callers compare with "200".
        /// </summary>
        private string OnPay(string out_trade_no)
        {
            var om = new business.View.Order.OrderManage();

            string error = "";
            if (out_trade_no.StartsWith("SON"))//平台币充值
            {
                var sOrder = om.Get_S_Order(out_trade_no.Substring(3));
                error = new StationCurrency().PayStation(om, sOrder, null, null);
                Log.Info("alipay:平台币充值到系统:" + error);
            }
            else
            {
                var order = om.GetOrder(out_trade_no);
                error = new CallBack.PayGame().GamePay(om, order, null, null);
            }
            return error;
        }

    }
}
