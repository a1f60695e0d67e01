/*
 * Creates and queries recharge orders for a game back office. Compensation and CompensationSta
 * read form fields, validate the game, server, amount and a list of accounts with one per line,
 * and check each account with UserEngine.PayGame. They then save an xy_order through the shared
 * OrderServer field os and push it to the game with PayEngine, updating its status afterwards.
 * Compensation also checks spread membership and the withdrawable balance before paying, and
 * afterwards records a commission through AddSpread and a tg_SpreadUserDeil row. The other methods
 * build order ids from settings read when the instance is created, log order changes, create
 * station orders priced from the VIP table, and turn request or dictionary filters into
 * OrderServer query arguments or raw where clauses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Account.Administrator;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.common.Enums;
using com.ixvavia.database;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.games;
using com.ixvavia.model;
using System.Text.RegularExpressions;
using System.Linq;

namespace com.ixvavia.business.View.Sociaty
{
    /// <summary>
    /// 财务管理类
    /// </summary>
    public class tg_Manage
    {
        /// <summary>
        /// Returns def when Decimal.Parse throws for any reason, such as null, non-numeric text or
        /// overflow. Parsing uses the current culture. The only caller passes the order_max_comp
        /// setting with a default of 1, so a missing or bad setting caps non-"x" amounts at 1.
        /// </summary>
        private System.Decimal TryDecimal(System.String mo, System.Decimal def)
        {
            try
            {
                return System.Decimal.Parse(mo);
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// 消耗分成内充
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>

        public string Compensation(HttpContext context)
        {
            // sdk.Form is given Request.Params, which merges query string, form, cookie and server
            // variables, so the fields below may come from any of them.
            NameValueCollection Params = sdk.Form(context.Request.Params);
            string compname = Params["compname"];//账户名
            string compGame = Params["compgame"];//游戏
            string compServer = Params["compserver"];//服务器
            string compMoney = Params["compmoney"];//充值金额
            // The value "x" selects the commission-funded path: it skips the maximum check, checks
            // the withdrawable balance and pushes the order to the game at once. Any other value
            // only creates an application order with status 发放中.
            string type = Params["type"];//选中分成类型

            // The checks run in this order and the first failure returns its message. Nothing has
            // been written to the database at this point.
            if (string.IsNullOrEmpty(compname))
            {
                return "充值账号不能为空";
            }
            //游戏
            if (compGame == "-1")
            {
                return "请选择游戏";
            }
            //服务器
            if (compServer == "-1")
            {
                return "请选择服务器";
            }

            if (string.IsNullOrEmpty(compMoney))
            {
                return "请输入内充金额";
            }
            decimal money = 0.1M;
            // TryParse accepts decimals under the current culture. On failure money becomes 0 and
            // the method returns the input-error text.
            if (!decimal.TryParse(compMoney, out money))
            {//如果转换失败

                return "内充金额输入错误";
            }

            // The minimum comes from the order_min_comp setting and falls back to 1.0 when the
            // setting is missing or not a number. For example, with the setting "5", an amount of
            // 3 is rejected with the minimum shown in the message.
            string sPirSetting = app.Setting("order_min_comp");
            decimal adm_close_pirid = 1.0M;
            if (!decimal.TryParse(sPirSetting, out adm_close_pirid))
            {//如果转换失败

                adm_close_pirid = 1.0M;
            }
            if (money < adm_close_pirid)
            {

                return "请输入内充金额,最小为:" + adm_close_pirid + ",不填写默认为:1";
            }
            #region 后台充值，充值最大设置
            // The maximum applies only when type is not "x". With a setting of 500 and an amount
            // of 800, type "x" passes and any other type is rejected.
            decimal max = TryDecimal(app.Setting("order_max_comp"), 1M);
            if (money > max && type != "x")
            {

                return "金额超过设置最大值：" + max;
            }
            #endregion


            string info = "";
            // Splits on CRLF, LF or CR and drops empty entries, so "a\r\n\r\nb" gives ["a","b"].
            // Each entry is treated as one account name, and surrounding spaces are not trimmed.
            string[] wnames = compname.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < wnames.Count(); i++)
            {
                string str = "";

                // str becomes the order-id suffix for this line: index 3 gives "03" and index 12
                // gives "12". Index 100 and above gives three digits. The suffix keeps ids of
                // lines handled within the same second apart unless the random part also matches.
                if (i < 10)
                {
                    str = "0" + i;
                }
                else
                {
                    str = i.ToString();
                }
                // An unknown account adds a message and moves on to the next line. Every later
                // check in this loop returns from the whole method instead.
                xy_users user = new Account.Account().GetUserByAccount(wnames[i]);
                if (user == null)
                {
                    info += wnames[i] + ":未找到对应的账号 <br />";
                    continue;
                }

                #region 

                // Game, server and port are looked up again for every line from the same form
                // values.
                xy_games game = new Game().GetGameByID(XY.ToInt(compGame));
                cynelios server = new Server().GetServer(XY.ToInt(compServer));
                var port = new com.ixvavia.business.View.Games.Port().GetPortByGameId(XY.ToInt(compGame));

                // A missing port replaces info rather than appending to it. The method then
                // returns, so messages from earlier lines are not returned.
                if (port == null)
                {
                    info = "没有找到对应接口。";
                    return info;
                }

                try
                {
                    // Called without an order, PayGame serves as a role check on the chosen
                    // server. Only "200" and "-255" pass; any other result ends the request with
                    // the no-role message.
                    var re = new UserEngine().PayGame(user, game, server, port, null);

                    if (re == "200" || re == "-255")//成功
                    {
                        //查询登录用户是否在该推广人下面
                        string sql = "select SpreadID from tg_Spread_Admin where UserName='" + wnames[i].Replace("'", "''") + "' and SpreadId in(select Spread_ID from tg_SpreadUser where yiji_id=" + Admin.ID + " union select " + Admin.ID + ") ";
                        IDataBase db = EngineFactory.CreateEngine();
                        int count = db.QueryDataSet(sql).Tables[0].Rows.Count;

                        // The admin's own account passes without a match. A rejected line returns
                        // at once, and orders already saved for earlier lines stay in the table.
                        if (count == 0 && wnames[i] != Admin.Name)
                        {
                            info = "该用户不再推广员的推广用户中。";
                            return info;
                        }
                    }
                    else
                    {
                        info = "该服务器下无游戏角色，请重新选择服务器";
                        return info;
                    }

                    #region 修改为可提取金额
                    tg_Recharge order = new tg_Recharge();
                    // tg_Recharge.chazhi(Admin.ID, 1) returns a string array, and element 5 is
                    // compared as the withdrawable amount against the amount times the number of
                    // lines. With "300", an amount of 100 and three lines, 300 < 300 is false and
                    // the line passes; four lines fail. Unknown accounts still count in the line
                    // total, and a non-numeric element throws into the outer catch.
                    string[] tirong = order.chazhi(Admin.ID, 1);
                    if (System.Convert.ToDouble(tirong[5]) < System.Convert.ToDouble(compMoney) * wnames.Count() && type == "x")
                    {
                        info = "充值数不能高于可提取金额。";
                        return info;
                    }
                    #endregion

                    #region 补偿类型

                    // type1 is stored as both PayResults and PayType, type2 as Staus and type3 as
                    // GameResults. The "x" path starts as 已发放 and the other path starts as 发放中.
                    string type1 = "";
                    string type2 = "";
                    string type3 = "";

                    if (type == "x")
                    {
                        type1 = "前台内充消耗分成";
                        type2 = "已发放";
                        type3 = "前台内充消耗分成";
                    }
                    else
                    {
                        type1 = "前台内充申请";
                        type2 = "发放中";
                        type3 = "前台内充申请";
                    }
                    #endregion

                    //生成订单
                    string orderId = CreadOrderId(str);
                    //发放中
                    xy_order order1 = new xy_order()
                    {
                        gameid = XY.ToInt(compGame),
                        serverid = XY.ToInt(compServer),
                        GameResults = type3,
                        PayGameMoney = money,
                        CreateIp = XY.ClientIp,
                        CreateTime = XY.NowTime,
                        OnPay = false,
                        OrderId = orderId,
                        PayIp = "",
                        PayMoney = money,
                        PayResults = type1,
                        PayTime = new DateTime(2000, 1, 1),
                        UserId = user.ID,
                        PayType = type1,
                        Staus = type2,
                        PostUser = Account.Account.LoginUser.Account,
                        CurrCode = ""
                    };

                    //保存到订单
                    long r = os.AppendOrder(order1);
                    // AppendOrder returns the new row id when positive. The order is saved with
                    // OnPay false and a fixed PayTime of 2000-01-01 until a payment time is set.
                    if (r > 0)
                    {
                        #region  分成内充
                        // Only the "x" path sends the order to the game here. Other types end with
                        // an application message, and this method does not push them.
                        if (type == "x")
                        {
                            try
                            {
                                // The inserted id is copied onto the object so the Update calls
                                // below target that row. The cast to int assumes the id fits in an
                                // int.
                                order1.ID = (int)r;
                                PayEngine payEngine = new PayEngine();
                                // GetGame returns a list and the first element is used, so an
                                // empty list throws. That exception lands in the inner catch,
                                // which records it and continues with the next line.
                                xy_games game1 = new Game().GetGame(XY.ToInt(compGame))[0];
                                cynelios server1 = new Server().GetServer(XY.ToInt(compServer));
                                var port1 = new Port().GetPortByGameId(game1.ID);
                                // This time PayEngine.PayGame receives the saved order. Only "200"
                                // counts as success here, so "-255", which passed the role check,
                                // leads to the failure branch.
                                string r1 = payEngine.PayGame(user, game1, server1, port1, order1);
                                if (r1 == "200")
                                {
                                    order1.GameResults = "CP前台消耗分成内充成功";
                                    order1.PayTime = XY.NowTime;
                                    order1.PayIp = XY.ClientIp;
                                    // OnPay stays false even on success, and the outcome is
                                    // carried by the status and result text fields instead.
                                    order1.OnPay = false;
                                    order1.PayResults = "已充值";
                                    order1.Staus = "已发放";
                                    Update(order1);


                                    //添加消耗返点记录
                                    AddSpread(orderId, order1.UserId, order1.PayMoney.ToString(), game1.ID, server1.ID);

                                    // Writes a tg_SpreadUserDeil row for the current admin with
                                    // ApplyMoney equal to one line's amount, the fixed D_Bank text
                                    // and IsSH 1. This happens once per successfully paid line.
                                    com.ixvavia.model.tg_SpreadUserDeil deil = new com.ixvavia.model.tg_SpreadUserDeil()
                                    {
                                        UserID = Admin.ID,
                                        Account = Account.Account.LoginUser.Account,
                                        ApplyMoney = Convert.ToDecimal(money),
                                        D_Bank = "消耗已得分成",
                                        D_Account = Account.Account.LoginUser.Account,
                                        D_UserName = Account.Account.LoginUser.Name,
                                        IsSH = int.Parse("1")
                                    };
                                    //创建返点提款数据库对象
                                    com.ixvavia.database.tg_SpreadUserDeil d14 = new com.ixvavia.database.tg_SpreadUserDeil();

                                    //执行添加返点提款记录
                                    long deilId = d14.Add(deil);

                                    // The success message is added only when the row insert
                                    // returns a positive id. Otherwise this line adds no message
                                    // at all.
                                    if (deilId > 0)
                                    {
                                        info += "消耗分成订单" + orderId + "申请成功\n";

                                    }
                                }
                                else
                                {
                                    // On failure the raw PayGame return string is kept in
                                    // GameResults and also shown in the message, so the cause is
                                    // visible in both places.
                                    order1.GameResults = r1;
                                    order1.OnPay = false;
                                    order1.PayResults = "CP前台消耗分成充值失败";
                                    order1.Staus = "CP前台消耗分成内充失败";
                                    Update(order1);
                                    info += "订单" + orderId + "内充失败:" + r1 + "\n";
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions in the push step are appended and the loop continues.
                                // The outer catch below instead returns the full exception text
                                // and stops processing.
                                info += ex.Message + "\n";
                            }

                        }
                        #endregion
                        else
                        {
                            info += "订单" + orderId + "申请成功\n";
                        }
                    }
                    else
                    {
                        info += "前台消耗分成内充订单" + orderId + "添加失败。\n";
                    }

                }
                catch (Exception ex)
                {
                    // Any exception from the role check, membership query, balance check or order
                    // save ends the request. Messages gathered for earlier lines are discarded and
                    // ex.ToString() is returned.
                    return ex.ToString();
                }
                #endregion


            }
            // The success text is used only when no line added a message. This includes the case
            // where compname holds only line breaks, because wnames is then empty and the loop
            // does not run.
            if (info == "")
            {
                info = "消耗分成内充成功！";
            }
            return info;

        }

        //后台内充支持
        public string CompensationSta(HttpContext context)
        {
            // Back-office variant. It has no type parameter, no spread membership or balance
            // check, and no commission record, and it uses fixed amount limits.
            NameValueCollection Params = sdk.Form(context.Request.Params);
            string compname = Params["compname"];//账户名
            string compMoney = Params["compmoney"];//充值金额
            string compGame = Params["compgame"];//游戏
            string compServer = Params["compserver"];//服务器
            // The values "ban" and "quan" are both replaced by the account list from
            // Account.zhanghao for the chosen game and server. This runs before the -1 checks, so
            // zhanghao can receive "-1".
            if (compname == "ban")
            {
                compname = new Account.Account().zhanghao(compGame, compServer);
            }
            if (compname == "quan")
            {
                compname = new Account.Account().zhanghao(compGame, compServer);
            }

            //游戏
            if (compGame == "-1")
            {
                return "请选择游戏";
            }
            //服务器
            if (compServer == "-1")
            {
                return "请选择服务器";
            }
            //账户名
            if (string.IsNullOrEmpty(compname))
            {
                return "充值账号不能为空";
            }

            //充值金额
            if (string.IsNullOrEmpty(compMoney))
            {
                return "请输入充值金额";
            }
            decimal money = 0.1M;
            if (!decimal.TryParse(compMoney, out money))
            {//如果转换失败

                return "后台充值金额输入错误";
            }

            // The minimum is fixed at 1 and the maximum at 99999 here, instead of the
            // order_min_comp and order_max_comp settings used by Compensation.
            if (money < 1)
            {

                return "请输入补单金额,最小为:" + 1 + "";
            }
            #region 后台充值，充值最大设置
            int max = 99999;
            if (money > max)
            {

                return "金额超过设置最大值：" + max;
            }
            #endregion


            string info = "";
            // Same split as in Compensation: one account per line, with empty lines dropped.
            string[] wnames = compname.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < wnames.Count(); i++)
            {
                string str = "";

                if (i < 10)
                {
                    str = "0" + i;
                }
                else
                {
                    str = i.ToString();
                }
                xy_users user = new Account.Account().GetUserByAccount(wnames[i]);
                if (user == null)
                {
                    info += wnames[i] + ":未找到对应的账号 \n";
                    continue;
                }
                // The same role check as in Compensation follows, but no port null check is made
                // before calling PayGame.
                Log.Debug("后台游戏补单角色验证开始！");

                xy_games game = new Game().GetGameByID(XY.ToInt(compGame));
                cynelios server = new Server().GetServer(XY.ToInt(compServer));
                var port = new com.ixvavia.business.View.Games.Port().GetPortByGameId(XY.ToInt(compGame));
                string s = new UserEngine().PayGame(user, game, server, port, null);

                // Accepts "200" or "-255" as having a role. Unlike Compensation, a failed check
                // adds a message and the loop continues.
                if (s == "200" || s == "-255")
                {
                    Log.Debug("角色验证通过！s为：" + s + "。当前账户为：" + user.Account);
                    // The order is created as 未充值 with the PayType 后台内充充值, and the line index
                    // suffix keeps ids distinct within one request.
                    string orderId = CreadOrderId(str);
                    xy_order order = new xy_order()
                     {
                         gameid = XY.ToInt(compGame),
                         serverid = XY.ToInt(compServer),
                         GameResults = "",
                         PayGameMoney = money,
                         CreateIp = XY.ClientIp,
                         CreateTime = XY.NowTime,
                         OnPay = false,//是否充值完成
                         OrderId = orderId,
                         PayIp = "",
                         PayMoney = money,
                         PayResults = "未充值",
                         PayTime = new DateTime(2000, 1, 1),
                         UserId = user.ID,
                         PayType = "后台内充充值",
                         Staus = "未充值",
                         PostUser = Account.Account.LoginUser.Account,
                         CurrCode = ""
                     };

                    //保存到订单
                    long r = os.AppendOrder(order);
                    // Every saved order is pushed to the game at once. Success adds no message, so
                    // a fully successful run returns "内充成功！" and only failures are listed.
                    if (r > 0)
                    {
                        #region  IO补充订单

                        try
                        {
                            order.ID = (int)r;
                            PayEngine payEngine = new PayEngine();
                            // As in Compensation, an empty game list or any push exception is
                            // caught below and appended, and the next account is still processed.
                            xy_games game1 = new Game().GetGame(XY.ToInt(compGame))[0];
                            cynelios server1 = new Server().GetServer(XY.ToInt(compServer));
                            var port1 = new Port().GetPortByGameId(game1.ID);
                            string r1 = payEngine.PayGame(user, game1, server1, port1, order);
                            if (r1 == "200")
                            {
                                order.GameResults = "后台内充充值";
                                order.PayTime = XY.NowTime;
                                order.PayIp = XY.ClientIp;
                                order.OnPay = false;
                                order.PayResults = "后台内充充值";
                                order.Staus = "已发放";
                                Update(order);
                            }
                            else
                            {
                                order.GameResults = r1;
                                order.OnPay = false;
                                order.PayResults = "充值失败";
                                order.Staus = "充值失败";
                                Update(order);
                                info += "订单" + orderId + "后台充值失败:" + r1 + "\n";
                            }
                        }
                        catch (Exception ex)
                        {
                            info += ex.Message + "\n";
                        }
                        #endregion
                    }
                    else
                    {
                        info += "订单" + orderId + "添加失败\n";
                    }
                }
                else
                {
                    // This message carries no account name or line break, so several failed lines
                    // run together in the returned text.
                    info += "该服务器下无游戏角色，请重新选择服务器";
                }
            }
            if (info == "")
            {
                info = "内充成功！";
            }
            return info;

        }

        /// <summary>
        /// 增加推广佣金
        /// </summary>
        public void AddSpread(string dingdan, int uid, string pmoney, int gid, int sid)
        {
            //查询订单内提示会员是否存在
            xy_users user = new Account.Account().GetUserByAccount(uid);

            // Looks up the user's record in two spread tables, xy_Spread_Admin and
            // tg_Spread_Admin. When both are missing, no commission is written.
            xy_Spread_Admin spread = new SpreadAdmin().GetSpreadUserByUid(user.ID);

            model.tg_Spread_Admin sadmin = new tg_SpreadAdmin().GetSpreadUserByUid(user.ID);


            if (spread == null && sadmin == null)
            {

                return;
            }





            decimal var_Spread_User_Pay = (decimal)0;
            decimal var_irs_Leve = (decimal)0;

            try
            {
                var_Spread_User_Pay = decimal.Parse(app.Setting("sysexp_spread_people_pay"));
            }
            catch
            {
            }

            try
            {
                var_irs_Leve = decimal.Parse(app.Setting("mall_spread_people_pay"));


                score irs_u_l = new score();
            }
            catch { }




            // The xy path is taken only when the xy record exists and the tg record does not.
            // Whenever a tg record exists, the else branch runs, even if an xy record is present
            // too.
            if (spread != null && sadmin == null)
            {

                // Loads the rate record for the spread id. A missing record or any State other
                // than 0 ends the method with nothing written.
                com.ixvavia.model.xy_Recharge_Bl rbl = new Recharge_Bl().GetRechargeAccount(spread.SpreadID);
                if (rbl == null)
                {

                    return;
                }
                if (rbl.State != 0)
                {
                    return;
                }

                xy_Spread_Admin user_spread = new SpreadAdmin().GetSpreadUserByUid(user.ID);

                xy_games g = null;
                cynelios s = null;
                // A negative gid builds game and server objects with ID -1 and empty names, so the
                // commission row can be written without looking up a game. Otherwise the first
                // game in the list for gid and the server for sid are used.
                if (gid < 0)
                {
                    g = new xy_games()
                    {
                        ID = -1,
                        Name = ""
                    };
                    s = new cynelios()
                    {
                        ID = -1,
                        Name = ""
                    };
                }
                else
                {
                    g = new Games.Game().GetGame(gid)[0];
                    s = new Games.Server().GetServer(sid);
                }
                // The positional values are: uid, spread id, account, amount, game id, server id,
                // fcbl, amount times fcbl / 100, game name, server name and the order id. For
                // example, amount "200" with fcbl 5 gives 10. Recharge.Add reads them by position,
                // so their order must not change.
                string[] values = { uid.ToString(),
                                  user_spread.SpreadID.ToString(),
                                  user.Account,
                                  pmoney,
                                  g.ID.ToString(),
                                  s.ID.ToString(),
                                  rbl.fcbl.ToString(),
                                  (decimal.Parse(pmoney) * rbl.fcbl / 100).ToString(),
                                  g.Name,s.Name,dingdan//返利比总和：不包含二级
                              };
                string r = new Recharge().Add(values);
            }
            else
            {

                //查询代理商提示订单号是否存在，一定要走独立的，其他方式可能会重复
                string orderintro = new com.ixvavia.database.tg_Recharge().GetDingdan(dingdan);
                // Per the comment above, GetDingdan returns "1" when this order id is already
                // recorded, and the method returns so the same order is not credited twice. The xy
                // path makes no such check.
                if (orderintro == "1")
                {

                    return;
                }
                // Same rate-record rules as the xy path, but read from tg_Recharge_Bl using the tg
                // spread id.
                com.ixvavia.model.tg_Recharge_Bl rbl = new tg_Recharge_Bl().GetRechargeAccount(sadmin.SpreadID);
                if (rbl == null)
                {

                    return;
                }
                if (rbl.State != 0)
                {
                    return;
                }
                model.tg_Spread_Admin user_spread = new tg_SpreadAdmin().GetSpreadUserByUid(user.ID);

                xy_games g = null;
                cynelios s = null;
                if (gid < 0)
                {
                    g = new xy_games()
                    {
                        ID = -1,
                        Name = ""
                    };
                    s = new cynelios()
                    {
                        ID = -1,
                        Name = ""
                    };
                }
                else
                {
                    g = new Games.Game().GetGame(gid)[0];
                    s = new Games.Server().GetServer(sid);
                }
                // The tg record has 13 values. fcbler and its amount are inserted before the order
                // id. Amount "200" with fcbl 5 and fcbler 2 gives 10 and 4, and tg_Recharge.Add
                // reads them by position.
                string[] values = { uid.ToString(),
                                  user_spread.SpreadID.ToString(),
                                  user.Account,
                                  pmoney,
                                  g.ID.ToString(),
                                  s.ID.ToString(),
                                  rbl.fcbl.ToString(),
                                  (decimal.Parse(pmoney) * rbl.fcbl / 100).ToString(),
                                  g.Name,s.Name,rbl.fcbler.ToString(),
                                   (decimal.Parse(pmoney) * rbl.fcbler / 100).ToString(),dingdan
                              };
                string r = new tg_Recharge().Add(values);
            }
        }

        /// <summary>
        /// 生成在线订单
        /// </summary>
        /// <param name="gid"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string Order(decimal GameGetMoney, OrderType tot, int gid, int sid, decimal money, int userId, string payType, out string orderId)
        {
            //生成订单
            orderId = CreadOrderId("");

            // Online orders get no line suffix. PayGameMoney takes GameGetMoney, which is separate
            // from PayMoney, and the order starts as 未充值 with the current login user as PostUser.
            xy_order order = new xy_order()
            {
                gameid = gid,
                serverid = sid,
                GameResults = "",
                CreateIp = XY.ClientIp,
                CreateTime = XY.NowTime,
                OnPay = false,
                OrderId = orderId,
                PayIp = "",
                PayMoney = money,
                PayResults = "未充值",
                PayTime = new DateTime(2000, 1, 1),
                UserId = userId,
                PayType = payType,
                Staus = "未充值",
                PayGameMoney = GameGetMoney,
                PostUser = Account.Account.LoginUser.Account,
                CurrCode = ""
            };

            //保存到订单
            long r = os.AppendOrder(order);
            OrderType orderType;
            // AppendOrder returns -999 when the order id already exists, which the message
            // reports. A positive id writes a 添加在线订单 log entry and returns "200". Any other value
            // returns the generic failure text.
            if (r == -999)
            {
                return "订单号已存在，请刷新后重试！";
            }
            else if (r > 0)
            {
                string staus = "未充值";
                orderType = OrderType.添加在线订单;
                //记录订单日志
                ChangeLog(order.UserId, r, staus, order.PayMoney, orderType);
                return "200";
            }
            else
            {
                return "未知原因订单添加失败！";
            }

        }

        /// <summary>
        /// One OrderServer per tg_Manage instance. Every order read, write and log in this class
        /// goes through it.
        /// </summary>
        private OrderServer os = new OrderServer();

        //读取订单前缀
        private int order_order_min = XY.ToInt(app.Setting("order_order_min"));
        /// <summary>
        /// Bounds for the random part of order ids. Random.Next excludes the upper bound and throws
        /// when the minimum exceeds the maximum, so these two settings must be ordered.
        /// </summary>
        private int order_order_max = XY.ToInt(app.Setting("order_order_max"));
        /// <summary>
        /// Prefix placed in front of every generated order id. Spaces are removed afterwards,
        /// together with any elsewhere in the id.
        /// </summary>
        private string ordersuffix = app.Setting("order_order_suffix");//前缀

        /// <summary>
        /// Maps a VIP level to the value of setting live_outoff_N, with 100 passed as the ToInt
        /// fallback. Level 0 maps to 0 and levels 10 to 20 map to uint.MaxValue. A level outside 0
        /// to 20 throws KeyNotFoundException in CreateStationOrder.
        /// </summary>
        private Dictionary<int, uint> _vipmoney_ = new Dictionary<int, uint>()
        {
            { 0, 0 },
            { 1, (uint)XY.ToInt(app.Setting("live_outoff_1"), 100) },
            { 2, (uint)XY.ToInt(app.Setting("live_outoff_2"), 100) },
            { 3, (uint)XY.ToInt(app.Setting("live_outoff_3"), 100) },
            { 4, (uint)XY.ToInt(app.Setting("live_outoff_4"), 100) },
            { 5, (uint)XY.ToInt(app.Setting("live_outoff_5"), 100) },
            { 6, (uint)XY.ToInt(app.Setting("live_outoff_6"), 100) },
            { 7, (uint)XY.ToInt(app.Setting("live_outoff_7"), 100) },
            { 8, (uint)XY.ToInt(app.Setting("live_outoff_8"), 100) },
            { 9, (uint)XY.ToInt(app.Setting("live_outoff_9"), 100) },
            { 10, uint.MaxValue },
            { 11, uint.MaxValue },
            { 12, uint.MaxValue },
            { 13, uint.MaxValue },
            { 14, uint.MaxValue },
            { 15, uint.MaxValue },
            { 16, uint.MaxValue },
            { 17, uint.MaxValue },
            { 18, uint.MaxValue },
            { 19, uint.MaxValue },
            { 20, uint.MaxValue }
        };

        /// <summary>
        /// 生成订单号
        /// </summary>
        /// <param name="ss">Tag表示添加日志中的序号</param>
        /// <returns></returns>

        private string CreadOrderId(string ss)
        {
            // The id is ordersuffix + an 8-digit yyyyMMdd date + a 6-digit HHmmss time + the
            // random number + ss. For example, prefix "P", time 130509, number 4821 and ss "03"
            // give "P" + date + "130509482103". The random part has no fixed width.
            Random random = new Random();
            DateTime dt = XY.NowTime;
            string strNowTime = dt.ToString("yyyyMMdd");
            string strTime = dt.ToString("HHmmss");
            int num = random.Next(order_order_min, order_order_max);

            string _orderId = ordersuffix + strNowTime + strTime + num + ss;
            _orderId = _orderId.Replace(" ", "");
            return _orderId;
        }

        /// <summary>
        /// 订单流水记录
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public void ChangeLog(int uid, long oid, string staus, decimal money, OrderType payType)
        {
            // OrderId is narrowed to int and PayType stores the enum's numeric value. The IP and
            // time come from XY at the moment of logging.
            xy_orderlog log = new xy_orderlog()
            {
                LogIp = XY.ClientIp,
                LogTime = XY.NowTime,
                UserId = uid,
                OrderId = (int)oid,
                LogStaus = staus,
                PayMoney = money,
                PayType = (int)payType
            };
            // Written through the shared OrderServer. Order only calls this after a successful
            // insert.
            os.OrderLog(log);
        }

        /// <summary>
        /// 根据订单号查询订单
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns></returns>
        public xy_stationOrder GetStationOrder(string Id)
        {
            return os.GetStationOrder(Id);
        }
        /// <summary>
        /// Looks up by a different key than GetStationOrder; both delegate directly to OrderServer.
        /// </summary>
        public xy_stationOrder GetStationOrderById(string oid)
        {
            return os.GetStationOrderById(oid);
        }

        /// <summary>
        /// 根据用户获取日志
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IList<xy_orderlog> GetOrderLog(int pageindex, int pagesize, out int count, int id)
        {
            return os.GetOrderLog(pageindex, pagesize, out count, id);
        }


        /// <summary>
        /// 根据ID查询订单
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public xy_order GetOrder(int Id)
        {
            // The int overload looks up by row id; the string overload below looks up by order
            // number.
            return os.GetOrder(Id);
        }

        public xy_users GetUser(int Id)
        {
            return os.GetUser(Id);
        }

        /// <summary>
        /// Same call as GetStationOrder under another name.
        /// </summary>
        public xy_stationOrder Get_S_Order(string orderId)
        {
            return os.GetStationOrder(orderId);
        }
        public xy_order GetOrder(string orderId)
        {
            return os.GetOrder(orderId);
        }


        public DataSet GetPay(string userid, string addtime_start, string addtime_end, string gameid, string serverid, int pageSize, int pageIndex)
        {
            // Clears XY.Cache before each query. GetSumPay and the game variants do not.
            XY.Cache.Clear();
            DateTime? beginTime = null;
            // Empty or missing dates stay null, which OrderServer receives as an absent bound.
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            {
                beginTime = XY.ToDateTime(addtime_start);
            }

            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            {
                endTime = XY.ToDateTime(addtime_end);
            }

            //返回
            return os.GetPay(userid, beginTime, endTime, gameid, serverid, pageSize, pageIndex);
        }

        /// <summary>
        /// Reads addtime_start and addtime_end straight from the request rather than taking them as
        /// arguments.
        /// </summary>
        public DataSet GetStationPay(string userid, HttpContext context, int pageSize, int pageIndex)
        {
            XY.Cache.Clear();
            DateTime? beginTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                beginTime = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                endTime = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }

            return os.GetStationPay(userid, beginTime, endTime, pageSize, pageIndex);
        }

        /// <summary>
        /// The game and server filters come from compgame and compserver and are passed on
        /// unparsed.
        /// </summary>
        public DataSet GetGamePay(string userid, HttpContext context, int pageSize, int pageIndex)
        {
            string compGame = context.Request.Params["compgame"];//游戏
            string compServer = context.Request.Params["compserver"];//服务器
            DateTime? beginTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                beginTime = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                endTime = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }

            //返回
            return os.GetGamePay(userid, beginTime, endTime, compGame, compServer, pageSize, pageIndex);
        }

        public DataSet GetSumStationPay(string userid, HttpContext context)
        {
            DateTime? beginTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                beginTime = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                endTime = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }

            return os.GetSumStationPay(userid, beginTime, endTime);
        }

        public DataSet GetSumPay(string userid, string addtime_start, string addtime_end, string gameid, string serverid)
        {
            DateTime? beginTime = null;
            if (!string.IsNullOrEmpty(addtime_start) && addtime_start != "")
            {
                beginTime = XY.ToDateTime(addtime_start);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(addtime_end) && addtime_end != "")
            {
                endTime = XY.ToDateTime(addtime_end);
            }

            //返回
            return os.GetSumPay(userid, beginTime, endTime, gameid, serverid);
        }

        public DataSet GetSumGamePay(string userid, HttpContext context)
        {
            string compGame = context.Request.Params["compgame"];//游戏
            string compServer = context.Request.Params["compserver"];//服务器
            DateTime? beginTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_start"]))
            {
                beginTime = XY.ToDateTime(context.Request.Params["addtime_start"]);
            }
            DateTime? endTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["addtime_end"]))
            {
                endTime = XY.ToDateTime(context.Request.Params["addtime_end"]);
            }

            //返回
            return os.GetSumGamePay(userid, beginTime, endTime, compGame, compServer);
        }
        /// <summary>
        /// 后台查询游戏充值列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetOrders(Dictionary<string, string> Params, int pageindex, int pagesize, out int count, out string summoney)
        {
            // ChkList collects the value of every key starting with "chk_", quoted, with single
            // quotes doubled and joined by commas. For example, chk_1=a and chk_2=b'c give
            // 'a','b''c', in dictionary enumeration order.
            string ChkList = "";
            string OrderId = "";       //充值订单号
            if (Params.ContainsKey("OrderId")) { OrderId = Params["OrderId"]; }


            string selectTime = "";

            if (Params.ContainsKey("selectTime")) { selectTime = Params["selectTime"]; }

            DateTime? StartTime = null;
            // A StartTime key with an empty value becomes 2000-1-1 and an empty EndTime becomes
            // now, while an absent key leaves the bound null. GetStationOrders keeps both null
            // when empty.
            if (Params.ContainsKey("StartTime"))
            {
                if (!string.IsNullOrEmpty(Params["StartTime"]))
                {
                    StartTime = XY.ToDateTime(Params["StartTime"]);
                }
                else
                {
                    StartTime = XY.ToDateTime("2000-1-1");
                }
            }
            DateTime? EndTime = null;
            if (Params.ContainsKey("EndTime"))
            {
                if (!string.IsNullOrEmpty(Params["EndTime"]))
                {
                    EndTime = XY.ToDateTime(Params["EndTime"]);
                }
                else
                {
                    EndTime = DateTime.Now;
                }
            }
            string Staus = "";

            if (Params.ContainsKey("Staus")) { Staus = Params["Staus"]; }

            foreach (KeyValuePair<string, string> item in Params)
            {

                if (item.Key.StartsWith("chk_"))
                {

                    if (ChkList.Trim() != "")
                    {
                        ChkList += ",'" + (item.Value ?? "").Replace("'", "''") + "'";
                    }
                    else
                    {
                        ChkList = "'" + (item.Value ?? "").Replace("'", "''") + "'";
                    }
                }

            }

            string selectIP = "";
            if (Params.ContainsKey("selectIP")) { selectIP = Params["selectIP"]; }
            // IP stays null unless a non-empty value is given, whereas selectIP defaults to "".
            string IP = null;                //ip 
            if (Params.ContainsKey("IP"))
            {
                if (!string.IsNullOrEmpty(Params["IP"]))
                {
                    IP = Params["IP"];
                }
            }

            decimal PayMoney_Start = 0;       //支付开始金额
            if (Params.ContainsKey("PayMoney_Start"))
            {
                if (!string.IsNullOrEmpty(Params["PayMoney_Start"]))
                {
                    // Amount bounds must match ^[0-9_]+$, so "10.5" is rejected. A rejected value
                    // returns null with count 0 and a zero-sum text, and callers must handle the
                    // null DataSet.
                    if (!XY.ValidationRegX(Params["PayMoney_Start"].ToString(), "^[0-9_]+$"))
                    {
                        count = 0;
                        summoney = "0元,游戏共:0元";
                        return null;
                    }
                    PayMoney_Start = Convert.ToDecimal(Params["PayMoney_Start"]);
                }
            }

            decimal PayMoney_End = 0;         //支付结束金额  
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

            string compGame = "";
            if (Params.ContainsKey("compgame")) { compGame = Params["compgame"]; }
            string compServer = "";
            if (Params.ContainsKey("compserver")) { compServer = Params["compserver"]; }
            string PayUser = "";
            if (Params.ContainsKey("PayUser")) { PayUser = Params["PayUser"]; }

            //vip查询
            string user_vipExecSql = string.Empty;
            if (Params.ContainsKey("user_vip"))
            {
                // A level above 0 selects matching user ids from xy_live and joins them, so rows
                // 3, 8 and 15 give "3,8,15," and the trailing comma is trimmed below. With no
                // matching rows the result is empty.
                if (XY.ToInt(Params["user_vip"]) > 0)
                {
                    string str_sql = "select userid from xy_live where live =" + XY.ToInt(Params["user_vip"]);
                    var dt = new General().GetDataTable(str_sql);
                    string str_userid = "";
                    foreach (DataRow row in dt.Rows)
                    {
                        str_userid += row[0] + ",";
                    }

                    if (user_vipExecSql == string.Empty)
                    {
                        user_vipExecSql = str_userid;
                    }
                    else
                    {
                        user_vipExecSql += "," + str_userid;
                    }
                }
            }

            //去掉末尾多余的符号
            if (user_vipExecSql.EndsWith(",")) user_vipExecSql = user_vipExecSql.Substring(0, user_vipExecSql.Length - 1);

            string district_userSql = "";
            string district_user = "select userid  from xy_user_fields where district like ";
            string district_user_target = "";
            // Keys are checked from province to village and each present key overrides the target.
            // A value below 1 falls back one level, so provinces=12, city=3 and county=0 end at
            // "city".
            if (Params.ContainsKey("district_user_provinces")) district_user_target = "province";
            if (Params.ContainsKey("district_user_city"))
            {
                district_user_target = "city";
                //这里很多地方都出问题，不可能只有一个城市。
                if (XY.ToInt(Params["district_user_city"]) < 1)
                {
                    district_user_target = "province";
                }

            }
            if (Params.ContainsKey("district_user_county"))
            {
                district_user_target = "county";
                //这里很多地方都出问题，不可能只有一个城市。
                if (XY.ToInt(Params["district_user_county"]) < 1)
                {
                    district_user_target = "city";
                }

            }
            if (Params.ContainsKey("district_user_village"))
            {
                district_user_target = "village";
                //这里很多地方都出问题，不可能只有一个城市。
                if (XY.ToInt(Params["district_user_village"]) < 1)
                {
                    district_user_target = "county";
                }

            }
            switch (district_user_target)
            {
                case "province":
                    // The province case adds no filter when the province value is 0 or less. All
                    // other cases read district_user_provinces without a ContainsKey check, so
                    // that key must be present.
                    district_userSql = XY.ToInt(Params["district_user_provinces"]) > 0 ? district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|%'" : string.Empty;
                    break;
                case "city":
                    // Builds a LIKE prefix of pipe-separated codes: provinces 12 and city 3 give
                    // "like '12|3|%'". Every code goes through XY.ToInt before being concatenated.
                    district_userSql = district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|" + XY.ToInt(Params["district_user_city"]) + "|%'";
                    break;
                case "county":
                    district_userSql = district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|" + XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) + "|%'";
                    break;
                case "village":
                    district_userSql = district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|" + XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) + "|" + XY.ToInt(Params["district_user_village"]) + "|%'";
                    break;
                default:
                    // With no district keys, the subquery is a select that returns no rows.
                    // OrderServer decides how an empty subquery affects the results.
                    district_userSql = " select top 0 '' from xy_user_fields ";
                    break;
            }


            string postuser = "";
            if (Params.ContainsKey("postuser")) { postuser = Params["postuser"]; }
            // postuser is optional and defaults to "". Note that the VIP list and district
            // subquery are passed in a different order than in GetStationOrders.
            return os.GetOrder(postuser, district_userSql, user_vipExecSql, OrderId, PayUser, selectTime, StartTime, EndTime, Staus, ChkList, selectIP, IP, PayMoney_Start, PayMoney_End, compGame, compServer, pageindex, pagesize, out count, out summoney);
        }

        /// <summary>
        /// 后台查询游戏充值列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetGameOrders(HttpContext context, int pageindex, int pagesize, out int count)
        {
            string compGame = context.Request.Params["compgame"];//游戏
            string compServer = context.Request.Params["compserver"];//服务器
            string OrderId = context.Request.Params["OrderId"];       //充值订单号
            string PayUser = context.Request.Params["PayUser"];      //充值账号
            DateTime? StartTime = null;
            // Every filter comes straight from the request. Empty dates stay null.
            if (!string.IsNullOrEmpty(context.Request.Params["StartTime"]))
            {
                StartTime = XY.ToDateTime(context.Request.Params["StartTime"]);
            }
            DateTime? EndTime = null;
            if (!string.IsNullOrEmpty(context.Request.Params["EndTime"]))
            {
                EndTime = XY.ToDateTime(context.Request.Params["EndTime"]);
            }
            decimal PayMoney_Start = 0;       //支付开始金额
            if (!string.IsNullOrEmpty(context.Request.Params["PayMoney_Start"]))
            {
                // Unlike GetOrders there is no regex check, so a non-numeric amount makes
                // Convert.ToDecimal throw FormatException to the caller.
                PayMoney_Start = Convert.ToDecimal(context.Request.Params["PayMoney_Start"]);
            }
            decimal PayMoney_End = 0;         //支付结束金额  
            if (!string.IsNullOrEmpty(context.Request.Params["PayMoney_End"]))
            {
                PayMoney_End = Convert.ToDecimal(context.Request.Params["PayMoney_End"]);
            }
            // IsPay is passed through as raw text, including null when the parameter is absent.
            string IsPay = context.Request.Params["IsPay"];         //是否充值到游戏完成

            return os.GetGameOrders(OrderId, PayUser, compGame, compServer, StartTime, EndTime, IsPay, PayMoney_Start, PayMoney_End, pageindex, pagesize, out count);
        }

        public DataSet GetStationOrders(Dictionary<string, string> Params, int pageindex, int pagesize, out int count, out decimal summoney)
        {
            // Parses filters the same way as GetOrders, except empty dates stay null, PayResults
            // is read and summoney is a decimal.
            string ChkList = "";
            string OrderId = "";
            if (Params.ContainsKey("OrderId")) { OrderId = Params["OrderId"]; }
            string PayUser = "";
            if (Params.ContainsKey("PayUser")) { PayUser = Params["PayUser"]; }
            string selectTime = "";
            if (Params.ContainsKey("selectTime")) { selectTime = Params["selectTime"]; }
            DateTime? StartTime = null;
            if (Params.ContainsKey("StartTime"))
            {
                if (!string.IsNullOrEmpty(Params["StartTime"]))
                {
                    StartTime = XY.ToDateTime(Params["StartTime"]);
                }
            }
            string payresult = "";
            if (Params.ContainsKey("PayResults")) { payresult = Params["PayResults"]; }

            DateTime? EndTime = null;
            if (Params.ContainsKey("EndTime"))
            {
                if (!string.IsNullOrEmpty(Params["EndTime"]))
                {
                    EndTime = XY.ToDateTime(Params["EndTime"]);
                }
            }

            foreach (KeyValuePair<string, string> item in Params)
            {

                if (item.Key.StartsWith("chk_"))
                {

                    if (ChkList.Trim() != "")
                    {
                        ChkList += ",'" + (item.Value ?? "").Replace("'", "''") + "'";
                    }
                    else
                    {
                        ChkList = "'" + (item.Value ?? "").Replace("'", "''") + "'";
                    }
                }

            }

            string selectIP = "";
            if (Params.ContainsKey("selectIP")) { selectIP = Params["selectIP"]; }
            string IP = null;                //ip 
            if (Params.ContainsKey("IP"))
            {
                if (!string.IsNullOrEmpty(Params["IP"]))
                {
                    IP = Params["IP"];
                }
            }

            decimal PayMoney_Start = 0;       //支付开始金额
            if (Params.ContainsKey("PayMoney_Start"))
            {
                if (!string.IsNullOrEmpty(Params["PayMoney_Start"]))
                {
                    // A rejected amount returns null with count 0 and summoney 0.
                    if (!XY.ValidationRegX(Params["PayMoney_Start"].ToString(), "^[0-9_]+$"))
                    {
                        count = 0;
                        summoney = 0;
                        return null;
                    }
                    PayMoney_Start = Convert.ToDecimal(Params["PayMoney_Start"]);
                }
            }

            decimal PayMoney_End = 0;         //支付结束金额  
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

            //vip查询
            string user_vipExecSql = string.Empty;
            if (Params.ContainsKey("user_vip"))
            {
                if (XY.ToInt(Params["user_vip"]) > 0)
                {
                    string str_sql = "select userid from xy_live where live =" + XY.ToInt(Params["user_vip"]);
                    var dt = new General().GetDataTable(str_sql);
                    string str_userid = "";
                    foreach (DataRow row in dt.Rows)
                    {
                        str_userid += row[0] + ",";
                    }

                    if (user_vipExecSql == string.Empty)
                    {
                        user_vipExecSql = str_userid;
                    }
                    else
                    {
                        user_vipExecSql += "," + str_userid;
                    }
                }
            }

            //去掉末尾多余的符号
            if (user_vipExecSql.EndsWith(",")) user_vipExecSql = user_vipExecSql.Substring(0, user_vipExecSql.Length - 1);

            string district_userSql = "";
            string district_user = "select userid  from xy_user_fields where district like ";
            string district_user_target = "";
            if (Params.ContainsKey("district_user_provinces")) district_user_target = "province";
            if (Params.ContainsKey("district_user_city"))
            {
                district_user_target = "city";
                //这里很多地方都出问题，不可能只有一个城市。
                if (XY.ToInt(Params["district_user_city"]) < 1)
                {
                    district_user_target = "province";
                }

            }
            if (Params.ContainsKey("district_user_county"))
            {
                district_user_target = "county";
                //这里很多地方都出问题，不可能只有一个城市。
                if (XY.ToInt(Params["district_user_county"]) < 1)
                {
                    district_user_target = "city";
                }

            }
            if (Params.ContainsKey("district_user_village"))
            {
                district_user_target = "village";
                //这里很多地方都出问题，不可能只有一个城市。
                if (XY.ToInt(Params["district_user_village"]) < 1)
                {
                    district_user_target = "county";
                }

            }
            switch (district_user_target)
            {
                case "province":
                    district_userSql = XY.ToInt(Params["district_user_provinces"]) > 0 ? district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|%'" : string.Empty;
                    break;
                case "city":
                    district_userSql = district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|" + XY.ToInt(Params["district_user_city"]) + "|%'";
                    break;
                case "county":
                    district_userSql = district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|" + XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) + "|%'";
                    break;
                case "village":
                    district_userSql = district_user + " '" + XY.ToInt(Params["district_user_provinces"]) + "|" + XY.ToInt(Params["district_user_city"]) + "|" + XY.ToInt(Params["district_user_county"]) + "|" + XY.ToInt(Params["district_user_village"]) + "|%'";
                    break;
                default:
                    district_userSql = " select top 0 '' from xy_user_fields ";
                    break;
            }

            // Here the VIP user list comes before the district subquery, which is the reverse of
            // the order used in GetOrders.
            return os.GetStationOrders(user_vipExecSql, district_userSql, OrderId, PayUser, selectTime, StartTime, EndTime, ChkList, selectIP, IP, PayMoney_Start, PayMoney_End, payresult, pageindex, pagesize, out count, out summoney);
        }

        public long Update(xy_order order)
        {
            return os.Update(order);
        }

        /// <summary>
        /// Generic overload for any IModelContext model, passed to OrderServer.Update&lt;T&gt;. The
        /// xy_order overload above is the one the recharge handlers use.
        /// </summary>
        public long Update<T>(T order) where T : com.ixvavia.DB.Interface.IModelContext
        {
            return os.Update<T>(order);
        }

        /// <summary>
        /// 充值VIP补贴
        /// </summary>
        /// <param name="payTypeYiJia"></param>
        /// <param name="v_money"></param>
        /// <param name="uid"></param>
        /// <param name="money"></param>
        /// <param name="payType"></param>
        /// <param name="_orderId"></param>
        /// <returns></returns>
        public string CreateStationOrder(string payTypeYiJia, decimal v_money, Int32 uid, decimal money, string payType, out string _orderId)
        {
            int val = 0;

            try
            {
                // The rate is read from the setting named by payTypeYiJia, with 100 as the
                // fallback. PremLive = val / 100 is integer division, so 150 gives 1 and 99 gives
                // 0.
                val = XY.ToInt(app.Setting(payTypeYiJia), 100);//获取以支付的所有利率
            }
            catch (Exception)
            {
                val = 100;
            }
            var userLive = new VIP().GetUserLive(uid);

            uint _vipmoney = 1;
            uint moneyys = 1;
            int uLive = 0;
            // Discount is the table value divided by 100 in uint arithmetic: 95 gives 0, 100 gives
            // 1, 250 gives 2, and uint.MaxValue gives 42949672. With no VIP record, Discount is 1
            // and moneyys is 0; moneyys is only logged.
            if (userLive != null)
            {
                uLive = userLive.Live;
                _vipmoney = _vipmoney_[userLive.Live] / 100;
                moneyys = _vipmoney_[userLive.Live];
            }
            else
            {
                moneyys = 0;
                _vipmoney = 1;
            }

            Log.Info("alipay:val=" + val + " _vipmoney_[userLive.Live]=" + moneyys + " vip_yijia_=" + _vipmoney + " v_money=" + v_money);

            //生成订单
            string rdm = CreadOrderId("");

            // The caller receives the id with an "SON" prefix, while the saved record stores rdm
            // without it. Lookups against stored data use the unprefixed form.
            _orderId = "SON" + rdm;

            xy_stationOrder order_s = new xy_stationOrder()
            {
                Discount = _vipmoney,
                PremLive = val / 100,
                VipLive = uLive,
                VMoney = v_money,
                PayMoney = money,
                UserId = uid,
                CreateIp = XY.ClientIp,
                Date = XY.NowTime,
                OrderId = rdm,
                OrderState = false,
                PayDate = new DateTime(2000, 1, 1),
                PayIp = "",
                PayResults = "未充值",
                PayType = payType
            };
            // os.Add returns the new id. A positive id returns "200" and any other value returns
            // the failure text.
            long r = os.Add(order_s);
            if (r > 0)
            {
                return "200";
            }
            else
                return "未知原因添加订单失败";

        }

        /// <summary>
        /// 查询订单到服务器
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="orders"></param>
        internal void SearchOrserToService(System.Web.HttpRequest Request, out List<xy_order> orders)
        {
            int count = 0;
            // Page size defaults to 20 and page index to 1 when missing or not numbers.
            int ps = XY.ToInt(Request.Params["ps"], 20);
            int pi = XY.ToInt(Request.Params["pi"], 1);

            // The clause starts as "where 1=1" so every filter can be appended with " and".
            string sqlWhere = " where 1=1 ";
            int gid = XY.ToInt(Request.Params["gid"], 0);
            int sid = XY.ToInt(Request.Params["sid"]);
            DateTime cst = XY.ToDateTime(Request.Params["cst"]);
            DateTime csd = XY.ToDateTime(Request.Params["csd"]);
            int pm1 = XY.ToInt(Request.Params["pm1"], 0);
            int pm2 = XY.ToInt(Request.Params["pm2"], 0);
            string pip = Request.Params["pip"];
            string pgt = Request.Params["pgt"];
            string pse = Request.Params["pse"];
            string pu = Request.Params["pu"];

            if (gid > 0) sqlWhere += " and gameid = " + gid;
            if (sid > 0) sqlWhere += " and serverid = " + sid;
            // Dates add a condition only when their year is after 2010. The value is concatenated
            // as DateTime.ToString text in the current culture.
            if (cst.Year > 2010) sqlWhere += " and CreateTime >= '" + cst + "'";
            if (csd.Year > 2010) sqlWhere += " and CreateTime <= '" + csd + "'";
            // Amount bounds apply only when greater than 0, so a 0 bound means no limit.
            if (pm1 > 0) sqlWhere += " and PayMoney >= " + pm1;
            if (pm2 > 0) sqlWhere += " and PayMoney <= " + pm2;
            // Text filters are compared for equality, with single quotes doubled before
            // concatenation.
            if (!string.IsNullOrEmpty(pip)) sqlWhere += " and CreateIp = '" + pip.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(pgt)) sqlWhere += " and PayType = '" + pgt.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(pse)) sqlWhere += " and Staus = '" + pse.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(pu))
            {
                // User ids may be separated by "|" or ",", other characters are removed and one
                // trailing comma is trimmed. For example, "12|x5|7|" becomes "12,5,7".
                pu = pu.Replace("|", ",");
                pu = Regex.Replace(pu, "[^0-9,]", "");
                if (pu.EndsWith(",") && pu.Length > 1) pu = pu.Substring(0, pu.Length - 1);
                if (pu.Length > 0) sqlWhere += " and UserId in(" + pu + ") ";
            }

            // Pages through xy_order with the built clause and discards the total count. The cast
            // requires GetDatas to return a List<xy_order> instance.
            var items = new com.ixvavia.database.General().GetDatas<xy_order>("xy_order", ps, pi, sqlWhere, out count);
            orders = (List<xy_order>)items;
        }

        /// <summary>
        /// 查询站点订单到服务器
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="orders"></param>
        internal void s_SearchOrserToService(System.Web.HttpRequest Request, out List<xy_stationOrder> s_orders)
        {
            // This initial empty list is replaced by the query result below.
            s_orders = new List<xy_stationOrder>();

            int count = 0;
            int ps = XY.ToInt(Request.Params["ps"], 20);
            int pi = XY.ToInt(Request.Params["pi"], 1);

            string sqlWhere = " where 1=1 ";
            DateTime cst = XY.ToDateTime(Request.Params["cst"]);
            DateTime csd = XY.ToDateTime(Request.Params["csd"]);
            int pm1 = XY.ToInt(Request.Params["pm1"], 0);
            int pm2 = XY.ToInt(Request.Params["pm2"], 0);
            string pip = Request.Params["pip"];
            string pgt = Request.Params["pgt"];
            string pse = Request.Params["pse"];
            string pu = Request.Params["pu"];

            // Station orders filter on Date and PayResults instead of CreateTime and Staus, and
            // there are no game or server filters.
            if (cst.Year > 2010) sqlWhere += " and Date >= '" + cst + "'";
            if (csd.Year > 2010) sqlWhere += " and Date <= '" + csd + "'";
            if (pm1 > 0) sqlWhere += " and PayMoney >= " + pm1;
            if (pm2 > 0) sqlWhere += " and PayMoney <= " + pm2;
            if (!string.IsNullOrEmpty(pip)) sqlWhere += " and CreateIp = '" + pip.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(pgt)) sqlWhere += " and PayType = '" + pgt.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(pse)) sqlWhere += " and PayResults = '" + pse.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(pu))
            {
                pu = pu.Replace("|", ",");
                pu = Regex.Replace(pu, "[^0-9,]", "");
                if (pu.EndsWith(",") && pu.Length > 1) pu = pu.Substring(0, pu.Length - 1);
                if (pu.Length > 0) sqlWhere += " and UserId in(" + pu + ") ";
            }

            // Same paging and cast rules as above, against the xy_stationOrder table.
            var items = new com.ixvavia.database.General().GetDatas<xy_stationOrder>("xy_stationOrder", ps, pi, sqlWhere, out count);
            s_orders = (List<xy_stationOrder>)items;
        }

    }
}
