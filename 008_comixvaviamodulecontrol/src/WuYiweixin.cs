/*
 * Redirects the buyer to the WuYi gateway set in the settings, passing the order, amount, channel
 * code and a signature computed over the parameters plus the secret.
 */
using System;
using System.Web;
using System.Security.Cryptography;
using System.Web.SessionState;
using com.ixvavia.common;
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    class WuYiweixin
    {
        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="context"></param>
        /// <param name="orderID"></param>
        /// <param name="money"></param>
        internal void BuyPost(HttpContext context, string orderID, decimal money)
        {
            context.Response.Clear();
            var pay_away = context.Request.Form["pay_away"];
            // The amount is multiplied by 100 and passed through XY.ToInt; this same value goes
            // into both the signed string and the URL.
            money = (decimal)XY.ToInt(money * 100);
            var bank = PayParam.GetPayType(pay_away);
            string CustomerId = app.Setting("WuYi_Name");
            string paySecret = app.Setting("WuYi_Key");
            string pay_url = app.Setting("WuYi_Wpay");
            string returnUrl = app.Setting("WuYi_RetUrl");
            string NoticeUrl = app.Setting("WuYi_backUrl");
            string sp_Message = app.Setting("WuYi_Message");
            string cardno = bank.PayCode;//网银支付格式32；外卡（31）；微信扫码（33）；支付宝扫码（34）；QQ钱包扫码（35）；京东扫码（36）；百度扫码（37）；快捷页面（10）

            // The secret follows backurl with no separator. returnUrl fills noticeurl and
            // NoticeUrl fills backurl in the same way here and in the redirect URL, so the signed
            // and sent values agree.
            var paramStr = string.Format("customerid={0}&sdcustomno={1}&orderAmount={2}&cardno={3}&noticeurl={4}&backurl={5}{6}", CustomerId, orderID, money, cardno, returnUrl, NoticeUrl, paySecret);

            var singStr = XY.MD5(paramStr).ToUpper();
            // mark carries WuYi_Message and is not covered by the signature.
            var di = string.Format("{0}?customerid={1}&sdcustomno={2}&orderAmount={3}&cardno={4}&noticeurl={5}&backurl={6}&sign={7}&mark={8}", pay_url, CustomerId, orderID, money, cardno
            , returnUrl, NoticeUrl, singStr, sp_Message);
            context.Response.Redirect(di);
        }
    }
}
