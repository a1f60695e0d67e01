/*
 * Handles recharge orders for admin and front-end callers. It validates form input, creates game
 * orders and offline station orders through an OrderServer, and turns request or dictionary values
 * into filters for order, payment and total queries. Compensation creates one order per listed
 * account: it runs a role check through UserEngine.PayGame, inserts the order, delivers it with
 * PayEngine.PayGame and saves the outcome with Update. CompensationSta creates completed station
 * orders and credits currency instead of calling a game. Each order-creating method draws its id
 * from CreadOrderId, which uses the suffix and random range read from settings when the instance
 * is built.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Linq;
using System.Web;

using com.ixvavia.database;


using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using System.Data;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using OrderType = com.ixvavia.common.Enums.OrderType;



namespace com.ixvavia.business.View.Order
{
    /// <summary>
    /// 订单管理
    /// </summary>
    public class OrderManage
    {
        /// <summary>
        /// Single OrderServer shared by every method of this instance; all inserts, updates, order
        /// logs and queries here go through it.
        /// </summary>
        private OrderServer os = new OrderServer();

        //订单配置信息
        private int order_order_min = XY.ToInt(app.Setting("order_order_min"));
        /// <summary>
        /// Lower and upper bounds for the random tail of each order id, read from settings once per
        /// instance. CreadOrderId passes them to Random.Next, so the lower bound is inclusive and
        /// the upper exclusive, and a lower bound above the upper makes Next throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private int order_order_max = XY.ToInt(app.Setting("order_order_max"));
        /// <summary>
        /// Prefix placed in front of every generated order id. The table that follows maps VIP
        /// level 0 to 0, levels 1 to 9 to their live_outoff settings (each read through XY.ToInt
        /// with 100), and levels 10 to 20 to uint.MaxValue. CreateStationOrder indexes it by the
        /// user's level, so a level outside 0 to 20 throws KeyNotFoundException.
        /// </summary>
        private string ordersuffix = app.Setting("order_order_suffix");

        //线下充值折扣
        private Dictionary<int, uint> _vipmoney_ =
            new Dictionary<int, uint>() {
            {0, 0u},
            {1, (uint)XY.ToInt(app.Setting("live_outoff_1"), 100)},
            {2, (uint)XY.ToInt(app.Setting("live_outoff_2"), 100)},
            {3, (uint)XY.ToInt(app.Setting("live_outoff_3"), 100)},
            {4, (uint)XY.ToInt(app.Setting("live_outoff_4"), 100)},
            {5, (uint)XY.ToInt(app.Setting("live_outoff_5"), 100)},
            {6, (uint)XY.ToInt(app.Setting("live_outoff_6"), 100)},
            {7, (uint)XY.ToInt(app.Setting("live_outoff_7"), 100)},
            {8, (uint)XY.ToInt(app.Setting("live_outoff_8"), 100)},
            {9, (uint)XY.ToInt(app.Setting("live_outoff_9"), 100)},
            {10, uint.MaxValue},
            {11, uint.MaxValue},
            {12, uint.MaxValue},
            {13, uint.MaxValue},
            {14, uint.MaxValue},
            {15, uint.MaxValue},
            {16, uint.MaxValue},
            {17, uint.MaxValue},
            {18, uint.MaxValue},
            {19, uint.MaxValue},
            {20, uint.MaxValue}
        };

        /// <summary>
        /// Parses mo as a decimal and returns def on any failure, so null, empty or non-numeric
        /// settings all yield the default; for example "abc" with def 1 returns 1.
        /// </summary>
        private decimal TryDecimal(string mo, decimal def)
        {
            // decimal.Parse throws ArgumentNullException for null and FormatException or
            // OverflowException for bad text; the bare catch turns all of them into the default.
            try
            {
                return decimal.Parse(mo);
            }
            catch
            {
                return def;
            }
        }

        #region 游戏补单

        /// <summary>
        /// Back-office game compensation. For each account listed in compname, it checks that a
        /// role exists on the chosen game server, inserts a 后台补单 order for compmoney, then asks
        /// PayEngine to deliver it and stores the outcome. A bad form returns the first validation
        /// message. Otherwise it returns one text with a line for each account that failed, or
        /// 补单成功！ when none did.
        /// </summary>
        public string Compensation(HttpContext context)
        {
            // Each numbered marker appended to the day's 补单 log file shows how far a request got.
            // Markers 2 to 12 follow the normal path, 13 is written at the end, and 14 to 16 mark
            // the failure branches.
            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[2 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

            Log.Debug("后台游戏补单开始！");
            // All form fields are read from the collection returned by sdk.Form over the request
            // parameters, not from the raw request.
            NameValueCollection form = sdk.Form(context.Request.Params);
            string compname = form["compname"];
            string compgame = form["compgame"];
            string compserver = form["compserver"];
            string compmoney = form["compmoney"];
            if (string.IsNullOrEmpty(compname))
            {
                return "充值账号不能为空";
            }
            // Only the literal -1 is rejected here; an empty or missing game or server value
            // passes these checks.
            if (compgame == "-1")
            {
                return "请选择游戏";
            }
            if (compserver == "-1")
            {
                return "请选择服务器";
            }
            if (string.IsNullOrEmpty(compmoney))
            {
                return "请输入补单金额";
            }
            // The initial 0.1 is always overwritten by TryParse, which stores zero when parsing
            // fails.
            decimal compM = new decimal(0.1);
            if (!decimal.TryParse(compmoney, out compM))
            {
                return "补单金额输入错误";
            }

            string mj = app.Setting("order_min_comp");
            decimal ms = new decimal(0.01);
            // TryParse sets ms to zero when the setting is missing or not numeric, so the 0.01
            // default has to be assigned again here. With a setting of "5", an input of 3 returns
            // the minimum message. With no setting, an input of 0.005 returns it with 0.01.
            if (!decimal.TryParse(mj, out ms))
            {
                ms = new decimal(0.01);
            }
            if (compM < ms)
            {
                return "请输入补单金额,最小为:" + ms + ",不填写默认为:0.01";
            }

            // The maximum falls back to 1 when the setting is missing or unparsable, so without
            // order_max_comp only amounts from the minimum up to 1 are accepted.
            decimal mij = TryDecimal(app.Setting("order_max_comp"), 1);
            if (compM > mij)
            {
                return "金额超过设置最大值：" + mij;
            }

            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[3 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

            string backmsg = "";
            //对账号进行拆分
            string[] Accounts = compname.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            // Accounts come one per line. CRLF, LF and CR all separate them and blank lines are
            // dropped, so "a\r\n\r\nb" gives the two accounts a and b. The same amount, game and
            // server apply to every account.
            for (int i = 0; i < Accounts.Count(); i++)
            {
                // An unknown account adds a line to the result and the loop moves on; it does not
                // stop the other accounts.
                xy_users user = new Account.Account().GetUserByAccount(Accounts[i]);
                if (user == null)
                {
                    backmsg += Accounts[i] + ":未找到对应的账号 \n";
                    continue;
                }

                System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[4 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                Log.Debug("后台游戏补单角色验证开始！");

                //角色验证
                var game = new Game().GetGameByID(XY.ToInt(compgame));
                // Game, server and port are looked up from the posted ids for each account.
                // UserEngine.PayGame receives them with no order, so here it serves only as the
                // role check.
                var server = new Server().GetServer(XY.ToInt(compserver));

                // The port is looked up by game id alone; the chosen server does not affect it.
                var port = new Port().GetPortByGameId(XY.ToInt(compgame));

                System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[5 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));
                // Nothing inside the loop before the try block below catches exceptions. An
                // exception from these lookups or from the role check ends the request with that
                // exception, and none of the messages collected so far are returned.
                var s = new com.ixvavia.games.UserEngine().PayGame(user, game, server, port, null);
                System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[6 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                // Both "200" and "-255" count as a passed role check. Any other reply skips this
                // account and adds the reply text to the result.
                if (s == "200" || s == "-255")
                {
                    //获取登录者账号
                    string pyAccount = "";
                    // PostUser records who made the order. It holds the logged-in account name, an
                    // empty string if that name is null, or XY.ClientIp when nobody is logged in.
                    if (Account.Account.LoginUser != null)
                    {
                        pyAccount = Account.Account.LoginUser.Account ?? "";
                    }
                    else
                    {
                        pyAccount = XY.ClientIp;
                    }
                    System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[7 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                    Log.Debug("角色验证通过！s为：" + s + "。当前账户为：" + user.Account);
                    // The order starts unpaid, with the fixed early PayTime and with both PayMoney
                    // and PayGameMoney equal to the entered amount. It is inserted first so that
                    // PayEngine receives a stored order that carries its id.
                    string orderId = CreadOrderId();
                    xy_order order_game = new xy_order()
                    {
                        gameid = XY.ToInt(compgame),
                        serverid = XY.ToInt(compserver),
                        GameResults = "",
                        PayGameMoney = compM,
                        CurrCode = "",
                        CreateIp = XY.ClientIp,
                        CreateTime = XY.NowTime,
                        OnPay = false,
                        OrderId = orderId,
                        PayIp = "",
                        PayMoney = compM,
                        PayResults = "未充值",
                        PayTime = Convert.ToDateTime("2000-01-01"),
                        UserId = user.ID,
                        PayType = "后台补单",
                        Staus = "后台补单",
                        PostUser = pyAccount
                    };

                    System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[8 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                    // The AppendOrder result is treated as the new row id. Only a positive value
                    // continues to delivery; anything else adds an 添加失败 line naming the order id.
                    var uid = os.AppendOrder(order_game);

                    System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[9 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                    if (uid > 0)
                    {
                        #region
                        try
                        {
                            // The id is copied onto the object so the later Update calls write to
                            // the row just inserted.
                            order_game.ID = (int)uid;
                            var pe = new com.ixvavia.games.PayEngine();
                            // The game is fetched again with GetGame and its first element taken.
                            // An empty result throws here, and the catch below reports it through
                            // its exception message.
                            var mGame = new Game().GetGame(XY.ToInt(compgame))[0];
                            var mServer = new Server().GetServer(XY.ToInt(compserver));
                            var mPort = new Port().GetPortByGameId(mGame.ID);
                            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[10 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));
                            // This is the actual delivery call; unlike the role check above, it
                            // receives the order. Only "200" marks the order paid.
                            var payStatus = pe.PayGame(user, mGame, mServer, mPort, order_game);
                            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[11 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                            if (payStatus == "200")
                            {
                                // Success stamps pay time and IP, sets OnPay and sets the three
                                // status texts to 补单成功 before saving. Success adds nothing to
                                // backmsg.
                                order_game.GameResults = "补单成功";
                                order_game.PayTime = XY.NowTime;
                                order_game.PayIp = XY.ClientIp;
                                order_game.OnPay = true;
                                order_game.PayResults = "补单成功";
                                order_game.Staus = "补单成功";
                                this.Update(order_game);
                            }
                            else
                            {
                                // On failure the game's reply is kept in GameResults and the order
                                // stays unpaid. The reply is also added to the returned text
                                // together with the order id.
                                order_game.GameResults = payStatus;
                                order_game.OnPay = false;
                                order_game.PayResults = "补单失败";
                                order_game.Staus = "补单失败";

                                this.Update(order_game);

                                backmsg = backmsg + "订单" + orderId + "补单失败:" + payStatus + "\n";
                            }
                            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[12 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                        }
                        catch (Exception e)
                        {
                            // An exception during delivery or the status update contributes only
                            // its message. The inserted order row stays as it was last saved.
                            backmsg = backmsg + e.Message + "\n";
                            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[16 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                        }
                        #endregion
                    }
                    else
                    {
                        backmsg = backmsg + "订单" + orderId + "添加失败" + "\n";
                        System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[15 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                    }
                }
                else
                {
                    backmsg = backmsg + "该服务器下无游戏角色，请重新选择服务器。" + "\n当前接口返回：" + s;
                    System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[14 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

                }
            }
            // An empty message means every listed account reached a successful delivery.
            if (backmsg == "")
            {
                backmsg = "补单成功！";
            }
            System.IO.File.AppendAllText(HttpContext.Current.Request.MapPath("/upload/logs/pay_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_补单.log"), "[13 :" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:hhhh") + "]" + System.Environment.NewLine, System.Text.Encoding.GetEncoding("utf-8"));

            return backmsg;

        }

        #endregion

        #region 后台补单线下

        /// <summary>
        /// Back-office offline compensation. For each listed account it creates a completed station
        /// order and credits currency equal to the amount times the sys_station_mtob multiplier.
        /// Unlike Compensation it has no game, server or role check, and its default minimum is 1
        /// instead of 0.01.
        /// </summary>
        public string CompensationSta(HttpContext context)
        {
            //过滤表单脚本
            NameValueCollection form = sdk.Form(context.Request.Params);

            string compname = form["compname"];
            string compmoney = form["compmoney"];

            //线下倍率设置
            int v_money = XY.ToInt(app.Setting("sys_station_mtob"), 1);

            //状态判断
            if (string.IsNullOrEmpty(compname))
            {
                return "充值账号不能为空";
            }
            if (string.IsNullOrEmpty(compmoney))
            {
                return "请输入补单金额";
            }
            // v_money multiplies the entered amount into the stored VMoney and the currency
            // credit. With a multiplier of 10 and an amount of 5, both are 50. The 0.1 here is
            // always replaced by TryParse.
            decimal compM = new decimal(0.1);
            if (!decimal.TryParse(compmoney, out compM))
            {
                return "补单金额输入错误";
            }

            //金额判断
            string mj = app.Setting("order_min_comp");
            decimal ms = new decimal(1);
            // As in Compensation, a failed TryParse leaves ms at zero, so the default of 1 is
            // restored. The maximum also defaults to 1, so without either setting only an amount
            // of exactly 1 passes.
            if (!decimal.TryParse(mj, out ms))
            {
                ms = new decimal(1);
            }
            if (compM < ms)
            {
                return "请输入补单金额,最小为:" + ms + ",不填写默认为:1";
            }

            //金额判断
            decimal mij = TryDecimal(app.Setting("order_max_comp"), 1);
            if (compM > mij)
            {
                return "金额超过设置最大值：" + mij;
            }

            string backmsg = "";
            //对账号进行拆分
            string[] Accounts = compname.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            // Accounts are split the same way as in Compensation, and an unknown account is
            // reported and skipped.
            for (int i = 0; i < Accounts.Count(); i++)
            {
                xy_users user = new Account.Account().GetUserByAccount(Accounts[i]);
                if (user == null)
                {
                    backmsg += Accounts[i] + ":未找到对应的账号 \n";
                    continue;
                }


                //生成评率和订单
                int _live = 0;
                string order_player = XY.ClientIp;
                // The user's current VIP level is copied into VipLive, with 0 when the user has no
                // level record. CreateIp and later PayIp both use the XY.ClientIp value read once
                // above.
                xy_live user_live = new VIP().GetUserLive(user.ID);
                if (user_live != null)
                {
                    _live = user_live.Live;
                }
                string orderId = CreadOrderId();

                // The order is built unpaid with the fixed early PayDate and is marked completed
                // only after the insert returns an id.
                xy_stationOrder s_order = new xy_stationOrder()
                {                  
                    CreateIp = order_player,
                    Date = XY.NowTime,
                    OrderState = false,
                    OrderId = orderId,
                    PayIp = "",
                    PayMoney = compM,
                    VMoney = v_money * compM,
                    PayResults = "未充值",
                    PayDate = Convert.ToDateTime("2000-01-01"),
                    UserId = user.ID,
                    VipLive = _live,
                    PayType = "后台补单",
                    CurrCode = ""
                };

                // A positive result from AppendStaOrder is taken as the new id. Zero or less
                // reports 添加失败 with the order id and skips the credit.
                var uid = os.AppendStaOrder(s_order);



                if (uid > 0)
                {
                    #region

                    try
                    {
                        // The status is switched to 已完结 and saved before the currency is credited.
                        // If the credit throws, the order is already stored as completed and only
                        // the exception message is returned.
                        s_order.ID = (int)uid;
                        s_order.PayResults = "已完结";
                        s_order.OrderState = true;
                        s_order.PayDate = XY.NowTime;
                        s_order.PayIp = order_player;

                        // Passing an xy_stationOrder selects the generic Update<T> overload.
                        var mUid = this.Update(s_order);
                        //平台币添加
                        //添加平台币记录

                        new com.ixvavia.database.Currency().Append(user.ID, v_money * compM, "后台补单获得", new InvalidTimeZoneException());

                        // On success nothing is added to the message; the check after the loop
                        // reports success when no account left any text.
                        Log.Debug("后台线下补单成功！当前账户为：" + user.Account);

                    }
                    catch (Exception e)
                    {
                        backmsg = backmsg + e.Message + "\n";
                    }

                    #endregion
                }
                else
                {
                    backmsg = backmsg + "订单" + orderId + "添加失败" + "\n";
                }
            }
            if (backmsg == "")
            {
                backmsg = "补单成功！";
            }
            return backmsg;

        }

        #endregion


        #region 线下支付

        /// <summary>
        /// Creates a game order for a payment and logs it. The out orderId is set before the
        /// insert, so the caller has it even when the insert fails. Returns "200" on success, a
        /// duplicate-id message when AppendOrder returns -999, and a generic failure message
        /// otherwise.
        /// </summary>
        public string Order(decimal GameGetMoney, OrderType tot, int gid, int sid, decimal money, int userId, string payType, out string orderId)
        {
            // PostUser follows the same rule as in Compensation: the logged-in account, an empty
            // string when its name is null, otherwise XY.ClientIp.
            string pyAccount = string.Empty;
            if (Account.Account.LoginUser != null)
            {
                pyAccount = Account.Account.LoginUser.Account ?? "";
            }
            else
            {
                pyAccount = XY.ClientIp;
            }

            orderId = CreadOrderId();

            string payStatus = "未充值";
            // Only this exact pay-type text starts the order as 已充值; every other type starts as
            // 未充值. OnPay stays false in both cases.
            if (payType == "平台币(平台币)")
            {
                payStatus = "已充值";
            }
            //添加订单记录
            xy_order order = new xy_order()
            {
                gameid = gid,
                CurrCode = "",
                serverid = sid,
                GameResults = "",
                CreateIp = XY.ClientIp,
                CreateTime = XY.NowTime,
                OnPay = false,
                OrderId = orderId,
                PayIp = "",
                PayMoney = money,
                PayResults = payStatus,
                PayTime = Convert.ToDateTime("2000-01-01"),
                UserId = userId,
                PayType = payType,
                Staus = payStatus,
                PayGameMoney = GameGetMoney,
                PostUser = pyAccount
            };
            // GameGetMoney becomes PayGameMoney and money becomes PayMoney, so the two amounts can
            // differ.
            var uid = os.AppendOrder(order);

            // The -999 result returns early without writing an order log entry.
            if (uid == -999)
            {
                return "订单号已存在，请刷新后重试！";
            }
            else if (uid > 0)
            {           
                //订单日志记录
                string _oid = "平台币订单已完结";
                // Both the success branch and the generic failure branch write a PxRecharge log
                // entry with the order's user and PayMoney. They differ only in the status text,
                // and the failure branch passes the non-positive uid as the order id.
                OrderType _otype = OrderType.PxRecharge;
                ChangeLog(order.UserId, uid, _oid, order.PayMoney, _otype);
                
                return "200";
            }
            else
            {
                //订单日志记录
                string _o2id = "平台币订单已充值";
                OrderType _o2type = OrderType.PxRecharge;
                ChangeLog(order.UserId, uid, _o2id, order.PayMoney, _o2type);

                return "未知原因订单添加失败！";
            }
        }

        #endregion

        #region 生成新的订单
        /// <summary>
        /// 生成新的订单
        /// </summary>
        private string CreadOrderId()
        {

            // Builds the id as suffix + yyyyMMdd + HHmmss + a random number from order_order_min
            // up to but excluding order_order_max, then strips spaces. With suffix "P", min 100,
            // max 1000 and a time of 09:05:07, the id is P, then eight date digits, then 090507,
            // then a number such as 417. Two calls in the same second can differ only in the
            // random part.
            DateTime dt = XY.NowTime;
            string date = dt.ToString("yyyyMMdd");
            string time = dt.ToString("HHmmss");
            // A new Random is created on every call, seeded from the system clock.
            Random r = new Random();
            var a = r.Next(order_order_min, order_order_max);
            string order_id = ordersuffix + date + time + a;
            // The date and time parts contain no spaces, so Replace can only remove spaces that
            // come from the suffix setting.
            return order_id.Replace(" ", "");
        }

        #endregion

        #region 记录订单日志
        /// <summary>
        /// 记录订单日志
        /// </summary>
        public void ChangeLog(int uid, long oid, string staus, decimal money, OrderType payType)
        {
            // Writes one xy_orderlog row stamped with XY.ClientIp and XY.NowTime; oid is narrowed
            // to int and payType is stored as its integer value.
            var log = new xy_orderlog()
                {
                    LogIp = XY.ClientIp,
                    LogTime = XY.NowTime,
                    UserId = uid,
                    OrderId = (int)oid,
                    LogStaus = staus,
                    PayMoney = money,
                    PayType = (int)payType
                };
                
            os.OrderLog(log);



        }
        #endregion

        #region 获取最新成功订单
        /// <summary>
        /// 获取最新成功订单
        /// </summary>
        public xy_stationOrder GetStationOrder(string Id)
        {
            // GetStationOrder and GetStationOrderById pass the id straight to the matching
            // OrderServer call with no checks. Get_S_Order below calls the same GetStationOrder.
            return os.GetStationOrder(Id);
        }
        public xy_stationOrder GetStationOrderById(string oid)
        {
            return os.GetStationOrderById(oid);
        }

        #endregion


        #region 获取订单日志
        /// <summary>
        /// 获取订单日志
        /// </summary>
        public IList<xy_orderlog> GetOrderLog(int pageindex, int pagesize, out int count, int id)
        {
            // Paging values and the out count come straight from OrderServer.GetOrderLog.
            return os.GetOrderLog(pageindex, pagesize, out count, id);
        }
        #endregion

        #region 获取游戏订单
        /// <summary>
        /// 获取游戏订单
        /// </summary>
        public xy_order GetOrder(int Id)
        {
            // The two GetOrder overloads take a numeric Id and an orderId string, and each passes
            // it to the OrderServer overload with the same parameter type.
            return os.GetOrder(Id);
        }
        #endregion

        #region 获取游戏用户
        /// <summary>
        /// 获取游戏用户
        /// </summary>
        public xy_users GetUser(int Id)
        {
            return os.GetUser(Id);
        }
        #endregion

        #region 获取线下充值订单
        /// <summary>
        /// 获取线下充值订单
        /// </summary>
        public xy_stationOrder Get_S_Order(string orderId)
        {
            return os.GetStationOrder(orderId);
        }
        #endregion

        #region 获取游戏订单
        /// <summary>
        /// 获取游戏订单
        /// </summary>
        public xy_order GetOrder(string orderId)
        {
            return os.GetOrder(orderId);
        }
        #endregion

        #region 获取用户充值统计
        /// <summary>
        /// 获取用户充值统计
        /// </summary>
        public DataSet GetPay(string userid, string addtime_start, string addtime_end, string gameid, string serverid, int pageSize, int pageIndex)
        {

            // XY.Cache.Clear runs before each GetPay and GetStationPay query.
            XY.Cache.Clear();

            DateTime? start = null;
            DateTime? end = null;

            // An empty or missing date string leaves that bound null; any other text goes through
            // XY.ToDateTime.
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            {
                start = XY.ToDateTime(addtime_start);
            }
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            {
                end = XY.ToDateTime(addtime_end);
            }

            return os.GetPay(userid, start, end, gameid, serverid, pageSize, pageIndex);
        }

        /// <summary>
        /// Works like GetPay but reads addtime_start and addtime_end from Request.Params, which
        /// merges query string, form, cookies and server variables. It has no game or server
        /// filter.
        /// </summary>
        public DataSet GetStationPay(string userid, HttpContext context, int pageSize, int pageIndex)
        {
            XY.Cache.Clear();

            #region 时间

            DateTime? start = null;
            DateTime? end = null;

            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                end = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }

            #endregion

            return os.GetStationPay(userid, start, end, pageSize, pageIndex);
        }

        /// <summary>
        /// Filters game payments by compgame and compserver, taken from the request as raw strings.
        /// Unlike GetStationPay, it does not call XY.Cache.Clear.
        /// </summary>
        public DataSet GetGamePay(string userid, HttpContext context, int pageSize, int pageIndex)
        {

            #region 区
            string compgame = context.Request.Params["compgame"];
            string compserver = context.Request.Params["compserver"];

            DateTime? start = null;
            DateTime? end = null;


            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                end = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }
            #endregion

            return os.GetGamePay(userid, start, end, compgame, compserver, pageSize, pageIndex);
        }

        #endregion

        #region 获取充值总和

        /// <summary>
        /// Totals counterpart of GetStationPay, with the same request date handling, no paging and
        /// no cache clearing.
        /// </summary>
        public DataSet GetSumStationPay(string userid, HttpContext context)
        {
            DateTime? start = null;
            DateTime? end = null;


            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                end = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }


            return os.GetSumStationPay(userid, start, end);
        }

        /// <summary>
        /// Totals counterpart of GetPay, taking the dates as strings; empty strings leave the
        /// bounds null.
        /// </summary>
        public DataSet GetSumPay(string userid, string addtime_start, string addtime_end, string gameid, string serverid)
        {
            DateTime? start = null;
            DateTime? end = null;

            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            {
                start = XY.ToDateTime(addtime_start);
            }
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            {
                end = XY.ToDateTime(addtime_end);
            }

            return os.GetSumPay(userid, start, end, gameid, serverid);
        }

        /// <summary>
        /// Totals counterpart of GetGamePay, reading the same request fields.
        /// </summary>
        public DataSet GetSumGamePay(string userid, HttpContext context)
        {

            #region 区
            string compgame = context.Request.Params["compgame"];
            string compserver = context.Request.Params["compserver"];

            DateTime? start = null;
            DateTime? end = null;

            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                end = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }

            #endregion

            return os.GetSumGamePay(userid, start, end, compgame, compserver);
        }

        #endregion

        #region 获取订单
        /// <summary>
        /// 获取订单
        /// </summary> 
        public DataSet GetOrders(Dictionary<string, string> Params, int pageindex, int pagesize, out int count, out string summoney)
        {
            //游戏编号
            string gids = "";
            // Turns the filter dictionary into the values for OrderServer.GetOrder. Each key
            // starting with chk_ adds its value to gids as a quoted, comma-separated entry with
            // single quotes doubled. For example, chk_1=a and chk_2=b'c give 'a','b''c', in
            // dictionary enumeration order.
            foreach (var p in Params)
            {
                if (p.Key.StartsWith("chk_"))
                {
                    string gidValue = (p.Value ?? "").Replace("'", "''");
                    if (gids.Trim() != "")
                    {
                        gids += ",'" + gidValue + "'";
                    }
                    else
                    {
                        gids = "'" + gidValue + "'";
                    }
                }
            }

            //订单编号
            string OrderId = "";
            // A missing key leaves its text filter empty; present values are passed on unchanged.
            if (Params.ContainsKey("OrderId"))
            {
                OrderId = Params["OrderId"];
            }

            //开始时间查询类型
            string selectTime = "";
            if (Params.ContainsKey("selectTime"))
            {
                selectTime = Params["selectTime"];
            }

            //开始时间
            DateTime? sdt = null;
            // A StartTime key with an empty value becomes 2000-1-1 and an empty EndTime becomes
            // DateTime.Now, so a submitted but blank range covers everything up to now. An absent
            // key leaves the bound null.
            if (Params.ContainsKey("StartTime"))
            {
                if (!string.IsNullOrEmpty(Params["StartTime"]))
                {
                    sdt = XY.ToDateTime(Params["StartTime"]);
                }
                else
                {
                    sdt = XY.ToDateTime("2000-1-1");
                }
            }

            //结束时间
            DateTime? edt = null;
            if (Params.ContainsKey("EndTime"))
            {
                if (!string.IsNullOrEmpty(Params["EndTime"]))
                {
                    edt = XY.ToDateTime(Params["EndTime"]);
                }
                else
                {
                    edt = DateTime.Now;
                }
            }

            //状态
            string status = "";
            if (Params.ContainsKey("Staus"))
            {
                status = Params["Staus"];
            }

            //IP查询类型
            string selectIP = "";
            if (Params.ContainsKey("selectIP"))
            {
                selectIP = Params["selectIP"];
            }

            //玩家IP
            string IP = null;
            // IP stays null, not empty, unless a non-empty value is given.
            if (Params.ContainsKey("IP"))
            {
                if (!string.IsNullOrEmpty(Params["IP"]))
                {
                    IP = Params["IP"];
                }

            }

            //金额
            decimal PayMoney_Start = 0;
            // A non-empty amount that fails XY.ValidationRegX against the digit-and-underscore
            // pattern ends the query at once, with null data, count 0 and the summary text
            // 0元,游戏共:0元.
            if (Params.ContainsKey("PayMoney_Start"))
            {
                if (!string.IsNullOrEmpty(Params["PayMoney_Start"]))
                {
                    if (!XY.ValidationRegX(Params["PayMoney_Start"].ToString(), "^[0-9_]+$"))
                    {
                        count = 0;
                        summoney = "0元,游戏共:0元";
                        return null;
                    }
                    PayMoney_Start = Convert.ToDecimal(Params["PayMoney_Start"]);
                }
            }

            //金额
            decimal PayMoney_End = 0;
            if (Params.ContainsKey("PayMoney_End"))
            {
                if (!string.IsNullOrEmpty(Params["PayMoney_End"]))
                {
                    if (!XY.ValidationRegX(Params["PayMoney_End"].ToString(), "^[0-9_]+$"))
                    {
                        count = 0;
                        summoney = "0元,游戏共:0元";
                        return null;
                    }
                    PayMoney_End = Convert.ToDecimal(Params["PayMoney_End"]);
                }
            }

            //玩家游戏
            string compgame = "";
            if (Params.ContainsKey("compgame"))
            {
                compgame = Params["compgame"];
            }

            //玩家服务器
            string compserver = "";
            if (Params.ContainsKey("compserver"))
            {
                compserver = Params["compserver"];
            }

            //玩家账号
            string PayUser = "";
            if (Params.ContainsKey("PayUser"))
            {
                PayUser = Params["PayUser"];
            }

            //订单操作人
            string postuser = "";
            if (Params.ContainsKey("postuser"))
            {
                postuser = Params["postuser"];
            }

            //会员等级
            string uids = string.Empty;
            // A positive user_vip looks up every userid at that level in xy_live and joins them
            // with commas. Users 4 and 9 give "4,9,", which is trimmed to "4,9" below. No matching
            // rows leave uids empty, and a level of 0 or less adds no filter.
            if (Params.ContainsKey("user_vip"))
            {
                if (XY.ToInt(Params["user_vip"]) > 0)
                {
                    string sql = "select userid from xy_live where live =" + XY.ToInt(Params["user_vip"]);
                    System.Data.DataTable dt = new General().GetDataTable(sql);
                    string temp_uids = "";
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        temp_uids += row[0] + ",";
                    }
                    if (uids == string.Empty)
                    {
                        uids = temp_uids;
                    }
                    else
                    {
                        uids += "," + temp_uids;
                    }
                }
            }
            if (uids.EndsWith(","))
                uids = uids.Substring(0, uids.Length - 1);

            //地区
            string areaSql = "select userid  from xy_user_fields where district like ";
            // The last district key present picks the match depth, checked in the order province,
            // city, county, village. A later key overrides an earlier one, and a value below 1
            // steps back one level.
            string district_user_provinces = "";
            if (Params.ContainsKey("district_user_provinces"))
                district_user_provinces = "province";
            if (Params.ContainsKey("district_user_city"))
            {
                district_user_provinces = "city";
                if (XY.ToInt(Params["district_user_city"]) < 1)
                {
                    district_user_provinces = "province";
                }
            }
            if (Params.ContainsKey("district_user_county"))
            {
                district_user_provinces = "county";
                if (XY.ToInt(Params["district_user_county"]) < 1)
                {
                    district_user_provinces = "city";
                }
            }

            if (Params.ContainsKey("district_user_village"))
            {
                district_user_provinces = "village";
                if (XY.ToInt(Params["district_user_village"]) < 1)
                {
                    district_user_provinces = "county";
                }
            }
            // Each depth becomes a LIKE prefix of pipe-joined ids. Provinces 11, city 3 and county
            // 0 give depth city and the pattern '11|3|%'; adding village 0 gives depth county and
            // '11|3|0|%'. Depth province with a value of 0 or less empties areaSql, and no
            // district key gives a select returning no rows. The city, county and village cases
            // read district_user_provinces directly and throw KeyNotFoundException when it is
            // absent.
            switch (district_user_provinces)
            {
                case "province":
                    areaSql = XY.ToInt(Params["district_user_provinces"]) > 0 ? (areaSql + " '" + XY.ToInt(Params["district_user_provinces"]) + "|%'") : string.Empty;
                    break;
                case "city":
                    areaSql += " '" + XY.ToInt(Params["district_user_provinces"]) + "|" +
                               XY.ToInt(Params["district_user_city"]) + "|%'";
                    break;
                case "county":
                    areaSql += " '" + XY.ToInt(Params["district_user_provinces"]) + "|" +
                               XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) +
                               "|%'";
                    break;
                case "village":
                    areaSql += " '" + XY.ToInt(Params["district_user_provinces"]) + "|" +
                               XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) +
                               "|" + XY.ToInt(Params["district_user_village"]) + "|%'";
                    break;
                default:
                    areaSql = " select top 0 '' from xy_user_fields ";
                    break;
            }

            return os.GetOrder(postuser, areaSql, uids, OrderId, PayUser, selectTime, sdt, edt, status, gids, selectIP, IP, PayMoney_Start, PayMoney_End, compgame, compserver, pageindex, pagesize, out count, out summoney);
        }


        /// <summary>
        /// Reads every filter straight from the request. Missing text filters are passed as null
        /// and empty dates stay null. A non-empty amount that is not a decimal makes
        /// Convert.ToDecimal throw FormatException, and IsPay is passed through unchanged.
        /// </summary>
        public DataSet GetGameOrders(HttpContext context, int pageindex, int pagesize, out int count)
        {
            #region 玩家游玩信息
            string compgame = context.Request.Params["compgame"];
            string compserver = context.Request.Params["compserver"];
            #endregion

            #region 订单信息
            string OrderId = context.Request.Params["OrderId"];

            string PayUser = context.Request.Params["PayUser"];

            DateTime? StartTime = null;

            if (!string.IsNullOrEmpty(context.Request.Params["StartTime"]))
            {
                StartTime = XY.ToDateTime(context.Request.Params["StartTime"]);
            }

            DateTime? EndTime = null;

            if (!string.IsNullOrEmpty(context.Request.Params["EndTime"]))
            {
                EndTime = XY.ToDateTime(context.Request.Params["EndTime"]);
            }
            decimal PayMoney_Start = 0;
            if (!string.IsNullOrEmpty(context.Request.Params["PayMoney_Start"]))
            {
                PayMoney_Start = Convert.ToDecimal(context.Request.Params["PayMoney_Start"]);
            }
            decimal PayMoney_End = 0;
            if (!string.IsNullOrEmpty(context.Request.Params["PayMoney_End"]))
            {
                PayMoney_End = Convert.ToDecimal(context.Request.Params["PayMoney_End"]);
            }

            string IsPay = context.Request.Params["IsPay"];

            #endregion
            return os.GetGameOrders(OrderId, PayUser, compgame, compserver, StartTime, EndTime, IsPay, PayMoney_Start, PayMoney_End, pageindex, pagesize, out count);
        }

        #endregion

        #region 线下充值

        /// <summary>
        /// Offline-order counterpart of GetOrders, with the same chk_, amount, VIP and district
        /// handling. It differs in three ways: a blank StartTime or EndTime leaves the bound null,
        /// it adds a PayResults filter, and a rejected amount returns a decimal summary of 0.
        /// </summary>
        public DataSet GetStationOrders(Dictionary<string, string> Params, int pageindex, int pagesize, out int count, out decimal summoney)
        {
            //游戏编号
            string gids = "";
            foreach (var p in Params)
            {
                if (p.Key.StartsWith("chk_"))
                {
                    string gidValue = (p.Value ?? "").Replace("'", "''");
                    if (gids.Trim() != "")
                    {
                        gids += ",'" + gidValue + "'";
                    }
                    else
                    {
                        gids = "'" + gidValue + "'";
                    }
                }
            }

            //订单编号
            string OrderId = "";
            if (Params.ContainsKey("OrderId"))
            {
                OrderId = Params["OrderId"];
            }

            //玩家账号
            string PayUser = "";
            if (Params.ContainsKey("PayUser"))
            {
                PayUser = Params["PayUser"];
            }

            //开始时间查询类型
            string selectTime = "";
            if (Params.ContainsKey("selectTime"))
            {
                selectTime = Params["selectTime"];
            }

            //开始时间
            DateTime? sdt = null;
            if (Params.ContainsKey("StartTime"))
            {
                if (!string.IsNullOrEmpty(Params["StartTime"]))
                {
                    sdt = XY.ToDateTime(Params["StartTime"]);
                }
            }

            //状态货币编码
            string PayResults = "";
            if (Params.ContainsKey("PayResults"))
            {
                PayResults = Params["PayResults"];
            }

            //结束时间
            DateTime? edt = null;
            if (Params.ContainsKey("EndTime"))
            {
                if (!string.IsNullOrEmpty(Params["EndTime"]))
                {
                    edt = XY.ToDateTime(Params["EndTime"]);
                }
            }

            //IP查询类型
            string selectIP = "";
            if (Params.ContainsKey("selectIP"))
            {
                selectIP = Params["selectIP"];
            }

            //玩家IP
            string IP = null;
            if (Params.ContainsKey("IP"))
            {
                if (!string.IsNullOrEmpty(Params["IP"]))
                {
                    IP = Params["IP"];
                }

            }

            //金额
            decimal PayMoney_Start = 0;
            if (Params.ContainsKey("PayMoney_Start"))
            {
                if (!string.IsNullOrEmpty(Params["PayMoney_Start"]))
                {
                    // A rejected amount stops the query with null data, count 0 and summoney 0.
                    if (!XY.ValidationRegX(Params["PayMoney_Start"].ToString(), "^[0-9_]+$"))
                    {
                        count = 0;
                        summoney = 0;
                        return null;
                    }
                    PayMoney_Start = Convert.ToDecimal(Params["PayMoney_Start"]);
                }
            }

            //金额
            decimal PayMoney_End = 0;
            if (Params.ContainsKey("PayMoney_End"))
            {
                if (!string.IsNullOrEmpty(Params["PayMoney_End"]))
                {
                    if (!XY.ValidationRegX(Params["PayMoney_End"].ToString(), "^[0-9_]+$"))
                    {
                        count = 0;
                        summoney = 0;
                        return null;
                    }
                    PayMoney_End = Convert.ToDecimal(Params["PayMoney_End"]);
                }
            }

            //会员等级
            string uids = string.Empty;
            // User ids for the VIP filter are built exactly as in GetOrders.
            if (Params.ContainsKey("user_vip"))
            {

                if (XY.ToInt(Params["user_vip"]) > 0)
                {
                    string sql = "select userid from xy_live where live =" + XY.ToInt(Params["user_vip"]);
                    System.Data.DataTable dt = new General().GetDataTable(sql);
                    string temp_uids = "";
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        temp_uids += row[0] + ",";
                    }
                    if (uids == string.Empty)
                    {
                        uids = temp_uids;
                    }
                    else
                    {
                        uids += "," + temp_uids;
                    }
                }
            }
            if (uids.EndsWith(","))
                uids = uids.Substring(0, uids.Length - 1);

            //地区
            string areaSql = "select userid  from xy_user_fields where district like ";
            string district_user_provinces = "";
            if (Params.ContainsKey("district_user_provinces"))
                district_user_provinces = "province";
            if (Params.ContainsKey("district_user_city"))
            {
                district_user_provinces = "city";
                if (XY.ToInt(Params["district_user_city"]) < 1)
                {
                    district_user_provinces = "province";
                }
            }
            if (Params.ContainsKey("district_user_county"))
            {
                district_user_provinces = "county";
                if (XY.ToInt(Params["district_user_county"]) < 1)
                {
                    district_user_provinces = "city";
                }
            }

            if (Params.ContainsKey("district_user_village"))
            {
                district_user_provinces = "village";
                if (XY.ToInt(Params["district_user_village"]) < 1)
                {
                    district_user_provinces = "county";
                }
            }
            // The district pattern rules match GetOrders, including the empty areaSql for a
            // non-positive province, the no-row select when no district key is sent, and the
            // KeyNotFoundException when deeper keys come without district_user_provinces.
            switch (district_user_provinces)
            {
                case "province":
                    areaSql = XY.ToInt(Params["district_user_provinces"]) > 0 ? (areaSql + " '" + XY.ToInt(Params["district_user_provinces"]) + "|%'") : string.Empty;
                    break;
                case "city":
                    areaSql += " '" + XY.ToInt(Params["district_user_provinces"]) + "|" +
                               XY.ToInt(Params["district_user_city"]) + "|%'";
                    break;
                case "county":
                    areaSql += " '" + XY.ToInt(Params["district_user_provinces"]) + "|" +
                               XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) +
                               "|%'";
                    break;
                case "village":
                    areaSql += " '" + XY.ToInt(Params["district_user_provinces"]) + "|" +
                               XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) +
                               "|" + XY.ToInt(Params["district_user_village"]) + "|%'";
                    break;
                default:
                    areaSql = " select top 0 '' from xy_user_fields ";
                    break;
            }

            return os.GetStationOrders(uids, areaSql, OrderId, PayUser, selectTime, sdt, edt, gids, selectIP, IP, PayMoney_Start, PayMoney_End, PayResults, pageindex, pagesize, out count, out summoney);
        }


        #endregion


        #region 修改订单
        /// <summary>
        /// 修改订单
        /// </summary>
        public long Update(xy_order order)
        {
            // This non-generic overload is the one chosen for xy_order arguments, as in
            // Compensation. Both overloads return the result of OrderServer.Update.
            return os.Update<xy_order>(order);
        }
        public long Update<T>(T order) where T : IModelContext
        {
            return os.Update<T>(order);
        }
        #endregion

        #region 前台生成线下支付订单
        /// <summary>
        /// Creates an unpaid station order for a front-end offline payment and returns "200" when
        /// os.Add gives a positive id. The out id is the generated id with SON in front, while the
        /// stored OrderId has no prefix.
        /// </summary>
        public string CreateStationOrder(string payTypeYiJia, decimal v_money, int uid, decimal money, string payType, out string _orderId)
        {
            //支付类型
            int payTypes = 0;
            
            try
            {
                // payTypeYiJia names the setting to read, which goes through XY.ToInt with 100;
                // 100 is also used when reading throws. PremLive later stores payTypes / 100 in
                // integer division: 100 gives 1, 250 gives 2 and 99 gives 0.
                payTypes = XY.ToInt(app.Setting(payTypeYiJia), 100);
            }
            catch (Exception)
            {
                payTypes = 100;
            }
             //优惠折扣                        
            xy_live user_live = new VIP().GetUserLive(uid);
            uint zhekou = 1;
            uint tongbi_bili = 1;
            int _live = 0;
            if (user_live != null)
            { 
                _live = user_live.Live;
                // With a level record, tongbi_bili is the table value for that level and zhekou is
                // the same value divided by 100 in uint arithmetic. A table value of 100 gives 1,
                // 250 gives 2, and uint.MaxValue for levels 10 to 20 gives 42949672. Without a
                // record, zhekou stays 1 and tongbi_bili is 0; tongbi_bili is only written to the
                // log.
                zhekou = _vipmoney_[user_live.Live]/ 100;
                tongbi_bili = _vipmoney_[user_live.Live] ;
            }
            else
            {
                tongbi_bili = 0;
                zhekou = 1;
            }

            Log.Info("alipay:val=" + payTypes + " _vipmoney_[userLive.Live]=" + tongbi_bili + " vip_yijia_=" + zhekou + " v_money=" + v_money);
            string orderId = CreadOrderId();
            _orderId = "SON"+orderId;

            // Discount holds zhekou. VMoney and PayMoney are stored as passed in; neither is
            // recomputed from the discount here.
            xy_stationOrder stationOrder = new xy_stationOrder()
            {   
                Discount = zhekou,
                PremLive = payTypes/100,
                VipLive = _live,
                VMoney = v_money,
                PayMoney = money,
                UserId = uid,
                CreateIp = XY.ClientIp,
                Date = XY.NowTime,
                OrderId = orderId,
                OrderState = false,
                PayDate = Convert.ToDateTime("2000-01-01"),
                PayIp = "",
                PayResults = "未充值",
                PayType = payType,
                CurrCode=""
            };

            //生成订单
            long sid = os.Add<xy_stationOrder>(stationOrder);
            if (sid > 0)
            {
                return "200";
            }
            else
                return "未知原因添加订单失败";
        }

        #endregion

        #region 服务器请求订单

        /// <summary>
        /// 服务器请求订单
        /// </summary>
        internal void SearchOrserToService(HttpRequest Request, out List<xy_order> orders)
        {
            // Serves an order search from request parameters. ps defaults to 20 rows per page and
            // pi to page 1. conditions starts as where 1=1 so every filter can be appended as an
            // and clause: gid 3 and pm1 10 give where 1=1 and gameid = 3 and PayMoney >= 10.
            int rows = 0;
            int ps = XY.ToInt(Request.Params["ps"], 20);
            int pi = XY.ToInt(Request.Params["pi"], 1);
            string conditions = " where 1=1 ";

            #region 筛选条件

            // Game and server filters are added only when their ids are positive.
            int gid = XY.ToInt(Request.Params["gid"], 0);                       //游戏编号
            int sid = XY.ToInt(Request.Params["sid"]);                          //服务器编号
            DateTime cst = XY.ToDateTime(Request.Params["cst"]);                //充值时间
            DateTime csd = XY.ToDateTime(Request.Params["csd"]);                //结束时间
            int pm1 = XY.ToInt(Request.Params["pm1"], 0);                       //充值金额
            int pm2 = XY.ToInt(Request.Params["pm2"], 0);                       //结束金额
            string pip = Request.Params["pip"];                                 //充值IP
            string pgt = Request.Params["pgt"];                                 //充值渠道
            string pse = Request.Params["pse"];                                 //状态   
            string pu = Request.Params["pu"];

            if (gid > 0)
            {
                conditions = conditions + " and gameid = " + gid;
            }

            if (sid > 0)
            {
                conditions = conditions + " and serverid = " + sid;
            }

            // Only dates after 2010 add a bound. The DateTime is written into the SQL text in its
            // default string form, which follows the current culture.
            if (cst.Year > 2010)
            {
                conditions = conditions + " and CreateTime >= '" + cst + "'";
            }

            if (csd.Year > 2010)
            {
                conditions = conditions + " and CreateTime <= '" + csd + "'";
            }

            // Amount bounds are whole numbers; 0, or anything that comes back as 0, adds no bound.
            if (pm1 > 0)
            {
                conditions = conditions + " and PayMoney >= " + pm1;
            }

            if (pm2 > 0)
            {
                conditions = conditions + " and PayMoney <= " + pm2;
            }

            // Text filters have single quotes doubled before they are wrapped in quotes.
            if (!string.IsNullOrEmpty(pip))
            {
                conditions = conditions + " and CreateIp = '" + pip.Replace("'", "''") + "'";
            }

            if (!string.IsNullOrEmpty(pgt))
            {
                conditions = conditions + " and PayType = '" + pgt.Replace("'", "''") + "'";
            }

            if (!string.IsNullOrEmpty(pse))
            {
                conditions = conditions + " and Staus = '" + pse.Replace("'", "''") + "'";
            }

            if (!string.IsNullOrEmpty(pu))
            {
                // User ids may be separated by | or by commas. Entries are trimmed and any that
                // are not integers are dropped, so "3| x,5 " becomes "3,5". If nothing survives,
                // no UserId filter is added.
                pu = pu.Replace("|", ",");
                pu = string.Join(",", pu.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).Where(v => { int n; return int.TryParse(v, out n); }));
                if (pu.EndsWith(",") && pu.Length > 1)
                {
                    pu = pu.Substring(0, pu.Length - 1);
                }
                if (pu.Length > 0)
                {
                    conditions = conditions + " and UserId in(" + pu + ") ";
                }

            }


            #endregion

            // The cast succeeds only when GetDatas returns a List<xy_order>; any other IList
            // implementation throws InvalidCastException.
            IList<xy_order> datas = new General().GetDatas<xy_order>("xy_order", ps, pi, conditions, out rows);
            orders = (List<xy_order>)datas;

        }

        internal void s_SearchOrserToService(HttpRequest Request, out List<xy_stationOrder> s_orders)
        {
            // Station-order version of the search, with the same paging, amount, IP, pay-type and
            // user-id rules. Dates filter the Date column, the status filter matches PayResults,
            // and there is no game or server filter. The empty list assigned first is replaced by
            // the query result.
            s_orders = new List<xy_stationOrder>();

            int rows = 0;
            int ps = XY.ToInt(Request.Params["ps"], 20);
            int pi = XY.ToInt(Request.Params["pi"], 1);
            string conditions = " where 1=1 ";

            #region 筛选条件

            DateTime cst = XY.ToDateTime(Request.Params["cst"]);                //充值时间
            DateTime csd = XY.ToDateTime(Request.Params["csd"]);                //结束时间
            int pm1 = XY.ToInt(Request.Params["pm1"], 0);                       //充值金额
            int pm2 = XY.ToInt(Request.Params["pm2"], 0);                       //结束金额
            string pip = Request.Params["pip"];                                 //充值IP
            string pgt = Request.Params["pgt"];                                 //充值渠道
            string pse = Request.Params["pse"];                                 //状态   
            string pu = Request.Params["pu"];

            if (cst.Year > 2010)
            {
                conditions = conditions + " and Date >= '" + cst + "'";
            }

            if (csd.Year > 2010)
            {
                conditions = conditions + " and Date <= '" + csd + "'";
            }

            if (pm1 > 0)
            {
                conditions = conditions + " and PayMoney >= " + pm1;
            }

            if (pm2 > 0)
            {
                conditions = conditions + " and PayMoney <= " + pm2;
            }

            if (!string.IsNullOrEmpty(pip))
            {
                conditions = conditions + " and CreateIp = '" + pip.Replace("'", "''") + "'";
            }

            if (!string.IsNullOrEmpty(pgt))
            {
                conditions = conditions + " and PayType = '" + pgt.Replace("'", "''") + "'";
            }

            if (!string.IsNullOrEmpty(pse))
            {
                conditions = conditions + " and PayResults = '" + pse.Replace("'", "''") + "'";
            }

            if (!string.IsNullOrEmpty(pu))
            {
                pu = pu.Replace("|", ",");
                pu = string.Join(",", pu.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).Where(v => { int n; return int.TryParse(v, out n); }));
                if (pu.EndsWith(",") && pu.Length > 1)
                {
                    pu = pu.Substring(0, pu.Length - 1);
                }
                if (pu.Length > 0)
                {
                    conditions = conditions + " and UserId in(" + pu + ") ";
                }

            }


            #endregion

            var datas = new General().GetDatas<xy_stationOrder>("xy_stationOrder", ps, pi, conditions, out rows);

            // As above, the cast requires GetDatas to return a List<xy_stationOrder>.
            s_orders = (List<xy_stationOrder>)datas;

        }

        #endregion
    }
}
