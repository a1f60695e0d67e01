/*
 * Produces a self-submitting HTML form that posts one order to a payment gateway, in one of three
 * request layouts. BuyPost reads the merchant settings and the posted pay_away, pay_bank, sp_card
 * and sp_password1 fields. With no bank and any pay_away other than the two named codes, it posts
 * card details to the card gateway. With no bank and the alipay code, it posts to the alipay URL;
 * in every other case it posts a bank form to the bank gateway. Each branch signs its fields with
 * XY.MD5 over a string that ends in the key, lower-cases the result, and adds a script that
 * submits the form on load.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
namespace com.ixvavia.modulecontrol
{
    class JunFuTong
    {
        /// <summary>
        /// 君付通支付
        /// </summary>
        /// <param name="context"></param>
        /// <param name="orderID"></param>
        /// <param name="money"></param>
        internal void BuyPost(HttpContext context, string orderType, string orderID, decimal money)
        {
            #region readConfig
            // Clearing first matters because the script below submits document.forms[0], so this
            // form has to be the only one in the body.
            context.Response.Clear();
            string key = app.Setting("junfutong_pay_key");//商户密钥
            string p1_usercode = app.Setting("junfutong_p1_usercode");//商户编码 
            string p4_returnurl = app.Setting("junfutong_p4_returnurl");//商户返回地址 
            string p5_adviceurl = app.Setting("junfutong_p5_adviceurl");//商户后台通知地址 
            string PayUrl = app.Setting("junfutong_bank_url");//银行支付网关
            string jfturl = app.Setting("junfutong_card_url");//点卡支付网关
            string jftaliurl = app.Setting("junfutong_alipay_url");//支付宝接口
            #endregion

            #region Content
            // The order type reaches the gateway only in the card branch, as p3_pid.
            string p3_pid = orderType;
            string p8_cardpws = context.Request.Form["sp_card"];
            string p9_cardpwd = context.Request.Form["sp_password1"];
            string p2_order = orderID;
            string p7_banknum = context.Request.Form["pay_bank"];
            string p5_frpid = context.Request.Form["pay_away"];
            // A 14-digit local timestamp from year to second; it is computed once, so the signed
            // value and the posted p6_ordertime match.
            string p6_ordertime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string p9_products = "";
            string p10_remark = "";
            #endregion

            // Branch choice depends on pay_bank and pay_away: an empty pay_bank with pay_away
            // "junfutongbank" skips both of the first two branches and ends up in the bank form.
            if (string.IsNullOrEmpty(p7_banknum) && p5_frpid != "junfutongbank" && p5_frpid != "junfutongalipay")
            {
                // Signing order is usercode&order&pid&adviceurl&frpid&money&cardno&cardpwd&key;
                // field values go in raw.
                string sqlsign = "{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}";
                string sqlsignStr = string.Format(sqlsign,
                                                   new object[] { p1_usercode, p2_order, p3_pid, 
                                                                      p5_adviceurl, p5_frpid, money.ToString("f2"), p8_cardpws, p9_cardpwd, key  }
                                                 );
                string signmd = XY.MD5(sqlsignStr).ToLower();
                System.Text.StringBuilder sbHtml = new StringBuilder();
                string separator = "\r\n";
                // HtmlAttributeEncode only escapes the markup, and the browser decodes it when
                // submitting, so the gateway receives the same raw text that was signed.
                string from = string.Format(separator + "<input value='{0}' name='p1_usercode' type='hidden'/>", p1_usercode);
                from += string.Format(separator + "<input value='{0}' name='p2_order' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p2_order));
                from += string.Format(separator + "<input value='{0}' name='p3_pid' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p3_pid));
                // Field names differ from the local names here: the advice URL is posted as
                // p4_noticeurl, the card number as p7_cardno, the card password as p8_cardpwd and
                // the sign as p9_sign.
                from += string.Format(separator + "<input value='{0}' name='p4_noticeurl' type='hidden'/>", p5_adviceurl);
                from += string.Format(separator + "<input value='{0}' name='p5_frpid' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p5_frpid));
                from += string.Format(separator + "<input value='{0}' name='p6_money' type='hidden'/>", money.ToString("f2"));
                from += string.Format(separator + "<input value='{0}' name='p7_cardno' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p8_cardpws));
                from += string.Format(separator + "<input value='{0}' name='p8_cardpwd' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p9_cardpwd));
                from += string.Format(separator + "<input value='{0}' name='p9_sign'  type='hidden'/>", signmd);

                string formgo = string.Format("<form id='fompost' name='fompost' method='post' action='{0}'  >", jfturl);
                formgo += from; formgo += separator + "<input type='submit'   value='提交订单' style='display:block;'>"; formgo += "</form>";
                sbHtml.AppendLine(formgo);
                sbHtml.Append("<script type='text/javascript'> document.forms[0].submit();</script>");
                context.Response.Write(sbHtml.ToString());
            }
            else if (string.IsNullOrEmpty(p7_banknum) && p5_frpid == "junfutongalipay")
            {

                // Customer, products and remark are empty but still take part in the sign, which
                // produces consecutive "&&" in the signed text.
                string p6_customer = "";
                string p7_products = "";
                string p8_remark = "";
                string p9_ip = "";
                p9_ip = XY.ClientIp;

                // The last two slots have no separator, so the key follows the client IP directly.
                string sqlsign = "{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}{9}";
                string sqlsignStr = string.Format(sqlsign,
                new object[] { p1_usercode, p2_order, 
                                   money.ToString("f2"), p4_returnurl, p5_adviceurl, p6_customer, p7_products, p8_remark, p9_ip , key });
                string signmd = XY.MD5(sqlsignStr).ToLower();
                string separator = "\r\n";
                string from = string.Format(separator + "<input value='{0}' name='p1_usercode' type='hidden'/>", p1_usercode);
                from += string.Format(separator + "<input value='{0}' name='p2_order' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p2_order));
                from += string.Format(separator + "<input value='{0}' name='p3_money' type='hidden'/>", money.ToString("f2"));
                from += string.Format(separator + "<input value='{0}' name='p4_returnurl' type='hidden'/>", p4_returnurl);
                from += string.Format(separator + "<input value='{0}' name='p5_adviceurl' type='hidden'/>", p5_adviceurl);
                from += string.Format(separator + "<input value='{0}' name='p6_customer' type='hidden'/>", p6_customer);
                from += string.Format(separator + "<input value='{0}' name='p7_products' type='hidden'/>", p7_products);
                from += string.Format(separator + "<input value='{0}' name='p8_remark' type='hidden'/>", p8_remark);
                from += string.Format(separator + "<input value='{0}' name='p9_ip'  type='hidden'/>", HttpUtility.HtmlAttributeEncode(p9_ip));
                from += string.Format(separator + "<input value='{0}' name='p10_sign'  type='hidden'/>", signmd);

                StringBuilder sbHtml = new StringBuilder();
                string formgo = string.Format("<form id='fompost' name='fompost' method='post' action='{0}'  >", jftaliurl);
                formgo += from; formgo += separator + "<input type='submit'   value='提交订单' style='display:block;'>"; formgo += "</form>";
                sbHtml.AppendLine(formgo);
                sbHtml.Append("<script type='text/javascript'> document.forms[0].submit();</script>");
                context.Response.Write(sbHtml.ToString());
            }
            else
            {
                // Bank signing order is
                // usercode&order&money&returnurl&adviceurl&ordertime&banknum&products&remark, with
                // the key appended without a separator.
                string sqlsign = "{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}{9}";
                string sqlsignStr = string.Format(sqlsign,
                new object[] { p1_usercode, p2_order, 
                                   money.ToString("f2"), p4_returnurl, p5_adviceurl, p6_ordertime, p7_banknum, p9_products , p10_remark , key });
                string signmd = XY.MD5(sqlsignStr).ToLower();
                System.Text.StringBuilder sbHtml = new StringBuilder();
                string separator = "\r\n";
                string from = string.Format(separator + "<input value='{0}' name='p1_usercode' type='hidden'/>", p1_usercode);
                from += string.Format(separator + "<input value='{0}' name='p2_order' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p2_order));
                from += string.Format(separator + "<input value='{0}' name='p3_money' type='hidden'/>", money.ToString("f2"));
                from += string.Format(separator + "<input value='{0}' name='p4_returnurl' type='hidden'/>", p4_returnurl);
                from += string.Format(separator + "<input value='{0}' name='p5_adviceurl' type='hidden'/>", p5_adviceurl);
                from += string.Format(separator + "<input value='{0}' name='p6_ordertime' type='hidden'/>", p6_ordertime);
                from += string.Format(separator + "<input value='{0}' name='p7_banknum' type='hidden'/>", HttpUtility.HtmlAttributeEncode(p7_banknum));
                // The sign is posted as p8_sign ahead of p9_products and p10_remark, although
                // those two fields are part of the signed text.
                from += string.Format(separator + "<input value='{0}' name='p8_sign' type='hidden'/>", signmd);
                from += string.Format(separator + "<input value='{0}' name='p9_products'  type='hidden'/>", p9_products);
                from += string.Format(separator + "<input value='{0}' name='p10_remark'  type='hidden'/>", p10_remark);
                // Bank orders, including "junfutongbank" with no bank chosen, post to the bank
                // gateway setting.
                string formgo = string.Format("<form id='fompost' name='fompost' method='post' action='{0}'  >", PayUrl);
                formgo += from;
                formgo += separator + "<input type='submit'   value='提交订单' style='display:block;'>"; formgo += "</form>";
                sbHtml.AppendLine(formgo);
                sbHtml.Append("<script type='text/javascript'> document.forms[0].submit();</script>");
                context.Response.Write(sbHtml.ToString());
            }
        }
    }
}
