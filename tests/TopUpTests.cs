using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace BackEnd.Tests
{
    // Top-up orders, the request built for the provider, the result page and the
    // payment notifications, over HTTP as start.sh serves the portal. Providers are never reached: the tests read
    // the redirect/auto-post form the site builds, and post notifications themselves. Keys are the test keys of
    // the top-up block in site/config/data.sql; the game "TopUpGame" there has the per-game provider keys.
    public class TopUpTests
    {
        static string Md5(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("X2")));
        }

        // Registers a member and signs in through WebAction (posttype=reg, then posttype=user_login).
        static SiteBrowser Member(out string name)
        {
            string pwd;
            SiteBrowser.Member("tu", out name, out pwd);
            var b = new SiteBrowser();
            b.SignIn(name, pwd);
            Assert.Contains(name, b.Get("/pay-station.html"));
            return b;
        }

        // The test game and its server as the top-up pages show them (/pay.html, /pay-order.html?gid=).
        static void TopUpGame(SiteBrowser b, out string gid, out string sid)
        {
            gid = Regex.Match(b.Get("/pay.html"), "gid=(\\d+)\" data-gid=\"\\d+\">TopUpGame<").Groups[1].Value;
            Assert.NotEqual("", gid);
            sid = Regex.Match(b.Get("/pay-order.html?gid=" + gid), "<option value=\"(\\d+)\"[^>]*>TopUpServer<").Groups[1].Value;
            Assert.NotEqual("", sid);
        }

        // The hidden fields of the first form in a page (name/value in either order).
        static Dictionary<string, string> Fields(string html)
        {
            var d = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                var n = Regex.Match(m.Value, "name=['\"]([^'\"]*)['\"]");
                var v = Regex.Match(m.Value, "value=['\"]([^'\"]*)['\"]");
                if (n.Success && n.Groups[1].Value != "" && !d.ContainsKey(n.Groups[1].Value))
                    d[n.Groups[1].Value] = HttpUtility.HtmlDecode(v.Groups[1].Value);
            }
            return d;
        }

        // An order as /pay-results.html shows it (cells with ids), game orders or (station) platform-currency orders.
        static Dictionary<string, string> Row(SiteBrowser b, string orderId, bool station = false)
        {
            string html = b.Get("/pay-results.html?orderid=" + orderId + (station ? "&isgame=order" : ""));
            var d = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<td id=\"(\\w+)\">([^<]*)</td>"))
                d[m.Groups[1].Value] = m.Groups[2].Value;
            return d;
        }

        // The member's game order of 10 through the channel (pay_away); returns the answer of /api/payjump.ashx.
        static string PayJump(SiteBrowser b, string name, string away)
        {
            string gid, sid;
            TopUpGame(b, out gid, out sid);
            return b.Post("/api/payjump.ashx", "gname_id", gid, "pay_user", name, "server_id", sid,
                "pay_money", "10", "pay_away", away, "pay_bank", "ICBC");
        }

        // A game order for the member through the 18zf bank channel (zf_bank); returns the auto-post form fields.
        static Dictionary<string, string> GameOrder(SiteBrowser b, string name, out string orderId)
        {
            string html = PayJump(b, name, "zf_bank");
            Assert.Contains("action='https://www.18zf.com/pay/gateway.aspx'", html);
            var f = Fields(html);
            orderId = f["orderNumber"];
            return f;
        }

        static bool Unpaid(Dictionary<string, string> row)
        {
            return row["OnPay"] == "False" && row["Staus"] == "未充值";
        }

        [Fact]
        public void GameTopUpCreatesTheOrderAndSignsThe18zfRequest()
        {
            string name;
            var b = Member(out name);
            string orderId;
            var f = GameOrder(b, name, out orderId);
            Assert.Equal("10086", f["customerid"]);
            Assert.Equal("10", f["ordermoney"]);
            Assert.Equal("ICBC", f["channelNo"]);
            Assert.Equal("http://127.0.0.1:8080/api/zf18callback.ashx?cb=syn", f["noticeUrl"]);
            Assert.False(f.ContainsKey("MD5"));
            Assert.Equal(Md5("customerid=10086&ordernumber=" + orderId + "&channelno=ICBC&ordermoney=10&key=test-zf18-key"), f["sign"]);

            var row = Row(b, orderId);
            Assert.Equal(orderId, row["OrderId"]);
            Assert.True(Unpaid(row));
            Assert.Equal(10m, decimal.Parse(row["PayMoney"]));
            Assert.Equal("网银(易发)", row["PayType"]);
        }

        // Through pays.Recharge.CreatePay (zu76 here; boopay, epay, g265, ... hand their own names): the form goes to
        // the address the caller hands in, signed with the key it hands in; key, address and debug entries are not posted
        // and the empty sign entry is the one filled.
        [Fact]
        public void Zu76FormGoesToTheHandedInAddressSignedWithTheHandedInKey()
        {
            string name;
            var b = Member(out name);
            string html = PayJump(b, name, "zu76alipay");
            Assert.Contains("action='https://zu76.example/pay'", html);
            Assert.Single(Regex.Matches(html, "name='sign'").Cast<Match>());
            var f = Fields(html);
            Assert.Equal(new[] { "bank", "money", "note", "notify_url", "orderid", "payment", "pid", "sign" }, f.Keys.OrderBy(k => k, StringComparer.Ordinal));
            string data = string.Concat(f.Where(p => p.Key != "sign").OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value + "&"));
            Assert.Equal(Md5(data + "key=test-zu76-key"), f["sign"]);
            Assert.True(Unpaid(Row(b, f["orderid"])));
        }

        // JuBao: the form is encrypted and signed with the test pair of site/config/X509/jubao/jubaopay.ini, and the
        // notification decrypts such a message and checks its signature: a wrong one is refused.
        [Fact]
        public void JuBaoFormIsBuiltAndABadlySignedNotificationIsRefused()
        {
            string name;
            var b = Member(out name);
            string html = PayJump(b, name, "jbALL");
            Assert.Contains("action='https://jubao.example/apiv2/pay'", html);
            var f = Fields(html);
            Assert.Equal("error", new SiteBrowser().Post("/api/jubao_callback.ashx?cb=syn", "message", f["message"], "signature",
                (f["signature"][0] == 'A' ? "B" : "A") + f["signature"].Substring(1)));
        }

        // weixinpay: the unified order goes to the billing stand-in (weixin_seller_posturl); the answer names the QR
        // image of the code_url it returned.
        [Fact]
        public void WeixinPayAnswersWithTheQrImageOfTheOrder()
        {
            string name;
            var b = Member(out name);
            string path = PayJump(b, name, "weixinpay");
            Assert.Matches("^/upload/tamp/wx/\\d{8}/[0-9A-F]{32}\\.jpg$", path);
            b.Get(path);
            Assert.Equal(200, b.Status);
            Assert.Equal("image/jpeg", b.ContentType);
        }

        [Fact]
        public void UnknownPayUserOrServerCreatesNoOrder()
        {
            string name;
            var b = Member(out name);
            string gid, sid;
            TopUpGame(b, out gid, out sid);
            Assert.Contains("用户不存在", b.Post("/api/payjump.ashx", "gname_id", gid, "pay_user", name + "x", "server_id", sid,
                "pay_money", "10", "pay_away", "zf_bank", "pay_bank", "ICBC"));
            Assert.Contains("金额不能少于最小值", b.Post("/api/payjump.ashx", "gname_id", gid, "pay_user", name, "server_id", sid,
                "pay_money", "0", "pay_away", "zf_bank", "pay_bank", "ICBC"));
        }

        // A platform-currency order through Junfutong's bank gateway; the order id is "SON" + the stored id.
        static Dictionary<string, string> StationOrder(SiteBrowser b, string name, out string son)
        {
            string html = b.Post("/api/stationjump.ashx", "pay_user", name, "pay_money", "10", "pay_away", "junfutongbank", "pay_bank", "ICBC");
            Assert.Contains("action='https://junfutong.example/bank'", html);
            var f = Fields(html);
            son = f["p2_order"];
            return f;
        }

        [Fact]
        public void CurrencyTopUpCreatesTheStationOrderAndSignsTheJunfutongRequest()
        {
            string name;
            var b = Member(out name);
            string son;
            var f = StationOrder(b, name, out son);
            Assert.StartsWith("SON", son);
            Assert.Equal("20001", f["p1_usercode"]);
            Assert.Equal("10.00", f["p3_money"]);
            Assert.Equal("ICBC", f["p7_banknum"]);
            string url = "http://127.0.0.1:8080/api/junfutong_callback.ashx";
            Assert.Equal(url, f["p5_adviceurl"]);
            Assert.Equal(Md5("20001&" + son + "&10.00&" + url + "&" + url + "&" + f["p6_ordertime"] + "&ICBC&&test-junfutong-key").ToLower(), f["p8_sign"]);

            var row = Row(b, son.Substring(3), true);
            Assert.Equal(son, row["OrderId"]);
            Assert.Equal("False", row["OnPay"]);
            Assert.Equal("未充值", row["Staus"]);
            Assert.Equal(10m, decimal.Parse(row["VMoney"]));
        }

        [Fact]
        public void BoxTopUpCreatesTheOrderAndBuildsThePayPalForm()
        {
            string name;
            var b = Member(out name);
            string gid, sid;
            TopUpGame(b, out gid, out sid);
            string html = b.Post("/api/payment.ashx", "PayUser", name, "PayTo", "game", "PayMoney", "10", "GameId", gid,
                "ServerId", sid, "PayAwy", "PayPal", "PayTypeName", "PayPal");
            Assert.Contains("action='https://paypal.example/cgi-bin/webscr'", html);
            var f = Fields(html);
            Assert.Equal("10", f["amount"]);
            Assert.Equal("http://127.0.0.1:8080/api/paypal_callback.ashx?cb=syn", f["notify_url"]);
            var row = Row(b, f["invoice"]);
            Assert.True(Unpaid(row));
            Assert.Equal("PayPal", row["PayType"]);
        }

        // The PayPal form (pay_away paypalpay) charges the order at the rate of the chosen currency (curr_na_USD), and in
        // CNY when the chosen currency has no rate.
        [Fact]
        public void PayPalFormChargesTheOrderAtTheRateOfTheChosenCurrency()
        {
            string name, gid, sid;
            var b = Member(out name);
            TopUpGame(b, out gid, out sid);
            Func<string, Dictionary<string, string>> form = code => Fields(b.Post("/api/payjump.ashx", "gname_id", gid, "pay_user", name,
                "server_id", sid, "pay_money", "10", "pay_away", "paypalpay", "currency_code", code));
            var f = form("USD");
            Assert.Equal("USD", f["currency_code"]);
            Assert.Equal("1.50", f["amount"]);
            f = form("EUR");
            Assert.Equal("CNY", f["currency_code"]);
            Assert.Equal("10", f["amount"]);
        }

        [Fact]
        public void PricePreviewNamesThePayChannel()
        {
            string js = new SiteBrowser().Get("/api/ajaxpay.ashx?GameId=1&PayAwy=tyzf_bank&payto=game");
            Assert.Contains("$('#pay_type_name').html('网银(易发)');", js);
            Assert.Contains("$('#pay_to_game').addClass('cur');", js);
        }

        [Fact]
        public void TopUpPagesListTheGameAndItsServers()
        {
            string name;
            var b = Member(out name);
            string gid, sid;
            TopUpGame(b, out gid, out sid);
            string page = b.Get("/pay-order.html?gid=" + gid + "&sid=" + sid);
            Assert.Contains("action=\"/api/payjump.ashx\"", page);
            Assert.Contains("name=\"pay_user\" value=\"" + name + "\"", page);
            Assert.Contains("<option value=\"" + sid + "\" selected=\"selected\">TopUpServer</option>", page);
            Assert.Contains("action=\"/api/stationjump.ashx\"", b.Get("/pay-station.html"));
        }

        [Fact]
        public void ResultPageShowsAnExistingOrderAndTheResultItWasSent()
        {
            string name;
            var b = Member(out name);
            string orderId;
            GameOrder(b, name, out orderId);
            string html = b.Post("/pay-results.html", "orderid", orderId, "pay", "off", "msg", "failed");
            Assert.Contains("<span id=\"pay\">off</span>", html);
            Assert.Contains("<td id=\"OrderId\">" + orderId + "</td>", html);
            Assert.Contains("<td id=\"OnPay\">False</td>", html);
            Assert.Contains("id=\"noorder\"", b.Get("/pay-results.html?orderid=NONE" + Guid.NewGuid().ToString("N").Substring(0, 6)));
        }

        // One case per gateway of CallBackSystem whose code checks a signature: a notification that claims
        // payment with a wrong signature is refused and the order stays unpaid. {o} is the order id. (Alipay: no
        // notify_id, so the code does not go on to ask Alipay's notify_verify.)
        [Theory]
        [InlineData("gw=Dpglang", "orderid={o}&pid=1&payment=1&money=10&time=1&sign=00")]
        [InlineData("gw=BUPT&cb=syn", "MemberID=30007&TerminalID=30008&TransID={o}&Result=1&ResultDesc=01&FactMoney=1000&AdditionalInfo=x&SuccTime=1&Md5Sign=00")]
        [InlineData("gw=BUPT&cb=asyn", "MemberID=30007&TerminalID=30008&TransID={o}&Result=1&ResultDesc=01&FactMoney=1000&AdditionalInfo=x&SuccTime=1&Md5Sign=00")]
        [InlineData("gw=YeYou35", "orderid={o}&payment=1&time=1&money=10&pid=1&success=1&sign=00")]
        [InlineData("gw=Hui&cb=syn", "agent_bill_id={o}&result=1&jnet_bill_no=1&pay_type=20&pay_amt=10&remark=x&sign=00")]
        [InlineData("gw=ePay&cb=syn", "SerialNo={o}&Money=10&Status=2&AttachString=singame&VerifyString=00")]
        [InlineData("gw=XiuXian", "order={o}&platform=1&money=10&gamemoney=100&service=1&type=1&time=1&game=1&server=1&method=1&status=1&gamestatus=1&sign=00")]
        [InlineData("gw=wan666&cb=syn", "order_id={o}&code=1&message=ok&sign=00")]
        [InlineData("gw=wan945", "order={o}&status=1&sign=00")]
        [InlineData("gw=Alipay&cb=syn&out_trade_no={o}&trade_no=1&trade_status=TRADE_SUCCESS&sign=00", "x=1")]
        [InlineData("gw=Alipay&cb=asyn", "out_trade_no={o}&trade_no=1&trade_status=TRADE_SUCCESS&sign=00")]
        [InlineData("gw=Ship&cb=syn", "OrderNo={o}&OrderAmount=10&TransStatus=01&SignMsg=00")]
        [InlineData("gw=Yeepay", "p1_MerId=1&r0_Cmd=Buy&r1_Code=1&r3_Amt=10&r6_Order={o}&r9_BType=1&hmac=00")]
        [InlineData("gw=YeeEpos", "p1_MerId=1&r0_Cmd=Buy&r1_Code=1&r3_Amt=10&r6_Order={o}&r9_BType=1&hmac=00")]
        public void BadlySignedGatewayNotificationIsRefusedAndTheOrderStaysUnpaid(string query, string form)
        {
            Refused("/api/callback.ashx?" + query, form);
        }

        // A correctly signed ePay return whose Status is not the success value (2) credits nothing.
        [Fact]
        public void SignedEPayReturnWithAnotherStatusLeavesTheOrderUnpaid()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            string sign = Md5("SerialNo=" + orderId + "&UserID=30010&Money=10&Status=1&AttachString=singame&MerchantKey=test-epay-key");
            Assert.DoesNotContain("name='pay' value='on'", new SiteBrowser().Post("/api/callback.ashx?gw=ePay&cb=syn", "SerialNo", orderId,
                "Money", "10", "Status", "1", "AttachString", "singame", "VerifyString", sign));
            Assert.True(Unpaid(Row(b, orderId)));
        }

        // A correctly signed 76ZU notification of less than the order's amount credits nothing.
        [Fact]
        public void SignedZu76NotificationOfLessThanTheOrderLeavesItUnpaid()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            string sign = Md5("test-port-info2" + orderId + "1" + "5" + "1" + "30006");
            Assert.DoesNotContain("name='pay' value='on'", new SiteBrowser().Post("/api/callback.ashx?gw=Dpglang", "orderid", orderId,
                "pid", "30006", "payment", "1", "money", "5", "time", "1", "sign", sign));
            Assert.True(Unpaid(Row(b, orderId)));
        }

        // A YeYou35 notification signed with the game's pay key completes the order and answers success.
        [Fact]
        public void SignedYeYou35NotificationCompletesTheOrderAndAnswersSuccess()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            string reply = new SiteBrowser().Post("/api/callback.ashx?gw=YeYou35", "orderid", orderId, "payment", "1", "time", "1",
                "money", "10", "pid", "1", "success", "1", "sign", Md5("test-port-paykey" + orderId + "1" + "10" + "1" + "1"));
            Assert.Contains("name='pay' value='on'", reply);
            var row = Row(b, orderId);
            Assert.Equal("True", row["OnPay"]);
            Assert.Equal("已完结", row["GameResults"]);
        }

        // The provider classes with their own handlers, one case per provider whose code checks a signature.
        [Theory]
        [InlineData("wuyi_callback.ashx", "customerid=30001&sd51no=1&sdcustomno={o}&state=1&ordermoney=10&mark=x&sign=00&resign=00")]
        [InlineData("zhifuka_51_back.ashx?cb=syn", "sd51no=1&sdcustomno={o}&state=1&ordermoney=10&mark=x&sign=00&resign=00")]
        [InlineData("zf18callback.ashx?cb=syn", "state=1&sdpayno=1&sdcustomno={o}&ordermoney=10&sign=00")]
        [InlineData("junfutong_callback.ashx", "p1_usercode=20001&p2_order={o}&p3_money=10&p4_status=1&p5_sign=00")]
        [InlineData("koudai_callback.ashx?cb=syn", "P_UserId=30003&P_OrderId={o}&P_FaceValue=10&P_PayMoney=10&P_ErrCode=0&P_PostKey=00")]
        [InlineData("szf_weixin_callback.ashx", "orderId={o}&payMoney=1000&payResult=1&payDetails=x&md5String=00")]
        [InlineData("sy86pay_callback.ashx", "oid={o}&paymoney=10&status=1&time=1&type=x&sign=00")]
        [InlineData("ufo_callback.ashx", "uid=1&OrderID={o}&amount=10&time=1&sign=00")]
        [InlineData("gamebear_callback.ashx?cb=syn", "params={\"appTradeNo\":\"{o}\",\"payState\":\"1\"}&sign=00")]
        [InlineData("kukewan_callback.ashx?cb=syn", "orderid={o}&type=1&username=u&money=10&status=2&sign=00")]
        [InlineData("wan95_callback.ashx", "agentid=1&amount=10&time=1&ordernum={o}&status=1&sign=00")]
        [InlineData("ixvavia_callback.ashx", "orderid={o}&time=1&status=1&sign=00")]
        [InlineData("ykrk_callback.ashx", "sn={o}&status=1&passport=u&money=10&verify=00")]
        [InlineData("yxwg_callback.ashx", "sn={o}&status=1&passport=u&money=10&verify=00")]
        [InlineData("ku1818_callback.ashx", "pid=1&order_no={o}&amount=10&status=success&time=1&sign=00")]
        [InlineData("tenpay_callback.ashx", "out_trade_no={o}&transaction_id=1&total_fee=1000&trade_mode=1&trade_state=0&sign=00")]
        [InlineData("tenpay_callback.ashx?cb=syn", "out_trade_no={o}&transaction_id=1&total_fee=1000&trade_mode=1&trade_state=0&notify_id=1&sign=00")]
        [InlineData("yeecard_callback.ashx?r0_Cmd=ChargeCardDirect&r1_Code=1&p1_MerId=30015&p2_Order={o}&p3_Amt=10&p8_cardStatus=0&hmac=00", "x=1")]
        // PayPal has no signature of its own: the IPN check asks paypal_webscr_url, where the billing stand-in says INVALID.
        [InlineData("paypal_callback.ashx?cb=syn", "item_name={o}&item_number={o}&payment_status=Completed&mc_gross=10")]
        public void BadlySignedProviderNotificationIsRefusedAndTheOrderStaysUnpaid(string handler, string form)
        {
            Refused("/api/" + handler, form);
        }

        // A Sy86pay notification signed with the game's key that reports a failed payment leaves the order unpaid.
        [Fact]
        public void SignedSy86payNotificationOfAFailedPaymentLeavesTheOrderUnpaid()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            string reply = new SiteBrowser().Post("/api/sy86pay_callback.ashx", "oid", orderId, "paymoney", "10", "status", "0",
                "time", "1", "type", "x", "sign", Md5(orderId + "test-port-info5" + "0" + "1" + "10"));
            Assert.DoesNotContain("name='pay' value='on'", reply);
            Assert.True(Unpaid(Row(b, orderId)));
        }

        // A paid Sy86pay notification completes the order as the other game-key callbacks do, so the member's agent
        // (set by the back office's user_edit) gets the order in its recharge list.
        [Fact]
        public void SignedSy86payNotificationOfAPaymentCreditsTheMembersAgent()
        {
            string name, orderId;
            var b = Member(out name);
            string id = Regex.Match(b.Get("/user/face.html"), "user_face(\\d+)\\.jpg").Groups[1].Value;
            var admin = new SiteBrowser();
            Assert.Equal("200", admin.AdminLogin());
            Assert.Equal("200", admin.Cmd(BackOfficeTests.Fields("user_edit", "user_id", id, "Group", "1", "nickName", name,
                "Birthday", "2000-01-01", "spread_user", "cpxagent")));
            GameOrder(b, name, out orderId);
            Assert.Equal("success", new SiteBrowser().Post("/api/sy86pay_callback.ashx", "oid", orderId, "paymoney", "10", "status", "1",
                "time", "1", "type", "T", "sign", Md5(orderId + "test-port-info5" + "1" + "1" + "10")));
            Assert.Equal("已完结", Row(b, orderId)["Staus"]);
            var agent = new SiteBrowser();
            Assert.Equal("200", agent.SignIn("cpxagent", "agent888", "cpx_login"));
            Assert.Contains("<td>" + orderId + "</td>", agent.Get("/cpx/recharge.html"));
        }

        [Fact]
        public void BadlySignedSwiftPassXmlNotificationIsRefused()
        {
            string name;
            var b = Member(out name);
            string orderId;
            GameOrder(b, name, out orderId);
            Assert.NotEqual("success", PostXml("/api/qw_callback.ashx?gtw=wft", "<xml><out_trade_no>" + orderId + "</out_trade_no><status>0</status><result_code>0</result_code><pay_result>0</pay_result><sign>00</sign></xml>").Trim());
            Assert.True(Unpaid(Row(b, orderId)));
        }

        // A WeChat Pay notification signed as WeChat Pay signs it (the non-empty fields but sign, sorted, and the
        // weixin_seller_key) credits the order; the same one with a wrong sign is refused and leaves it unpaid.
        [Fact]
        public void WeixinPayNotificationCreditsTheOrderOnlyWhenSigned()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            string xml = "<xml><mch_id>30014</mch_id><out_trade_no>" + orderId + "</out_trade_no><result_code>SUCCESS</result_code>"
                + "<return_code>SUCCESS</return_code><total_fee>1000</total_fee><sign>{0}</sign></xml>";
            Func<string, string> notify = sign => PostXml("/api/weixin_callback.ashx", string.Format(xml, sign));
            Assert.Contains("FAIL", notify("00"));
            Assert.True(Unpaid(Row(b, orderId)));
            notify(Md5("mch_id=30014&out_trade_no=" + orderId + "&result_code=SUCCESS&return_code=SUCCESS&total_fee=1000&key=test-weixin-key"));
            Assert.Equal("已充值", Row(b, orderId)["Staus"]);
        }

        static string PostXml(string path, string xml)
        {
            var request = (HttpWebRequest)WebRequest.Create(SiteBrowser.Portal + path);
            request.Method = "POST";
            request.ContentType = "text/xml";
            var body = Encoding.UTF8.GetBytes(xml);
            using (var s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            using (var response = (HttpWebResponse)request.GetResponse())
                return new StreamReader(response.GetResponseStream()).ReadToEnd();
        }

        static void Refused(string url, string form)
        {
            string name;
            var b = Member(out name);
            string orderId;
            GameOrder(b, name, out orderId);
            var kv = form.Split('&').SelectMany(p => { int i = p.IndexOf('='); return new[] { p.Substring(0, i), p.Substring(i + 1).Replace("{o}", orderId) }; }).ToArray();
            string reply = new SiteBrowser().Post(url.Replace("{o}", orderId), kv);
            Assert.DoesNotContain("name='pay' value='on'", reply);
            Assert.True(Unpaid(Row(b, orderId)), url + " changed the order: " + reply);
        }

        // A signed Junfutong notification for a game order credits it; the delivery to the game server goes through the
        // game's .eng engine, licensed for another domain, whose refusal leaves the order paid and the game result failed.
        [Fact]
        public void SignedGameOrderNotificationCreditsTheOrderAndTheEngineRefusesTheDelivery()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            Assert.Equal("success", new SiteBrowser().Post("/api/junfutong_callback.ashx", "p1_usercode", "20001", "p2_order", orderId,
                "p3_money", "10.00", "p4_status", "1", "p5_sign", Md5("20001&" + orderId + "&10.00&1&test-junfutong-key").ToLower()));
            var row = Row(b, orderId);
            Assert.Equal("已充值", row["Staus"]);
            Assert.Equal("游戏：订单充值失败", row["GameResults"]);
        }

        // A 51wx notification signed as the provider signs it (resign = MD5 of "sign=" + sign + the other fields and the
        // key) credits the game order.
        [Fact]
        public void Signed51wxNotificationCreditsTheOrder()
        {
            string name, orderId;
            var b = Member(out name);
            GameOrder(b, name, out orderId);
            string sign = Md5("customerid=30002&sd51no=1&sdcustomno=" + orderId + "&mark=x&key=test-51wx-key");
            string resign = Md5("sign=" + sign + "&customerid=30002&ordermoney=10&sd51no=1&state=1&key=test-51wx-key");
            Assert.NotEqual("加密结果不正确", new SiteBrowser().Post("/api/zhifuka_51_back.ashx?cb=syn", "sd51no", "1", "sdcustomno", orderId,
                "state", "1", "ordermoney", "10", "mark", "x", "sign", sign, "resign", resign).Trim());
            var row = Row(b, orderId);
            Assert.Equal("True", row["OnPay"]);
            Assert.Equal("已充值", row["Staus"]);
        }

        // A game top-up paid with platform currency (pay_away stationpay, StationCallBack) that the game's engine
        // refuses gives the currency back.
        [Fact]
        public void CurrencyOfARefusedGameTopUpIsGivenBack()
        {
            string name, son;
            var b = Member(out name);
            StationOrder(b, name, out son);
            Func<string> balance = () => Regex.Match(b.Get("/pay-station.html"), "<span id=\"cur\">([^<]*)</span>").Groups[1].Value;
            new SiteBrowser().Post("/api/junfutong_callback.ashx", "p1_usercode", "20001", "p2_order", son,
                "p3_money", "10.00", "p4_status", "1", "p5_sign", Md5("20001&" + son + "&10.00&1&test-junfutong-key").ToLower());
            Assert.Equal("10", balance());
            Assert.DoesNotContain("name='pay' value='on'", PayJump(b, name, "stationpay"));
            Assert.Equal("10", balance());
        }

        // A notification the test signs with the configured Junfutong key credits the platform-currency order
        // once (StationCurrency -> Currency.PayCurrency); the repeat is answered but credits nothing.
        [Fact]
        public void SignedCurrencyNotificationCreditsTheCurrencyOnce()
        {
            string name;
            var b = Member(out name);
            string son;
            StationOrder(b, name, out son);
            Func<string> balance = () => Regex.Match(b.Get("/pay-station.html"), "<span id=\"cur\">([^<]*)</span>").Groups[1].Value;
            Assert.Equal("0", balance());
            string sign = Md5("20001&" + son + "&10.00&1&test-junfutong-key").ToLower();
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal("success", new SiteBrowser().Post("/api/junfutong_callback.ashx", "p1_usercode", "20001", "p2_order", son,
                    "p3_money", "10.00", "p4_status", "1", "p5_sign", sign).Trim());
                Assert.Equal("10", balance());
                var row = Row(b, son.Substring(3), true);
                Assert.Equal("True", row["OnPay"]);
                Assert.Equal("已完结", row["Staus"]);
            }
        }
    }
}
