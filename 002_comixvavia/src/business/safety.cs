/*
 * Admin business layer for risk-control rules. Each rule is stored as one xy_safety row keyed by
 * AccIp ROL1 to ROL4, under the registration, login, recharge and withdrawal regions. Append
 * upserts all four rules from one form: GetRol fetches an existing row to update in place, and a
 * new row is added when it returns null. The class also converts between Unix seconds and local
 * DateTime, and passes operation-log rows straight to the database class.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using com.ixvavia.database;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    public class safety
    {
        /// <summary>
        /// All reads and writes of rules and logs go through this one database instance.
        /// </summary>
        private com.ixvavia.database.safety _safety = new com.ixvavia.database.safety();

        /// <summary>
        /// 增加、修改风控设置
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string Append(HttpContext context)
        {
            // Form field names share a prefix for each rule: reg_, login_, pay_ and compen_.
            NameValueCollection form = sdk.Form(context.Request.Params);

            xy_safety rol = null;

            #region 注册
            // Each region repeats this pattern; on update, AccIp is set again to the same key it
            // was fetched by.
            rol = this.GetRol("ROL1");
            if (rol != null)
            {
                rol.AccIp = "ROL1";
                rol.RolMax = XY.ToInt(form["reg_rolmax"]);
                rol.StopSpan = XY.ToInt(form["reg_stopmax"]);
                // Registration and login store this fixed constant in StopSection instead of a
                // form value.
                rol.StopSection = 1366700400;
                rol.Msg = form["reg_msg"];
                rol.SendEmails = form["reg_enails"];
                rol.SendPhones = form["reg_phones"];
                _safety.Update<xy_safety>(rol);
            }
            else
            {
                rol = new xy_safety()
                {
                    AccIp = "ROL1",
                    RolMax = XY.ToInt(form["reg_rolmax"]),
                    StopSpan = XY.ToInt(form["reg_stopmax"]),
                    StopSection = 1366700400,
                    Msg = form["reg_msg"],
                    SendEmails = form["reg_enails"],
                    SendPhones = form["reg_phones"],
                };
                _safety.Add<xy_safety>(rol);
            }
            #endregion

            #region 登录
            rol = this.GetRol("ROL2");
            if (rol != null)
            {
                rol.AccIp = "ROL2";
                rol.RolMax = XY.ToInt(form["login_rolmax"]);
                rol.StopSpan = XY.ToInt(form["login_stopmax"]);
                rol.StopSection = 1366700400;
                rol.Msg = form["login_msg"];
                rol.SendEmails = form["login_enails"];
                rol.SendPhones = form["login_phones"];
                _safety.Update<xy_safety>(rol);
            }
            else
            {
                rol = new xy_safety()
                {
                    AccIp = "ROL2",
                    RolMax = XY.ToInt(form["login_rolmax"]),
                    StopSpan = XY.ToInt(form["login_stopmax"]),
                    StopSection = 1366700400,
                    Msg = form["login_msg"],
                    SendEmails = form["login_enails"],
                    SendPhones = form["login_phones"],
                };
                _safety.Add<xy_safety>(rol);
            }
            #endregion

            #region 充值
            rol = this.GetRol("ROL3");
            if (rol != null)
            {
                rol.AccIp = "ROL3";
                rol.StopSpan = XY.ToInt(form["pay_stopmax"]);
                // Recharge and withdrawal map the fields differently: rolmaxtime fills RolMax and
                // rolmaxmoney fills StopSection.
                rol.RolMax = XY.ToInt(form["pay_rolmaxtime"]);
                rol.StopSection = XY.ToInt(form["pay_rolmaxmoney"]);
                rol.Msg = form["pay_msg"];
                rol.SendEmails = form["pay_enails"];
                rol.SendPhones = form["pay_phones"];
                _safety.Update<xy_safety>(rol);
            }
            else
            {
                rol = new xy_safety()
                {
                    AccIp = "ROL3",
                    StopSpan = XY.ToInt(form["pay_stopmax"]),
                    RolMax = XY.ToInt(form["pay_rolmaxtime"]),
                    StopSection = XY.ToInt(form["pay_rolmaxmoney"]),
                    Msg = form["pay_msg"],
                    SendEmails = form["pay_enails"],
                    SendPhones = form["pay_phones"],
                };
                _safety.Add<xy_safety>(rol);
            }
            #endregion

            #region 提现
            rol = this.GetRol("ROL4");
            if (rol != null)
            {
                rol.AccIp = "ROL4";
                rol.StopSpan = XY.ToInt(form["compen_stopmax"]);
                rol.RolMax = XY.ToInt(form["compen_rolmaxtime"]);
                rol.StopSection = XY.ToInt(form["compen_rolmaxmoney"]);
                rol.Msg = form["compen_msg"];
                rol.SendEmails = form["compen_enails"];
                rol.SendPhones = form["compen_phones"];
                _safety.Update<xy_safety>(rol);
            }
            else
            {
                rol = new xy_safety()
                {
                    AccIp = "ROL4",
                    StopSpan = XY.ToInt(form["compen_stopmax"]),
                    RolMax = XY.ToInt(form["compen_rolmaxtime"]),
                    StopSection = XY.ToInt(form["compen_rolmaxmoney"]),
                    Msg = form["compen_msg"],
                    SendEmails = form["compen_enails"],
                    SendPhones = form["compen_phones"],
                };
                _safety.Add<xy_safety>(rol);
            }
            #endregion

            // Reached once all four writes are issued; the Add and Update results are not
            // inspected.
            return "200";
        }

        /// <summary>
        /// 获取设置信息
        /// </summary>
        /// <param name="item">字段</param>
        /// <returns></returns>
        public xy_safety GetRol(string item)
        {
            // item is the AccIp key, such as ROL1. A null result makes Append insert instead of
            // update.
            return _safety.GetRol(item);
        }

        /// <summary>
        /// 获取设置记录
        /// </summary>
        /// <param name="accip">操作者</param>
        /// <param name="rol">操作字段</param>
        /// <returns></returns>
        public xy_safety_log GetLog(string accip, string rol)
        {
            // Forwards to the database layer; accip and rol together pick the log record.
            return _safety.GetLog(accip, rol);
        }

        /// <summary>
        /// 时间戳转换成普通时间
        /// </summary>
        /// <param name="tiks"></param>
        /// <returns></returns>
        public DateTime ToDate(long tiks)
        {
            // The Unix epoch is converted to local time through the current time zone, so the
            // result is a local time.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies the seconds by 10,000,000, the number of ticks per
            // second, so tiks 60 gives 600000000 ticks, one minute past the epoch.
            long lTime = long.Parse(tiks + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }
        /// <summary>
        /// 普通时间转换成时间戳
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public long ToTimeSpan(DateTime time)
        {
            // Uses the same local epoch as ToDate so the two convert back and forth; the long cast
            // truncates, so 90.7 seconds gives 90.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (long)(time - dtStart).TotalSeconds;
        }

        #region internal 设置操作记录
        /// <summary>
        /// 增加会员操作记录
        /// </summary>
        /// <param name="rol_log"></param>
        internal void AddLog(xy_safety_log rol_log)
        {
            // Inserts a new log row; UpdateLog below writes changes to an existing row.
            _safety.Add<xy_safety_log>(rol_log);
        }

        /// <summary>
        /// 修改设置操作记录
        /// </summary>
        /// <param name="rol_log"></param>
        internal void UpdateLog(xy_safety_log rol_log)
        {
            _safety.Update<xy_safety_log>(rol_log);
        }
        #endregion
    }
}
