/*
 * Sends a password-recovery SMS code to a user's bound phone. It first checks that phone and uid
 * are numeric, that the uid has exactly one binding, and that the bound number matches. A single
 * sms_phonelog row per user enforces a wait between sends and a daily cap, both read from app
 * settings, and stores the latest code. Results come back through the out parameters: msg carries
 * an error text or the SMS sender's reply, and page carries the wait time in seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.engine;

namespace com.ixvavia.business.View.Account
{
    public class PhoneManages
    {
        public void FindPassowrdCode(string phone, string uid, out string msg, out string page)
        {
            // 10 is the fallback value passed to XY.ToInt for the wait in seconds.
            int waitSeconds = XY.ToInt(app.Setting("sms_wait_code"), 10);
            // 200 is only the starting value; on success it is replaced by whatever SendVCode
            // returns.
            msg = "200";
            page = waitSeconds.ToString();
            long PhoneNum = 0;
            long uidint= 0;
            if (!long.TryParse(phone, out PhoneNum))
            {
                msg = "手机号吗包含特殊字符";
                return;
            }
            if (!long.TryParse(uid, out uidint))
            {
                msg = "参数错误，请回到上一页面，重新发起请求！";
                return;
            }
          // The code is drawn before any check passes. NextCode(123456, 567891) yields values from
          // 123456 up to 567890.
          int   vcode = NextCode(123456, 567891);
            string sql = "select * from sms_bindPhone where uid='" + uidint+"'";
           com.ixvavia.database.General xyG=new database.General();
           // The cache entry keyed by the MD5 of the query text is removed first, so the read
           // below returns current rows.
           XY.Cache.Delete(XY.MD5(sql));
          IList<com.ixvavia.model.sms_bindPhone> li=  xyG.GetDatas<model.sms_bindPhone>(sql);
          if (li.Count != 1)
          {
              msg = "您未绑定手机，请使用其他方式找回密码！";
              return;
          }
          model.sms_bindPhone   b = li[0];
          // The parsed number's text is compared, not the raw input. For example, input 013800
          // becomes 13800 and does not match a stored 013800.
          if (!string.Equals(PhoneNum+"", (b.Phone ?? ""), StringComparison.OrdinalIgnoreCase))
          {
              msg = "输入的绑定手机不正确！";
              return;
          }
         int  nsmsCount = 0;
        
            sql = "select * from sms_phonelog where uid=" + uidint+" order by id desc";
            XY.Cache.Delete(XY.MD5(sql));
            IList<com.ixvavia.model.sms_phonelog> logs = xyG.GetDatas<model.sms_phonelog>(sql);
            nsmsCount = logs.Count;
            // The log is kept at one row per user; finding more than one is reported as an error.
            if (nsmsCount > 1)
            {
                msg = "记录数大于1，为：" + nsmsCount;
                return;
            }

            if (logs.Count < 1)
            {
                com.ixvavia.model.sms_phonelog log = new model.sms_phonelog
                {
                    LastSendTime = DateTime.Now,
                    Phone = phone,
                    SendCode = vcode + "",
                    SendCount = 1,
                    Uid = (int)uidint
                };
                xyG.Add<model.sms_phonelog>(log);
            }
            else
            {
                int i_maxCodeCount = XY.ToInt(app.Setting("sms_max_code"), 5);
                com.ixvavia.model.sms_phonelog log = logs[0];
                DateTime l = log.LastSendTime;
                DateTime n = DateTime.Now;
                // For example, with a 10-second wait, a code sent at 12:00:00 blocks further
                // requests until 12:00:10.
                if (l.AddSeconds(waitSeconds) > n)
                {
                    msg = "操作过快，请稍等一会！";
                    return;
                }
                // On the same calendar day the count rises up to the cap (5 by default). On a new
                // day the count restarts at 1.
                if (l.Year == n.Year && l.Month == n.Month && l.Date == n.Date)
                {
                    if (log.SendCount >= i_maxCodeCount)
                    {
                        msg = "您今日发送验证码次数达到上限，请明天再使用本功能！";
                        return;
                    }
                    log.SendCount += 1;
                }
                else
                {
                    log.SendCount = 1;
                }
                log.Phone = phone;
                log.SendCode = vcode + "";
                log.LastSendTime=DateTime.Now;
                xyG.Update<model.sms_phonelog>(log);
            }

            page = waitSeconds.ToString();
            com.ixvavia.business.Control.SMS xySs = new Control.SMS();
            // The log is updated before sending, so a send that fails still counts toward the
            // daily cap.
            string result = xySs.SendVCode(phone, vcode+"");
            msg = result;
        }

        /// <summary>
        /// Draws four bytes from the cryptographic RNG and maps them into the range from min up to,
        /// but not including, max by modulo.
        /// </summary>
        private static int NextCode(int min, int max)
        {
            byte[] buffer = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(buffer);
            }
            uint value = BitConverter.ToUInt32(buffer, 0);
            // For example, if value is 1000000, the span is 444435 and the remainder is 111130, so
            // the result is 123456 + 111130 = 234586.
            return min + (int)(value % (uint)(max - min));
        }
    }
}
