/*
 * Counts visitors seen in the last three minutes, using an application cache keyed by an MD5
 * fingerprint of user agent plus host address. It also keeps the peak count in a setting and
 * writes a visit row at most every five minutes. Statistics does the counting on each call.
 * SendDataBase and Leave build xy_useronline records with the same fingerprint and the logged-in
 * user id, where -255 means nobody is logged in. Leave reads the stay time from the "rtc" request
 * parameter.
 */
using com.ixvavia.database;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using System;
using System.Collections.Generic;
using System.Web;

namespace com.ixvavia.business
{
    public class Statistics_Online
    {
        UserOnline _userOnline = new UserOnline();

        /// <summary>
        /// 统计在线 人数
        /// </summary>
        /// <param name="context">http上下文</param>
        public int Statistics(HttpContext context)
        {
            // Starts at 1, so the first call after an empty cache reports the current visitor.
            int count = 1;//在线人数
            int Minute = 3; //计算活跃用户的时间间隔
            int time = 5;//统计活跃用户并写入到数据库的间隔
            System.Collections.Generic.Dictionary<string, DateTime> OnlineUser = null;//在线用户集合
            string cacheKey = "_online_user";
            // Visitors who share both user agent and address collapse into one entry and are
            // counted once.
            string user = XY.MD5(context.Request.UserAgent + context.Request.UserHostAddress);
            //获取当前用户的机器码(User-Agent USerHost)
            object logTemp = XY.Cache.Get(cacheKey);
            // The cache entries are kept for 100 hours.
            TimeSpan cacheTime = new TimeSpan(100, 0, 0);

            DateTime now = XY.NowTime;
            if (logTemp == null)//应用程序重启或者. aspx网站文件更新过
            {
                OnlineUser = new System.Collections.Generic.Dictionary<string, DateTime>();//构建新用户集合
                OnlineUser.Add(user, now);//将当前用户存入集合
                XY.Cache.Add(cacheKey, OnlineUser, cacheTime);//存入缓存
            }
            else
            {
                // The cached dictionary is not changed in place; a filtered copy replaces it. With
                // Minute 3 and now 10:04, an entry from 10:00 ends at 10:03 and is dropped, while
                // one from 10:02 ends at 10:05 and is kept.
                System.Collections.Generic.Dictionary<string, DateTime> logNow = (Dictionary<string, DateTime>)logTemp;//取出集合
                System.Collections.Generic.Dictionary<string, DateTime> logLast = new Dictionary<string, DateTime>();//重新定义集合
                /***
                 * 
                 * 接下来的操作是根据时间值判断并去除过时数据(此示例为3分钟)
                 * 获取程序中保存的在线用户集合,进行循环特定集合中每元素的时间值.
                 * 如果当前元素的时间值加3分钟大于等于当前时间证明是活跃的用户
                 * 将新获得的用户ID和访问时间保存到局部集合中,最后替代原来的用户集合                       
                 */

                foreach (var oldUser in logNow.Keys)
                {
                    if (logNow[oldUser].AddMinutes(Minute) >= now)
                    {
                        logLast.Add(oldUser, logNow[oldUser]);
                    }
                }
                // If the current visitor is still active, they are already counted; otherwise one
                // is added. The entry is then removed and re-added so its timestamp moves to now.
                if (logLast.ContainsKey(user))
                {
                    count = logLast.Count;
                    logLast.Remove(user);
                }
                else
                {
                    count = logLast.Count + 1;
                }
                logLast.Add(user, now);
                XY.Cache.Add(cacheKey, logLast, cacheTime);
            }

            //计算并保存最高在线数
            string maxOnline = app.Setting("sys_max_online_count");
            // An empty setting stores the current count. Otherwise the stored value is parsed with
            // a default of 1 and replaced only when exceeded, for example stored "7" with count 9
            // becomes "9".
            if (maxOnline.Equals(""))
            {
                app.Setting("sys_max_online_count", count.ToString());
            }
            else
            {
                int maxCount = XY.ToInt(maxOnline, 1);
                if (count > maxCount)
                {
                    app.Setting("sys_max_online_count", count.ToString());
                }
            }


            //开始 统计并写入到数据库
            object logStartTemp = XY.Cache.Get("_last_send_time");
            // The first call after a cache miss writes at once. After that, a write happens only
            // when five minutes have passed, for example a last send at 10:00 allows the next one
            // at or after 10:05.
            if (logStartTemp == null)
            {
                SendDataBase(context, count);
                XY.Cache.Add("_last_send_time", now, cacheTime);
            }
            else
            {
                DateTime startTime = (DateTime)logStartTemp;
                if (startTime.AddMinutes(time) <= now)
                {
                    SendDataBase(context, count);
                    XY.Cache.Add("_last_send_time", now, cacheTime);
                }
            }
            return count;
        }

        //构造model 添加到数据库
        private void SendDataBase(HttpContext context, int count)
        {
            // Uses -255 as the user id when nobody is logged in; Leave does the same.
            int uid = View.Account.Account.LoginUser == null ? -255 : View.Account.Account.LoginUser.ID;
            string basePage = XY.MD5(context.Request.UserAgent + context.Request.UserHostAddress);
            var model = new xy_useronline()
            {
                Ip = XY.ClientIp,
                AccessTime = XY.NowTime,
                AccessCount = -250,
                BasePage = basePage,
                OrterInfo = context.Request.Browser.Platform,
                Pages = context.Request.Params["rtc"],
                stayTime = 1,
                UserId = uid           
            };
            _userOnline.Add<xy_useronline>(model);
        }
        /// <summary>
        /// The request must carry a referrer, because Pages is taken from UrlReferrer.ToString(). A
        /// non-numeric "rtc" falls back to XY.ToInt's default.
        /// </summary>
        public void Leave(HttpContext context)
        {
            string basePage = XY.MD5(context.Request.UserAgent + context.Request.UserHostAddress);
            string stayTime = context.Request.Params["rtc"];
            int uid = View.Account.Account.LoginUser == null ? -255 : View.Account.Account.LoginUser.ID;
            var model = new xy_useronline()
            {
                Ip = XY.ClientIp,
                AccessTime = XY.NowTime,
                AccessCount = -250,
                BasePage = basePage,
                OrterInfo = context.Request.Browser.Platform,
                Pages = context.Request.UrlReferrer.ToString(),
                stayTime = XY.ToInt(stayTime),
                UserId = uid
            };
            _userOnline.Leave(model);
        }
    }

}
