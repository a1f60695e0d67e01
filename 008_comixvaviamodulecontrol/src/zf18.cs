/*
 * Starts an 18zf gateway payment for an order. Pay picks a channel from the posted pay_away value,
 * decides between a prepaid card and an online payment, and builds a parameter set signed with the
 * configured key. Card payments are posted from the server, and the gateway's reply is forwarded
 * to /pay-results.html through ShowResults. Other payments are rendered by FormEngine as a form
 * that posts itself to the gateway from the browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business;
using com.ixvavia.business.View.Order;
using com.ixvavia.common;
using com.ixvavia.games;

namespace com.ixvavia.modulecontrol
{
    ///18支付
    class zf18
    {
        internal void Pay(HttpContext context, xy_order order)
        {
            bool isCard = true;//是否充值卡

            string DIANKA = "";

            var pay_away = context.Request.Params["pay_away"];
            // The channel is pay_away without "zf_", e.g. "zf_abc" gives "abc"; zfb and weixin
            // keep that rule but count as non-card, and zf_bank takes the channel from pay_bank
            // instead.
            DIANKA = pay_away.Replace("zf_","");
            if (pay_away == "zf_zfb" || pay_away == "zf_weixin")
            {
                DIANKA = pay_away.Replace("zf_", "");
                isCard = false;
            }
            if (pay_away == "zf_bank")
            {
                DIANKA = context.Request.Params["pay_bank"];
                isCard = false;
            }

            var sid = app.Setting("pay_zf10_sid");
            var key = app.Setting("pay_zf10_key");
            var returnURL = app.Setting("pay_zf10_returnURL");
            var callBackURL = app.Setting("pay_zf10_callBackURL");
            var orderID = order.OrderId;
            // F0 rounds the amount to whole units, e.g. 49.6 gives "50", and faceNo joins channel
            // and amount, e.g. "abc50".
            var money = order.PayMoney.ToString("F0");
            var channelNo = DIANKA;
            var faceNo = DIANKA + order.PayMoney.ToString("F0");
            var cardNum = context.Request.Params["sp_card"];//充值卡卡号
            var cardPass = context.Request.Params["sp_password"];
            var Mark = "ixvavia";
            var reMarks = "ixvavia";
            // Non-card payments send empty card fields, and those fields are also left out of the
            // signed string.
            if (!isCard)
            {
                faceNo = "";
                cardNum = "";
                cardPass = "";
            }

            string url = "https://www.18zf.com/pay/gateway.aspx";
            string MD5text_bfmd5 = "";
            // The signed string has a different field list for each path, with key always last.
            if (isCard)
            {
                MD5text_bfmd5 = string.Format("customerid={0}&ordernumber={1}&channelno={2}&cardnum={3}&cardpass={4}&ordermoney={5}&key={6}", sid, orderID, channelNo, cardNum, cardPass, money, key);
            }
            else
            {
                MD5text_bfmd5 = string.Format("customerid={0}&ordernumber={1}&channelno={2}&ordermoney={3}&key={4}", sid, orderID, channelNo, money, key);
            }
            // The weixin channel switches to a separate gateway page; the check above already made
            // it non-card, so it goes through FormEngine.
            if ("weixin" == DIANKA)
            {
                url = "https://www.18zf.com/pay/weixin.aspx";
            }
            var sign = XY.MD5(MD5text_bfmd5);
            FormEngine engine = new FormEngine();
            engine.Action = url;
            engine.IsDebug = false;
            engine.SubmitMethod = "post";
            engine.AutoSubmit = true;
            // The unhashed string is kept under "MD5": the card post skips it, and Create leaves
            // it out unless IsDebug is true.
            engine.Param.Add("MD5", MD5text_bfmd5);
            engine.Param.Add("sign", sign);
            engine.Param.Add("customerid", sid);
            engine.Param.Add("orderNumber", orderID);
            engine.Param.Add("ordermoney", money);
            engine.Param.Add("channelNo", channelNo);
            engine.Param.Add("noticeUrl", returnURL);
            engine.Param.Add("RetrunUrl", callBackURL);
            engine.Param.Add("faceNo", faceNo);
            engine.Param.Add("cardNum", cardNum);
            engine.Param.Add("cardPass", cardPass);
            engine.Param.Add("Mark", Mark);
            engine.Param.Add("reMarks", reMarks);
            if (isCard)//充值卡（直充，人工充值）
            {
                var postData = "";
                foreach (var v in engine.Param)
                {
                    if (v.Key == "MD5")
                        continue;
                    // Each pair is followed by "&", so the post body ends with one.
                    postData = postData + v.Key + "=" + v.Value + "&";
                }
                var resInfo = XY.GetUrlByWebClient(engine.Action, postData, "utf-8");
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("orderid", order.OrderId);
                // isgame tells the results page whether the payment came from a game, based on
                // gname_id being above zero.
                dic.Add("isgame", context.Request.Params["gname_id"].ToInt() > 0 ? "game" : "order");
                // Only the exact reply "OK" counts as accepted; any other reply text is shown as
                // the reason.
                if (resInfo == "OK")//返回 OK 表示平台已经收到您的请求
                {
                    dic.Add("pay", "on");
                    dic.Add("msg", "充值成功:待服务商扣款后,我们会对您的账户进行充值操作!");
                    ShowResults(context.Response, dic);
                }
                else
                {
                    dic.Add("pay", "off");
                    dic.Add("msg", "原因:" + resInfo);
                    ShowResults(context.Response, dic);
                }
            }
            else
            {
                context.Response.Clear();
                context.Response.Write(engine.Create());
                context.Response.End();
            }

        }

        // 显示支付信息
        internal static void ShowResults(HttpResponse Response, Dictionary<string, string> param)
        {
            StringBuilder strb = new StringBuilder();
            strb.AppendLine("<form id='results' name='results' action='/pay-results.html' method='post'>");
            foreach (var v in param)
            {
                strb.AppendLine(string.Format("<input type='hidden' name='{0}' value='{1}'/>", v.Key, v.Value));
            }
            strb.AppendLine(" </form>");
            strb.Append("<script>document.forms['results'].submit();</script>");
            Response.Write(strb);
            Response.End();
        }
        /// <summary>
        /// Collects gateway parameters and renders them as an HTML form.
        /// </summary>
        class FormEngine
        {
            /// <summary>
            /// post获取的地址
            /// </summary>
            public string Action { get; set; }
            /// <summary>
            /// 是否自动提交表单
            /// </summary>
            public bool AutoSubmit { get; set; }
            /// <summary>
            /// 设置为true后会把MD5字符串打印输出
            /// </summary>
            public bool IsDebug { get; set; }
            /// <summary>
            /// 表单提交方式
            /// </summary>
            public string SubmitMethod { get; set; }
            /// <summary>
            /// 放上传参数的集合
            /// </summary>
            public Dictionary<string, object> Param
            {
                get { return _param; }
                set { _param = value; }
            }
            private Dictionary<string, object> _param = new Dictionary<string, object>();

            public string Create()
            {
                //设置一个唯一的表单ID
                string uid = Guid.NewGuid().ToString().Replace("-", "");
                // The GUID without dashes serves as the form id and name and as the script's
                // target, so forms on one page do not clash.
                StringBuilder sb = new StringBuilder();
                //js自动提交form
                sb.AppendLine(string.Format("<form action='{0}' method='{1}' id='{2}' name='{2}'>", this.Action, SubmitMethod, uid));
                foreach (var v in _param)
                {
                    if (!IsDebug && v.Key == "MD5")
                    {
                        //关闭调试模式就不输出md5参数
                        continue;
                    }
                    // Values are HTML-encoded after Convert.ToString, so values that are not
                    // strings are also accepted.
                    sb.AppendLine(string.Format("<input type='hidden' name='{0}' value='{1}'/>", v.Key, HttpUtility.HtmlEncode(Convert.ToString(v.Value))));
                }
                sb.AppendLine("<input type='submit' name='' value='SUBMIT'/>");
                // The submit button stays in the form, so it can still be sent by hand without
                // script.
                if (AutoSubmit)
                {
                    sb.AppendLine(string.Format("<script>document.forms['{0}'].submit();</script>", uid));
                }
                sb.AppendLine("</form>");
                return sb.ToString();
            }
        }
    }
}
