/*
 * Sends the buyer to an online payment gateway for an existing order. BuyPost fills a request
 * handler with the merchant settings held in TenpayUtil, the order number, the amount in cents, a
 * description taken from site settings and the client IP. It then redirects to the URL the handler
 * builds and ends the response. ListIp is a serializable holder that pairs an IP string with a
 * count.
 */
using System;
using System.Web;
using System.Text;
using com.ixvavia.database;
using com.ixvavia.model;
namespace com.ixvavia.modulecontrol
{
    class CaiFuTong
    {
        internal void BuyPost(HttpContext context, string orderID, decimal money)
        {
            context.Response.Clear();
            string Mb_pid = orderID;
            // The description comes from the tenpay_seller_body setting and is URL-encoded as
            // gb2312 before it is set as a parameter.
            string Mb_body = XY.UrlEncode(app.Setting("tenpay_seller_body"), Encoding.GetEncoding("gb2312"));
            // money is in whole currency units. Multiplying by 100 and formatting with "0" gives
            // whole cents, so 12.34 becomes "1234".
            string Mb_amount = ((money) * ((decimal)100)).ToString("0");
            string body=Mb_body;
            tenpayApp.RequestHandler reqHandler = new tenpayApp.RequestHandler(context);
            

            //初始化
            reqHandler.init();
            

            //设置密钥
            reqHandler.setKey(tenpayApp.TenpayUtil.tenpay_key);

            //-----------------------------
            //设置支付网关
            //-----------------------------
            reqHandler.setGateUrl("https://gw.tenpay.com/gateway/pay.htm");

            //-----------------------------
            //设置支付参数
            //-----------------------------
            reqHandler.setParameter("partner", tenpayApp.TenpayUtil.bargainor_id);		    //商户号
            reqHandler.setParameter("out_trade_no", Mb_pid);		//商家订单号
            reqHandler.setParameter("total_fee", Mb_amount);			    //商品金额,以分为单位
            reqHandler.setParameter("return_url", tenpayApp.TenpayUtil.tenpay_return);  //交易完成后跳转的URL
            reqHandler.setParameter("notify_url", tenpayApp.TenpayUtil.tenpay_notify);	//接收财付通通知的URL
            reqHandler.setParameter("body", body);	                            //商品描述
            reqHandler.setParameter("bank_type", "DEFAULT");                  //银行类型(中介担保时此参数无效)
            reqHandler.setParameter("spbill_create_ip", XY.ClientIp.Replace(".","%2E"));   //用户的公网ip，不是商户服务器IP
            reqHandler.setParameter("fee_type", "1");                         //币种
            reqHandler.setParameter("subject", "订单支付");          //商品标题

            //获取请求带参数的URL
            string requestUrl = reqHandler.getRequestURL();

            context.Response.Redirect(requestUrl);
            context.Response.End();
        }
    }

    [Serializable]
    public class ListIp
    {
        string ip;

        public string IP
        {
            get { return ip; }
            set { ip = value; }
        }
        int count;

        public int Count
        {
            get { return count; }
            set { count = value; }
        }
    }
}
