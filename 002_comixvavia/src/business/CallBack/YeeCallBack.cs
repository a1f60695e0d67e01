using System.Collections.Generic;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.yeepay.Utils;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 易宝网银支付 返回: checks the hmac (HMAC-MD5 over p1_MerId and r0_Cmd..r9_BType, merchant key
    /// of the setting pay_yeepay_key) and credits the order on r1_Code "1". r9_BType "2" is
    /// Yeepay's server notification, answered "success"; otherwise the player sees the results page.
    /// </summary>
    internal class YeeCallBack
    {
        internal void YeepayCall(HttpRequest Request, HttpResponse Response)
        {
            var dic = new Dictionary<string, string>();
            string order = Request.Params["r6_Order"] ?? "";
            string data = Request.Params["p1_MerId"] + Request.Params["r0_Cmd"] + Request.Params["r1_Code"] + Request.Params["r2_TrxId"]
                + Request.Params["r3_Amt"] + Request.Params["r4_Cur"] + Request.Params["r5_Pid"] + order
                + Request.Params["r7_Uid"] + Request.Params["r8_MP"] + Request.Params["r9_BType"];
            bool notify = Request.Params["r9_BType"] == "2";
            if (Digest.HmacSign(data, app.Setting("pay_yeepay_key")) != Request.Params["hmac"])
            {
                Log.Debug("易宝:交易签名无效 " + order);
                if (notify) { Response.Write("交易签名无效"); return; }
                dic.Add("pay", "off");
                dic.Add("orderid", order);
                dic.Add("msg", "交易签名无效");
                CallBackHelp.ShowResults(Response, dic);
                return;
            }
            string sl = "";
            if (Request.Params["r1_Code"] == "1")
            {
                var om = new OrderManage();
                if (order.StartsWith("SON"))
                {
                    xy_stationOrder s_o = om.Get_S_Order(order.Substring(3));
                    sl = new StationCurrency().PayStation(om, s_o, Request, Response);
                }
                else
                {
                    xy_order o = om.GetOrder(order);
                    sl = new PayGame().GamePay(om, o, Request, Response);
                }
            }
            if (notify)
            {
                Response.Write(sl == "200" ? "success" : "error");
                return;
            }
            dic.Add("pay", sl == "200" ? "on" : "off");
            dic.Add("orderid", order);
            dic.Add("msg", sl == "200" ? "充值成功" : "支付失败");
            dic.Add("isgame", order.StartsWith("SON") ? "order" : "game");
            CallBackHelp.ShowResults(Response, dic);
        }
    }
}
