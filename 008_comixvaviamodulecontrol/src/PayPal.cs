using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    class PayPal
    {
        internal void PayPalGame(HttpContext context, string order_id, int money)
        {
            var postUrl = app.Setting("paypal_post_url");
            #region 支持多种货币付款
            #region 注释
            //支持多种货币付款 
            //https://developer.paypal.com/webapps/developer/docs/classic/paypal-payments-standard/ht_payment-preferences/  
            //CNY: Use 'CNY' for Chinese Yuan.
            //AUD: Use 'AUD' for Australian dollars.
            //CAD: Use 'CAD' for Canadian dollars.
            //CZK: Use 'CZK' for Czech Koruna.
            //DKK: Use 'DKK' for Danish Krone.
            //EUR: Use 'EUR' for Euros.
            //HKD: Use 'HKD' for Hong Kong dollars.
            //HUF: Use 'HUF' for Hungarian Forint. You can receive payments in Hungarian Forint only if your PayPal account is based in Czech Republic or Hungary.
            //ILS: Use 'ILS' for Israeli New Shekel.
            //JPY: Use 'JPY' for Japanese Yen.
            //MYR: Use 'MYR' for Malaysian Ringgit. You can receive payments in Malaysian Ringgit only if your PayPal account is based in Malaysia.
            //MXN: Use 'MXN' for Mexican Peso.
            //NOK: Use 'NOK' for Norwegian Krone.
            //NZD: Use 'NZD' for New Zealand dollars.
            //PHP: Use 'PHP' for Philippine Pesos.
            //PLN: Use 'PLN' for Polish Zloty.
            //GBP: Use 'GBP' for Pound Sterling.
            //SGD: Use 'SGD' for Singapore dollars.
            //SEK: Use 'SEK' for Swedish Krona.
            //CHF: Use 'CHF' for Swiss Franc.
            //TWD: Use 'TWD' for Taiwan dollars.
            //THB: Use 'THB' for Thai Baht.
            //TRY: Use 'TRY' for Turkish Lira. You can receive payments in Turkish Lira only if your PayPal account listS Turkey as your country.
            //USD: Use 'USD' for U.S. dollars.
            #endregion
            string currency_code = "CNY";//currency_code: Use 'CNY' for Chinese Yuan.

            if (!string.IsNullOrEmpty(context.Request.Params["currency_code"]) && !string.IsNullOrEmpty(app.Setting("curr_na_" + context.Request.Params["currency_code"]))) currency_code = context.Request.Params["currency_code"];
            OrderManage om = new OrderManage();
            if (order_id.StartsWith("SON"))
            {
                var so = om.GetStationOrder(order_id.Substring(3));
                //记录支付使用的币种
                so.CurrCode = currency_code;
                om.Update(so);
            }
            else
            {
                var order = om.GetOrder(order_id);
                //记录支付使用的币种
                order.CurrCode = currency_code;
                om.Update(order);
            }
            #endregion
            Dictionary<string, string> p = new Dictionary<string, string>();
            p.Add("business", app.Setting("paypal_business"));
            p.Add("notify_url", app.Setting("paypal_notify_url"));
            p.Add("return", app.Setting("paypal_return"));
            p.Add("cmd", "_xclick");
            p.Add("item_name", order_id);
            decimal rate;
            p.Add("amount", "" + (decimal.TryParse(app.Setting("curr_na_" + currency_code), out rate) ? decimal.Round(money * rate, 2) : money));
            p.Add("currency_code", currency_code);
            p.Add("pp_txn_id", order_id);
            p.Add("invoice", order_id);
            p.Add("item_number", order_id);
            p.Add("cpp_header_image", "");
            p.Add("cn", "Please enter brief details, phone number and account information.");
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<form id='paypal' name='paypal' action='" + HttpUtility.HtmlAttributeEncode(postUrl) + "' method='post'>");
            foreach (var v in p)
            {
                sb.AppendLine("<input type='hidden' name='" + HttpUtility.HtmlAttributeEncode(v.Key) + "' value='" + HttpUtility.HtmlAttributeEncode(v.Value) + "'/>");
            }
            sb.AppendLine("<input type='submit' value='submit' style='display:block;'></form>");
            sb.Append("<script>document.forms['paypal'].submit();</script>");
            try
            {
                context.Response.ContentType = "text/html";
                context.Response.Write(sb);
                context.Response.End();
            }
            catch (System.Threading.ThreadAbortException) { }
        }
    }
}
