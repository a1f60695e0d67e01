/*
 * Redirects the browser to a payment gateway with the order carried in a signed query string.
 * BuyPost scales the amount by 100 and takes the bank code from the pay type chosen in the form.
 * The signing text is built from the merchant name, order, amount, bank code and both URLs, with
 * the key appended. XY.MD5 of that text, upper-cased, goes into the URL as sign, and the message
 * setting is added as mark.
 */
using System;
using System.Web;
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    class WuYiQQ
    {
        /// <summary>
        /// 武义qq通支付
        /// </summary>
        /// <param name="context"></param>
        /// <param name="orderID"></param>
        /// <param name="money"></param>
        internal void BuyPost(HttpContext context, string orderID, decimal money)
        {
            context.Response.Clear();
            #region 取明细
            string payAway = context.Request.Form["pay_away"];//得到支付方式的编码
            // An amount of 12.34 is scaled to 1234 before XY.ToInt, and the result is stored back
            // into money.
            money = XY.ToInt(money * 100);

            PayParam.PayInfo payinfo = PayParam.GetPayType(payAway);//得到支付方式接口URL
            string WuyiName = app.Setting("WuYi_Name");
            string WuyiKey = app.Setting("WuYi_Key");
            string WuyiUrl = app.Setting("WuYi_Qpay");//获得武义支付网关
            string WuyiRetUrl = app.Setting("WuYi_RetUrl");
            string WuyibackUrl = app.Setting("WuYi_backUrl");
            string Message = app.Setting("WuYi_Message");//获得附言内容
            string payWay = payinfo.PayCode;//银行的编码
            #endregion

            string str = "customerid={0}&sdcustomno={1}&orderAmount={2}&cardno={3}&noticeurl={4}&backurl={5}{6}";
            // The key follows the back URL directly with no '&'; mark is not part of the signed
            // text.
            string text3 = string.Format(str, new object[] { WuyiName, orderID, money, payWay, WuyiRetUrl, WuyibackUrl, WuyiKey });
            string md5Sjz = XY.MD5(text3).ToUpper();
            string url = string.Format("{0}?customerid={1}&sdcustomno={2}&orderAmount={3}&cardno={4}&noticeurl={5}&backurl={6}&sign={7}&mark={8}",
                                    new object[] { WuyiUrl, WuyiName, orderID, money, payWay, WuyiRetUrl, WuyibackUrl, md5Sjz, Message });
            // The single-argument Redirect ends the response after sending the browser to the
            // gateway.
            context.Response.Redirect(url);   
        }
    }
}
