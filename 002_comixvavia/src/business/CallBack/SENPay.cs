using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 盛付通 返回: the notification fields are signed MD5(the field values in Shengpay's order +
    /// key of the setting pay_shenpay_key), upper-case, in SignMsg. TransStatus "01" is paid.
    /// </summary>
    internal class SENPay
    {
        private static readonly string[] SignFields =
        {
            "Name", "Version", "Charset", "TraceNo", "MsgSender", "SendTime", "InstCode", "OrderNo", "OrderAmount",
            "TransNo", "TransAmount", "TransStatus", "TransType", "TransTime", "MerchantNo", "ErrorCode", "ErrorMsg",
            "Ext1", "Ext2", "SignType"
        };

        internal static bool Verify(HttpRequest Request)
        {
            string data = "";
            foreach (string f in SignFields)
            {
                data += Request.Params[f];
            }
            string sign = Request.Params["SignMsg"] ?? "";
            return sign != "" && XY.MD5(data + app.Setting("pay_shenpay_key")).ToUpper() == sign.ToUpper();
        }

        private static string Pay(HttpRequest Request, HttpResponse Response)
        {
            if (!Verify(Request) || Request.Params["TransStatus"] != "01")
            {
                return "";
            }
            string orderNo = Request.Params["OrderNo"];
            var om = new OrderManage();
            if (orderNo.StartsWith("SON"))
            {
                return new StationCurrency().PayStation(om, om.Get_S_Order(orderNo.Substring(3)), Request, Response);
            }
            return new PayGame().GamePay(om, om.GetOrder(orderNo), Request, Response);
        }

        /// <summary>服务器通知: answers "OK" once the order is credited.</summary>
        internal void senPayCallSyn(HttpRequest Request, HttpResponse Response)
        {
            string sl = Pay(Request, Response);
            Log.Info("盛付通通知:" + Request.Params["OrderNo"] + " " + sl);
            Response.Write(sl == "200" ? "OK" : "Error");
        }

        /// <summary>页面返回: shows the results page.</summary>
        internal void senPayCall(HttpRequest Request, HttpResponse Response)
        {
            string orderNo = Request.Params["OrderNo"] ?? "";
            string sl = Pay(Request, Response);
            var dic = new Dictionary<string, string>();
            dic.Add("pay", sl == "200" ? "on" : "off");
            dic.Add("orderid", orderNo);
            dic.Add("msg", sl == "200" ? "充值成功" : "支付失败");
            dic.Add("isgame", orderNo.StartsWith("SON") ? "order" : "game");
            CallBackHelp.ShowResults(Response, dic);
        }
    }
}
