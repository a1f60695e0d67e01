/*
 * Starts a WeChat Pay native (scan-to-pay) order. BuyPost signs the order fields with the merchant
 * key and posts them as XML to the configured URL. It reads code_url from the reply, renders it as
 * a QR code JPEG in a per-day upload folder, and writes that image's site path as the whole
 * response. RequestUrl is a separate helper that POSTs a UTF-8 text/xml body and returns the reply
 * text, or "-999" when data is null.
 */
using System;
using System.Text;
using com.ixvavia.business;
using com.ixvavia.business.View.Account;
using System.IO;
using System.Web;
using com.ixvavia.model;
using System.Web.SessionState;
using com.ixvavia.business.CallBack;
using System.Security.Cryptography;
using System.Web.Mail;
using System.Net;
using System.Xml;
using ThoughtWorks.QRCode.Codec;
using System.Drawing.Imaging;

namespace com.ixvavia.modulecontrol
{
    class WeiXin
    {
        /// <summary>
        /// 微信支付扫码支付
        /// </summary>
        internal void BuyPost(HttpContext context, string orderID, decimal money)
        {
            try
            {
                context.Response.Clear();
                string apiKey = app.Setting("weixin_seller_key");  //商户秘钥
                string appid = app.Setting("weixin_seller_appid");  //应用APPID
                string mch_id = app.Setting("weixin_seller_mch_id");  //商户ID
                string out_trade_no = orderID;  //订单编号
                string body = app.Setting("weixin_seller_body");  //主题
                string _body = body;
                // The amount is sent in hundredths with no decimals, so 12.34 becomes "1234".
                string total_fee = (money * 100).ToString("0");  //订单金额,以分为单位
                string notify_url = app.Setting("weixin_seller_notify_url");      //回调地址
                string trade_type = "NATIVE";       //交易类型为扫码
                string spbill_create_ip = XY.ClientIp; //客户端IP
                string noncestr = System.Guid.NewGuid().ToString().Replace("-", ""); //生成随机字符串
                //组装签名数据
                var str = string.Format(
                    @"appid={0}&body={1}&mch_id={2}&nonce_str={3}&notify_url={4}&out_trade_no={5}&spbill_create_ip={6}&total_fee={7}&trade_type={8}&key={9}",
                    appid, _body, mch_id, noncestr, notify_url, out_trade_no,
                    spbill_create_ip, total_fee, trade_type, apiKey);  // 加入apikey作加密
                var md5Str = XY.MD5(str).ToLower(); // MD5签名
                //组装XML
                var sb = new StringBuilder();
                string _n = "\r\n";
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml>");
                sb.AppendFormat(_n + "<appid>{0}</appid>", appid);
                sb.AppendFormat(_n + "<mch_id>{0}</mch_id>", mch_id);
                sb.AppendFormat(_n + "<nonce_str>{0}</nonce_str>", noncestr);
                sb.AppendFormat(_n + "<body>{0}</body>", _body);
                sb.AppendFormat(_n + "<out_trade_no>{0}</out_trade_no>", out_trade_no);
                sb.AppendFormat(_n + "<total_fee>{0}</total_fee>", total_fee);
                sb.AppendFormat(_n + "<spbill_create_ip>{0}</spbill_create_ip>", spbill_create_ip);
                sb.AppendFormat(_n + "<notify_url>{0}</notify_url>", notify_url);
                sb.AppendFormat(_n + "<trade_type>{0}</trade_type>", trade_type);
                sb.AppendFormat(_n + "<sign>{0}</sign>", md5Str);
                sb.Append("</xml>");
                var paramXml = sb.ToString();
                Log.Debug("wxp:开启请求");
                Log.Debug("wxp:请求的XML:" + paramXml);
                var rep = XY.GetUrlByWebClient(app.Setting("weixin_seller_posturl"), paramXml);
                Log.Debug("wxp:回执" + rep);
                var xDoc = new XmlDocument();
                // With no resolver, external entities or DTDs named in the reply are not fetched
                // while it is parsed.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(rep);
                // If the reply has no code_url, xNode is null, and the next line throws into the
                // catch, which leaves the cleared response empty.
                var xNode = xDoc.SelectSingleNode("/xml/code_url");

                //返回的二维码字符串
                var strUr = xNode.InnerText;

                var qrEncoder = new QRCodeEncoder();     //创建二维码生成类
                var img = qrEncoder.Encode(strUr);   //调用方法生成二维码

                // The file name is the MD5 of the code URL, so the same URL always maps to the
                // same file name and is saved over it.
                string QrCode = XY.MD5(strUr) + ".jpg";
                // Images go into a folder named after the current day, which is created on first
                // use.
                string dir = context.Request.MapPath("/upload/tamp/wx/" +
                    XY.NowTime.ToString("yyyyMMdd") + "/");
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    img.Save(Path.Combine(dir, QrCode), ImageFormat.Jpeg);

                context.Response.Write("/upload/tamp/wx/" + XY.NowTime.ToString("yyyyMMdd") + "/" + QrCode);
            }
            catch(Exception ex)
            {
                Log.Debug("wxp:" + ex.StackTrace);
            }
        }

        public string RequestUrl(string url, string data)
        {
            var req = System.Net.WebRequest.Create(url);
            req.Method = "post";
            req.ContentType = "text/xml";
            req.Headers.Add("charset:utf-8");
            Encoding _encod = System.Text.Encoding.GetEncoding("utf-8");

            if (data != null)
            {
                var _arry = _encod.GetBytes(data);
                // ContentLength is set from the byte count before writing, because the request
                // stream must match the declared length.
                req.ContentLength = _arry.Length;

                var stream = req.GetRequestStream();
                stream.Write(_arry, 0, _arry.Length);
                stream.Close();
                StreamReader SR = new StreamReader(req.GetResponse().GetResponseStream());
                var str = SR.ReadToEnd();
                SR.Close();
                return str;
            }
            else
                return "-999";
        }
    }
}
