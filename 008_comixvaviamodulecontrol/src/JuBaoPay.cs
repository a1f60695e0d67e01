/*
 * Builds an encrypted payment request from an order and configuration settings, using parameters
 * loaded from an ini file. It then replaces the response with a self-submitting HTML form that
 * posts the message, signature and payMethod to the configured URL.
 */
namespace com.ixvavia.modulecontrol
{
    using com.jubaopay.Util;
    using com.ixvavia.model;
    using System;
    using System.Collections.Generic;
    using System.Web;

    internal class JuBaoPay
    {
        internal void Pay(HttpContext context, com.ixvavia.model.xy_order order)
        {
            JubaoPay pay = new JubaoPay(context.Request.MapPath("/config/X509/jubao/jubaopay.ini"));
            pay.setEncrypt("partnerid", app.Setting("pay_jubao_partnerid"));
            pay.setEncrypt("payid", order.OrderId);
            // Formatted with two decimals, e.g. 12.5 becomes "12.50".
            pay.setEncrypt("amount", order.PayMoney.ToString("F2"));
            pay.setEncrypt("payerName", "admin");
            pay.setEncrypt("goodsName", app.Setting("pay_jubao_pname"));
            pay.setEncrypt("remark", app.Setting("pay_jubao_remark"));
            pay.setEncrypt("returnURL", app.Setting("pay_jubao_returnURL"));
            pay.setEncrypt("callBackURL", app.Setting("pay_jubao_callBackURL"));
            // The payment method comes from the posted pay_away value with every "jb" removed,
            // e.g. "jbX" becomes "X".
            pay.setEncrypt("payMethod", context.Request.Params["pay_away"].Replace("jb", ""));
            // Called after all fields are set; Message, Signature and PayMethod are read only
            // afterwards.
            pay.interpret();
            JubaoPay pay2 = pay;
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("message", pay.Message);
            dictionary.Add("signature", pay.Signature);
            dictionary.Add("payMethod", pay.PayMethod);
            Dictionary<string, string> dictionary2 = dictionary;
            string str = "<form action='" + app.Setting("pay_jubao_posturl") + "' method='POST' id='jubaopay' name='jubaopay' >\r\n";
            foreach (KeyValuePair<string, string> pair in dictionary2)
            {
                str = str + string.Format("<input type=hidden name='{0}' value='{1}'/>\r\n", pair.Key, pair.Value);
            }
            str = str + "<input value='提交' type='submit' ></form>";
            str = str + "<script>document.forms['jubaopay'].submit();</script>";

            // Clearing drops any buffered output, so the client receives only the form; End stops
            // further page processing.
            context.Response.Clear();
            context.Response.Write(str);
            context.Response.End();
        }
    }
}
