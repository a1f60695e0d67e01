/*
 * Builds an Alipay direct-pay request for one order and writes it straight into the HTTP response.
 * BuyPost clears the response and reads the chosen pay method and bank code from the posted form.
 * It then fills a sorted parameter dictionary with the merchant identity from Com.Alipay.Config,
 * the callback URLs from settings, the order number and the amount. Com.Alipay.Submit.BuildRequest
 * turns that dictionary into HTML, which is written out as the whole reply.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Com.Alipay;
using System.Web.UI;
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    class Alipay_bank
    {
        /// <summary>
        /// 支付宝接口,这里段写接口信息
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="money"></param>
        /// 
        internal void BuyPost(HttpContext context, string orderID, decimal money)
        {
            // Clears anything already buffered, so the body holds only the request HTML written at
            // the end.
            context.Response.Clear();
            #region 取明细
            string payAway = context.Request.Form["pay_away"];//得到支付方式的编码
            string bankWay = context.Request.Form["pay_bank"];//得到银行的编码
            // Sent as payment_type below.
            string token = "1";
            string defaultbank = bankWay;//这个是银行编码
            PayParam.PayInfo payinfo = PayParam.GetPayType(payAway);//得到支付方式接口URL
            string alipay_bank_seller_email = app.Setting("alipay_bank_seller_email");
            string alipay_bank_partner = app.Setting("alipay_bank_partner");
            string alipay_bank_key = app.Setting("alipay_bank_key");
            string alipay_bank_sign_type = app.Setting("alipay_bank_sign_type");
            string alipay_bank_gateway_new = app.Setting("alipay_bank_gateway_new");
            string alipay_bank_subject = app.Setting("alipay_bank_subject");
            string alipay_bank_body = app.Setting("alipay_bank_body");
            string alipay_bank_input_charset = app.Setting("alipay_bank_input_charset");
            string alipay_bank_return_url = app.Setting("alipay_bank_return_url");
            string alipay_bank_notify_url = app.Setting("alipay_bank_notify_url");
            string paymethod = "bankPay";
            #endregion

            // Keeps the parameters ordered by key, and that is the order BuildRequest receives;
            // Add throws on a repeated key, so each key is added exactly once here.
            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
            sParaTemp.Add("partner", Com.Alipay.Config.Partner);//交易成功后登录支付宝账户可查看银行支付的卖家账户
            sParaTemp.Add("seller_email", Com.Alipay.Config.Seller_email);
            sParaTemp.Add("_input_charset", Com.Alipay.Config.Input_charset.ToLower());//商户的网站编码
            sParaTemp.Add("service", "create_direct_pay_by_user");//支付宝网关的服务功能，不要修改
            sParaTemp.Add("payment_type", token);//对应支付产品种类编号，不要修改
            sParaTemp.Add("notify_url", app.Setting("alipay_bank_notify_url"));//通知页面集成时非常重要的一个地址
            sParaTemp.Add("return_url", app.Setting("alipay_bank_return_url"));//支付完成后跳转到的商户的页面
            sParaTemp.Add("out_trade_no", orderID);//外部交易号,不能重复
            sParaTemp.Add("subject", alipay_bank_subject);//subject对支付的描述，可通过修改[预设的支付描述]，简单介绍交易的信息
            // Two fixed decimals, so 12.5 is sent as "12.50" and 100 as "100.00".
            sParaTemp.Add("total_fee", money.ToString("f2"));//交易金额
            sParaTemp.Add("body", alipay_bank_body);//body对支付的描述，可通过修改[预设的支付描述]，简单介绍交易的信息
            sParaTemp.Add("paymethod", paymethod);//如果你在接口里传一个支付平台，则买家只能使用该平台来付款，如果不传，则为购买时自由选择，目前该接口支持银行直连paybank，支付宝余额直接付款balance，借用卖家账户付款directPay，网银支付bankPay,如果不想默认使用卡通，请设置defaultpay的value = directPay
            sParaTemp.Add("defaultbank", defaultbank);//自由选择是指用户在购买时有权选择更方便的支付平台，而默认则是您自己安排一个默认的支付平台。本参数配合paymethod参数一起使用，只有在设定了自由选择的情况下预设才会生效。例如：paymethod="bankPay"，defaultbank="CMB" 此次支付将使用招行网银付款，支付宝的首页将会显示执有招商一卡通的用户登录它的账户付款

            // The "get" argument and the button caption are passed through as they are; the
            // returned string is written to the client unchanged.
            string sHtmlText = Com.Alipay.Submit.BuildRequest(sParaTemp, "get", "确认");
            context.Response.Write(sHtmlText);

        }
    }
}
