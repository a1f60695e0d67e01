/*
 * Places a QR-code payment order with an external payment gateway and handles that gateway's
 * result notification. PostPay sends merchant settings, the amount in cents and the order id as a
 * query string. It signs them by joining fixed fields with the configured private key and passing
 * the result through XY.MD5. On response code 200 it renders the returned payment URL as a JPEG QR
 * code in a per-day upload folder and writes the image path back. SynCallBack rebuilds a signature
 * from the notification fields. Only when it matches and payResult is 1 does it route the order to
 * the platform-currency or game payment path, chosen by the order id prefix.
 */
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Web;
using ThoughtWorks.QRCode.Codec;
using System.Drawing;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 神州付-微信
    /// </summary>
    public class ShenzhouFuWeiXin
    {


        /// <summary>
        /// 提交支付
        /// </summary>
        /// <param name="oid">订单号</param>
        /// <param name="moy">支付金额</param>
        public void PostPay(HttpContext context, string oid, decimal moy)
        {
            Dictionary<string, string> _data = new Dictionary<string, string>();

            _data.Add("merId", app.Setting("szf_wx_mxid"));
            _data.Add("returnUrl", app.Setting("szf_wx_returnUrl"));
            var szf_wx_mxprivateKey = app.Setting("szf_wx_mxprivateKey");
            _data.Add("version", "3");
            // The amount is sent in cents with no decimals, so moy 12.50 becomes "1250".
            _data.Add("payMoney", (moy * 100).ToString("f0"));
            _data.Add("orderId", oid);
            _data.Add("verifyType", "1");
            _data.Add("merUserName", "");
            _data.Add("merUserMail", "");
            _data.Add("privateField", "ixvavia");
            // The signature input is seven values in this fixed order followed by the private key,
            // with no separators. merUserName and merUserMail are sent but not covered. md5String
            // is added after this line, so it is not part of its own input.
            string md5s = _data["version"] + _data["merId"] + _data["payMoney"] + _data["orderId"] + _data["returnUrl"] + _data["privateField"] + _data["verifyType"] + szf_wx_mxprivateKey;
            _data.Add("md5String", XY.MD5(md5s));
            string _url_data = "";
            // Each pair is appended as key=value& in the dictionary's enumeration order, leaving a
            // trailing '&'. Values are appended without any encoding.
            foreach (var link in _data)
            {
                _url_data += link.Key + "=" + link.Value + "&";
            }

            Log.Info("神州付:请求开始:http://pay3.shenzhoufu.com/version3/serverconnwxsm/entry.aspx?" + _url_data);
            // The call waits for the gateway's reply. The body is read as JSON into call_json, and
            // its resCode decides the branch below.
            string p = XY.GetUrlByStream("http://pay3.shenzhoufu.com/version3/serverconnwxsm/entry.aspx?" + _url_data, "utf-8");
            var json = XY.JToObject<call_json>(p);
            Log.Info("神州付:返回结果:" + json.resCode);
            // Only code 200 produces a QR image. Every other code goes to the error branch,
            // including codes the switch does not list.
            if (json.resCode == "200")
            {
                //此时返回的是请求地址,根据您业务情况生成二维码提供给玩家,玩家扫描后跳转至神州付进行支付
                QRCodeEncoder qrencoder = new QRCodeEncoder();
                Bitmap bmp = qrencoder.Encode(json.qrCodeUrl);//参数即为二维码的内容
                //生成二维码图片
                string filename = XY.MD5(json.qrCodeUrl) + ".jpg";
                // Images are grouped into one folder per XY.NowTime day, in yyyyMMdd form, and the
                // folder is created on first use.
                string dir = context.Request.MapPath("/upload/tamp/szfwx/" + XY.NowTime.ToString("yyyyMMdd") + "/");
                if (!System.IO.Directory.Exists(dir)) { System.IO.Directory.CreateDirectory(dir); }
                bmp.Save(dir + "\\" + filename, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The reply is the site-relative image path, built from the same date string and
                // file name as the saved file. Response.End stops any further output.
                context.Response.Write("/upload/tamp/szfwx/" + XY.NowTime.ToString("yyyyMMdd") + "/" + filename);
                context.Response.End();
            }
            else
            {
                string msg = "";
                switch (json.resCode)
                {
                    case "101":
                        msg = "md5 验证失败";
                        break;
                    case "106":
                        msg = "系统繁忙，请稍后再试";
                        break;
                    case "902":
                        msg = "商户参数不全";
                        break;
                    case "903":
                        msg = "商户 ID 不存在";
                        break;
                    case "904":
                        msg = "商户没有激活 ";
                        break;
                    case "905":
                        msg = "商户没有使用该接口的权限";
                        break;
                    case "906":
                        msg = "密钥（privateKey）未配置";
                        break;
                    case "907":
                        msg = "DES 密钥未配置";
                        break;
                    case "908":
                        msg = "该笔订单已经处理完成";
                        break;
                    case "909":
                        msg = "该笔订单不符合重复支付的条件";
                        break;
                    case "910":
                        msg = "服务器返回地址，不符合规范";
                        break;
                    case "911":
                        msg = "订单号，不符合规范";
                        break;
                    case "912":
                        msg = "非法订单 ";
                        break;
                    case "917":
                        msg = "参数格式不正确";
                        break;
                }
                // Codes missing from the switch leave msg empty, so the caller sees only "ERR". A
                // success reply is a path starting with '/', so the prefix separates the two
                // cases.
                context.Response.Write("ERR" + msg);
                context.Response.End();
            }
        }
        /// <summary>
        /// Shape of the gateway's JSON reply. PostPay reads only resCode and qrCodeUrl.
        /// </summary>
        private class call_json
        {
            public string resCode;//回调响应码，200 表示成功。下单接口响应码如下：101 md5 验证失败，请检查签名算法是否按照文档要求还有 private key 是否配置正确106 系统繁忙，请稍后再试902 商户参数不全903 商户 ID 不存在904 商户没有激活 905 商户没有使用该接口的权限906 密钥（privateKey）未配置907 DES 密钥未配置 908 该笔订单已经处理完成909 该笔订单不符合重复支付的条件910 服务器返回地址，不符合规范911 订单号，不符合规范912 非法订单917 参数格式不正确
            public string orderId;
            public string qrCodeUrl;
            public string md5String;
        }



        /// <summary>
        /// Handles the gateway's result notification. It replies with the order id when crediting
        /// succeeds, "ERR" plus a code when crediting fails, the payResult text for unpaid results,
        /// and a fixed message when the signature does not match.
        /// </summary>
        public void SynCallBack(HttpContext context)
        {
            Log.Info("神州付:回调开始:" + context.Request.Params);
            string orderid = context.Request.Params["orderId"];
            Dictionary<string, string> _data = new Dictionary<string, string>();
            _data.Add("merId", app.Setting("szf_wx_mxid"));
            var szf_wx_mxprivateKey = app.Setting("szf_wx_mxprivateKey");
            _data.Add("version", "3");
            // payMoney, orderId, payResult and payDetails come straight from the request. version,
            // merId and privateField are local values, so a notice built with other values for
            // these fails the check.
            _data.Add("payMoney", context.Request.Params["payMoney"]);
            _data.Add("orderId", orderid);
            _data.Add("payResult", context.Request.Params["payResult"]);
            _data.Add("privateField", "ixvavia");
            _data.Add("payDetails", context.Request.Params["payDetails"]);
            // The order here is version, merId, payMoney, orderId, payResult, privateField,
            // payDetails, then the key. This differs from PostPay's signature, which uses
            // returnUrl and verifyType instead of payResult and payDetails.
            string md5s = _data["version"]
                + _data["merId"]
                + _data["payMoney"]
                + _data["orderId"]
                + _data["payResult"]
                + _data["privateField"]
                + _data["payDetails"]
                + szf_wx_mxprivateKey;
            _data.Add("md5String", context.Request.Params["md5String"]);
            // The comparison ignores letter case, so the received signature matches whether it
            // arrives in upper or lower case.
            if (string.Equals(XY.MD5(md5s), _data["md5String"], StringComparison.OrdinalIgnoreCase))
            {
                // Only payResult "1" credits the order. Any other value is logged and echoed back,
                // and the order is not touched.
                if (_data["payResult"] == "1")
                {
                    var omr = new OrderManage();
                    string rs = "";
                    //平台币
                    if (orderid.StartsWith("SON"))
                    {
                        // Ids starting with SON are platform-currency orders. The three-character
                        // prefix is stripped before lookup, so SON12345 looks up 12345.
                        var s_order = omr.Get_S_Order(orderid.Substring(3));
                        rs = new StationCurrency().PayStation(omr, s_order, context.Request, context.Response);
                        Log.Info("神州付:平台币充值到系统:" + rs);
                    }
                    else
                    {
                        // Any other id is looked up whole as a game order.
                        var got_order = omr.GetOrder(orderid);
                        rs = new PayGame().GamePay(omr, got_order, context.Request, context.Response);
                    }
                    Log.Info("神州付:对游戏支付:" + rs);
                    // Both payment paths report success as "200". The notification is then
                    // answered with the order id itself, and any other result with "ERR" followed
                    // by the returned code.
                    if (rs == "200")
                    {
                        context.Response.Write(orderid);
                    }
                    else
                    {
                        context.Response.Write("ERR" + rs);
                    }
                }
                else
                {
                    Log.Info("神州付:支付结果" + _data["payResult"]);
                    context.Response.Write("支付结果:" + _data["payResult"]);
                }
            }
            else
            {
                Log.Info("神州付:签名效验失败");
                context.Response.Write("签名效验失败");
            }
        }
    }
}
