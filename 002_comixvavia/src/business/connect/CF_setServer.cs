/*
 * Serves mix-server setup and recharge-log queries for a games back office. cGame reads a server
 * record and either reactivates its existing cf_servers row or inserts a new one, through a single
 * connectEngine. CfPostlog builds SQL text from request parameters or from the logged-in merchant
 * and hands it to the database-layer CfPostlog. Its front-end methods resolve the merchant the
 * same way: they pass the tl_loginuser cookie and the sys_sign_key setting through XY.Decrypt3DES,
 * parse the result into cUser.logins, and take LoginID, or 0 when parsing gives null.
 */
using System;
using com.ixvavia.database;
using System.Collections.Specialized;
using System.Linq;
using com.ixvavia.model;
using System.Collections.Generic;
using com.ixvavia.business.View.Games;

namespace com.ixvavia.business.connect
{
    public class cGame
    {

        /// <summary>
        /// Every cGame method uses this one engine instance.
        /// </summary>
        connectEngine _connect = new connectEngine();

        /// <summary>
        /// 创建游戏
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public string Cerate(NameValueCollection f)
        {
            string gameid = f["gamename"];
            string serverid = f["cradserver"];
            // "-1" is the form's unselected value; each check returns a message before any
            // database lookup.
            if (gameid == "-1") { return "请选择游戏."; }
            if (serverid == "-1") { return "请选择服务器."; }
            Server server_ = new Server();
            // This record supplies ServerID, GameID and StartTime for both branches below, so the
            // form's gamename is used only for the check above.
            cynelios Getserver = server_.GetServer(XY.ToInt(serverid));
            cf_servers status = _connect.GetConnectServer(XY.ToInt(serverid));
            // An existing row is reused. Only StartTime and the two flags change, so a stopped or
            // deleted entry comes back instead of getting a second row.
            if (status != null)
            {
                status.StartTime = Getserver.StartDate;
                status.isStop = false;
                status.isdelete = false;
                _connect.Update<cf_servers>(status);
                return "修改成功!";
            }
            cf_servers cf = new cf_servers()
            {
                isStop = false,
                isdelete = false,
                ServerID = Getserver.ID,
                GameID = Getserver.GameId,
                StartTime = Getserver.StartDate
            };
            // Add returns a long row count. Any value of 1 or more counts as success, and anything
            // else gives the generic failure message.
            long affectrowsLine = _connect.Add<cf_servers>(cf);
            if (affectrowsLine > 0)
            {
                return "设置混服成功.";
            }
            return "未知原因设置失败.";
        }

        /// <summary>
        /// 获得服务器
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public cf_servers GetServer(int sid)
        {
            return _connect.GetConnectServer(sid);
        }

        /// <summary>
        /// 获得游戏列表
        /// </summary>
        /// <returns></returns>
        public IList<xy_games> GetGame()
        {
            return _connect.GetGame();
        }

    }

    public class CfPostlog
    {
        /// <summary>
        /// 获取游戏充值日志列表(后台显示)
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p_2"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<cf_postlog> GetAllLog(System.Web.HttpContext content, int p, int p_2, out int count)
        {
            // Starting with "where 1=1" lets each filter below add " and ..." without checking
            // whether an earlier clause exists.
            string where = "where 1=1";
            DateTime? start = null;
            if (!string.IsNullOrEmpty(content.Request.Params["start"]))
            {
                // DATEDIFF by DAY ignores the time of day, so a log written any time on the start
                // day gives 0 and passes ">=0". The end filter works the same way, with "<=0"
                // keeping the whole end day.
                start = XY.ToDateTime(content.Request.Params["start"]);
                where += " and DATEDIFF(DAY,'" + start + "',Time)>=0";
            }
            DateTime? end = null;
            if (!string.IsNullOrEmpty(content.Request.Params["end"]))
            {
                end = XY.ToDateTime(content.Request.Params["end"]);
                where += "  and  DATEDIFF(DAY,'" + end + "',Time)<=0";
            }
            // Single quotes are doubled so the value stays inside one quoted SQL literal. The mac
            // filter below does the same.
            if (!string.IsNullOrEmpty(content.Request.Params["ip"]))
            {
                where += " and IP= '" + content.Request.Params["ip"].Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(content.Request.Params["mnumber"]))
            {
                where += " and mac='" + content.Request.Params["mnumber"].Replace("'", "''") + "'";
            }
            // p, p_2 and count are passed through unchanged, and the database layer sets count.
            return new com.ixvavia.database.CfPostlog().GetAllLog(where, p, p_2,out count);
        }

        /// <summary>
        /// 获取单个充值日志
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public cf_postlog GetLog(int id)
        {
            return new com.ixvavia.database.CfPostlog().GetLog(id);
        }

        /// <summary>
        /// 获取游戏充值日志列表(前台显示)
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p_2"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<cf_postlog> GetLog(int p, int p_2, out int count)
        {
            // If the cookie does not parse, lid stays 0 and the merchant lookup below runs with id
            // 0.
            string cookies = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key")); //网页传过来的cookie值
            cUser.logins person = XY.JToObject<cUser.logins>(cookies); //将cookie值转化为类
            int lid = 0;
            if (person != null)
            {
                lid = person.LoginID; //人的id
            }
            cf_merchants user = new cUser().GetUser(lid);
            // The front-end list is limited to rows tied to this merchant's mNumber.
            return new com.ixvavia.database.CfPostlog().GetLog(p, p_2, out count, user.mNumber);
        }

        /// <summary>
        /// 获取充值列表总数
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet GetSumData()
        {
            string cookies = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key")); // 网页传过来的cookie值
            cUser.logins person = XY.JToObject<cUser.logins>(cookies); // 将cookie值转化为类
            int lid = 0;
            if (person != null)
            {
                lid = person.LoginID; //人的id
            }
            cf_merchants user = new cUser().GetUser(lid);

            // Adding "" turns a null mNumber into an empty string before the quotes are doubled,
            // so Replace always has a string. The count is matched on the mac column.
            string sqlStr = @"select count(*) counts from cf_postlog  where mac='" + (user.mNumber + "").Replace("'", "''") + "'";
            return new com.ixvavia.database.CfPostlog().GetSumData(sqlStr);
        }

        /// <summary>
        /// 获取玩家充值记录总数
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet chongzhi()
        {
            string cookies = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key")); //网页传过来的cookie值
            cUser.logins person = XY.JToObject<cUser.logins>(cookies); //将cookie值转化为类
            int lid = 0;
            if (person != null)
            {
                lid = person.LoginID; //人的id
            }
            cf_merchants user = new cUser().GetUser(lid);

            // The inner query keeps, for each dingdan, only the tg_Recharge row with the highest
            // id. It left-joins xy_order for PayMoney, and D_Money is PayMoney*SPro/100 rounded to
            // two places. For example, PayMoney 200 with SPro 5 gives 10.00. The outer filter
            // keeps rows whose Spread_ID belongs to a tg_SpreadUser with yiji_id equal to lid, or
            // equals lid itself. Because lid is an int, its text is digits only.
            string sqlstr = @" select * from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,
 ( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr
,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID
from (select * from tg_Recharge t1 where id=
(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  
        )aa
where 1=1
" +
              " and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + lid + "'" +
              " union select '" + lid + "'" + ")";
            return new com.ixvavia.database.CfPostlog().GetSumData(sqlstr);
        }

        /// <summary>
        /// 获取玩家充值数
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet chongzhu()
        {
            string cookies = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key")); //网页传过来的cookie值
            cUser.logins person = XY.JToObject<cUser.logins>(cookies); //将cookie值转化为类
            int lid = 0;
            if (person != null)
            {
                lid = person.LoginID; //人的id
            }
            cf_merchants user = new cUser().GetUser(lid);
            // The same null-to-empty and quote doubling as in GetSumData, done once because the
            // query uses it three times.
            string mNumber = (user.mNumber + "").Replace("'", "''");
            // Returns one row with three pairs of columns. renshu1 and chongzhishu1 cover today,
            // renshu2 and chongzhishu2 cover the current calendar month (DATEDIFF by MONTH equals
            // 0), and renshu3 and chongzhishu3 cover all time. Each renshu counts cf_postuser rows
            // whose mac equals the merchant's mNumber. Each chongzhishu sums PayMoney from paid
            // cf_order rows with that mNumber and a PayUid among those users. ISNULL turns an
            // empty sum into 0.
            string sqlstr = @"select (select COUNT(*) from cf_merchants inner join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + lid + @" and datediff(DAY,addTime,GETDATE())=0  )  renshu1,
( select ISNULL( CONVERT(decimal(12,2),sum( PayMoney)),0) as chongzhishu from cf_order where PayResult='是' and mNumber = '" + mNumber + @"' and PayUid in
(select uid from cf_merchants inner join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + lid + @" ) and datediff(day,paydate,GETDATE())=0) chongzhishu1" + @"
,(select COUNT(*) from cf_merchants inner join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + lid + @" and datediff(MONTH,addTime,GETDATE())=0 ) renshu2,
( select ISNULL( CONVERT(decimal(12,2),sum( PayMoney)),0) as chongzhishu from cf_order where PayResult='是' and mNumber = '" + mNumber + @"' and PayUid in
(select uid from cf_merchants inner join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + lid + @" ) and datediff(MONTH,paydate,GETDATE())=0) chongzhishu2" + @"
,(select COUNT(*) from cf_merchants inner join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + lid + @" ) renshu3,
( select ISNULL( CONVERT(decimal(12,2),sum( PayMoney)),0) as chongzhishu from cf_order where PayResult='是' and mNumber = '" + mNumber + @"' and PayUid in
(select uid from cf_merchants inner join cf_postuser on cf_merchants.mNumber=cf_postuser.mac where cf_merchants.ID=" + lid + @" ) ) chongzhishu3 ";
            // The whole statement goes to GetSumData, the same call GetSumData and chongzhi use
            // for their own SQL.
            return new com.ixvavia.database.CfPostlog().GetSumData(sqlstr);
        }
    }
}
