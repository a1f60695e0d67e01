/*
 * Sends the user to a configured WeChat or QQ scan-pay page, appending the order number, the
 * amount in hundredths, a channel code, the callback URLs and a signature built with the
 * configured key.
 */
using System;
using System.Web;
using com.ixvavia.business;
using com.ixvavia.model;

namespace com.ixvavia.modulecontrol
{
    class zhifuka_51_weixin
    {
        internal void Pay(HttpContext context, xy_order order)
        {
            var key = app.Setting("pay_51wx_key");
            var payid = app.Setting("pay_51wx_tid");
            var noticeurl = app.Setting("pay_51wx_noticeurl");
            var backurl = app.Setting("pay_51wx_backurl");
            var weixin = app.Setting("pay_51wx_weixin");
            var qq = app.Setting("pay_51wx_qq");

            var PostData = context.Request.Params;

            var cardno = "32"; //微信支付 类型
            // A cardno of "qq" switches the channel code and the base URL to the QQ setting.
            if (PostData["cardno"] == "qq")
            {
                cardno = "36";
                weixin = qq;
            }
            // The trailing "?" lets the parameters be appended directly.
            if (!weixin.EndsWith("?")) { weixin = weixin + "?"; }//微信链接补充

            var sdcustomno = order.OrderId;
            // The int cast truncates: 12.345 gives 1234.5, then 1234.
            var orderamount = ((int)(order.PayMoney * 100)).ToString("f0");
            var paytype = cardno;
            var signString = "";
            var mark = "ixvavia";
            var remarks = "";

            var paramStr = String.Format("customerid={0}&sdcustomno={1}&orderAmount={2}&cardno={3}&noticeurl={4}&backurl={5}",
                payid, sdcustomno, orderamount, paytype, noticeurl, backurl);

            signString = XY.MD5(paramStr + key);//进行MD5加密

            // mark and remarks follow the sign and are not part of the signed string.
            var url_add = paramStr + "&sign=" + signString + "&mark=" + mark + "&remarks=" + remarks;

            weixin = weixin + url_add;

            context.Response.Redirect(weixin); //跳转扫码支付页面
        }
    }
}
