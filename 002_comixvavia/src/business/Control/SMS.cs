/*
 * Sends SMS through an HTTP gateway whose URLs and credentials come from app settings, and issues
 * phone verification codes. Every gateway call builds the same nested MD5 signature from the
 * account number, a timestamp and two passwords. It also sends a fresh dashless GUID as call, and
 * treats a reply equal to that GUID followed by "(200)" as success. SendValidationCode ties the
 * parts together: it checks the logged-in user's binding state and per-type counter through
 * Houser, caches a random code under the MD5 of the phone, sends it with SendMessage, and advances
 * the counter only when the send succeeds.
 */
using com.ixvavia.business.View.Account;
using com.ixvavia.database.SMS;
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
namespace com.ixvavia.business.Control
{
    public class SMS
    {
        /// <summary>
        /// Routes on the yg form field: exactly "g" goes to the plain gateway, and any other value,
        /// including a missing one, goes to the verification-code gateway.
        /// </summary>
        public string Send(NameValueCollection form)
        {
            if (form["yg"] == "g")
            {
                return SendMessage(form["sms_phone"], form["sms_message"]);
            }
            else
            {
                return SendVCode(form["sms_phone"], form["sms_message"]);
            }
        }

        /// <summary>
        /// Returns "200" on success. Returns a fixed not-configured message when the account number
        /// or either password setting is empty. Otherwise returns the gateway's reply with the call
        /// GUID stripped out.
        /// </summary>
        private string SendMessage(string phone, string msg)
        {
            string spnumber = app.Setting("sms_sp_number");
            long stamp = XY.TimeSpan;
            string password1 = app.Setting("sms_sp_password1");
            string password2 = app.Setting("sms_sp_password2");
            if (string.IsNullOrEmpty(spnumber) || string.IsNullOrEmpty(password1) || string.IsNullOrEmpty(password2))
            {
                return "参数未设置";
            }
            // Three nested hashes: hash the account number, append the timestamp and first
            // password and hash again, then append the second password and hash once more; the
            // same stamp value is also sent as time.
            string sign = XY.MD5(XY.MD5(XY.MD5(spnumber) + stamp + password1) + password2);
            string callback = Guid.NewGuid().ToString().Replace("-", "");
            string param = string.Format("sign={5}&ver=1&pid={4}&type=send&ntext={0}&numbers={1}&totimer={2}&time={3}&call={6}", Uri.EscapeDataString(msg ?? ""), Uri.EscapeDataString(phone ?? ""), "", stamp, spnumber, sign, callback);
            string r = XY.GetUrlByWebClient(app.Setting("sms_sp_posturl"), param, "utf-8");
            // The success check expects the reply to be exactly this request's GUID followed by
            // (200), which ties the reply to this call.
            if (r == callback + "(200)")
            {
                return "200";
            }
            // For any other reply the GUID is removed, so a reply of GUID(500) comes back as
            // (500).
            return r.Replace(callback,"");
        }

        /// <summary>
        /// Uses the same signing and reply handling as SendMessage, but posts to the second gateway
        /// URL with ver=vts, the configured code timeout as totimer, and the current user's account
        /// as acc.
        /// </summary>
        public string SendVCode(string phone, string msg)
        {
                string spnumber = app.Setting("sms_sp_number");
                long stamp = XY.TimeSpan;

                string totimer2 = app.Setting("sms_code_timeout");
                string password1 = app.Setting("sms_sp_password1");
                string password2 = app.Setting("sms_sp_password2");

                if (string.IsNullOrEmpty(spnumber) || string.IsNullOrEmpty(password1) || string.IsNullOrEmpty(password2))
                {
                    return "参数未设置";
                }

                string sign = XY.MD5(XY.MD5(XY.MD5(spnumber) + stamp + password1) + password2);
                string callback = Guid.NewGuid().ToString().Replace("-", "");


                // acc falls back to a single space whenever reading the logged-in user's account
                // throws, for example when LoginUser is null.
                string acc = " ";
                try
                {
                    acc = Account.LoginUser.Account;
                }
                catch
                {

                    acc = " ";
                }


                string param = string.Format("sign={5}&ver=vts&pid={4}&type=send&ntext={0}&numbers={1}&totimer={2}&time={3}&call={6}&acc={7}", Uri.EscapeDataString(msg ?? ""), Uri.EscapeDataString(phone ?? ""), totimer2, stamp, spnumber, sign, callback, acc);
                string r = XY.GetUrlByWebClient(app.Setting("sms_sp2_posturl"), param, "utf-8");
                if (r == callback + "(200)")
                {
                    return "200";
                }
                return r.Replace(callback, "");
            
        }

        /// <summary>
        /// Copies every posted field whose name starts with sms_sp_, in any letter case, into app
        /// settings, so credentials, URLs and the per-type limits are all saved from one form.
        /// sms_phone_use is written separately, any exception from that write is ignored, and the
        /// method returns "200" regardless.
        /// </summary>
        public string Setting(NameValueCollection form)
        {
            foreach (var key in form.AllKeys)
            {

                if (key.StartsWith("sms_sp_", StringComparison.OrdinalIgnoreCase))
                {
                    app.Setting(key, form[key]);
                }
            }

            try
            {
                app.Setting("sms_phone_use", form["sms_phone_use"]);
            }
            catch (Exception) { }

            return "200";
        }

        /// <summary>
        /// Shape of the JSON the gateway returns for a leftcount request; only Available is read.
        /// </summary>
        private class CountClass
        {
            public int TotalCount;
            public int Available;
            public int Reserve;
        }

        /// <summary>
        /// Asks the gateway for the remaining balance and returns Available. Missing credentials
        /// give 0, and so does any exception, including an unparseable reply; exceptions are also
        /// logged.
        /// </summary>
        public int GetCount()
        {
            try
            {
                string spnumber = app.Setting("sms_sp_number");
                long stamp = XY.TimeSpan;
                string password1 = app.Setting("sms_sp_password1");
                string password2 = app.Setting("sms_sp_password2");
                if (string.IsNullOrEmpty(spnumber) || string.IsNullOrEmpty(password1) || string.IsNullOrEmpty(password2))
                {
                    return 0;
                }

                string sign = XY.MD5(XY.MD5(XY.MD5(spnumber) + stamp + password1) + password2);
                string callback = Guid.NewGuid().ToString().Replace("-", "");
                string param = string.Format("sign={5}&ver=1&pid={4}&type=leftcount&ntext={0}&numbers={1}&totimer={2}&time={3}&call={6}", "", "", "", stamp, spnumber, sign, callback);
                string r = XY.GetUrlByWebClient(app.Setting("sms_sp_posturl"), param, "utf-8");

                // The reply arrives wrapped as GUID(json); removing "GUID(" and then the closing
                // parenthesis leaves the JSON body for deserialization.
                CountClass count = XY.JToObject<CountClass>(r.Replace(callback + "(", "").Replace(")", ""));

                return count.Available;
            }
            catch (Exception ex)
            {
                Log.Error("SMS: count : "+ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads four cryptographic random bytes as an unsigned integer and maps it by modulo
        /// 111194 onto 234685 to 345878 inclusive, so every code has six digits; a raw value of
        /// 111195 gives 234685 + 1 = 234686.
        /// </summary>
        private static int CreateVerificationCode()
        {
            byte[] bytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return 234685 + (int)(BitConverter.ToUInt32(bytes, 0) % (345879 - 234685));
        }

        /// <summary>
        /// Returns a message when no user is logged in. Otherwise it picks one of three flows by
        /// type, each with its own limit setting, counter slot and message template.
        /// phonevalidation_ag and phonevalidation_ag2 require an already bound phone and use
        /// counter slots 2 and 3; any other type requires no bound phone and uses the default
        /// counter.
        /// </summary>
        public string SendValidationCode(string phone, string type)
        {
            if(Account.LoginUser==null){
                return "登录信息已丢失,请刷新后重试!";
            }
            if (type == "phonevalidation_ag")
            {
                
                // An unset or non-numeric limit becomes 0, so any count of 0 or more is then
                // refused.
                int maxc1 = XY.ToInt(app.Setting("sms_sp_max_count2"), 0);
                Houser h2 = new Houser();
                var user = h2.IsBand(Account.LoginUser.ID);
                if (!user)
                {
                    return "您未绑定手机,请先使用手机验证功能!";
                }
                
                int count2 = h2.GetCount(Account.LoginUser.ID, 2);
            

                if (count2 >= maxc1)
                {
                    return "您今天获取验证码次数已达上限(" + maxc1 + "次),请明天再使用本功能!";
                }

                int vcode2 = CreateVerificationCode();

                string msg2 = app.Setting("sms_vcode_count_2");

                // The code is cached for 20 minutes before the send and is keyed by the phone's
                // MD5, not by user.
                XY.Cache.Add(XY.MD5(phone), vcode2, new TimeSpan(0,20,0));

                string result2 = SendMessage(phone, msg2.Replace("$code", vcode2+""));
                if (result2 == "200")
                {
                    // The counter advances only on "200", so failed sends do not use up the limit;
                    // the count read above is passed in.
                    h2.AddtCount(Account.LoginUser.ID, count2,2);
                }

                return result2;
            }
            else if (type == "phonevalidation_ag2")
            {
                Houser h2 = new Houser();
                var user = h2.IsBand(Account.LoginUser.ID);
                if (!user)
                {
                    return "您未绑定手机,请先使用手机验证功能!";
                }

                int maxc1 = XY.ToInt(app.Setting("sms_sp_max_count3"), 0);
                int count2 = h2.GetCount(Account.LoginUser.ID, 3);


                if (count2 >= maxc1)
                {
                    return "您今天获取验证码次数已达上限(" + maxc1 + "次),请明天再使用本功能!";
                }

                int vcode2 = CreateVerificationCode();

                string msg2 = app.Setting("sms_vcode_count_3");

                XY.Cache.Add(XY.MD5(phone), vcode2, new TimeSpan(0, 20, 0));

                string result2 = SendMessage(phone, msg2.Replace("$code", vcode2 + ""));
                if (result2 == "200")
                {
                    h2.AddtCount(Account.LoginUser.ID, count2, 3);
                }

                return result2;
            }
            else
            {
                // Default flow for binding a new phone: it refuses users who already have a bound
                // phone and checks sms_sp_max_count against the default counter.
                int maxc = XY.ToInt(app.Setting("sms_sp_max_count"), 0);
                Houser h = new Houser();
                var user = h.IsBand(Account.LoginUser.ID);
                if (user)
                {
                    return "您已经绑定了手机!";
                }
                int count = h.GetCount(Account.LoginUser.ID);


                if (count >= maxc)
                {
                    return "您今天获取验证码次数已达上限(" + maxc + "次),请明天再使用本功能!";
                }
                int vcode = CreateVerificationCode();

                string msg = app.Setting("sms_vcode_count_1");

                XY.Cache.Add(XY.MD5(phone), vcode, new TimeSpan(0, 20, 0));

                string result = SendMessage(phone, msg.Replace("$code", vcode + ""));
                if (result == "200")
                {
                    h.AddtCount(Account.LoginUser.ID, count);
                }

                return result;
            }
        }
    }
}
