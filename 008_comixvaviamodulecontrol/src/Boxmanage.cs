/*
 * Routes game-box page requests to templates, works out a live price preview over AJAX, creates
 * recharge orders and hands them to a payment gateway, and builds an auto-submitting bank payment
 * form. Boxmanage.Engine turns the lower-cased request path into a template name and loads the
 * data that template needs. AjaxPay.EnginePay writes JavaScript that the page runs to update the
 * bank picker and the shown amount. Payment.Pay first creates an order through OrderManage, then
 * passes it to a dedicated handler, to PayEngine, or to Recharge.CreatePay. ChinaPay.Pay signs an
 * order's fields and posts them from the browser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using com.ixvavia.business.View.Games;
using com.ixvavia.business;
using com.ixvavia.business.View;
using com.ixvavia.business.View.Article;


using System.IO;
using System.Collections.Specialized;
using com.ixvavia.business.View.Account;
using com.ixvavia.model;
using com.ixvavia.games;
using com.ixvavia.business.View.Order;
using com.ixvavia.common.Enums;
using com.ixvavia.pays;
using System.Text.RegularExpressions;
namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// Serves the game-box pages: login and registration, a game's server list, news, the member
    /// centre, and any other page whose name comes straight from the URL.
    /// </summary>
    class Boxmanage
    {
        /// <summary>
        /// The template argument is replaced right away by one rooted at the chosen theme folder,
        /// so the caller's instance is never rendered. Every branch ends in template.Show, a
        /// redirect, or a delegate (NewsManage or UserManage) that gets the filled template.
        /// </summary>
        internal void Engine(HttpContext context, TemplateRender template)
        {
            // A non-empty sys_theme_box setting overrides the default theme folder. For example,
            // "abc" gives the root "/theme/abc/".
            string box_theme = app.Setting("sys_theme_box");

            string theme_name = "xyb001";
            if (box_theme != "") { theme_name = box_theme; }
            template = new TemplateRender("/theme/" + theme_name + "/");

            // This is the out target for the server-list paging count. It stays 1 unless the
            // servers branch runs.
            int totalRecord = 1;
         
            // The path is lower-cased, so every later comparison and Replace works on lower-case
            // text.
            string url = context.Request.Url.LocalPath.ToLower(); 
            // Login and registration return early. They only need settings and field-length
            // limits, not the article, user or link data loaded further down.
            if (url == "/xygamebox/login.html" || "/xygamebox/reg.html" == url)
            {
                template.Put("cfg", new app());
                template.Put("UserNameLength", XY.ToInt(app.Setting("sys_user_name_length")));
                template.Put("PassWordLength", XY.ToInt(app.Setting("sys_user_password_length")));
                // For example, "/xygamebox/reg.html" becomes "reg", which renders "user/reg.svt".
                url = url.Replace("/xygamebox/", "").Replace(".html", "");
                template.Show("user/" + url + ".svt");
                return;
            }
             
            ArticleGroup articleGroup = new ArticleGroup(); Articles articles = new Articles();
            PageEngine pageEngine = new PageEngine();
            // These shared values are put on the theme-root template. The member-centre branch
            // builds a new template and has to put them again, because values put here do not
            // carry over.
            template.Put("pre", pageEngine);
            template.Put("http_context", context);
            template.Put("Clss", new Clss());
            template.Put("qq_logins",app.Setting("QQ_login"));
            template.Put("nowtime", DateTime.Now.ToString());
            // Profile, group, extra fields, score and VIP level are loaded only for a signed-in
            // visitor. The lookup goes by the account of the current login.
            if (Account.LoginUser != null)
            {
                xy_users u = new User().GetUserByAccount(Account.LoginUser.Account);
                template.Put("user", u);
                template.Put("user_group", new GroupManage().GetGroupById(u.Group));
                template.Put("user_fields", new User().GetUserFieldById(u.ID));                 
                    VIP vip = new VIP();
                    score score = new score();
                    template.Put("uSrc", score.GetScore(u.ID));
                    template.Put("uVip", vip.GetUserLive(u.ID));
            }

            // Each category i is exposed as "c" + i and its articles as "n" + i. Templates address
            // them by position, so three categories give c0..c2 and n0..n2.
            IList<xy_category> categoryList = articleGroup.GetGroup();

            for (int i = 0; i <= categoryList.Count - 1; i++)
            {
                template.Put("n" + i, articles.GetArticless(categoryList[i].ID));
                template.Put("c" + i, categoryList[i]);
            }
            
          
            // This matches server-list URLs of the form servers-{gameId}-{page}.html. For example,
            // "/xygamebox/servers-12-3.html" gives game 12, page 3.
            if (System.Text.RegularExpressions.Regex.IsMatch(url, "/xygamebox/servers-(.+).html", RegexOptions.IgnoreCase))
            {
                url = url.Replace("/xygamebox/servers-", "").Replace(".html", "");
                string[] urls = url.Split('-');
                // A missing or non-numeric game part becomes 0 through XY.ToInt. A missing page
                // part defaults to page 1.
                int game_id = urls.Length > 0 ? XY.ToInt(urls[0]) : 0;
                int pageIndex = urls.Length > 1 ? XY.ToInt(urls[1]) : 1;
                //游戏信息
                IList<xy_games> gamelist = new Game().GetGame(game_id);
                if (gamelist.Count > 0)
                {
                    xy_games game = gamelist[0];
                    // The description goes through sdk.UnHtml before it reaches the template.
                    game.Disc = sdk.UnHtml(game.Disc);
                    template.Put("playgame", game);
                }
                else
                {
                    // When the game is not found, the template still gets a "playgame" object. It
                    // carries the requested ID and a message plus a script that sends the browser
                    // to /games.html after three seconds.
                    template.Put("playgame", new xy_games() {
                             Disc = "游戏不存在,或已删除<script>setTimeout(\"window.location.href = '/games.html'\",3000);</script>", ID = game_id,Name = "游戏不存在,或已删除" });
                }
                //服务器列表
                int pageSize = XY.ToInt(app.Setting("server_page_size"), 30);
                IList<cynelios> list = new Server().GetServerByGidWeb(game_id, pageSize, pageIndex, out totalRecord);
                template.Put("dataCount", totalRecord);
                template.Put("pagesize", pageSize);
                template.Put("pageIndex", pageIndex);
                // The category object only carries categoryClass "servers-{gameId}", so the
                // template can build paging links back to this URL.
                template.Put("category", new xy_category() { categoryClass = "servers-" + game_id });
                template.Put("servers", list);
                // The path is reset to "servers" so the news and member-centre tests below do not
                // match. The final else branch then renders "servers.svt".
                url = "servers";
            }
            // Friend links are cached under "___ilink". The first request loads them from Links
            // and stores them. Later requests cast the cached object back to the list.
            object o1 = XY.Cache.Get("___ilink");

            if (o1 == null)
            {
                IList<xy_links> webFriendLinks = new Links().GetLink();
                XY.Cache.Add("___ilink", webFriendLinks);

                template.Put("friends_link", webFriendLinks);
            }
            else
            {
                template.Put("friends_link", (IList<xy_links>)o1);
            }
            
            // News pages are handed to NewsManage.BoxNewMethod with the full path and the filled
            // template, and it renders them. The friend-link cache lookup is repeated here before
            // that hand-off.
            if (System.Text.RegularExpressions.Regex.IsMatch(url, "/news/(.+).html", RegexOptions.IgnoreCase))
            {
                object oObject = XY.Cache.Get("___ilink");

                if (oObject == null)
                {
                    IList<xy_links> webFriendLinks = new Links().GetLink();
                    XY.Cache.Add("___ilink", webFriendLinks);

                    template.Put("friends_link", webFriendLinks);
                }
                else
                {
                    template.Put("friends_link", (IList<xy_links>)oObject);
                }
                 NewsManage newsGroup = new NewsManage();
                newsGroup.BoxNewMethod(url, template);
            }
               
            
            else
            {
               // sys_svr_qq is split on commas into an array for the template, so "1,2" gives two
               // entries.
               string[] qq = app.Setting("sys_svr_qq").Split(',');
               template.Put("qq1", qq);
               
                // The member centre covers "/xygamebox/user.html" and any
                // "/xygamebox/user/{name}.html". An anonymous visitor is redirected to the login
                // page and nothing is rendered.
                if (System.Text.RegularExpressions.Regex.IsMatch(url, "/xygamebox/user/(.+).html", RegexOptions.IgnoreCase) || url == "/xygamebox/user.html")
                {
                    //会员中心
                    if (Account.LoginUser == null)
                    {
                        context.Response.Redirect("/xygamebox/login.html");
                        return;
                    }
                    // The template is rebuilt under the theme's user folder, and all shared
                    // values, user data and category data are put again on the new instance.
                    template = new TemplateRender("/theme/" + theme_name + "/user/");
                    template.Put("pre", pageEngine);
                    template.Put("http_context", context);
                    template.Put("Clss", new Clss());
                    template.Put("qq_logins", app.Setting("QQ_login"));
                    template.Put("nowtime", DateTime.Now.ToString());
                    if (Account.LoginUser != null)
                    {
                        xy_users u = new User().GetUserByAccount(Account.LoginUser.Account);
                        template.Put("user", u);
                        template.Put("user_group", new GroupManage().GetGroupById(u.Group));
                        template.Put("user_fields", new User().GetUserFieldById(u.ID));
                        VIP vip = new VIP();
                        score score = new score();
                        template.Put("uSrc", score.GetScore(u.ID));
                        template.Put("uVip", vip.GetUserLive(u.ID));
                    }
                    for (int i = 0; i <= categoryList.Count - 1; i++)
                    {
                        template.Put("n" + i, articles.GetArticless(categoryList[i].ID));
                        template.Put("c" + i, categoryList[i]);
                    }
                    // pn is passed to UserManage.EgUser as a fixed two-element array: an empty
                    // first entry and "1".
                    string[] pn = new string[] { "", "1" };
                    string url1 = url;
                    // The page name is reduced to its bare form. "/xygamebox/user/order.html"
                    // becomes "order", and "/xygamebox/user.html" becomes "user" once the trailing
                    // folder prefix is stripped. The untouched path goes along as url1.
                    string url2 = url.Replace("/xygamebox/user/", "").Replace(".html", "").Replace("/xygamebox/", "");
                    UserManage userManage = new UserManage();
                    userManage.EgUser(url2, pn, template, context, url1);
                }
                else
                {
                         // Any other path maps directly to a template file.
                         // "/xygamebox/games.html" renders "games.svt", and "servers" from the
                         // branch above renders "servers.svt".
                         url = url.Replace("/xygamebox/", "").Replace(".html", "");
                        
                       
                        template.Show(url + ".svt");
                        return;
                }
            }

        
        }
        
    } 
    public class PutSetEngine
    {
        public PutSetEngine()
        {
             
        }
         
    }
    /// <summary>
    /// Answers the payment page's AJAX call with JavaScript statements. The statements update the
    /// selected method, the target tab, the bank list, and the amount the payer will get.
    /// </summary>
    public class AjaxPay
    {
        /// <summary>
        /// Control flows in this order: look up the game, resolve the pay method, emit UI
        /// statements, pick a bank group, then compute the credited amount from the VIP discount
        /// and the method rate, and write it out.
        /// </summary>
        public void EnginePay(HttpContext context)
        {
            NameValueCollection data = sdk.Form(context.Request.Params);
            xy_games game = null;
            string playMoneyName = app.Setting("sys_station_moneyname");
            Game gameManage = new Game();
            // A missing GameId becomes -1. When no game is found, an empty xy_games object is used
            // instead, so the later Currency and BitMoney reads always have an object to read
            // from.
            IList<xy_games> gameall = gameManage.GetGame(XY.ToInt(data["GameId"], -1));
            if (gameall.Count > 0)
            {
                game = gameall[0];
            }
            if (game == null) { game = new xy_games(); }
            StringBuilder strEval = new StringBuilder();
            // The response is sent as a script type, and the page runs the returned text.
            context.Response.ContentType = "application/x-javascript";
            string payto = data["PayAwy"];
            // Every "ty" is removed from the PayAwy code before the lookup. For example,
            // "tyepaybank" is looked up as "epaybank".
            com.ixvavia.business.PayParam.PayInfo info = com.ixvavia.business.PayParam.GetPayType(payto.Replace("ty", ""));
            strEval.AppendLine("$('#pay_type_name').html('" + info.PayName + "');");
            strEval.AppendLine("pay_module.PayTypeName = '" + info.PayName + "';");
            // The lowercase key "payto" chooses game or station currency, while "PayAwy" chooses
            // the pay method. When it is "game", the shown currency name becomes the game's own
            // Currency.
            string toPayGame = data["payto"];
            strEval.AppendLine("$('#pay_to_game').removeClass('cur');");
            strEval.AppendLine("$('#pay_to_station').removeClass('cur');");
            if (toPayGame == "game")
            {
                playMoneyName = game.Currency;
                strEval.AppendLine("$('#pay_to_game').addClass('cur');");
            }
            else
            {
                strEval.AppendLine("$('#pay_to_station').addClass('cur');");
            }
            bool isBank = false;
            string canbank = "";
            // Bank-type methods switch on the bank picker and name the bank group that _loadbank
            // should fetch. Any other code hides the picker.
            switch (payto)
            {
                case "boopaybank":
                case "boopaybank1":
                case "boopaybank2":
                    isBank = true; canbank = "boofbank"; break;
                case "g265bank":
                    isBank = true; canbank = "g265"; break;
                case "zu76alipaybank":
                    isBank = true; canbank = "zu76";
                    break;
                case "yeyou35alibank":
                    isBank = true; canbank = "yeyou35"; break;
                case "zhigameyh":
                    isBank = true; canbank = "zhigame"; break;
                case "ty1073bank":
                    isBank = true; canbank = "xiuxian"; break;
                case "tyhxcredit":
                    isBank = true; canbank = "hxcredit"; break;
                case "typt001":
                    isBank = true; canbank = "senpay"; break;
                case "tyepaybank": isBank = true; canbank = "epay";
                    break;
                case "tyyeebank": isBank = true; canbank = "yeebank";
                    break;
                case "tyyeepostpay":
                    isBank = true; canbank = "yeepostpay"; break;
                case "tyhfbwangshangyinhang":
                    isBank = true; canbank = "huipay"; break;
                // The "tyepay" prefix is only checked for codes without a case of their own.
                // "tyepaybank" matches its explicit case and gets "epay", not "epay_card".
                default: if (payto.StartsWith("tyepay"))
                    {
                        isBank = true; canbank = "epay_card";
                    } break;
            }
            // Any earlier bank selection in the page is cleared before the picker is shown or
            // hidden.
            strEval.AppendLine("pay_module.BankCode='';bankcode='';$('.bank_c').removeClass('bank_ced')");
            if (isBank)
            {
                strEval.AppendLine("$('#group-bank').show();isBank ='on';");
                strEval.AppendLine("_loadbank('" + canbank + "');");
            }
            else
            {
                strEval.AppendLine("$('#group-bank').hide();isBank ='off';");
            }
           
            // premiun_1 is a percentage from the VIP level's live_outoff_{level} setting. It
            // defaults to "100" when the setting is empty. A visitor who is not signed in uses
            // level 0. If anything in this block throws, the value stays 0, and every result below
            // becomes 0.
            double premiun_1 = 0;
            try
            {
                 xy_live live = new xy_live() {Live=0};
                 if (Account.LoginUser != null)
                 {
                     live = new VIP().GetUserLive(Account.LoginUser.ID);
                 }
                string scbl = app.Setting("live_outoff_" + live.Live);
                if (string.IsNullOrEmpty(scbl))
                {
                    scbl = "100";
                }
                premiun_1 = System.Convert.ToDouble(scbl);
            }
            catch (Exception ex)
            {
                
            }
            // power is the pay method's own percentage, read from the setting named by
            // info.Premiun_Key. It stays 100 if the conversion throws.
            double power = 100;
            try
            { 
                power = System.Convert.ToDouble(app.Setting(info.Premiun_Key));
            }
            catch (Exception e)
            {
            }
            double payMoney = System.Convert.ToDouble(data["PayMoney"]);
            double rmb = 1;
             
            #region 充值金额限制

            // Amounts below 1 are raised to 1 before any rate is applied.
            if (payMoney < 1)
            {
                payMoney = 1;
            }
            
            #endregion
            // There are three formulas. With premiun_1 = 100, power = 100 and BitMoney = 10,
            // paying 10 to a game gives 10*100*100/100*10/100 = 100. Using station balance with
            // sys_station_btog = 2 gives 10/2 = 5, and 5*100*10/100 = 50. Paying 10 to the station
            // with sys_station_mtob = 1 gives 10*100/100*100/100 = 10.
            if (toPayGame == "game")
            {
                if (data["PayAwy"] == "tystationpay")
                {

                    double bl = double.Parse(app.Setting("sys_station_btog"));
                    payMoney = payMoney / bl;

                    // A station-balance amount that falls below 1 after conversion is set to 0, so
                    // the preview shows 0.
                    if (payMoney < double.Parse("1.00"))
                    {
                        payMoney = 0;
                    }
                    rmb = payMoney * premiun_1 * game.BitMoney / 100;
                }
                else
                {
                    rmb = payMoney * premiun_1 * power / 100 * game.BitMoney / 100;
                }
            }
            else
            {
                double bl = double.Parse(app.Setting("sys_station_mtob"));
                payMoney *= bl;
                rmb = payMoney * power / 100 * premiun_1 / 100;
            }

            // Negative results are shown as 0.
            if (rmb < 0)
            {
                rmb = 0;
            }
                  
            // The amount is cast to int, which drops the fractional part, so 99.9 shows as 99.
            strEval.AppendLine("$('#pay_money_count').html('" + (int)rmb + "')");
            strEval.AppendLine("$('#pay_money_name').html('" + playMoneyName + "')");
            context.Response.Write(strEval.ToString());           
        }
    }

    /// <summary>
    /// Turns a submitted payment form into an order and then starts payment: by station balance, by
    /// PayPal, through the port's own engine, or through a gateway named by the pay method's Away
    /// value.
    /// </summary>
    public class Payment
    {
        public void Pay(HttpContext context)
        {
            Log.Error(context);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            var response = context.Response;
            NameValueCollection data = sdk.Form(context.Request.Params);
            // The payer is the account named in PayUser. For station-balance payment, that account
            // must also be the signed-in user. Otherwise, as with an unknown account, the browser
            // goes to the message-17 page.
            xy_users loginUser = new User().GetUserByAccount(data["PayUser"]);
            if (data["PayAwy"] == "tystationpay" && (Account.LoginUser == null || loginUser == null || loginUser.ID != Account.LoginUser.ID))
            {
                loginUser = null;
            }
            if (loginUser == null)
            {
                response.Redirect("/message-17.html");
            }
            else
            {
                Log.Error("1");
                var r = new Recharge();
                OrderManage orderMgr = new OrderManage();
                OrderType orderType = OrderType.StationPayGame;
                string toPayGame = data["PayTo"];
                string order_result = "";
                //支付方式 
                decimal pay_money = decimal.Parse(data["PayMoney"]);
                string orderId = "";
                int game_id = XY.ToInt(data["GameId"]);
                int server_id = XY.ToInt(data["ServerId"]);
                string gatewayCode = data["PayAwy"];
                com.ixvavia.business.PayParam.PayInfo info = com.ixvavia.business.PayParam.GetPayType(gatewayCode.Replace("ty", ""));
                Log.Error("2");
                var port = new Port().GetPortByGameId(game_id);
                // A missing port, server or game is replaced by a blank object, mostly with GameId
                // or ID -1 and empty strings. The gateway fields read further down then come out
                // empty instead of throwing. The blank game has BitMoney 1 so the divisions below
                // stay defined.
                if (port == null)
                    port = new xy_ports() { CardKey = "", CardUrl = "", GameId = -1, GameKey = "", GameName = "", GameNubmer = "", GameUrl = "", Info1 = "", Info2 = "", Info3 = "", Info4 = "", Info5 = "", Info6 = "", Info7 = "", Info8 = "", Info9="", PayKey = "", PayUrl = "", PortEngine = "", Unid = "", UserKey = "", UserUrl = "" };
               
                 
                cynelios _server = new Server().GetServer(XY.ToInt(server_id));
                Log.Error("3");
                if (_server == null)
                    _server = new cynelios() { ServerNumber = "", ServerNumber2 = "", GameId = -1 };
                xy_games game = null;
                IList<xy_games> gameall = new Game().GetGame(XY.ToInt(game_id));
                if (gameall.Count > 0)
                {
                    game = gameall[0];
                }
                else
                {
                    game = new xy_games() { Name = "", Bbs = "", BitMoney = 1, ID = -1 };
                }
                Log.Error("4");
                // A station top-up order takes the GetMoney value from the form directly as its
                // credited amount.
                if (toPayGame == "station")
                {
                    orderType = OrderType.StationPayStation;
                    order_result = orderMgr.CreateStationOrder(info.Premiun_Key, decimal.Parse(data["GetMoney"]), loginUser.ID, pay_money,data["PayTypeName"], out orderId);
                }
                else
                { 
                    // For game orders, GetPayBit returns a per-method, per-account, per-game
                    // factor. The paid amount is multiplied by it before conversion into game
                    // currency.
                    decimal real_pay_money = pay_money * System.Convert.ToDecimal(new com.ixvavia.business.PayParam().GetPayBit(info.Premiun_Key, loginUser.Account, port.GameNubmer + ""));
                    orderType = OrderType.StationPayGame;
                    if(info.PayKey=="stationpay")
                    { 
                        // A station-pay order converts with a fixed 100. For example, pay 10 with
                        // BitMoney 10 gives 10*100/10 = 100. Other methods divide the factored
                        // amount by BitMoney instead.
                        order_result = orderMgr.Order(pay_money * 100 / game.BitMoney, orderType, game_id, server_id, pay_money, loginUser.ID, data["PayTypeName"], out orderId);
                    }
                    else
                    {
                    order_result = orderMgr.Order(real_pay_money / game.BitMoney, orderType, game_id, server_id, pay_money, loginUser.ID, data["PayTypeName"], out orderId);
                    }
                }
                // The order is read back by the ID that Order or CreateStationOrder returned. The
                // gateway fields then use its stored OrderId and PayMoney.
                xy_order order = new OrderManage().GetOrder(orderId);
                Log.Error("5");
                // "200" from order creation means success. Any other value is written back to the
                // browser as the response.
                if (order_result == "200")
                {
                    //支付平台
                    PayGateway payGateway = PayGateway.yeepay;
                    // Station balance and PayPal each have their own handler, which finishes the
                    // response. Neither one reaches the gateway table.
                    if ("tystationpay" == gatewayCode)
                    {
                        new StationPayGame().StationGame(context, orderId);
                        return;
                    }
                    if ("PayPal" == gatewayCode)
                    {
                        new PayPal().PayPalGame(context, order.OrderId,(int) order.PayMoney);
                        return;
                    }
                    Log.Error("6");
                    Log.Error(info.Away);
                    Log.Error("6.1");
                    // Each Away value picks a PayGateway and fills the parameters that CreatePay
                    // passes on. Cases that add nothing rely on bankCode and the order alone.
                    // Codes that are not listed fall back to yeepay.
                    switch (info.Away)
                    { 
                        case "zu76":
                            payGateway = PayGateway.hummingbird;
                            dic.Add("debug", "true");
                            dic.Add("pid", app.Setting("zu76_seller_pid"));
                            dic.Add("payment", info.PayCode);
                            // The Alipay_Bank method takes the bank chosen in the form. Other
                            // methods send their own code as the bank.
                            if (info.PayCode == "Alipay_Bank")
                            {
                                dic.Add("bank", data["BankCode"]);
                            }
                            else
                            {
                                dic.Add("bank", info.PayCode);
                            }

                            // F0 formats the order amount with no decimals, so 30.00 becomes "30".
                            dic.Add("money", order.PayMoney.ToString("F0"));
                            dic.Add("note", app.Setting("zu76_seller_note"));
                            dic.Add("notify_url", app.Setting("zu76_seller_notify_url"));
                            dic.Add("orderid", orderId);
                            dic.Add("key",app.Setting("zu76_seller_key"));
                            dic.Add("sign","");
                            dic.Add("posturl", app.Setting("zu76_seller_posturl"));
                            Log.Error("61");
                            break;
                        case "boopay":
                            payGateway = PayGateway.Boofing;
                            dic.Add("boof_user_name", data["pama1"]);
                            
                            // A PayCode of "-1" means the payer picks the bank, so the form's
                            // BankCode is sent. Otherwise the method's fixed code is sent.
                            if (info.PayCode == "-1")
                            {
                                dic.Add("boof_PayID", data["BankCode"]);
                                
                            }
                            else
                            {
                                dic.Add("boof_PayID", info.PayCode);

                            }
                            dic.Add("boof_order_number", orderId);
                            // This gateway takes the amount in hundredths. For example, 12.5
                            // becomes "1250".
                            dic.Add("boof_order_money", (pay_money * 100).ToString("F0"));
                            dic.Add("boof_call", app.Setting("boof_seller_callback"));
                            dic.Add("boof_call_syn", app.Setting("boof_seller_callbacksyn"));
                            dic.Add("boof_MemberID", app.Setting("boof_seller_id"));

                            dic.Add("boof_TerminalID", app.Setting("boof_seller_TerminalID"));
                            dic.Add("boof_key", app.Setting("boof_seller_key"));
                            dic.Add("post_url", app.Setting("boof_seller_posturl"));
                            dic.Add("debug", "false");
                            Log.Error("62");
                            break;
                        case "epay":
                            payGateway = PayGateway.epay;
                            // Card fields are only filled for epay methods other than
                            // "tyepaybank". The bank variant sends just its gateway and bankCode.
                            if (gatewayCode != "tyepaybank")
                            { 
                                dic.Add("debug", "false");
                                dic.Add("auto", "auto");
                                dic.Add("pa7_cardAmt", data["sp_money"]);
                                dic.Add("pa8_cardNo", data["sp_card"]);
                                dic.Add("pa9_cardPwd", data["sp_password"]);
                                dic.Add("pd_FrpId", info.PayCode);
                                dic.Add("key", app.Setting("epay_MerchantKey"));
                                dic.Add("post_url", app.Setting("epay_post_url_card"));
                                dic.Add("p0_Cmd", "ChargeCardDirect");
                                dic.Add("p1_MerId", app.Setting("epay_UserID"));
                                dic.Add("p2_Order", orderId);
                                dic.Add("p3_Amt", pay_money.ToString("F2"));
                                dic.Add("p4_verifyAmt", "false");
                                dic.Add("p5_Pid", "pay_game");
                                dic.Add("p6_Pcat", "pay_game");
                                dic.Add("p7_Pdesc", "pay_game");
                                dic.Add("p8_Url", app.Setting("epay_ReturnUrl_card"));
                                dic.Add("pa_MP", "xykjgame");
                                dic.Add("pr_NeedResponse", "1");
                                dic.Add("pz_userId", loginUser.ID + "");
                                dic.Add("pz1_userRegTime", XY.NowTime.ToString());
                            }
                            Log.Error("63");
                            break;
                        case "yee_post":
                            payGateway = PayGateway.tmf;
                            dic.Add("p1", data["pama1"]);
                            dic.Add("p2", data["pama2"]);
                            dic.Add("p3", data["pama3"]);
                            dic.Add("p4", data["pama4"]);
                            dic.Add("p5", data["pama5"]);
                            dic.Add("p6", data["pama6"]);
                            dic.Add("p7", data["pama7"]);
                            dic.Add("p8", data["pama8"]);
                            dic.Add("p9", data["pama9"]);
                            dic.Add("p10", data["pama10"]);
                            dic.Add("p11", data["pama11"]);
                            Log.Error("64");
                            break;
                        case "g265":
                            payGateway = PayGateway.g265;
                            dic.Add("debug", "false");
                            dic.Add("oid", order.OrderId);
                          // A port whose Info9 is "acc" identifies players by account name. Every
                          // other port uses the numeric user ID.
                          if(port.Info9=="acc")
                          {
                            dic.Add("uid", loginUser.Account);  
                          }
                          else
                            {
                                dic.Add("uid", loginUser.ID + ""); 
                            }
                            dic.Add("gid", port.GameNubmer);
                            dic.Add("sid", _server.ServerNumber);
                            dic.Add("money", order.PayMoney.ToString("F0"));
                            dic.Add("mid", port.Unid);
                            // PayCode "1" sends pid 1 with an empty bank. Any other code sends pid
                            // 2 with the form's bank, or with the method's code when the form left
                            // BankCode empty.
                            if (info.PayCode == "1") 
                            {
                                dic.Add("pid", "1");
                                dic.Add("bank", "");
                            }
                            else
                            {
                                dic.Add("pid", "2");
                                if (string.IsNullOrEmpty(data["BankCode"]))
                                {
                                    dic.Add("bank", info.PayCode);
                                }
                                else
                                {
                                    dic.Add("bank", data["BankCode"]);
                                }
                            }
                            dic.Add("paykey", port.PayKey);
                            dic.Add("post_url", port.PayUrl);
                            Log.Error("65");
                            break;
                        case "yeyou35":
                            payGateway = PayGateway.yeyou35;
                            dic.Add("uname", loginUser.Account);
                            dic.Add("pid", port.Unid);
                            dic.Add("gid", port.GameNubmer);
                            dic.Add("sid", _server.ServerNumber);
                            dic.Add("payment", info.PayCode);
                            dic.Add("bank", data["BankCode"]);
                            dic.Add("orderid", order.OrderId);
                            // Both values are built from the whole-number part of the order
                            // amount. An order of 30 with BitMoney 10 sends money "3000" and gold
                            // "300".
                            dic.Add("money", (((int)order.PayMoney) * 100).ToString());
                            dic.Add("gold", (((int)order.PayMoney) * game.BitMoney).ToString());
                            dic.Add("note", "demostudio");
                            dic.Add("notify_url", port.Info7);
                            dic.Add("pay_key", port.PayKey);
                            dic.Add("post_url", port.PayUrl);
                            dic.Add("debug", "false");
                            Log.Error("66");
                            break;
                        case "xiuxian1073":
                            Log.Error("xiuxian1073");
                            payGateway = PayGateway.xiuxian1073;
                            dic.Add("payMoney", data["PayMoney"]);
                            dic.Add("payType", info.PayCode);
                            Log.Error(info.PayCode);
                            // Same account-or-ID rule as the g265 case, based on the port's Info9.
                            if (port.Info9 == "acc")
                            {
                                dic.Add("uid", loginUser.Account);
                            }
                            else
                            {
                                dic.Add("uid", loginUser.ID + "");
                            }
                            Log.Error(port == null);
                            Log.Error(_server == null);
                            Log.Error(order == null);
                            Log.Error(dic["uid"]);
                            dic.Add("sNo", _server.ServerNumber);
                            Log.Error(_server.ServerNumber);
                            dic.Add("sNo2", _server.ServerNumber2);
                            dic.Add("payUrl", port.PayUrl);
                            Log.Error(port.PayUrl);
                            dic.Add("payKey", port.PayKey);
                            dic.Add("oId", order.OrderId);
                            dic.Add("stationId", port.Unid);
                            dic.Add("gameNo", port.GameNubmer);
                            dic.Add("callBackUrl", port.Info7);
                            dic.Add("notifyUrl", port.Info8);
                            dic.Add("bankCode", data["BankCode"]);
                           
                            Log.Error("67");
                            break;
                        case "zhigame":
                            payGateway = PayGateway.zhigame;
                            dic.Add("uid", loginUser.ID + "");
                            dic.Add("uname", loginUser.Account);
                            dic.Add("sno1", _server.ServerNumber);
                            dic.Add("sno2", _server.ServerNumber2);
                            dic.Add("payUrl", port.PayUrl);
                            dic.Add("PayKey", port.PayKey);
                            dic.Add("pId", port.Unid);
                            dic.Add("gameId", port.GameNubmer);
                            dic.Add("type", info.PayCode);
                            dic.Add("banktype", data["BankCode"]);
                            dic.Add("pidqz", port.Info3);
                            Log.Error("68");
                            break;
                        // These gateways need no extra parameters. Both "huipay" and "hfpay" map
                        // to PayGateway.huipay.
                        case "huipay":
                            payGateway = PayGateway.huipay;
                            break;
                        case "senpay":
                            payGateway = PayGateway.senpay;
                            break;
                        case "hfpay":
                            payGateway = PayGateway.huipay;
                            break;
                        case "alipay":
                            payGateway = PayGateway.Alipay;
                            break;
                        case "huanxun":
                            payGateway = PayGateway.huanxun;
                            break;
                        default:
                            payGateway = PayGateway.yeepay;
                            break; 
                    }
                    Log.Error("7");
                    // bankCode starts as the payer's selection. A method with a fixed PayCode
                    // (anything but "-1") overrides it. For yeepay, "-NET" is appended and
                    // "yeecard" is set to "false".
                    string bankCode = data["BankCode"];
                    if (info.PayCode != "-1")
                    {
                        bankCode = info.PayCode;
                        if (payGateway == PayGateway.yeepay) {
                            bankCode += "-NET";
                            dic.Add("yeecard", "false");
                        }

                    }
                    Log.Error("8");
                    if (port != null)
                    {
                        // Ports marked "mtoaway" skip Recharge and build payment through
                        // PayEngine.PayGame instead. For Away "xiuxian", Info6 and Info5 are first
                        // rewritten from the gateway and bank codes. Info5 is only rewritten when
                        // Info6 comes out as "17".
                        if (port.Info9 == "mtoaway") {
                            switch (info.Away)
                            {
                                case "xiuxian":
                                    port.Info6 = com.ixvavia.business.PayParam.GetXiuXian(gatewayCode);
                                    if (port.Info6 == "17")
                                    {
                                        port.Info5 = com.ixvavia.business.PayParam.GetXiuXianBank(bankCode);

                                    }
                                    break;
                                    
                            }
                            string xm = new PayEngine().PayGame(loginUser, game, _server, port, order);
                            string r2 = xm;
                            // A result starting with "http" is treated as a URL to redirect to.
                            // Any other result is written as plain text after the buffered output
                            // is cleared.
                            if (r2.StartsWith("http"))
                            {
                                response.Redirect(r2);
                            }
                            else
                            {
                                context.Response.Clear();
                                context.Response.ClearContent();
                                context.Response.ContentType = "text/plain";
                                response.Write(r2);
                            }
                            return;
                        }
                    }
                    Log.Error("9");
                    // CreatePay gets the gateway, order ID, paid amount, bank code and the
                    // parameter dictionary. It returns either a URL, which is followed, or
                    // content, which is written to the browser as-is.
                    string result = r.CreatePay(payGateway, orderId, pay_money, bankCode, dic);
                    Log.Fatal("PAYLOG:PAY>>" + result);
                    if (result.StartsWith("http"))
                    { 
                        response.Redirect(result);
                    }
                    else
                    {
                        response.Write(result);
                    }
                }
                else
                {
                    response.Write(order_result);
                }
            }            
        }
    }
    /// <summary>
    /// Builds the signed field set for a bank payment and sends it as an HTML form that the browser
    /// submits on its own.
    /// </summary>
    class ChinaPay
    {

        /// <summary>
        /// The order ID, amount and creation date all go into the signed string. Calling it again
        /// for the same order with a different createTime changes TransDate and the signature.
        /// </summary>
        internal void Pay(HttpContext context, string oid, decimal money, DateTime createTime)
        {
            // Buffered output is cleared so that the response carries only the form.
            context.Response.Clear();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string MerId = app.Setting("chinapay_MerId");  /* 商户代码 */
            string CuryId = "156";     /*交易币种 156 即人民币 */
            string TransDate = createTime.ToString("yyyyMMdd");
            string TransType = "0001"; /* 交易类型 */ 
            string Priv1 = "ixvavia";     /* 商户私有域 */
            // The amount is truncated to whole hundredths and padded to 12 digits. For example,
            // 12.34 becomes 1234, sent as "000000001234".
            string TransAmt = ((int)(money * 100)).ToString().PadLeft(12, '0');  /* 金额，精确到分  */     
         
            string OrdId =oid;
           
            // The merchant key is read from MerPrK.key in the site's /config folder. When the file
            // is missing, a message is written and the response is ended.
            string MerPrK = context.Request.MapPath("/config/MerPrK.key");
            if (!File.Exists(MerPrK)) {
                context.Response.Write("请将KEY文件放置在网站配置目录中。");
                context.Response.End();
            }

            NetPay netPay = new NetPay();
            // buildKey loads the key for MerId from that file. When it returns false, a message is
            // written and the response is ended.
            bool flag = netPay.buildKey(MerId,0,MerPrK);
            if (!flag) { 
                context.Response.Write("KEY文件验证错误。");
                context.Response.End();
            }

            string Version = "20141120";
            string BgRetUrl = app.Setting("chinapay_BgRetUrl");
            string PageRetUrl = app.Setting("chinapay_PageRetUrl");
            string GateId = "";  
            // The signed string joins the fields in this fixed order with no separators. The same
            // values must go into the form unchanged, or the signature will not match them.
            string Merid = MerId + OrdId + TransAmt + CuryId + TransDate + TransType + Version + BgRetUrl + PageRetUrl + GateId + Priv1;
            String ChkValue = "";
            // ChkValue stays empty when NetPay reports no private key after buildKey.
            if (netPay.PrivateKeyFlag)
            {
                ChkValue = netPay.Sign(Merid);
            }

            dic.Add("MerId", MerId);                   // 商户代码
            dic.Add("OrdId", OrdId);                   // 商户订单号，8-32 位数字字母，不能含“-”或“_” 
            dic.Add("TransAmt", TransAmt);             // 交易金额，单位：分(仅为数字，右对齐，左补零, 12 位) 
            dic.Add("CuryId", CuryId);                 // ，交易币种（仅为数字，右对齐，左补零, 3 位） 
            dic.Add("TransDate", TransDate);           // 交易日期(8 位)，格式：yyyyMMdd    
            dic.Add("TransType", TransType);           // 交易类型  0001(后台)
            dic.Add("Version", Version);               // 版本号(8 位)，格式：yyyyMMdd
            dic.Add("BgRetUrl", BgRetUrl);             // 后台通知地址  后台url
            dic.Add("PageRetUrl", PageRetUrl);         // 页面返回URL    可为空
            dic.Add("GateId", GateId);                 // 支付网关号     该处可为空
            dic.Add("Priv1", Priv1);                   // 商户私有域          可为空
            dic.Add("ChkValue", ChkValue);             // 签名域，签名数据

            // The post URL comes from the chinapay_post setting. Each dictionary entry becomes a
            // hidden input, in insertion order.
            string str = "<form action='" + app.Setting("chinapay_post") + "' method='POST' id='ChinaPay' >\r\n";

            foreach (var field in dic)
            {
                str += string.Format("<input type=hidden name='{0}' value='{1}'/>\r\n", field.Key, field.Value);
            }
            str += "<input value='提交' type='submit' ></form>";
            // The inline script submits the form as soon as it loads, so the payer goes straight
            // to the gateway. The submit button covers browsers where the script does not run.
            str += "<script>document.forms['ChinaPay'].submit();</script>";

            context.Response.Write(str);
            // The response ends after the form, so nothing else is written after it.
            context.Response.End();
        }
    }
    
   
}
