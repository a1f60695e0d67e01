/*
 * Rate-limits registration, login and payment using xy_safety_log rows, one row per key and
 * DataType. Recording calls increment a counter on the row, or insert the row with a count of 1
 * and the current date. The matching check compares that counter with a configured limit inside a
 * window measured from the row's date. It returns "200" to allow, or returns a message and emails
 * the administrators to refuse; once the window has passed with the counter still over the limit,
 * the check resets the counter and the date. Registration rows are keyed on the IP, while login
 * and payment rows are keyed on the XY.MD5 value of the account or IP.
 */
using System;
using System.Linq;
using System.Web.Mail;
using System.Web;
using System.Web.UI;

namespace com.ixvavia.business.Control
{
    public class SystemSecurity
    {
        /// <summary>
        /// 发送安全邮件给管理员
        /// </summary>
        /// <param name="msg">描述信息</param>
        static void SendPrompt(string msg)
        {
            //得到系统的时间
            msg += DateTime.Now.ToString("yy-MM-dd HH:mm");

            //发送安全邮件
            try
            {
                // Recipients come from the anquanyouxiang setting, one address per line; any
                // failure while reading or sending is swallowed, so a mail problem never changes
                // the result of the calling check.
                var fzrs = app.Setting("anquanyouxiang").Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                EmailManage.SendMail("系统安全设定-示例公司平台系统", msg, "示例公司", fzrs.ToList());
            }
            catch
            {
            }
        }
        /// <summary>
        /// 注册计算机IP
        /// </summary>
        /// <param name="ip"></param>
        public static void IpReg(string ip)
        {
            //查看该IP地址是否注册过
            com.ixvavia.model.xy_safety_log log = null;
            var db = new com.ixvavia.database.General();
            // Doubling single quotes keeps the IP inside the SQL string literal, and a null IP
            // becomes an empty string.
            var safeIp = (ip ?? "").Replace("'", "''");
            var list = db.GetDatas<model.xy_safety_log>("select * from xy_safety_log where AccIp='" + safeIp + "' and DataType='IpReg_Cnn_reg'");
            if (list.Count > 0)
            {
                log = list[0];
                // Number1 counts registrations; date is left alone, so the window IpCanReg checks
                // still starts at the first registration since the last reset.
                log.Number1 += 1;
                db.Update<com.ixvavia.model.xy_safety_log>(log);
            }
            else
            {
                // A new row starts at 1 with date set to now, which opens the first window.
                log = new com.ixvavia.model.xy_safety_log
                {
                    AccIp = ip,
                    StartTime = XY.TimeSpan,
                    DataType = "IpReg_Cnn_reg",
                    Number1 = 1,
                    Number3 = 0,
                    date = DateTime.Now,
                    EndTime = XY.TimeSpan,
                    Number2 = 0
                };
                db.Add<com.ixvavia.model.xy_safety_log>(log);
            }
        }

        /// <summary>
        /// 是否允许IP注册
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string IpCanReg(string ip)
        {
            // The blocklist is a '|'-separated setting with empty entries dropped; an empty IP
            // never matches because of the Length test, and a null IP fails the equality test
            // before Length is read.
            var iparr = app.Setting("sys-cef-ip-noreg").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            //判断此IP地址是否位注册IP
            foreach (string str in iparr)
            {
                if (str == ip && ip.Length > 0)
                {
                    //发送安全邮件给管理员
                    SendPrompt("IP: " + ip + " 正在非法注册平台帐号，请及时处理。时间");

                    return "您的IP禁止注册";
                }
            }

            com.ixvavia.model.xy_safety_log log = null;
            var db = new com.ixvavia.database.General();


            var safeIp = (ip ?? "").Replace("'", "''");
            var sql = "select * from xy_safety_log where AccIp='" + safeIp + "' and DataType='IpReg_Cnn_reg'";
            XY.Cache.Delete(XY.MD5(sql)); // only this lookup's cached rows, not the whole cache
            var list = db.GetDatas<model.xy_safety_log>(sql);
            if (list.Count > 0)
            {
                int sj = XY.ToInt(app.Setting("sys-cef-ipsame-fenz"), 1);
                log = list[0];

                DateTime time1;
                time1 = DateTime.Now;

                DateTime time2;
                time2 = log.date;


                // The window is sys-cef-ipsame-fenz minutes (default 1) and the limit is
                // sys-cef-ipsame-count (default 9999); registration is refused only while Number1
                // exceeds the limit and the window is open. With a limit of 5 and 1 minute, a
                // sixth registration at 10:00:30 on a row dated 10:00:00 blocks until 10:01:00.
                int count = XY.ToInt(app.Setting("sys-cef-ipsame-count"), 9999);
                if (time2.AddMinutes(sj) > time1 && log.Number1 > count)
                {
                    //发送安全邮件给管理员
                    SendPrompt("IP: " + ip + " 正在非法注册平台帐号，请及时处理。时间");

                    return "您注册频率过快,请休息一会~~";
                }
                // Reached with the counter over the limit only after the window has expired;
                // clearing the counter and restarting date lets the IP register again and begins a
                // new window.
                if (log.Number1 > count)
                {
                    log.Number1 = 0;
                    log.date = DateTime.Now;
                    db.Update<com.ixvavia.model.xy_safety_log>(log);
                }
            }

            return "200";

        }

        /// <summary>
        /// 帐号或密码错误
        /// </summary>
        /// <param name="account">帐号</param>
        public static void AccountEntPwdError(string account)
        {
            com.ixvavia.model.xy_safety_log loginCan = null;
            var db = new com.ixvavia.database.General();
            // Login failures are counted in Number2 on a row keyed by the XY.MD5 value of the
            // account, not the account itself.
            var sql = "select * from xy_safety_log where AccIp='" + XY.MD5(account) + "' and DataType='IpLogion_Can_Login'";
            XY.Cache.Delete(XY.MD5(sql)); // only this lookup's cached rows, not the whole cache
            var list = db.GetDatas<model.xy_safety_log>(sql);
            if (list.Count > 0)
            {
                loginCan = list[0];
                loginCan.Number2 += 1;
                db.Update<com.ixvavia.model.xy_safety_log>(loginCan);
            }
            else
            {
                loginCan = new com.ixvavia.model.xy_safety_log
                {
                    AccIp = XY.MD5(account),
                    StartTime = XY.TimeSpan,
                    DataType = "IpLogion_Can_Login",
                    Number2 = 1,
                    Number3 = 0,
                    date = DateTime.Now,
                    EndTime = XY.TimeSpan,
                    Number1 = 0
                };
                db.Add<com.ixvavia.model.xy_safety_log>(loginCan);
            }
        }

        public static string IpCanLogin(string account)
        {
            // The lock applies once failures reach sys-cef-entpwd-error (default 10), not only
            // when they exceed it, and lasts sys-cef-entpwd-wait minutes (default 10) from the
            // row's date.
            var errorcount = XY.ToInt(app.Setting("sys-cef-entpwd-error"), 10);
            var stoptime = XY.ToInt(app.Setting("sys-cef-entpwd-wait"), 10);

            com.ixvavia.model.xy_safety_log loginCan = null;
            var db = new com.ixvavia.database.General();
            var sql = "select * from xy_safety_log where AccIp='" + XY.MD5(account) + "' and DataType='IpLogion_Can_Login'";
            XY.Cache.Delete(XY.MD5(sql)); // only this lookup's cached rows, not the whole cache
            var list = db.GetDatas<model.xy_safety_log>(sql);
            if (list.Count > 0)
            {
                loginCan = list[0];
                DateTime time1;
                time1 = DateTime.Now;

                DateTime time2;
                time2 = loginCan.date;
                if (loginCan.Number2 >= errorcount && time2.AddMinutes(stoptime) > time1)
                {
                    //发送安全邮件给管理员
                    SendPrompt("帐号: " + account + " 正在非法非法破解密码，请及时处理。时间");

                    return "您密码输入次数过多,账户暂被锁定!";
                }
                // The lock has expired, so the counter and date restart and earlier failures no
                // longer count.
                if (loginCan.Number2 >= errorcount)
                {
                    loginCan.Number2 = 0;
                    loginCan.date = DateTime.Now;
                    db.Update<com.ixvavia.model.xy_safety_log>(loginCan);
                }
            }

            return "200";
        

        }

        /// <summary>
        /// 玩家充值结束
        /// </summary>
        /// <param name="IP">IP</param>
        public static void PayEnd(string IP)
        {
            com.ixvavia.model.xy_safety_log payCan = null;
            var db = new com.ixvavia.database.General();
            // Payments are counted in Number2 per XY.MD5 value of the IP, kept apart from login
            // rows by DataType.
            var sql = "select * from xy_safety_log where AccIp='" + XY.MD5(IP) + "' and DataType='IpCanPay_Can_Pay'";
            XY.Cache.Delete(XY.MD5(sql)); // only this lookup's cached rows, not the whole cache
            var list = db.GetDatas<model.xy_safety_log>(sql);
            if (list.Count > 0)
            {
                payCan = list[0];
                payCan.Number2 += 1;
                db.Update<com.ixvavia.model.xy_safety_log>(payCan);
            }
            else
            {
                payCan = new com.ixvavia.model.xy_safety_log
                {
                    AccIp = XY.MD5(IP),
                    StartTime = XY.TimeSpan,
                    DataType = "IpCanPay_Can_Pay",
                    Number2 = 1,
                    Number3 = 0,
                    date = DateTime.Now,
                    EndTime = XY.TimeSpan,
                    Number1 = 0
                };
                db.Add<com.ixvavia.model.xy_safety_log>(payCan);
            }



        }

        public static string IpCanPay(string IP)
        {
            // Here the wait sys-cef-onepeo-stop is in seconds, and the limit sys-cef-onepeo-count
            // must be exceeded; with both at 10, an eleventh recorded payment within 10 seconds of
            // the row's date is refused.
            var times = XY.ToInt(app.Setting("sys-cef-onepeo-count"), 10);
            var stoptime = XY.ToInt(app.Setting("sys-cef-onepeo-stop"), 10);

            com.ixvavia.model.xy_safety_log payCan = null;
            var db = new com.ixvavia.database.General();
            var sql = "select * from xy_safety_log where AccIp='" + XY.MD5(IP) + "' and DataType='IpCanPay_Can_Pay'";
            XY.Cache.Delete(XY.MD5(sql)); // only this lookup's cached rows, not the whole cache
            var list = db.GetDatas<model.xy_safety_log>(sql);
            if (list.Count > 0)
            {
                payCan = list[0];
                DateTime time1;
                time1 = DateTime.Now;

                DateTime time2;
                time2 = payCan.date;
                if (payCan.Number2 > times && time2.AddSeconds(stoptime) > time1)
                {
                    //发送安全邮件给管理员
                    SendPrompt("IP: " + IP + "  正在非法充值，请及时处理。时间");

                    return "您的充值次数过快,请休息一会!";
                }
                // Once the seconds window has passed, the counter restarts, so the next payment
                // check allows again.
                if (payCan.Number2 > times)
                {
                    payCan.Number2 = 0;
                    payCan.date = DateTime.Now;
                    db.Update<com.ixvavia.model.xy_safety_log>(payCan);
                }
            }

            return "200";
        
        }

    }
}
