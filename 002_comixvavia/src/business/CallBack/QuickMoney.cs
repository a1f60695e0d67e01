/*
 * Builds signed payment requests for a gateway configured under the "bill99" paths and verifies
 * the signed return calls it sends back. InitParam joins the request fields into a name=value
 * string with appendParam, signs the SHA-1 hash of that string with the RSA private key from a PFX
 * certificate, and returns an HTML form that auto-posts the fields plus the Base64 signature to
 * the configured URL. InitCall rebuilds a string the same way from the returned query fields and
 * checks the Base64 signMsg against the public key in a .cer file. A verified call with payResult
 * "10" is credited as a platform-currency order when the id starts with "SON", or as a game order
 * otherwise, and the outcome is shown through CallBackHelp.ShowResults. Both directions rely on
 * appendParam dropping empty fields, so changing the field order or the empty-field rule changes
 * the signed bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;
namespace com.ixvavia.business.CallBack
{
    public class QuickMoney
    {
        /// <summary>
        /// Adds one name=value pair to a query-style string and skips pairs whose value is empty.
        /// Traced: ("", "a", "1") gives "a=1"; ("a=1", "b", "") stays "a=1"; ("a=1", "b", "2")
        /// gives "a=1&amp;b=2". A null value is not equal to "", so it is appended as "b=" with
        /// nothing after the sign.
        /// </summary>
        private string appendParam(string returnStr, string paramId, string paramValue)
        {
            if (returnStr != "")
            {
                if (paramValue != "")
                {
                    returnStr += "&" + paramId + "=" + paramValue;
                }
            }
            else
            {

                if (paramValue != "")
                {
                    returnStr = paramId + "=" + paramValue;
                }
            }

            return returnStr;
        }
        /// <summary>
        /// Turns each pair into one hidden input line, in the dictionary's enumeration order; keys
        /// and values go into the markup as they stand.
        /// </summary>
        private string CreateForm(Dictionary<string, string> parm)
        {
            string form = "<input type='hidden' name='{0}' value='{1}' />";
            string a = "";
            foreach (var i in parm)
            {
                a += string.Format(form, i.Key, i.Value) + "\r\n";
            }
            return a;
        }
        /// <summary>
        /// Returns the auto-submitting form HTML on success. If the certificate file is missing,
        /// its password is rejected or it has expired, a short error text is returned in place of
        /// the HTML, so the caller always receives a single string.
        /// </summary>
        public string InitParam(string orderId, string orderMoney, string payType, string bankId, string pid, string pageUrl, string bgUrl)
        {
            // Removing the decimal point turns "10.00" into "1000", so the value sent depends on
            // how many decimal digits the caller includes.
            orderMoney = orderMoney.Replace(".", "");
            //1、字符集。1代表UTF-8、2代表GBK、3代表gb2312<必填>
            string inputCharset = "1";

            //2、人名币 1 
            string language = "1";

            //3、版本号 v2.0
            string version = "v2.0";

            //4、 签名类型 4代表以PKI方式
            string signType = "4";

            //5、 商户账户
            string merchantAcctId = pid;

            //6、 付款人姓名
            string payerName = "";

            //7、付款方联系类型
            string payerContactType = "";

            //8、付款方联系方式
            string payerContact = "";

            //11、 订单提交时间
            string orderTime = DateTime.Now.ToString("yyyyMMddHHmmss");

            //12、 商品名称
            string productName = "";

            //13、 商品数量
            string productNum = "";

            //14、 商品代码
            string productId = "";

            //15、 商品描述
            string productDesc = "";

            //16、 扩展字段1
            string ext1 = "";

            //17、 扩展字段2
            string ext2 = "";

            // Read from application settings and used only as the form action below.
            string postUrl = app.Setting("qm_post_url");

            //18、 防钓鱼IP
            string redoFlag = "";

            //19、 人民币网关账号
            pid = "";
            //签名数据
            String signature = "";
            // The signed string is built in a fixed field order, and appendParam leaves out every
            // empty field. With the blank defaults above, it holds only inputCharset, the two
            // URLs, version, language, signType, merchantAcctId, orderId, orderAmount, orderTime
            // and payType, each only when set. pid was cleared just above, so the caller's value
            // appears only as merchantAcctId.
            String inputCharsetSource = "";
            inputCharsetSource = appendParam(inputCharsetSource, "inputCharset", inputCharset);
            inputCharsetSource = appendParam(inputCharsetSource, "pageUrl", pageUrl);
            inputCharsetSource = appendParam(inputCharsetSource, "bgUrl", bgUrl);
            inputCharsetSource = appendParam(inputCharsetSource, "version", version);
            inputCharsetSource = appendParam(inputCharsetSource, "language", language);
            inputCharsetSource = appendParam(inputCharsetSource, "signType", signType);
            inputCharsetSource = appendParam(inputCharsetSource, "merchantAcctId", merchantAcctId);
            inputCharsetSource = appendParam(inputCharsetSource, "payerName", payerName);
            inputCharsetSource = appendParam(inputCharsetSource, "payerContactType", payerContactType);
            inputCharsetSource = appendParam(inputCharsetSource, "payerContact", payerContact);
            inputCharsetSource = appendParam(inputCharsetSource, "orderId", orderId);
            inputCharsetSource = appendParam(inputCharsetSource, "orderAmount", orderMoney);
            inputCharsetSource = appendParam(inputCharsetSource, "orderTime", orderTime);
            inputCharsetSource = appendParam(inputCharsetSource, "productName", productName);
            inputCharsetSource = appendParam(inputCharsetSource, "productNum", productNum);
            inputCharsetSource = appendParam(inputCharsetSource, "productId", productId);
            inputCharsetSource = appendParam(inputCharsetSource, "productDesc", productDesc);
            inputCharsetSource = appendParam(inputCharsetSource, "ext1", ext1);
            inputCharsetSource = appendParam(inputCharsetSource, "ext2", ext2);
            inputCharsetSource = appendParam(inputCharsetSource, "payType", payType);
            inputCharsetSource = appendParam(inputCharsetSource, "redoFlag", redoFlag);
            inputCharsetSource = appendParam(inputCharsetSource, "pid", pid);

            // The UTF-8 bytes of this string are what gets hashed and signed.
            byte[] source = Encoding.UTF8.GetBytes(inputCharsetSource);
            X509Certificate2 cert = null;
            try
            {
                // The password comes from the qm_post_pwd setting, and MachineKeySet places the
                // imported private key in the machine key store rather than the user's.
                cert = new X509Certificate2(HttpContext.Current.Server.MapPath("/config/bill99/99bill-rsa.pfx"), app.Setting("qm_post_pwd") , X509KeyStorageFlags.MachineKeySet);
            }
            catch (FileNotFoundException)
            {
                return "证书不存在";
            }
            catch (CryptographicException)
            {
                return "证书密码不正确";
            }
            // An expired certificate stops the request before any signing.
            if (cert.NotAfter < DateTime.Now) return "证书已过期";
            RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;
            RSAPKCS1SignatureFormatter formater = new RSAPKCS1SignatureFormatter(key);
            // Tells the formatter that the digest it receives is SHA-1, so the value passed to
            // CreateSignature must be the SHA-1 of the source bytes, as computed below.
            formater.SetHashAlgorithm("SHA1");
            SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
            byte[] signData = sha.ComputeHash(source);
            // The PKCS#1 signature bytes are Base64-encoded and posted as signMsg; the trailing
            // ToString leaves the string unchanged.
            signature = Convert.ToBase64String(formater.CreateSignature(signData)).ToString();

            // The posted fields differ from the signed ones: bankId is posted but was never part
            // of the signed string, and payerContact is not posted. Empty fields are posted as
            // empty inputs even though the signature leaves them out. Dictionary.Add throws on a
            // repeated key, so each name appears once.
            Dictionary<string, string> sd = new Dictionary<string, string>();
            sd.Add("inputCharset", inputCharset);
            sd.Add("pageUrl", pageUrl);
            sd.Add("bgUrl", bgUrl);
            sd.Add("version", version);
            sd.Add("language", language);
            sd.Add("signType", signType);
            sd.Add("merchantAcctId", merchantAcctId);
            sd.Add("payerName", payerName);
            sd.Add("payerContactType", payerContactType);
            sd.Add("orderId", orderId);
            sd.Add("orderAmount", orderMoney);
            sd.Add("orderTime", orderTime);
            sd.Add("productName", productName);
            sd.Add("productNum", productNum);
            sd.Add("productId", productId);
            sd.Add("productDesc", productDesc);
            sd.Add("ext1", ext1);
            sd.Add("ext2", ext2);
            sd.Add("payType", payType);
            sd.Add("bankId", bankId);
            sd.Add("redoFlag", redoFlag);
            sd.Add("pid", pid);
            sd.Add("signMsg", signature);
            // The form id "bill99" is what the inline script below uses to submit the form as soon
            // as the page loads; the submit button is there for pages where scripts do not run.
            string fm = string.Format("<form action='" + postUrl + "' method='POST' id='bill99' >", new object[0]);
            fm += CreateForm(sd);
            fm += "<input value='提交' type='submit' >";
            fm += "</form>";
            fm += "<script>document.forms['bill99'].submit();</script>";
            return fm;
        }
        /// <summary>
        /// Handles the return call, reading every field from the query string rather than the form
        /// body. The verification string uses its own field order, from merchantAcctId through
        /// errCode, and leaves out signMsg itself.
        /// </summary>
        public void InitCall(HttpRequest Request, HttpResponse Response)
        {
            string merchantAcctId = Request.QueryString["merchantAcctId"].ToString();
            string version = Request.QueryString["version"].ToString();
            string language = Request.QueryString["language"].ToString();
            string signType = Request.QueryString["signType"].ToString();
            string payType = Request.QueryString["payType"].ToString();
            string bankId = Request.QueryString["bankId"].ToString();
            string orderId = Request.QueryString["orderId"].ToString();
            string orderTime = Request.QueryString["orderTime"].ToString();
            string orderAmount = Request.QueryString["orderAmount"].ToString();
            string dealId = Request.QueryString["dealId"].ToString();
            string bankDealId = Request.QueryString["bankDealId"].ToString();
            string dealTime = Request.QueryString["dealTime"].ToString();
            string payAmount = Request.QueryString["payAmount"].ToString();
            string fee = Request.QueryString["fee"].ToString();
            string ext1 = Request.QueryString["ext1"].ToString();
            string ext2 = Request.QueryString["ext2"].ToString();
            string payResult = Request.QueryString["payResult"].ToString();
            string errCode = Request.QueryString["errCode"].ToString();
            string signMsg = Request.QueryString["signMsg"].ToString();

            string merchantSignMsgVal = "";
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "merchantAcctId", merchantAcctId);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "version", version);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "language", language);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "signType", signType);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "payType", payType);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "bankId", bankId);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "orderId", orderId);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "orderTime", orderTime);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "orderAmount", orderAmount);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "dealId", dealId);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "bankDealId", bankDealId);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "dealTime", dealTime);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "payAmount", payAmount);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "fee", fee);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "ext1", ext1);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "ext2", ext2);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "payResult", payResult);
            merchantSignMsgVal = appendParam(merchantSignMsgVal, "errCode", errCode);

            byte[] v1 = Encoding.UTF8.GetBytes(merchantSignMsgVal); //这是签名数据
            // signMsg arrives Base64-encoded; text that is not valid Base64 makes FromBase64String
            // throw FormatException before any check takes place.
            byte[] v2 = Convert.FromBase64String(signMsg);

            // The public certificate is loaded with an empty password, and only its public key is
            // used.
            X509Certificate2 cert = new X509Certificate2(Request.MapPath("/config/bill99/99bill.cert.cer"), "");
            RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PublicKey.Key;
            // Exports the public parameters as a CSP blob and imports them back into the same
            // provider before the provider goes to the deformatter.
            key.ImportCspBlob(key.ExportCspBlob(false));
            RSAPKCS1SignatureDeformatter f = new RSAPKCS1SignatureDeformatter(key);
            f.SetHashAlgorithm("SHA1");
            byte[] v3;

            SHA1CryptoServiceProvider sh = new SHA1CryptoServiceProvider();
            // The SHA-1 digest of the rebuilt string is checked against signMsg. Any change to a
            // signed value, including a value turning empty or non-empty, changes this digest.
            v3 = sh.ComputeHash(v1);

            Dictionary<string, string> d = new Dictionary<string, string>();
            // A failed signature check reports "签名失败" without looking at payResult or the order.
            if (f.VerifySignature(v3, v2))
            {
                // Only payResult "10" leads to crediting; any other value reports a payment
                // failure and leaves the order untouched.
                if (payResult == "10")
                {
                    OrderManage order = new OrderManage();
                    string msg = "";
                    // "SON88" reads station order "88", while ids without the prefix are game
                    // orders looked up whole.
                    if (orderId.StartsWith("SON"))
                    {
                        model.xy_stationOrder sOrder = order.Get_S_Order(orderId.Substring(3));
                        msg = new StationCurrency().PayStation(order, sOrder, Request, Response);
                        Log.Info("alipay:平台币充值到系统:" + msg);
                    }
                    else
                    {
                        model.xy_order o = order.GetOrder(orderId);
                        msg = new PayGame().GamePay(order, o, Request, Response);
                    }
                    // "200" from either helper is the only success value.
                    if (msg == "200")
                    {
                        d.Add("pay", "on");
                        // The page receives the id without its "SON" prefix, and isgame tells it
                        // the kind of order: "order" for platform currency, "game" otherwise.
                        d.Add("orderid", orderId.StartsWith("SON") ? orderId.Substring(3) : orderId);
                        d.Add("msg", "充值成功");
                        d.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(Response, d);
                    }
                    else
                    {
                        d.Add("pay", "off");
                        d.Add("msg", "游戏支付失败");
                        d.Add("orderid", Request.QueryString["out_trade_no"]);
                        d.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                        CallBackHelp.ShowResults(Response, d);
                    }
                }
                else
                {
                    d.Add("pay", "off");
                    d.Add("msg", "支付失败");
                    d.Add("orderid", Request.QueryString["out_trade_no"]);
                    d.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                    CallBackHelp.ShowResults(Response, d);
                }
            }
            else
            {
                d.Add("pay", "off");
                d.Add("msg", "签名失败");
                d.Add("orderid", Request.QueryString["out_trade_no"]);
                d.Add("isgame", orderId.StartsWith("SON") ? "order" : "game");
                CallBackHelp.ShowResults(Response, d);

            }
        }
    }
}
