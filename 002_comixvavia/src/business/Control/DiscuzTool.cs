/*
 * Creates a forum account for a new user when the disxuz_reg_switch setting is "true". It either
 * posts a signed form to a PHP endpoint or calls the Discuz.Toolkit DiscuzSession API. Failures
 * are only logged and nothing is returned, so callers carry on whether or not the forum account
 * was created.
 */
using System;
using System.Web;
using com.ixvavia.database;
using Discuz.Toolkit;

using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.business.Control
{
    class DiscuzTool
    {
        /// <summary>
        /// These settings are read once, when the class is first used, so changes take effect only
        /// in a new application domain. disxuz_reg_switch, by contrast, is read on each call.
        /// </summary>
        private static string api_key = app.Setting("disxuz_api_key");
        private static string api_secret = app.Setting("disxuz_api_secret");
        private static string forum_url = app.Setting("disxuz_url");
        private static string isMd5Pwd = app.Setting("disxuz_md5_pwd");
        private static string OnPHP = app.Setting("disxuz_is_php");

        internal static void Register(string account, string password, string email)
        {
            Log.Error("DISCUZ REG START");
            if (string.IsNullOrEmpty(email))
            {
                // An empty email is replaced by one built from the account name, because both
                // paths send an email.
                email = account + "@domain.com";
            }
            var r = "-1";
            try
            {
                if ("true" == app.Setting("disxuz_reg_switch"))
                {
                    if (OnPHP == "true")
                    {
                        const string ixvaviaKey = "YOUR_SALT";
                        var url = forum_url;
                        var time = XY.TimeSpan;
                        // The password is sent as MD5(MD5(password) + salt), and this hashed value
                        // is what goes into the signature.
                        password = XY.MD5(XY.MD5(password) + ixvaviaKey);
                        var sign = api_key + account + email + password + api_secret + time + api_key;
                        //appkey+account+email+password+api_secret+time+appkey
                        var md5sign = XY.MD5(sign);
                        var post = string.Format("ixvavia_time={0}&ixvavia_account={1}&ixvavia_password={2}&ixvavia_email={3}&ixvavia_sign={4}", time, account, password, email, md5sign);
                        r = XY.GetUrlByWebClient(url, post, "utf-8");
                        // Only a response body of exactly "1" counts as success.
                        if (r != "1")
                        {
                            Log.Error(string.Format("PHP 同步失败:{0}-{1}", account, url));
                        }
                    }
                    else
                    {
                        var res = new DiscuzSession(api_key, api_secret, forum_url);
                        // The last argument is true when disxuz_md5_pwd is "false". A result below
                        // 1 is logged, and so is text that int.Parse rejects.
                        r = res.Register(account, password, email, isMd5Pwd == "false") + "";
                        try
                        {
                            if (int.Parse(r) < 1)
                            {
                                Log.Error(string.Format("DZ 同步失败:{0}-{1}", account, forum_url));
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex.Message, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

       
    }
}
