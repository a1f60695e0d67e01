/*
 * Handles prepaid-card payments through an external card gateway in two phases. Pay first checks
 * the card number, password and whole-unit amount with the gateway's verification endpoint through
 * IsSuccessCard. It then submits the charge with SZX.AnnulCard and writes the immediate outcome
 * through CallBackHelp.ShowResults. CallBack later receives the gateway's result, checks it with
 * SZX.VerifyCallback and routes the order by its number: numbers starting with "SON" go to
 * platform-currency top-up and the rest go to game payment. The gateway receives "SUCCESS" only
 * when that routed step returns "200".
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Generic;
using com.yeepay.Utils;
using com.yeepay.cmbn;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View;
using com.ixvavia.business.Control;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.business.CallBack
{
    public class YeeCardServer
    {
        /// <summary>
        /// 调用易宝卡密服务器
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="payMoney"></param>
        /// <param name="Request"></param>
        /// <param name="pay_away"></param>
        /// <param name="Response"></param>
        public void Pay(string orderId, decimal payMoney, HttpRequest Request, PayParam.PayInfo pay_away, HttpResponse Response)
        {
            // 请求参数
            string p2_order, p3_amt, p4_verifyAmt, p5_merchantNo, p6_merchantName, p8_urlInfo, pb_orderType, pim_orderAmt, p14_cardNo, p15_password, pd_FrpId, p18_cardNum, p30_cardBrand, pzp_loginName;
                        
            // The amount formatted without decimals, e.g. 50.00 becomes "50". The same string goes
            // into the verification signature and into the submitted order amount, so both steps
            // see one value.
            string intMoney = payMoney.ToString("f0");

            // 卡密码
            string password = Request.Form["sp_password1"];

            // 卡号
            string cardno = Request.Form["sp_card"];

            // One payload dictionary serves every outcome. Each branch fills the pay, msg and
            // orderid keys before it is written out.
            Dictionary<string, string> error = new Dictionary<string, string>();

            bool isSuccess = IsSuccessCard(cardno, password, intMoney);
            Log.Error("卡号验证结果:" + isSuccess + " :" + orderId);
            if (!isSuccess)
            {
                // If the order row exists, a plain-text message is written and Response.End raises
                // ThreadAbortException; the runtime re-raises it after the empty catch. The
                // generic error payload below is therefore reached when the lookup throws (for
                // example, no row to index at [0]) or returns null.
                try
                {
                    connectEngine engine = new connectEngine();
                    // Single quotes in the order id are doubled before it is embedded in the SQL
                    // literal, e.g. A'B is queried as 'A''B'. A null id is sent as an empty
                    // string.
                    cf_order existOrder = engine.GetDatas<cf_order>("select * from cf_order s where s.OrderId = '" + (orderId ?? "").Replace("'", "''") + "'")[0];
                    if (existOrder != null)
                    {
                        Response.Clear();
                        Response.Write("卡号/密码/金额/验证不通过");
                        Response.End();
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                }
                catch (Exception)
                {
                }
                // The failure branch clears the dictionary first and always ends the method here,
                // so no charge is submitted for a card that failed verification.
                Log.Error("卡号验证 进入错误逻辑");
                error.Clear();
                error.Add("pay", "off");
                error.Add("msg", "卡号/密码/金额/验证不通过");
                error.Add("orderid", orderId);
                CallBackHelp.ShowResults(Response, error);
                return;
            }

            Log.Error("卡号验证 进入到正常逻辑");

            // 提交参数处理
            p2_order = orderId;//商戶訂單號 : 必填 ,選填範圍:字母大小寫、數字、-_組合,不超過50位,特別注意不要包含"="
            p3_amt = payMoney.ToString("f2");//支付金額 : 必填 ,請以元為單位
            p4_verifyAmt = "false";//驗證金額標記 : 選填

            p5_merchantNo = app.Setting("yeepay_card_merhant_name");

            p6_merchantName = app.Setting("yeepay_card_merhant_name");//商戶名稱 :選填
            p8_urlInfo = app.Setting("yeepay_card_merhant_name");
            pb_orderType = "ixvavia";//訂單類型
            pim_orderAmt = intMoney;
            p14_cardNo = cardno;
            p15_password = password;
            pd_FrpId = pay_away.PayCode;
            // Each request charges exactly one card.
            p18_cardNum = "1";
            p30_cardBrand = "";
            pzp_loginName = "";

            // Response.End in either branch raises ThreadAbortException. It is caught separately
            // so the general handler does not log a normal end of the request as a submission
            // error.
            try
            {
                // 提交請求到易寶處理
                SZXResult result = SZX.AnnulCard(
                p2_order,
                p3_amt,
                p4_verifyAmt,
                p5_merchantNo,
                p6_merchantName,
                p8_urlInfo,
                app.Setting("yeepay_card_callback_url"),
                pb_orderType,
                pim_orderAmt,
                p14_cardNo,
                p15_password,
                pd_FrpId,
                p18_cardNum,
                p30_cardBrand,
                pzp_loginName
                );
                // Code "1" only reports that the gateway accepted the submission. The message
                // tells the user to wait, pay stays "off", and the charge is settled later through
                // CallBack.
                if (result.R1_Code == "1")
                {
                    error.Add("pay", "off");
                    error.Add("msg", "订单提交成功,请等待扣款");
                    error.Add("orderid", orderId);
                    CallBackHelp.ShowResults(Response, error);
                    Response.End();
                }
                else
                {
                    // Only three codes get a description. Any other code sends an empty msg with
                    // pay "off".
                    string errdesc = "";
                    if (result.R1_Code == "11")
                    {
                        errdesc = "-订单号重复";
                    }
                    else if (result.R1_Code == "7")
                    {
                        errdesc = "-卡密无效";
                    }
                    else if (result.R1_Code == "61")
                    {
                        errdesc = "-账户未开通";
                    }

                    error.Add("pay", "off");
                    error.Add("msg", errdesc);
                    error.Add("orderid", orderId);
                    CallBackHelp.ShowResults(Response, error);
                    Response.End();
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Log.Error("卡密支付提交异常:" + orderId + " " + ex);
                Response.Write("订单提交失败,请稍后重试");
            }
        }

        /// <summary>
        /// 卡号合法有效性验证
        /// </summary>
        /// <param name="cardNo"></param>
        /// <param name="cardPwd"></param>
        /// <param name="cardAmount"></param>
        /// <returns></returns>
        private bool IsSuccessCard(string cardNo, string cardPwd, string cardAmount)
        {
            // Returns true only when the endpoint's reply starts with "S_". Any other text,
            // including an empty reply, counts as a card that failed verification.
            string custId = app.Setting("yeepay_card_merhant_id");
            string url = "https://www.yeepay.com/app-merchant-proxy/chagerCardVerifyType.action";
            // The HMAC covers card number, password, amount and customer number, concatenated in
            // that order and keyed with the merchant key. The query string then carries the same
            // values URL-encoded.
            string hamc = Digest.HmacSign(cardNo + cardPwd + cardAmount + custId, app.Setting("yeepay_card_merhant_key"));
            url += string.Format("?cardNo={0}&cardPwd={1}&cardAmount={2}&hmac={3}&customerNumber={4}",
                            HttpUtility.UrlEncode(cardNo), HttpUtility.UrlEncode(cardPwd), HttpUtility.UrlEncode(cardAmount), HttpUtility.UrlEncode(hamc), HttpUtility.UrlEncode(custId));
            Log.Error("卡号验证:cardNo=" + cardNo + "&cardAmount=" + cardAmount + "&customerNumber=" + custId);
            string result = XY.GetUrlByStream(url, "utf-8");
            Log.Error("卡号验证:" + result);
            if (result.StartsWith("S_"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 易宝卡服务器支付完成的回调信息
        /// </summary>
        /// <param name="Response"></param>
        /// <param name="Request"></param>
        public void CallBack(HttpResponse Response, HttpRequest Request)
        {
            // The raw callback URL is passed to SZX.logURL before verification, so callbacks that
            // fail the check are recorded too.
            SZX.logURL(Request.RawUrl);
            // Every returned field, hmac included, is read from the query string and handed to
            // VerifyCallback. A non-empty ErrMsg in the result is treated as a failed check.
            SZXCallbackResult result = SZX.VerifyCallback(
                FormatQueryString.GetQueryString("r0_Cmd"),
                FormatQueryString.GetQueryString("r1_Code"),
                FormatQueryString.GetQueryString("p1_MerId"),
                FormatQueryString.GetQueryString("p2_Order"),
                FormatQueryString.GetQueryString("p3_Amt"),
                FormatQueryString.GetQueryString("p4_FrpId"),
                FormatQueryString.GetQueryString("p5_CardNo"),
                FormatQueryString.GetQueryString("p6_confirmAmount"),
                FormatQueryString.GetQueryString("p7_realAmount"),
                FormatQueryString.GetQueryString("p8_cardStatus"),
                FormatQueryString.GetQueryString("p9_MP"),
                FormatQueryString.GetQueryString("pb_BalanceAmt"),
                FormatQueryString.GetQueryString("pc_BalanceAct"),
                FormatQueryString.GetQueryString("hmac"));

            if (string.IsNullOrEmpty(result.ErrMsg))
            {
                if (result.R1_Code == "1")
                {
                    OrderManage _order = new OrderManage();

                    string err = "";
                    // 如果支付成功
                    if (result.P2_Order.StartsWith("SON"))
                    {
                        xy_stationOrder order = _order.Get_S_Order(result.P2_Order.Substring(3));
                        err = new StationCurrency().PayStation(_order, order, Request, Response);
                        Log.Info("alipay:平台币充值到系统:" + err);
                    }
                    else
                    {
                        xy_order order = _order.GetOrder(result.P2_Order);
                        err = new PayGame().GamePay(_order, order, Request, Response);
                    }

                    // Only "200" from the routed step is acknowledged with "SUCCESS". A failed
                    // credit, a non-"1" code and a failed verification all write the same
                    // invalid-signature text instead.
                    if (err == "200")
                        Response.Write("SUCCESS");
                    else
                        HmacError(result, Response);
                }
                else
                    HmacError(result, Response);
            }
            else
                HmacError(result, Response);
        }

        // 逻辑计算
        private void Logic(SZXCallbackResult result, HttpResponse Response)
        {
            if (result.R1_Code == "1")
            {
                Response.Write("<BR>非银行卡支付成功");
                Response.Write("<BR>商户订单号:" + result.P2_Order);
            }
            else
            {
                Response.Write("交易失败!");
            }
        }
        // 错误的信息
        private void HmacError(SZXCallbackResult result, HttpResponse Response)
        {
            Response.Write("交易签名无效!");
        }
    }
}
