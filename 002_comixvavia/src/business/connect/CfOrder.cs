/*
 * Business-layer wrapper over the database CfOrder class for cf_order records; the class holds no
 * fields, and most methods build a fresh database.CfOrder per call and pass their arguments
 * straight through. AppendOrder is the main path: it rejects a duplicate by order id and mac via
 * GetMore, inserts a cf_order, then looks up the platform user and inserts a matching xy_order.
 * The paged GetOrder overloads identify the current merchant from the tl_loginuser cookie before
 * querying, while the string-id lookups build SQL text whose values are escaped by Quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.model;
using System.Data;
using com.ixvavia.database;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;

namespace com.ixvavia.business.connect
{
    public class CfOrder
    {
        public IList<cf_order> GetSendOrder(int count, int maxSend)
        {
            return new database.CfOrder().GetSendOrder(count, maxSend);
        }

        public long Update(cf_order order)
        {
            return new database.CfOrder().Update<cf_order>(order);
        }
        /// <summary>  
        /// 将时间戳转换为时间  
        /// </summary>  
        /// <param name="time"></param>  
        /// <returns></returns>  
        private DateTime ToDateTime(string time)
        {
            // Reads a Unix timestamp in seconds: appending seven zeros multiplies it by
            // 10,000,000, the tick count per second, so "60" becomes 600000000 ticks, one minute
            // after the epoch taken in local time; a non-numeric string makes long.Parse throw.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = long.Parse(time + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        public int AppendOrder(string mNumber, string payType, string game, string server, string times,
            string bili, string oid, decimal money, string mac, string uid, string mMark, int gameid,
            int sid,string sendTo)
        {
            decimal d = 0;
            // A bili that is not a decimal falls back to "1", so the later decimal.Parse calls on
            // it cannot fail.
            if (!decimal.TryParse(bili, out d)) bili = "1";
            Log.Info("开始创建订单:" + mNumber + ":" + oid);
            var t = this.GetMore(oid, mac);
            // An existing order with the same oid and mac returns -1, and nothing is written.
            if (t != null)
            {
                return -1;
            }
            Log.Info("开始创建订22单:" + mNumber + ":" + oid);
            string guid = Guid.NewGuid().ToString().Replace("-", "");
            // The cf_order stores mac in its mNumber field, while the caller's mNumber goes to the
            // platform order's PostUser. GameMoney is money times bili over 100, truncated by the
            // int cast: money 3 with bili 50 gives 1.5, stored as 1.
            cf_order o = new cf_order()
            {
                SendTo=sendTo,
                Server = server,
                Game = game,
                OrderId = oid,
                OrderTime = XY.NowTime,
                mNumber = mac,
                PayDate = XY.NowTime,
                PayGameResult = "新生订单",
                PayMoney = money,
                PayResult = "新生订单",
                PayUid = uid,
                State = 1,
                SendCount = 0,
                EndOff = false,
                PayOrderId = guid,
                GameMoney = (int)(money * decimal.Parse(bili) / 100),
                FangShi = payType,
            };
            Log.Info("开始创建订23单:" + mNumber + ":" + oid);
            new database.CfOrder().Add<cf_order>(o);
            Log.Error("混服订单成功");
            #region 创建平台订单


            //写入平台订单
            string name = mMark + sdk.HFSuffix + uid;
            // The platform account name joins mMark, sdk.HFSuffix and uid, and that account's ID
            // becomes the xy_order's UserId.
            xy_users user = new User().GetUserByAccount(name);
            xy_order order = new xy_order()
            {
                gameid = gameid,
                PayGameMoney = (int)(money * decimal.Parse(bili) / 100),
                serverid = sid,
                UserId = user.ID,
                PostUser = mNumber,
                OrderId = oid,
                PayMoney = money,
                CreateIp = XY.ClientIp,
                CreateTime = XY.NowTime,
                GameResults = "未充值",
                OnPay = true,
                PayIp = XY.ClientIp,
                PayResults = "已充值",
                PayTime = XY.NowTime,
                PayType = "混服提交",
                Staus = "已充值",
                CurrCode = ""
            };
            Log.Info("开始创建订24单:" + mNumber + ":" + oid);
            #region 如果是波浪发货
            // With a sendTo target, the platform order is stored as unpaid, with a placeholder pay
            // time and no pay IP, instead of as already paid.
            if (!string.IsNullOrEmpty(sendTo))
            {
                order.Staus = "未充值";
                order.PayResults = "未充值";
                order.PayTime = new DateTime(2000, 1, 1);
                order.PayIp = "";
                order.OnPay = false;
            }
            #endregion
            new database.CfOrder().Add<xy_order>(order);
            Log.Error("平台订单成功");

            #endregion

            // 200 means both the cf_order and the xy_order were inserted.
            return 200;
        }
        /// <summary>
        /// 根据订单编号查询更多
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public cf_order GetMore(int id)
        {
            return new database.CfOrder().GetMore(id);
        }
        /// <summary>
        /// 根据订单号查询
        /// </summary>
        /// <param name="oid">订单号【不包含NOW】</param>
        /// <returns></returns>
        public cf_order GetMore(string oid, string mac)
        {
            // Every call, including the duplicate check in AppendOrder, empties XY.Cache before
            // querying.
            XY.Cache.Clear();
            return new database.CfOrder().GetMore(oid, mac);
        }

        public DataSet server(string game)
        {
            int gameId;
            // An unparsable game leaves gameId at 0, and since only the integer is concatenated,
            // that part of the SQL holds digits only.
            int.TryParse(game, out gameId);
            string sql ="select ServerID,name from cf_servers left join cynelios on cf_servers.ServerID=cynelios.ID " +
                "where cf_servers.GameID=" + gameId;
            return new database.CfPostlog().GetSumData(sql);
        }

        public DataSet game()
        {
            // Grouping by gameid and name lists each game that has servers once; the left join
            // keeps servers whose game row is missing, with a null name.
            string sql = "select gameid,xy_games.Name from  cf_servers " +
                "left join xy_games on xy_games.id=cf_servers.GameID group by gameid,xy_games.Name";
            return new database.CfPostlog().GetSumData(sql);
        }

        public IList<cf_order> GetAllOrder(int p, int p_2, out int count)
        {
            return new database.CfOrder().GetAllOrder(p, p_2, out count);
        }

        public IList<cf_order> GetOrder(int p, int p_2, out int count)
        {
            // The login comes from the tl_loginuser cookie, decrypted with sys_sign_key; a cookie
            // that deserializes to null falls back to login id 0, and results are limited to that
            // merchant's mNumber.
            string log = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key"));
            cUser.logins l = XY.JToObject<cUser.logins>(log);
            int betuid = 0;
            if (l != null)
                betuid = l.LoginID;
            cf_merchants user = new cUser().GetUser(betuid);
            return new database.CfOrder().GetOrder(p, p_2, out count, user.mNumber);
        }
        public IList<cf_order> GetOrder(string fangshi, DateTime? start, DateTime? end,
           DateTime? dstart, DateTime? dend, string game, string server, string orderID,
           string wj, int p, int pageIndex, out int count, out string msg)
        {
            // Same login resolution as the paged overload above; both the login id and the
            // merchant's mNumber go to the filtered query, which also reports a message through
            // msg.
            string log = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key"));
            cUser.logins l = XY.JToObject<cUser.logins>(log);
            int betuid = 0;
            if (l != null)
                betuid = l.LoginID;
            cf_merchants user = new cUser().GetUser(betuid);
            return new database.CfOrder().GetOrder(fangshi, betuid, user.mNumber, start, end,
                dstart, dend, game, server, orderID, wj, p, pageIndex, out count, out msg);
        }
        public cf_order GetOrder(string orderId, string mtk)
        {
            // Returns the first row matching both the order id and mNumber, or null when none
            // match.
            IList<cf_order> cfs = new database.CfOrder().GetDatas<cf_order>("select * from cf_order where OrderId='" + Quote(orderId) + "' and mNumber='" + Quote(mtk) + "'");
            if (cfs.Count > 0)
                return cfs[0];
            return null;
        }

        public cf_order GetOrder(string orderId)
        {
            // Matches on order id alone, so with several merchants sharing an id, the first row
            // returned wins.
            IList<cf_order> cfs = new database.CfOrder().GetDatas<cf_order>("select * from cf_order where OrderId='" + Quote(orderId) + "' ");
            if (cfs.Count > 0)
                return cfs[0];
            return null;
        }

        private static string Quote(string value)
        {
            // Doubles each single quote, as SQL string literals expect, so O'Brien becomes
            // O''Brien; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
