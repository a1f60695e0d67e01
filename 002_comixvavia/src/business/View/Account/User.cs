/*
 * Serves the logged-in user's account requests: profile and email edits, security questions,
 * password change and recovery, registration checks, real-name verification, email-binding links,
 * a paged user search for a service caller, and phone binding by SMS code. Most handlers read
 * input through sdk.Form, load the user through LoginUser, change the xy_users, xy_user_fields or
 * xy_rol records, and finish with Response.Redirect to a numbered /message-N.html page or
 * Response.Write of a status text in which "200" means success. The per-user xy_rol row is the
 * shared state: it holds the security questions, the pending email with its CheckMail flag, and
 * the real-name flag, and several handlers create it when it is missing. Experience rewards go
 * through VIP.UserAddExp with amounts read from app.Setting. The password and username fields
 * carry recovery data from FindPassword to CheckEmail_Pass and CheckEmail_agin_Pass, but only
 * within one instance.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Web;
using System.Text;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.database;
using com.ixvavia.model;
using com.ixvavia.business.Control;
using System.Net;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections;
using com.ixvavia.business.View.Sociaty;

namespace com.ixvavia.business.View.Account
{
    /// <summary>
    /// Each public handler finishes its own response, either with a one-argument Response.Redirect,
    /// which ends the request at that point, or with Response.Write followed by a return, so
    /// callers must not write anything after it.
    /// </summary>
    public class User : Account
    {
        #region 全局变量

        /// <summary>
        /// Database-layer Rol shared by the email-binding, email-check and password-recovery
        /// handlers to read and update the user's xy_rol row. AddPassWordProtect and realname
        /// declare a local of the same name that hides this field.
        /// </summary>
        com.ixvavia.database.Rol rol = new com.ixvavia.database.Rol();
        /// <summary>
        /// PasswordChange and Register call this first so the external account changes before the
        /// local one. Both treat any result other than "200" as failure, write that text back and
        /// stop.
        /// </summary>
        UCenterTool UC_reg = new UCenterTool();
        
        #endregion

        #region web

        /// <summary>
        /// 更新用户信息
        /// </summary>
        /// <param name="context"></param>
        public void WebDocumentChange(HttpContext context)
        {
            
            // Both objects are edited in place below and saved together by a single UpdateUserInfo
            // call.
            xy_users user = GetUserByAccount(LoginUser.ID);
            xy_user_fields userField = GetUserFieldById(user.ID);
            NameValueCollection param = sdk.Form(context.Request.Params);
            IDataBase engine = com.ixvavia.engine.EngineFactory.CreateEngine();

            int intLog = 0;
            // Counts earlier score-log rows for this user whose Info starts with the same text
            // that is passed to UserAddExp below. The reward runs only when the count is 0, so the
            // two strings must stay identical for the bonus to be granted once per user.
            string logSign = "Select * from xy_score_log where Info like '" + "完善个人资料增加" + "%' and UserId=" + LoginUser.ID;
            intLog = engine.QueryDataSet(logSign).Tables[0].Rows.Count;
            if (intLog == 0)
            {
                //完善信息经验vip经验设置
                decimal sysexp = new decimal(0);
                decimal vipexp = new decimal(0);
                // decimal.Parse throws on a missing or non-numeric setting, which stops the
                // request before any profile field is saved. The cast to int in the next call
                // truncates, so a sysexp_document of 2.9 gives 2.
                sysexp = decimal.Parse(app.Setting("sysexp_document"));
                vipexp = decimal.Parse(app.Setting("mall_document"));
                VIP vip = new VIP();
                vip.UserAddExp(user.ID, vipexp, (int)sysexp, "完善个人资料增加");
                XY.Cache.Clear();

            }

            // Each text field goes through sdk.RemoveErrorChar before it is stored. Form keys
            // differ from the property names (u_yahoo fills YY, nikname fills Name), so a renamed
            // form input must be changed here too.
            user.Name = sdk.RemoveErrorChar(param["nikname"]);
            userField.Gender = sdk.RemoveErrorChar(param["gender"]);
            userField.Email = sdk.RemoveErrorChar(param["u_email"]);
            userField.Address = sdk.RemoveErrorChar(param["u_address"]);
            userField.Birthday = XY.ToDateTime(param["birthday"]);
            userField.Job = sdk.RemoveErrorChar(param["u_job"]);
            userField.Phone = sdk.RemoveErrorChar(param["u_phone"]);
            userField.Mobile = sdk.RemoveErrorChar(param["u_mobile"]);
            userField.QQ = sdk.RemoveErrorChar(param["u_qq"]);
            userField.YY = sdk.RemoveErrorChar(param["u_yahoo"]);
            userField.MSN = sdk.RemoveErrorChar(param["u_msn"]);
            userField.WebSite = sdk.RemoveErrorChar(param["u_site"]);

            // The region selects arrive as four separate numeric IDs, from province down to
            // village.
            int sheng = XY.ToInt(param["district_user_provinces"], 0);
            int shi = XY.ToInt(param["district_user_city"], 0);
            int xian = XY.ToInt(param["district_user_county"], 0);
            int cun = XY.ToInt(param["district_user_village"], 0);

            // Negative IDs are clamped to 0, so the stored district string holds only non-negative
            // numbers.
            if (sheng < 0)
                sheng = 0;
            if (shi < 0)
                shi = 0;
            if (xian < 0)
                xian = 0;
            if (cun < 0)
                cun = 0;

            // Joins the four IDs with '|' in fixed order. For example, province 11, city 1101 and
            // nothing below gives "11|1101|0|0". Register passes the same four IDs to Registers as
            // separate strings instead.
            string district = string.Format("{0}|{1}|{2}|{3}", sheng, shi, xian, cun);

            userField.district = district;
            UpdateUserInfo(user, userField);

            // The isBox flag is read from the raw request and passed on in the query of the
            // message page so it carries over to the next view.
            if (context.Request.Params["isBox"] == "true")
            {
                context.Response.Redirect("/message-1.html?isBox=true");
            }
            else
            {
                context.Response.Redirect("/message-1.html");
            }
        }

        /// <summary>
        /// 更新邮箱
        /// </summary>
        /// <param name="context"></param>
        public void WebUpdateEmail(HttpContext context)
        {
            // Only new_user_mail is used. It replaces the profile email directly, without a
            // confirmation mail or any change to xy_rol.
            xy_users user = GetUserByAccount(LoginUser.ID);
            xy_user_fields userField = GetUserFieldById(user.ID);
            NameValueCollection param = sdk.Form(context.Request.Params);
            string oldMail = param["user_mail"];
            userField.Email = param["new_user_mail"];
            // A one-argument Response.Redirect ends the request, so an empty or badly formed
            // address stops here and nothing is saved.
            if (string.IsNullOrEmpty(userField.Email))
            {
                context.Response.Redirect("/message-25.html");
            }
            if (!XY.ValidationRegX(userField.Email, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$"))
            {
                context.Response.Redirect("/message-24.html");
            }
            UpdateUserInfo(user, userField);
            context.Response.Redirect("/message-23.html");
        }

        #endregion

        #region 密保问题

        /// <summary>
        /// 添加用户的其他字段信息
        /// </summary>
        /// <param name="uid">主键</param>
        /// <returns></returns>
        public string AddPassWordProtect(int uid)
        {
            // This local database-layer Rol hides the class field of the same name.
            com.ixvavia.database.Rol rol = new com.ixvavia.database.Rol();
            // Builds a default row for user uid with the real-name flag off, sy_Run false, a
            // preset first question text and an empty answer.
            xy_rol mod = new xy_rol()
            {
                uid = uid,
                isrealname = false,
                realCount = 0,
                firstlogin = 0,
                CheckMail = false,
                logintime = DateTime.Now,
                SignIn = 0,
                SignInDate = DateTime.Now,
                SignInCount = 0,
                Email = "此字段无用",
                sy_Key = "你父亲的名字",
                sy_Value = "",
                sy_Run = false,
            };
            long num = rol.Add(mod);
            // Success needs Add to return more than 1, so a result of 0 or 1 both yield the
            // failure text.
            if (num > 1)
            {
                return "200";
            }
            else
            {
                return "添加失败";
            }

        }

        /// <summary>
        /// 添加安全保护密码
        /// </summary>
        /// <param name="context"></param>
        public void AddProtectPassword(HttpContext context)
        {
            // Answers come from the combined request parameters, so they may arrive through the
            // query string as well as the posted form.
            NameValueCollection param = sdk.Form(context.Request.Params);
            NameValueCollection form = sdk.Form(context.Request.Form);



            #region
            com.ixvavia.business.Control.Rol rol = new com.ixvavia.business.Control.Rol();
            xy_rol mod = new xy_rol();
            xy_users user = GetUserByAccount(LoginUser.ID);
            // Reads go through the Control-layer Rol, while the writes below go through the
            // database-layer Rol.
            xy_rol urol = rol.GetUserRolById(user.ID);
            // With no row yet, one is created with all six question and answer fields empty, and
            // Add's return value is kept as its id before the Update below. Such a fresh row
            // always takes the first-time branch next.
            if (urol == null)
            {
                urol = new xy_rol { sy_Key = "", sy_Value = "", sy_Key1 = "", sy_Value1 = "", sy_Key2 = "", sy_Value2 = "", Email = "", uid = user.ID, logintime = DateTime.Now, SignInDate = DateTime.Now, CheckMail = false };
                urol.id = (int)rol.Add(urol);
            }
             // Fields are compared with "", so only a row whose six fields are all empty strings
             // counts as first-time setup. A null in any of them sends the row to the else branch,
             // which saves the same data but grants no experience.
             if (urol.sy_Key == "" && urol.sy_Key1 == "" && urol.sy_Key2 == "" && urol.sy_Value == "" && urol.sy_Value1 == "" && urol.sy_Value2 == "")
            {
                string sy_Key = param["find_qus"];
                string sy_Value = param["newpwd"];

                string sy_Key1 = param["find_qus1"];
                string sy_Value1 = param["newpwd1"];

                string sy_Key2 = param["find_qus2"];
                string sy_Value2 = param["newpwd2"];
                // The three questions find_qus, find_qus1 and find_qus2 are stored with their
                // answers newpwd, newpwd1 and newpwd2. The row is then marked with sy_Run true and
                // fresh timestamps.
                urol.sy_Value = sy_Value;
                urol.sy_Key = sy_Key;

                urol.sy_Key1 = sy_Key1;
                urol.sy_Value1 = sy_Value1;

                urol.sy_Key2 = sy_Key2;
                urol.sy_Value2 = sy_Value2;
                urol.uid = user.ID;
                urol.sy_Run = true;
                urol.logintime = DateTime.Now;
                urol.SignInDate = DateTime.Now;


                com.ixvavia.database.Rol roli = new com.ixvavia.database.Rol();
                roli.Update<xy_rol>(urol);

                //密保设置经验vip经验设置
                decimal sysexp = new decimal(0);
                decimal vipexp = new decimal(0);
                // These are the reward amounts for first-time setup. A missing setting makes
                // decimal.Parse throw after the answers are already saved, so the user keeps the
                // protection but gets no reward or redirect.
                sysexp = decimal.Parse(app.Setting("sysexp_password"));
                vipexp = decimal.Parse(app.Setting("mall_password"));
                VIP vip = new VIP();
                vip.UserAddExp(user.ID, vipexp, (int)sysexp, "密码保护");
                XY.Cache.Clear();

                context.Response.Redirect("/message-30.html");
            }
            else
            {
                // A repeat setup overwrites all three pairs without comparing old answers and
                // without a reward.
                string sy_Key = param["find_qus"];
                string sy_Value = param["newpwd"];

                string sy_Key1 = param["find_qus1"];
                string sy_Value1 = param["newpwd1"];

                string sy_Key2 = param["find_qus2"];
                string sy_Value2 = param["newpwd2"];
                urol.sy_Value = sy_Value;
                urol.sy_Key = sy_Key;

                urol.sy_Key1 = sy_Key1;
                urol.sy_Value1 = sy_Value1;

                urol.sy_Key2 = sy_Key2;
                urol.sy_Value2 = sy_Value2;
                urol.uid = user.ID;
                urol.sy_Run = true;
                urol.logintime = DateTime.Now;
                urol.SignInDate = DateTime.Now;


                com.ixvavia.database.Rol roli = new com.ixvavia.database.Rol();
                roli.Update<xy_rol>(urol);

                context.Response.Redirect("/message-30.html");
            }

             #endregion
        }

        /// <summary>
        /// 更新安全保护密码
        /// </summary>
        /// <param name="context"></param>
        public void UpdateProtectPassword(HttpContext context)
        {
            com.ixvavia.business.Control.Rol rol = new com.ixvavia.business.Control.Rol();
            NameValueCollection param = sdk.Form(context.Request.Params);



            #region
            com.ixvavia.business.Control.Rol rolI = new com.ixvavia.business.Control.Rol();
            xy_rol mod = new xy_rol();
            xy_users user = GetUserByAccount(LoginUser.ID);
            // Unlike AddProtectPassword, a missing row is not created here. Nothing is saved and
            // no redirect is sent, so the response is left empty.
            xy_rol urol = rolI.GetUserRolById(user.ID);
           if (urol != null)
            {
                // All three pairs are replaced with the submitted values. No old answer is
                // compared, which is the difference from ProtectPassword.
                string sy_Key = param["find_qus"];
                string sy_Value = param["newpwd"];

                string sy_Key1 = param["find_qus1"];
                string sy_Value1 = param["newpwd1"];

                string sy_Key2 = param["find_qus2"];
                string sy_Value2 = param["newpwd2"];
                urol.sy_Value = sy_Value;
                urol.sy_Key = sy_Key;

                urol.sy_Key1 = sy_Key1;
                urol.sy_Value1 = sy_Value1;

                urol.sy_Key2 = sy_Key2;
                urol.sy_Value2 = sy_Value2;
                urol.uid = user.ID;
                urol.sy_Run = true;
                urol.logintime = DateTime.Now;
                urol.SignInDate = DateTime.Now;


                com.ixvavia.database.Rol roli = new com.ixvavia.database.Rol();
                roli.Update<xy_rol>(urol);
                context.Response.Redirect("/message-60.html");
            }


            #endregion
        }

        /// <summary>
        /// 修改安全保护密码
        /// </summary>
        /// <param name="context"></param>
        public void ProtectPassword(HttpContext context)
        {
            com.ixvavia.business.Control.Rol rol = new com.ixvavia.business.Control.Rol();
            NameValueCollection param = sdk.Form(context.Request.Params);
            // The new-row branch takes its answers from the posted form only, while the change
            // branch reads the combined parameters.
            NameValueCollection form = sdk.Form(context.Request.Form);



            #region
            com.ixvavia.business.Control.Rol rolI = new com.ixvavia.business.Control.Rol();
            xy_rol mod = new xy_rol();
            xy_users user = GetUserByAccount(LoginUser.ID);
            xy_rol urol = rolI.GetUserRolById(user.ID);
            // First-time path: the row is created with the three submitted pairs and isrealname
            // set to true, keyed by LoginUser.ID.
            if (urol == null)
            {
                com.ixvavia.database.Rol roli = new com.ixvavia.database.Rol();
                roli.Add(new xy_rol
                {
                    isrealname = true,
                    realCount = 0,
                    firstlogin = 0,
                    SignInCount = 0,
                    Email = "",
                    sy_Key = form["find_qus"],
                    sy_Value = form["newpwd"],

                    sy_Key1 = form["find_qus1"],
                    sy_Value1 = form["newpwd1"],

                    sy_Key2 = form["find_qus2"],
                    sy_Value2 = form["newpwd2"],
                    uid = LoginUser.ID,
                    sy_Run = true,
                    logintime = DateTime.Now,
                    SignInDate = DateTime.Now,
                    CheckMail = false
                });

                context.Response.Redirect("/message-46.html");
            }

            else
            {
                // Changing existing protection requires one old question and answer. GetItemk and
                // GetItemv must both return non-null for this user, otherwise message-31 is shown
                // and nothing changes.
                string sy_Key_old = param["find_qus_old"];
                string sy_Value_old = param["newpwd_old"];
                string skey = rolI.GetItemk(urol.uid, sy_Key_old);
                string svalue = rolI.GetItemv(urol.uid, sy_Value_old);
                if (svalue != null && skey != null)
                {
                    // Only the first pair (sy_Key and sy_Value) is replaced. The second and third
                    // pairs keep their stored values.
                    string sy_Key = param["find_qus"];
                    string sy_Value = param["newpwd"];
                    urol.sy_Value = sy_Value;
                    urol.sy_Key = sy_Key;
                    urol.uid = user.ID;
                    urol.sy_Run = true;
                    urol.logintime = DateTime.Now;
                    urol.SignInDate = DateTime.Now;


                    com.ixvavia.database.Rol roli = new com.ixvavia.database.Rol();
                    roli.Update<xy_rol>(urol);

                    context.Response.Redirect("/message-30.html");
                }
                else
                    context.Response.Redirect("/message-31.html");
            }

            #endregion
        }

        #endregion

        #region 更改密码

        /// <summary>
        /// These instance fields carry state between calls on the same User object. FindPassword
        /// and FindPassword_Email set password to the new plain value, and FindPassword sets
        /// username, while CheckEmail_Pass and CheckEmail_agin_Pass read them. On a fresh instance
        /// both are null.
        /// </summary>
        public string password;
        public string username;


        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="context"></param>
        public void PasswordChange(HttpContext context)
        {
            NameValueCollection param = sdk.Form(context.Request.Params);

            string email = "";
            // Any exception while reading the profile email, including a missing profile row,
            // falls back to an address built from the account name, so the external update below
            // still receives an address.
            try
            {
                email = GetUserFieldById(LoginUser.ID).Email;
            }
            catch
            {
                email = LoginUser.Account + "@163.com";
            }

            // The minimum length comes from sys_user_password_length, with 4 given to XY.ToInt as
            // the fallback. A missing newp field throws here because its Length is read. Each
            // failed check redirects, which ends the request.
            if (param["newp"].Length < XY.ToInt(app.Setting("sys_user_password_length"), 4))
            {
                context.Response.Redirect("/message-6.html");
            }
            if (param["newp"] != param["newp2"])
            {
                context.Response.Redirect("/message-2.html");
            }
            xy_users user = GetUserByAccount(LoginUser.ID);

            XY.Cache.Clear();
            // The current password is checked by hashing the submitted pwd with
            // Account.CreatePassword and comparing the result with the stored value.
            if (user.Password != Account.CreatePassword(param["pwd"]))
            {
                context.Response.Redirect("/message-3.html");
            }
            else
            {
                // The external account is updated first. On any result other than "200", its text
                // is written back and the local password stays unchanged.
                string resole = UC_reg.Updata(LoginUser.Account, param["pwd"], param["newp"], email);

                if (resole != "200")
                {
                    context.Response.Write(resole);
                    return;
                }

                #region 改chess密码
                // The new password is passed twice to torretix_dd_calvanor_com.ModPwd, together
                // with the user ID as a string and the account name.
                com.ixvavia.business.Control.torretix_dd_calvanor_com.ModPwd(user.ID + "", user.Account, param["newp"], param["newp"]);
                #endregion

                // The local hash is saved last, so when Update reports 0 rows (message-5) the two
                // earlier updates have already taken effect.
                user.Password = Account.CreatePassword(param["newp"]);
                com.ixvavia.database.Account a = new com.ixvavia.database.Account();
                long num = a.Update<xy_users>(user);
                if (num > 0)
                {
                    if (context.Request.Params["isBox"] == "true")
                    {
                        context.Response.Redirect("/message-4.html?isBox=true");
                    }
                    else
                    {
                        context.Response.Redirect("/message-4.html");
                    }
                }
                else
                    context.Response.Redirect("/message-5.html");
            }
        }

        /// <summary>
        /// The attribute marks this method obsolete with error set to true, so any call to it fails
        /// to compile. The body sets a new password for the account given by the userid parameter.
        /// </summary>
        [Obsolete("可直接修改任何账户密码,停用!", true)]
        public void PasswordHoutai(HttpContext context)
        {
            NameValueCollection param = context.Request.Params;
            if (param["newp"].Length < 4)
            {
                context.Response.Redirect("/message-32.html");
            }
            if (param["newp"] != param["newp2"])
            {
                context.Response.Redirect("/message-33.html");
            }
            int userid = Int32.Parse(param["userid"]);
            xy_users user = GetUserByAccount(userid);
            user.Password = Account.CreatePassword(param["newp"]);
            com.ixvavia.database.Account a = new com.ixvavia.database.Account();
            long num = a.Update<xy_users>(user);
            if (num > 0)
            {
                context.Response.Redirect("/message-35.html");
            }
            else
                context.Response.Redirect("/message-5.html");


        }

        #endregion

        #region 用户相关请求

        /// <summary>
        /// 查询用户名
        /// </summary>
        /// <param name="pras"></param>
        public void userchaxun(NameValueCollection pras, HttpContext context)
        {
            NameValueCollection param = sdk.Form(pras);
            string username = param["username"];

            // sys_user_name_error holds a comma-separated list of banned names. Empty entries are
            // dropped and each entry is trimmed, then compared with the username exactly and
            // case-sensitively. For example, "admin, root" bans "admin" and "root" but not
            // "Admin".
            string[] error = app.Setting("sys_user_name_error").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string msg in error)
            {
                if (msg.Trim() == username)
                {
                    context.Response.Write("该用户名禁止注册");
                    return;
                }
            }

            // The banned list is checked first, then existence, then emptiness, so an empty
            // username reaches GetUserByAccount before the empty test. Each outcome writes a fixed
            // text.
            xy_users user = GetUserByAccount(username);
            if (user != null)
            {
                context.Response.Write("用户名已存在");
                return;
            }
            else if (string.IsNullOrEmpty(username))
            {
                context.Response.Write("用户名不能为空!");
                return;
            }
            else
            {
                context.Response.Write("用户名检测成功!");
                return;
            }

        }

        /// <summary>
        /// 查询推荐人
        /// </summary>
        /// <param name="pras"></param>
        public void checkRecMan(NameValueCollection pras, HttpContext context)
        {
            NameValueCollection param = sdk.Form(pras);
            string RecMan = param["Recommend"];

            // Looks up the referrer among spread users by account name and writes one of two fixed
            // texts.
            xy_SpreadUser spreadUser = GetSpUserByAccount(RecMan);
            if (spreadUser == null)
            {
                context.Response.Write("推荐人不存在!");
                return;
            }
            else
            {
                context.Response.Write("推荐人检测成功!");
                return;
            }



        }

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="pras"></param>
        public void Register(NameValueCollection pras, HttpContext context)
        {
            // The client IP gate runs before any input is read. Any result other than "200" is
            // written back as the error.
            string strmsg = SystemSecurity.IpCanReg(XY.ClientIp);
            if (strmsg != "200")
            {
                context.Response.Write(strmsg);
                return;
            }
            NameValueCollection param = sdk.Form(pras);

            // Setting user_reg_sys to "off" closes registration for everyone.
            if (app.Setting("user_reg_sys") == "off")
            {
                context.Response.Write("注册系统已经关闭，禁止任何用户注册！");
                return;
            }

            if (app.Setting("user_reg_uservcode") != "off")
            {
                bool b = string.Equals(pras["yanzhengma"], XY.Cookie("checkcode"));
                string yzm = XY.Cookie("checkcode");

                // The captcha field is compared with the checkcode cookie, ignoring case. An empty
                // or missing cookie fails the check even when the field is also empty. The whole
                // check is skipped only when user_reg_uservcode is "off".
                if (!string.Equals(pras["yanzhengma"], XY.Cookie("checkcode"), StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(XY.Cookie("checkcode")))
                {
                    context.Response.Write("验证码错误，请确认！");
                    return;
                }
            }

            string username = param["username"];

            // Names that contain sdk.HFSuffix are refused. The username is used here before the
            // empty check further down, so a missing field throws instead of producing the
            // empty-name message.
            if (username.Contains(sdk.HFSuffix))
            {
                context.Response.Write("用户名错误,不能包含 ( " + sdk.HFSuffix + " )");
                return;
            }

            string password = param["password1"];
            // Ten characters are refused in the password: ! @ # ' . - < > + and =.
            if (password.Contains("!") || password.Contains("@") || password.Contains("#") || password.Contains("'") || password.Contains(".") || password.Contains("-") || password.Contains("<") || password.Contains(">") || password.Contains("+") || password.Contains("="))
            {
                context.Response.Write("密码不能包含特殊字符");
                return;
            }
            string password2 = param["password2"];
            string email = param["useremail"];
            string name = param["realname"];
            string card = param["useridcard"];
            string phone = param["phone"];
            string agreeAss = param["CBAgree"];
            string zhi = param["zhi"];

            string Recommend = param["Recommend"];
            string QQ = param["QQ"];
            int sh = XY.ToInt(param["district_user_provinces"], 0);
            int shi = XY.ToInt(param["district_user_city"], 0);
            int xian = XY.ToInt(param["district_user_county"], 0);
            int cun = XY.ToInt(param["district_user_village"], 0);


            // With user_reg_citys on, province, city and county must each be at least 1. The
            // village stays optional.
            if (app.Setting("user_reg_citys") == "on")
            {
                if (sh < 1)
                {
                    context.Response.Write("省份为必选");
                    return;
                }
                if (shi < 1)
                {
                    context.Response.Write("城市为必选");
                    return;
                }
                if (xian < 1)
                {
                    context.Response.Write("区县为必选");
                    return;
                }
            }
            // Negative IDs are then clamped to 0, as in WebDocumentChange.
            if (sh < 0)
                sh = 0;
            if (shi < 0)
                shi = 0;
            if (xian < 0)
                xian = 0;
            if (cun < 0)
                cun = 0;

            bool registerSure = false;//判断用户名系统是否控制

            // The agreement checkbox must post exactly "on".
            if (agreeAss != "on")
            {
                context.Response.Write("请阅读并同意用户注册协议！");
                return;
            }
            else if (string.IsNullOrEmpty(username))
            {
                context.Response.Write("用户名不能为空");
                return;
            }

            // The minimum length comes from sys_user_name_length and counts characters. With a
            // setting of 4, "abc" is refused.
            int length = XY.ToInt(app.Setting("sys_user_name_length"));
            if (username.Length < length)
            {
                context.Response.Write("用户名长度过短，最少（" + length + "）个字符");
                return;
            }

            // Accepts only lowercase ASCII letters, digits and underscore, with at least one
            // character. For example, "abc_1" passes, while "Abc" and "ab-c" fail.
            Regex regName = new Regex("^[a-z0-9_]+$");
            if (!regName.IsMatch(username))
            {
                context.Response.Write("用户名不合法,只能由小写字母和数字组成！");
                return;
            }

            // Uses the same banned-name list and exact-match rule as userchaxun.
            string[] error = app.Setting("sys_user_name_error").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string msg in error)
            {
                if (msg.Trim() == username)
                {
                    context.Response.Write("该用户名禁止注册");
                    return;
                }
            }
            // The same local variable is reused for the password minimum from
            // sys_user_password_length.
            length = XY.ToInt(app.Setting("sys_user_password_length"));
            if (password.Length < length)
            {
                context.Response.Write("密码长度过短，最少（" + length + "）个字符");
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                context.Response.Write("密码不能为空");
                return;
            }
            if (password != password2)
            {
                context.Response.Write("两次密码不相同");
                return;
            }
            if (app.Setting("user_reg_phone") == "on")
            {
                if (!string.IsNullOrEmpty(phone))
                {
                    // The first alternative, (\d{11}), is not anchored, so any value containing
                    // eleven digits in a row passes, such as "13800138000". The anchored
                    // alternatives accept fixed-line forms such as "010-12345678" or "1234567-89".
                    // With user_reg_phone off, the phone is not checked at all.
                    if (!XY.ValidationRegX(phone, @"(\d{11})|^((\d{7,8})|(\d{4}|\d{3})-(\d{7,8})|(\d{4}|\d{3})-(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1})|(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1}))$"))
                    {
                        context.Response.Write("手机号不合法！");
                        return;
                    }
                }
                else
                {
                    context.Response.Write("手机号不能为空！");
                    return;
                }
            }

            // regtype picks the path. "station" runs the optional checks, the external account and
            // referral binding; "spread" registers directly. Any other value leaves registerSure
            // false and ends with the unknown-error text.
            if (param["regtype"] == "station")
            {
                // Email is required and checked only when user_reg_email is on; otherwise it is
                // blanked so Registers stores no address.
                if (app.Setting("user_reg_email") == "on")
                {
                    if (string.IsNullOrEmpty(email))
                    {
                        context.Response.Write("邮箱不能为空");
                        return;
                    }
                    if (!XY.ValidationRegX(email, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$"))
                    {
                        context.Response.Write("邮箱格式不正确");
                        return;
                    }
                    // Refuses any character in the range 一 to 龥, the common CJK ideograph block.
                    if (XY.ValidationRegX(email, @"[一-龥]"))
                    {
                        context.Response.Write("邮箱格式中不能包含汉字");
                        return;
                    }
                }
                else
                    email = "";


                // When required, the real name must be non-empty, pass XY.IsChinese and have at
                // least two characters. When not required, it is blanked.
                if (app.Setting("user_reg_realname") == "on")
                {
                    if (string.IsNullOrEmpty(name))
                    {
                        context.Response.Write("真实姓名不能为空");
                        return;
                    }
                    if (!XY.IsChinese(name))
                    {
                        context.Response.Write("姓名只能为中文");
                        return;
                    }
                    if (name.Length < 2)
                    {
                        context.Response.Write("真实姓名格式不对，不能少于两个汉字");
                        return;
                    }
                }
                else
                    name = "";





                if (app.Setting("user_reg_realcard") == "on")
                {
                    if (string.IsNullOrEmpty(card))
                    {
                        context.Response.Write("身份证不能为空");
                        return;
                    }
                    // A card is refused when XY.IsUserCard returns a value below 1.
                    if (XY.IsUserCard(card) < 1)
                    {
                        context.Response.Write("身份证格式不正确");
                        return;
                    }
                }
                else
                    card = "";

                // Duplicate accounts are checked only on this path. The spread path goes straight
                // to Registers.
                xy_users user = GetUserByAccount(username);
                if (user != null)
                {
                    context.Response.Write("用户名已存在");
                    return;
                }



                // The external account is created before the local one, using the raw form values,
                // so the email sent there is param["useremail"] even when it was blanked above. A
                // non-"200" result stops registration with no local account.
                string result = UC_reg.Reg(param["username"], param["password1"], param["useremail"]);

                if (result != "200")
                {
                    context.Response.Write("UCenter注册同步失败：" + result);
                    return;
                }
                // Arguments are positional. The region IDs go in as strings in province, city,
                // county, village order, and zhi is passed through as well.
                registerSure = Registers(username, password, email, card, name, "", phone, "", QQ, "", "", "", zhi, sh + "", shi + "", xian + "", cun + "");

                //来访者会员推广注册绑定
                try
                {
                    // Referral binding sits in a try with an empty catch, so any failure here
                    // leaves the registration itself successful.
                    int intMuid = 0;
                    string mid = param["muid"];
                    xy_users spUser = GetUserByAccount(username);
                    SpreadAdmin spread = new SpreadAdmin();
                    // A muid parameter takes priority, and Recommend is used only when muid is
                    // absent.
                    if (!string.IsNullOrEmpty(mid))
                    {
                        intMuid = XY.ToInt(mid, 0);
                        Log.Debug("MUIDX  Recommend_ID:" + intMuid);
                        xy_SpreadUser sp = GetSpreadUserById(intMuid);
                        Log.Debug("MUIDX  3");
                        // Binding happens only when the spread user exists and the parsed ID is
                        // positive, so a muid that parses to 0 is never bound.
                        if (sp != null && intMuid > 0)
                        {
                            Log.Debug("MUIDX  4");
                            spread.Add(spUser.Account, 0, "", XY.ClientIp, 0, "", intMuid, spUser.ID, spUser.Name);
                            Log.Debug("MUIDX  5");
                        }
                    }
                    else if (!string.IsNullOrEmpty(Recommend))
                    {
                        // An unknown Recommend account makes this line throw, and the empty catch
                        // absorbs the exception.
                        intMuid = GetUserByAccount(Recommend).ID;
                        xy_SpreadUser sp = GetSpreadUserById(intMuid);
                        if (sp != null && intMuid > 0)
                        {
                            spread.Add(spUser.Account, 0, "", XY.ClientIp, 0, "", intMuid, spUser.ID, spUser.Name);

                        }
                    }
                    //推广员链接注册绑定: zhi names a tg_youxilian link, whose promoter (name) gets the sign-up
                    if (!string.IsNullOrEmpty(zhi))
                    {
                        // tgSpread.url fills tgGame, tgServer and tgUid from zhi. Binding is
                        // skipped when tgGame comes back as "kong", and tgUid gives the promoter
                        // credited with the sign-up.
                        string tgGame, tgServer, tgUid;
                        tg_SpreadAdmin tgSpread = new tg_SpreadAdmin();
                        tgSpread.url(zhi, out tgGame, out tgServer, out tgUid);
                        if (tgGame != "kong")
                            tgSpread.Add(spUser.Account, 0, "", XY.ClientIp, 0, "", XY.ToInt(tgUid, 0), spUser.ID, spUser.Name);
                    }
                }
                catch { }

            }
            else if (param["regtype"] == "spread")//代理开户
            {
                // Spread registrations skip the email, real-name, card and duplicate checks,
                // create no external account and pass no QQ.
                registerSure = Registers(username, password, email, card, name, "", phone, "", "", "", "", "", zhi, sh + "", shi + "", xian + "", cun + "");
            }
            // Everything below runs for either path once Registers reports success.
            if (registerSure)//系统注册成功
            {
                string Recommend_ID = "";
                string Recommend_Name = "";
                // When the referrer exists as a spread user, that referrer gets experience from
                // the sysexp_phone and mall_phone settings, with its Spread_ID parsed as the user
                // ID.
                if (!string.IsNullOrEmpty(param["Recommend"]))
                {
                    xy_SpreadUser spreadUser = GetSpUserByAccount(param["Recommend"]);
                    if (spreadUser != null)
                    {
                        Recommend_ID = spreadUser.Spread_ID;
                        Recommend_Name = spreadUser.D_UserName;
                        #region//推广注册经验vip经验设置
                        decimal sysexp = new decimal(0);
                        decimal vipexp = new decimal(0);
                        sysexp = decimal.Parse(app.Setting("sysexp_phone"));
                        vipexp = decimal.Parse(app.Setting("mall_phone"));
                        VIP vip = new VIP();
                        vip.UserAddExp(XY.ToInt(spreadUser.Spread_ID), vipexp, (int)sysexp, "推广注册增加");
                        #endregion
                    }
                }

                //注册经验vip经验设置
                xy_users user = GetUserByAccount(username);
                decimal sysexp1 = new decimal(0);
                decimal vipexp1 = new decimal(0);

                try
                {
                    sysexp1 = decimal.Parse(app.Setting("sysexp_reg"));
                }
                catch { }

                try
                {
                    vipexp1 = decimal.Parse(app.Setting("mall_reg"));
                }
                catch { }
              score mscore = new score();
                //使用手机注册的话，注册时间经验为零 并且奖励mall_phone
                if (phone != "" && phone != null)
                {
                    sysexp1 = new decimal(0);
                    vipexp1 = new decimal(0);
                    sysexp1 = decimal.Parse(app.Setting("sysexp_phone"));
                    vipexp1 = decimal.Parse(app.Setting("mall_phone"));
                }
                if (email != "" && email != null)
                {
                    sysexp1 = new decimal(0);
                    vipexp1 = new decimal(0);
                    vipexp1 = decimal.Parse(app.Setting("mall_email"));
                }

                #region 新增chess用户信息
                // Creates the matching torretix_dd_calvanor_com account with the user ID as a
                // string, the Recommend value, the card, the plain password twice and the phone.
                com.ixvavia.business.Control.torretix_dd_calvanor_com.Reg(user.ID + "", user.Account, "0", param["Recommend"], card, password, password, phone);
                #endregion

                // Every successful registration gets an xy_rol row with empty questions and all
                // flags off. CheckEmail later reads this row without creating it.
                com.ixvavia.database.Rol ol = new com.ixvavia.database.Rol();
                ol.Add(new xy_rol
                {
                    sy_Value1 = "",
                    sy_Key1 = "",
                    sy_Key2 = "",
                    sy_Value2 = "",
                    SignIn = 0,
                    isrealname = false,
                    realCount = 0,
                    firstlogin = 0,
                    SignInCount = 0,
                    Email = "",
                    sy_Key = "",
                    sy_Value = "",
                    uid = user.ID,
                    sy_Run = false,
                    logintime = DateTime.Now,
                    SignInDate = DateTime.Now,
                    CheckMail = false
                });

                // With user_reg_check on, the account exists, but a review message is written in
                // place of "200".
                if (app.Setting("user_reg_check") == "on")
                {
                    context.Response.Write("您已经注册成功！\r\n但系统开启用户审核功能，您需要等待管理员审核身份后才能登陆");
                    return;
                }
                context.Response.Write("200");

            }
            else
            {
                context.Response.Write("未知错误注册失败！");
                return;
            }


        }

       public void realname(System.Collections.Specialized.NameValueCollection param, HttpContext context)
        {
            com.ixvavia.database.Rol rol = new com.ixvavia.database.Rol();
            // GetRol is called on the local Rol, which hides the class field.
            xy_rol uRol = rol.GetRol(LoginUser.ID);
            // With no row yet, one is created already marked real-name and the user is sent to
            // message-44. The redirect ends the request, so the checks below run only on a later
            // submission.
            if (uRol == null)
            {
                com.ixvavia.database.Rol rol1 = new com.ixvavia.database.Rol();
                rol1.Add(new xy_rol
                {
                isrealname = true,
                realCount = 0,
                firstlogin = 0,
                SignInCount = 0,
                Email = "",
                uid = LoginUser.ID,
                sy_Run = true,

                logintime = DateTime.Now,
                SignInDate = DateTime.Now,
                CheckMail = false
                });

                context.Response.Redirect("/message-44.html");
            }
            string f_RealName = param["u_RealName"];
                string f_Card = param["u_Card"];

                // Each failed check redirects and so ends the request: an empty name, a
                // non-Chinese name, an empty card, then a card for which XY.IsUserCard is below 1.
                if (string.IsNullOrEmpty(f_RealName))
                {
                    context.Response.Redirect("/message-19.html");
                }
                else if (!XY.IsChinese(f_RealName))
                {
                    context.Response.Redirect("/message-20.html");
                }
                else if (string.IsNullOrEmpty(f_Card))
                {
                    context.Response.Redirect("/message-21.html");
                }
                else if (XY.IsUserCard(f_Card) < 1)
                {
                    context.Response.Redirect("/message-22.html");
                }

                // The flag is set on the existing row only after all checks pass.
                uRol.isrealname = true;
                rol.Update<xy_rol>(uRol);




                #region 更新可领取标志
                int userid = LoginUser.ID;

                // The name and card are read again from the raw request instead of the param
                // argument, so both sources must carry the same u_RealName and u_Card keys.
                NameValueCollection reParam = context.Request.Params;
                string realName = reParam["u_RealName"];
                string idCard = reParam["u_Card"];

                UpDateRol(userid, idCard, realName);
                #endregion
                #region//经验vip经验设置
                xy_users user = GetUserByAccount(LoginUser.Account);
                decimal sysexp = new decimal(0);
                decimal vipexp = new decimal(0);
                // The reward is granted on every successful call. No score-log lookup guards it,
                // unlike in WebDocumentChange.
                sysexp = decimal.Parse(app.Setting("sysexp_realname"));
                vipexp = decimal.Parse(app.Setting("mall_realname"));
                VIP vip = new VIP();
                vip.UserAddExp(user.ID, vipexp, (int)sysexp, "实名认证增加");
                XY.Cache.Clear();
                #endregion
                context.Response.Redirect("/message-18.html");
            

        }
       /// <summary>
       /// Writes the card and real name to the user's profile row by running an UPDATE statement
       /// through GetDatas, and returns that call's list. Both strings pass through SqlEscape; id
       /// is an int, so it needs no escaping.
       /// </summary>
       public IList<xy_user_fields> UpDateRol(int id, string idcard, string realname)
       {

           General general = new General();
           return general.GetDatas<xy_user_fields>("update xy_user_fields set IdCard='" + SqlEscape(idcard) + "',RealName='" + SqlEscape(realname) + "' where UserId='" + id + "'");
       }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles every single quote so the value stays inside its quoted SQL literal; for
            // example, O'Neil becomes O''Neil. A null is returned unchanged and adds nothing when
            // concatenated.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 邮箱绑定


        /// <summary>
        /// 获取创建连接（新）
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetCreateLink_new(HttpContext context)
        {
            // The address on record before this request decides the reward below. An empty
            // address, or no row at all, counts as a first binding.
            xy_rol rol_Db = rol.GetRol(LoginUser.ID);
            string docMail = rol_Db == null ? "" : rol_Db.Email;

            NameValueCollection param = sdk.Form(context.Request.Params);
            string m_Email = "";
            // Redirects end the request, so an empty field never reaches the send step.
            if (string.IsNullOrEmpty(param["new_user_mail"]))
            {
                context.Response.Redirect("/message-47.html");
            }
            else
            {
                m_Email = param["new_user_mail"];
            }
            if (!XY.ValidationRegX(param["new_user_mail"], @"^(.*)@[0-9a-zA-Z]{2,8}.(.*){2,8}$"))
            {
                context.Response.Redirect("/message-24.html");
            }

            xy_users user = GetUserByAccount(LoginUser.Account);
            xy_user_fields user_fields = GetUserFieldById(LoginUser.ID);

            DateTime now = XY.NowTime;
            string domain = app.Setting("sys_site").ToString();
            // The user ID is encrypted with sys_sign_key, the same key CheckEmail uses to decrypt
            // the uid parameter. The send time is encrypted with a fixed literal key that
            // CheckEmail_Pass also uses for its date check.
            string id = XY.Encrypt3DES(LoginUser.ID.ToString(), app.Setting("sys_sign_key"));
            string datestr = XY.Encrypt3DES(DateTime.Now.ToString(), "111");
            domain = "http://" + domain + "/api/email/ReEmail.aspx?uid=" + id + "&date=" + datestr;

            // The mt4 template is filled by plain text replacement of $link, $account, $data
            // (yyyy-MM-dd) and $time (HH:mm:ss). For a send at 14:05:09, $time becomes "14:05:09".
            string link = app.Setting("mt4");
            link = link.Replace("$link", domain).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));

            List<string> lists = new List<string>();
            // The mail goes to the new address, whose owner must open the link to confirm it.
            lists.Add(m_Email);

            EmailManage.SendMail(app.Setting("mt4_title"), link, user.Account, lists);
            // The new address is stored as pending with CheckMail false. CheckEmail later copies
            // it to the profile and sets CheckMail to true. Without a row, nothing is stored.
            if (rol_Db != null)
            {
                rol_Db.Email = m_Email;
                rol_Db.CheckMail = false;
                rol.Update<xy_rol>(rol_Db);
            }

            #region//绑定邮箱经验vip经验设置
            decimal sysexp1 = new decimal(0);
            decimal vipexp1 = new decimal(0);

            // Experience is granted only when no address was on record before this request.
            if (docMail == "")
            {

                sysexp1 = decimal.Parse(app.Setting("sysexp_email"));
                vipexp1 = decimal.Parse(app.Setting("mall_email"));
                new VIP().UserAddExp(user.ID, vipexp1, (int)sysexp1, "邮箱绑定");
            }
            XY.Cache.Clear();
            #endregion
            context.Response.Redirect("/message-82.html");


            return "";
        }


        /// <summary>
        /// 获取创建连接(老)
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetCreateLink_OldEmail(HttpContext context)
        {
            xy_rol rol_Db = rol.GetRol(LoginUser.ID);


            NameValueCollection param = sdk.Form(context.Request.Params);
            string m_Email = "";
            // Works like GetCreateLink_new, but the link targets OldEmail.aspx and goes to the old
            // address. No row is changed and no reward is given.
            if (string.IsNullOrEmpty(param["user_mail_old"]))
            {
                context.Response.Redirect("/message-47.html");
            }
            else
            {
                m_Email = param["user_mail_old"];
            }
            // Uses the same address pattern as GetCreateLink_new.
            if (!XY.ValidationRegX(param["user_mail_old"], @"^(.*)@[0-9a-zA-Z]{2,8}.(.*){2,8}$"))
            {
                context.Response.Redirect("/message-24.html");
            }

            xy_users user = GetUserByAccount(LoginUser.Account);
            xy_user_fields user_fields = GetUserFieldById(LoginUser.ID);

            DateTime now = XY.NowTime;
            string domain = app.Setting("sys_site").ToString();
            string id = XY.Encrypt3DES(LoginUser.ID.ToString(), app.Setting("sys_sign_key"));
            string datestr = XY.Encrypt3DES(DateTime.Now.ToString(), "111");
            domain = "http://" + domain + "/api/email/OldEmail.aspx?uid=" + id + "&date=" + datestr;

            string link = app.Setting("mt4");
            link = link.Replace("$link", domain).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));

            List<string> lists = new List<string>();
            lists.Add(m_Email);

            EmailManage.SendMail(app.Setting("mt4_title"), link, user.Account, lists);

            context.Response.Redirect("/message-82.html");
            return "";


        }

        /// <summary>
        /// 老邮箱验证发送成功
        /// </summary>
        public void CheckEmail_old()
        {
            // The MD5 of the full request URL is a settings key that tracks this link's use. An
            // empty value means first use, after which the URL itself is stored. A later use
            // stores "DOU2", and a value of "DOU2" is refused here, so a link that starts empty
            // works twice.
            string sign = app.Setting(XY.MD5(HttpContext.Current.Request.Url.ToString()));
            if (sign == "DOU2")
            {
                HttpContext.Current.Response.Redirect("/message-80.html");
                return;
            }
            // 获取链接信息
            string xed = HttpContext.Current.Request.Params["uid"].Replace(" ", "+");
            // '+' characters in the query arrive as spaces, so they are restored before
            // decryption. When decryption gives an empty string, uid stays -1; a non-numeric
            // result makes Int32.Parse throw.
            string x = XY.Decrypt3DES(xed, app.Setting("sys_sign_key"));
            int uid = -1;
            if (!string.IsNullOrEmpty(x))
            {
                uid = Int32.Parse(x);
            }

            //获取用户邮箱信息
            xy_users user = GetUserByAccount(uid);

            if (user != null)
            {
                // 设置rol的CheckMail为true
                xy_rol rol_Db = rol.GetRol(user.ID);
                // A user with no xy_rol row gets a minimal one, with SignInDate set to 1 January
                // 2000.
                if (rol_Db == null)
                {
                    rol_Db = new xy_rol
                    {
                        uid = uid,
                        SignInDate = new DateTime(2000, 1, 1),
                        logintime = System.DateTime.Now,
                    };
                    rol.Add(rol_Db);
                }

                XY.Cookie("ispostback", "ispostback1", 1);
                // Marks the address as verified on the row.
                rol_Db.CheckMail = true;
                long num = rol.Update<xy_rol>(rol_Db);

                // 在任务全局管理的时候，给当前的用户添加一个验证的邮箱验证，检测生成检测图片使用
                string key_sign = XY.MD5(rol_Db.id + app.Setting("sys_sign_key"));
                app.Setting(key_sign, user.ID + "");

                //欺骗验证日志信息后 重新设置该链接下数据值，用于标记
                if (sign == "")
                {
                    // On first use the URL is stored under its hash; on the second use it is
                    // replaced with "DOU2", which the check at the top refuses.
                    app.Setting(XY.MD5(HttpContext.Current.Request.Url.ToString()), HttpContext.Current.Request.Url.ToString());
                }
                else
                {
                    app.Setting(XY.MD5(HttpContext.Current.Request.Url.ToString()), "DOU2");
                }
                HttpContext.Current.Response.Redirect("/user/emailup_new.html?sign=" + key_sign);
                return;
            }
            else
            {
                HttpContext.Current.Response.Redirect("/message-80.html");
                return;
            }

        }


       public string GetCreateLink(HttpContext context)
        {
            xy_rol rol_Db = rol.GetRol(LoginUser.ID);


            NameValueCollection param = sdk.Form(context.Request.Params);
            string m_Email = "";
            // Which field supplies the address depends on verification. With no row or an
            // unverified row, the user_mail field is used; otherwise new_user_mail is. The two
            // checks below look at new_user_mail in both cases.
            if (rol_Db == null || !rol_Db.CheckMail)
            {
                m_Email = param["user_mail"];
            }
            else
                m_Email = param["new_user_mail"];

            if (string.IsNullOrEmpty(param["new_user_mail"]))
            {
                context.Response.Redirect("/message-47.html");
            }

            if (!XY.ValidationRegX(param["new_user_mail"], @"^(.*)@[0-9a-zA-Z]{2,8}.(.*){2,8}$"))
            {
                context.Response.Redirect("/message-24.html");
            }

            xy_users user = GetUserByAccount(LoginUser.Account);
            xy_user_fields user_fields = GetUserFieldById(LoginUser.ID);

            DateTime now = XY.NowTime;
            string domain = app.Setting("sys_site").ToString();
            string id = XY.Encrypt3DES(LoginUser.ID.ToString(), app.Setting("sys_sign_key"));
            string datestr = XY.Encrypt3DES(DateTime.Now.ToString(), "111");
            domain = "http://" + domain + "/api/email/ReEmail.aspx?uid=" + id + "&date=" + datestr;

            string link = app.Setting("mt4");
            link = link.Replace("$link", domain).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));

            List<string> lists = new List<string>();
            // The link is sent to the profile's current address, not to m_Email.
            lists.Add(user_fields.Email);

            EmailManage.SendMail(app.Setting("mt4_title"), link, user.Account, lists);
            #region//绑定邮箱经验vip经验设置
            decimal sysexp = new decimal(0);
            decimal vipexp = new decimal(0);
            #endregion
            if (rol_Db != null)
            {
                // For an unverified row, the first binding (empty Email) earns experience, then
                // the chosen address is stored as pending with CheckMail false.
                if (!rol_Db.CheckMail)
                {

                    if (rol_Db.Email == "")
                    {

                        sysexp = decimal.Parse(app.Setting("sysexp_email"));
                        vipexp = decimal.Parse(app.Setting("mall_email"));
                        new VIP().UserAddExp(user.ID, vipexp, (int)sysexp, "邮箱绑定");
                    }


                    rol_Db.Email = m_Email;
                    rol_Db.CheckMail = false;
                    long num = rol.Update<xy_rol>(rol_Db);
                    XY.Cache.Clear();
                }
                else
                {
                    // For a verified row, the address is replaced and CheckMail is reset to false
                    // without a reward, so the user must verify again.
                    rol_Db.Email = m_Email;
                    rol_Db.CheckMail = false;
                    long num = rol.Update<xy_rol>(rol_Db);

                }
            }
            else
            {
                // With no row, one is created with an empty Email and the email reward is granted.
                // The redirect to message-45 then ends the request before the message-79 redirect.
                rol.Add(new xy_rol
                {
                    sy_Value = "",
                    isrealname = true,
                    realCount = 0,
                    firstlogin = 0,
                    SignInCount = 0,
                    Email = "",
                    sy_Key = "",
                    uid = LoginUser.ID,
                    sy_Run = true,
                    logintime = System.DateTime.Now,
                    SignInDate = DateTime.Now,
                    CheckMail = false,

                });

                sysexp = decimal.Parse(app.Setting("sysexp_email"));
                vipexp = decimal.Parse(app.Setting("mall_email"));
                new VIP().UserAddExp(user.ID, vipexp, (int)sysexp, "密码保护");
                XY.Cache.Clear();
                context.Response.Redirect("/message-45.html");
            }

            // This redirect is reached only when a row already existed.
            context.Response.Redirect("/message-79.html");
            return "";
        }

        public void CheckEmail()
        {

            // Any stored value under the MD5 of the request URL means this link was used before,
            // so each link verifies once. The value is written at the end of the success path.
            if (app.Setting(XY.MD5(HttpContext.Current.Request.Url.ToString())) != "")
            {
                HttpContext.Current.Response.Redirect("/message-80.html");
                return;
            }
            // 获取链接信息
            string xed = sdk.Form(HttpContext.Current.Request.Params["uid"]);
            // Restores '+', '/' and '=' from a space, "%2f" and "%3d" before decrypting with
            // sys_sign_key.
            string x = XY.Decrypt3DES(xed.Replace(" ", "+").Replace("%2f", "/").Replace("%3d", "="), app.Setting("sys_sign_key"));
            int uid = -1;
            if (!string.IsNullOrEmpty(x))
            {
                uid = Int32.Parse(x);
            }


            //获取用户邮箱信息
            xy_users user = GetUserByAccount(uid);
            if (user != null)
            {
                xy_user_fields user_fields = GetUserFieldById(uid);

                // 设置rol的CheckMail为true
                xy_rol rol_Db = rol.GetRol(uid);
                bool sure = rol_Db.CheckMail;

                // The row must exist here. Register creates one for each new account.
                rol_Db.CheckMail = true;
                long num = rol.Update<xy_rol>(rol_Db);
                // The pending address saved by GetCreateLink or GetCreateLink_new becomes the
                // profile email only at this point, after verification.
                user_fields.Email = rol_Db.Email;
                UpdateUserInfo(user, user_fields);
                XY.Cache.Clear();
                // 在任务全局管理的时候，给当前的用户添加一个验证的邮箱验证，检测生成检测图片使用
                string key_sign = XY.MD5(rol_Db.id + app.Setting("sys_sign_key"));
                // Stores "sign" plus key_sign under key_sign, then stores the link URL under its
                // own hash so the check at the top refuses the link next time.
                app.Setting(key_sign, "sign" + key_sign);
                //欺骗验证日志信息后 重新设置该链接下数据值，用于标记
                app.Setting(XY.MD5(HttpContext.Current.Request.Url.ToString()), HttpContext.Current.Request.Url.ToString());
                HttpContext.Current.Response.Redirect("/message-79.html");
                return;
            }
            else
            {
                HttpContext.Current.Response.Redirect("/message-80.html");
                return;
            }
        }

        public void CheckEmail_agin()
        {


        }

        #endregion
        #region 找回密码
        public string ResetPassword(int uid)
        {
            // Takes 8 hex digits, positions 8 to 15, from the 32-digit GUID string. For
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, that gives "4f8911d3".
            string newPas = Guid.NewGuid().ToString().Replace("-", "").Substring(8, 8);
            xy_users user = GetUserByAccount(uid);
            // Stores XY.MD5 of the plain value and saves the user with a null profile argument.
            // The plain value is returned for the caller to mail or show.
            user.Password = XY.MD5(newPas);
            UpdateUserInfo(user, null);
            return newPas;
        }

        /// <summary>
        /// 用户通过邮箱 找回密码
        /// 用于发送一个重置链接地址
        /// </summary>
        /// <param name="context"></param>
        /// <param name="username"></param>
        public void FindPassword_Email(HttpContext context, string username)
        {

            NameValueCollection param = sdk.Form(context.Request.Params);

            xy_users user = GetUserByAccount(username);

            // An unknown account goes to message-40. Otherwise the password is reset before it is
            // mailed, so the old password stops working as soon as this runs.
            if (user == null)
            {
                context.Response.Redirect("/message-40.html");
            }
            else
            {

                xy_user_fields user_fields = GetUserFieldById(user.ID);


                // The plain new password is kept in the password field, and the mt6 template below
                // puts it into the mail through $pwd.
                password = ResetPassword(user.ID);

                DateTime now = XY.NowTime;
                string domain = app.Setting("sys_site").ToString();
                string id = XY.Encrypt3DES(user.ID.ToString(), app.Setting("sys_sign_key"));
                string datestr = XY.Encrypt3DES(DateTime.Now.ToString(), "111");
                domain = "http://" + domain + "/api/password/Repassword.aspx?uid=" + id + "&date=" + datestr;

                string link = app.Setting("mt6");
                link = link.Replace("$link", domain).Replace("$pwd", password).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));

                List<string> lists = new List<string>();
                // Mails the profile address without checking CheckMail, unlike FindPassword.
                lists.Add(user_fields.Email);

                EmailManage.SendMail(app.Setting("mt6_title"), link, user.Account, lists);

                context.Response.Redirect("/message-58.html");
            }
        }

        /// <summary>
        /// 根据密保问题
        /// </summary>
        /// <param name="context"></param>
        /// <param name="username"></param>
        public void FindPassword_Qustion(HttpContext context, string username)
        {
            NameValueCollection param = sdk.Form(context.Request.Params);
            xy_users user = GetUserByAccount(username);

            if (user == null)
            {
                context.Response.Redirect("/message-68.html");
                return;
            }
            else
            {
                xy_rol uRol = rol.GetRol(user.ID);

                if (uRol == null)
                {
                    context.Response.Redirect("/message-70.html");

                }
                else
                {
                    // Requires all three question and answer pairs on the row to be non-empty;
                    // otherwise the user is sent to message-70.
                    if (string.IsNullOrEmpty(uRol.sy_Key) || string.IsNullOrEmpty(uRol.sy_Value) || string.IsNullOrEmpty(uRol.sy_Key1) || string.IsNullOrEmpty(uRol.sy_Value1) || string.IsNullOrEmpty(uRol.sy_Key2) || string.IsNullOrEmpty(uRol.sy_Value2))
                    {
                        context.Response.Redirect("/message-70.html");

                        return;
                    }

                    // 随机产生的新的密码
                    string newPassword = Guid.NewGuid().ToString().Replace("-", "");
                    // Keeps the first 6 hex digits of the GUID, for example "3f2504" for
                    // 3f2504e0-..., and stores their XY.MD5 as the new password.
                    newPassword = newPassword.Substring(0, 6);
                    string newpassmd5 = XY.MD5(newPassword);

                    xy_user_fields user_fields = GetUserFieldById(user.ID);
                    user.Password = newpassmd5;
                    UpdateUserInfo(user, user_fields);
                    // Writes an auto-submitting form that posts the plain new password to
                    // /user/findes.html.
                    string iis = "<form id='s' name='s' action='/user/findes.html' method='post'><input type='hidden' name='pwd' value='" + newPassword + "' /></form><script type='text/javascript'>window.document.forms['s'].submit();</script>";
                    context.Response.Write(iis);
                }
            }
        }

        /// <summary>
        /// 寻找密码
        /// </summary>
        /// <param name="context"></param>
        public void FindPassword(HttpContext context)
        {
            NameValueCollection param = sdk.Form(context.Request.Params);
            string findtype = param["findtype"];
            // Also sets the username field, so a later CheckEmail_agin_Pass on this instance
            // targets the same account.
            username = param["username"];

            xy_users user = GetUserByAccount(username);

            if (user == null)
            {
                context.Response.Redirect("/message-40.html");
                return;
            }


            // Email recovery needs a row (otherwise message-41) and a verified address (otherwise
            // message-42).
            if (findtype == "email")
            {
                xy_rol uRol = rol.GetRol(user.ID);
                if (uRol == null)
                {
                    context.Response.Redirect("/message-41.html");
                    return;
                }
                if (!uRol.CheckMail)
                {
                    context.Response.Redirect("/message-42.html");
                    return;
                }

                // 通过邮箱发送用户找回密码

                xy_user_fields user_fields = GetUserFieldById(user.ID);


                // Follows the same reset-then-mail sequence as FindPassword_Email and keeps the
                // new plain password in the password field.
                password = ResetPassword(user.ID);

                DateTime now = XY.NowTime;
                string domain = app.Setting("sys_site").ToString();
                string id = XY.Encrypt3DES(user.ID.ToString(), app.Setting("sys_sign_key"));
                string datestr = XY.Encrypt3DES(DateTime.Now.ToString(), "111");
                domain = "http://" + domain + "/api/password/Repassword.aspx?uid=" + id + "&date=" + datestr;

                string link = app.Setting("mt6");
                link = link.Replace("$link", domain).Replace("$pwd", password).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));

                List<string> lists = new List<string>();
                lists.Add(user_fields.Email);

                EmailManage.SendMail(app.Setting("mt6_title"), link, user.Account, lists);

                context.Response.Redirect("/message-58.html");




            }
            else if (findtype == "question_answer")
            {
                xy_rol uRol = rol.GetRol(user.ID);
                if (uRol == null)
                {
                    context.Response.Redirect("/message-38.html");
                    return;
                }
                // Question recovery uses only the first pair. The submitted question and answer
                // must both equal the stored ones exactly, including case.
                if (string.IsNullOrEmpty(uRol.sy_Key) || string.IsNullOrEmpty(uRol.sy_Value))
                {
                    context.Response.Redirect("/message-38.html");
                    return;
                }
                // 密保问题一
                string key = param["find_qus"];

                string value = param["find_answer"];

                if (uRol.sy_Key != key || uRol.sy_Value != value)
                {

                    context.Response.Redirect("/message-39.html");
                    return;
                }


                // Resets the password and posts the new plain value to /user/findes.html through
                // an auto-submitting form.
                string newPass = ResetPassword(user.ID);
                string itr = "<form id='s' name='s' action='/user/findes.html' method='post'><input type='hidden' name='pwd' value='" + newPass + "' /></form><script type='text/javascript'>window.document.forms['s'].submit();</script>";
                context.Response.Write(itr);

            }
        }


        public void CheckEmail_Pass()
        {
            string url = HttpContext.Current.Request.Url.AbsoluteUri;

            // The uid is decrypted as it arrives, while the date has spaces turned back into '+'
            // first. Both use the same keys as the link builders.
            string uid = XY.Decrypt3DES(HttpContext.Current.Request.QueryString["uid"], app.Setting("sys_sign_key"));

            string datestr = XY.Decrypt3DES(HttpContext.Current.Request.QueryString["date"].Replace(" ", "+"), "111");

            // The link is valid for one hour after the encrypted send time. For a link sent at
            // 10:00, a click at 10:59 sends the follow-up mail, and a click at 11:01 goes to
            // message-27. A date that cannot be parsed makes Convert.ToDateTime throw.
            if (Convert.ToDateTime(datestr).AddHours(1) > DateTime.Now)
            {
                xy_users user = GetUserByAccount(XY.ToInt(uid, -1));


                xy_user_fields user_fields = GetUserFieldById(user.ID);

                DateTime now = XY.NowTime;
                string domain = app.Setting("sys_site").ToString();
                string id = XY.Encrypt3DES(user.ID.ToString(), app.Setting("sys_sign_key"));
                string datestr2 = XY.Encrypt3DES(DateTime.Now.ToString(), "111");
                // The follow-up link points to Repassword_agin.aspx with a fresh encrypted
                // timestamp.
                domain = "http://" + domain + "/api/password/Repassword_agin.aspx?uid=" + id + "&date=" + datestr2;

                string link = app.Setting("mt6");
                // $pwd is filled from the password field, which is set only when this same
                // instance ran a reset earlier. When the field is null, String.Replace removes the
                // placeholder.
                link = link.Replace("$link", domain).Replace("$pwd", password).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));

                List<string> lists = new List<string>();
                lists.Add(user_fields.Email);

                EmailManage.SendMail(app.Setting("mt6_title"), link, user.Account, lists);




                HttpContext.Current.Response.Redirect("/message-59.html");
            }
            else
            {
                HttpContext.Current.Response.Redirect("/message-27.html");
            }


        }

        public void CheckEmail_agin_Pass()
        {
            // Uses the username and password fields, so it only acts on the intended account when
            // FindPassword set both on this instance. The password is hashed with
            // Account.CreatePassword before saving.
            xy_users user = GetUserByAccount(username);

            user.Password = Account.CreatePassword(password);
            UpdateUserInfo(user, null);
            HttpContext.Current.Response.Redirect("/message-43.html");
        }

        #endregion

        #region 后台创建HF账号
        public void AddHfUesr(xy_users user)
        {
            // Returns without any change when the account already exists, so a second call for the
            // same account does nothing.
            xy_users db_user = GetUserByAccount(user.Account);
            if (db_user != null)
            {
                return;
            }
            com.ixvavia.database.Account account = new com.ixvavia.database.Account();
            // Add's return value becomes the new user's ID for the profile row. Int32.Parse of its
            // text throws OverflowException when the value is above int.MaxValue.
            long id = account.Add<xy_users>(user);
            // The profile row gets empty text fields, AppendAccount "HF", gender "男", a birthday
            // of 1 January 2000, and the current client IP and time for both creation and last
            // visit.
            xy_user_fields filed = new xy_user_fields()
            {
                UserId = Int32.Parse(id + ""),
                Address = "",
                AppendAccount = "HF",
                AppendIp = XY.ClientIp,
                AppendTime = XY.NowTime,
                Birthday = new System.DateTime(2000, 01, 01),
                Email = "",
                Gender = "男",
                IdCard = "",
                Job = "",
                LastIp = XY.ClientIp,
                LastTime = XY.NowTime,
                Mobile = "",
                MSN = "",
                Phone = "",
                QQ = "",
                RealName = "",
                WebSite = "",
                YY = "",
            };
            account.Add<xy_user_fields>(filed);
        }

        #endregion

        #region 获取推荐人信息

        public int RecomId(int selfId)
        {
            try
            {
                // Returns the referrer's SpreadID, or -1 when the lookup throws for any reason,
                // including a null result.
                return GetSpreadById(selfId).SpreadID;
            }
            catch (Exception)
            {
                return -1;
            }
        }


        #endregion

        #region 数据服务

        /// <summary>
        /// 用户查询
        /// </summary>
        internal void SeachByAccoutToService(HttpRequest Request, out List<OutManage.OutManage_user> luser)
        {

            string accout = Request.Params["acc"];
            luser = new List<OutManage.OutManage_user>();
            // Page size defaults to 20. Above 50, the method returns a single record whose Account
            // holds the error text instead of throwing.
            int pagesize = XY.ToInt(Request.Params["ps"], 20);
            if (pagesize > 50)
                luser.Add(new OutManage.OutManage_user { Account = "查询用户时ps参数不能大于50" });
            else
            {
                int pageIndex = XY.ToInt(Request.Params["pi"], 1);
                string strTable = "xy_users";
                string strWhere = " where 1=1 ";

                // cst and csd bound the creation time, and lst and lsd bound the last visit time.
                // A bound is applied only when its year is after 2010.
                DateTime d_CSTime = XY.ToDateTime(Request.Params["cst"]);
                DateTime d_CETime = XY.ToDateTime(Request.Params["csd"]);

                DateTime d_LSTime = XY.ToDateTime(Request.Params["lst"]);
                DateTime d_LETime = XY.ToDateTime(Request.Params["lsd"]);

                string cip = Request.Params["cip"];
                string lip = Request.Params["lip"];
                string mail = Request.Params["mail"];
                string rm = Request.Params["rm"];
                string acc = Request.Params["acc"];
                string nik = Request.Params["nik"];
                string ste = Request.Params["ste"];

                // Account and nickname use LIKE with % on both sides. SqlEscape only doubles
                // quotes, so a % or _ in the input also acts as a wildcard.
                if (!string.IsNullOrEmpty(acc))
                {
                    strWhere += " and account like '%" + SqlEscape(acc) + "%'";
                }
                if (!string.IsNullOrEmpty(nik))
                {
                    strWhere += " and name like '%" + SqlEscape(nik) + "%'";
                }
                if (!string.IsNullOrEmpty(ste))
                {
                    strWhere += " and State = '" + SqlEscape(ste) + "'";
                }

                // Filters on the profile table go into a subquery template whose {0} receives the
                // WHERE text.
                string subWhere = "where 1=1";
                string subSql = " ( select UserId from xy_user_fields  {0} ) ";

                if (d_CSTime.Year > 2010)
                {
                    // Dates are inserted as DateTime.ToString() text in the server's current
                    // culture.
                    subWhere += " and AppendTime >= '" + d_CSTime + "'";
                }
                if (d_CETime.Year > 2010)
                {
                    subWhere += " and AppendTime <= '" + d_CETime + "'";
                }
                if (d_LSTime.Year > 2010)
                {
                    subWhere += " and LastTime >= '" + d_LSTime + "'";
                }
                if (d_LETime.Year > 2010)
                {
                    subWhere += " and LastTime <= '" + d_LETime + "'";
                }
                if (!string.IsNullOrEmpty(cip))
                {
                    subWhere += " and AppendIp = '" + SqlEscape(cip) + "'";
                }
                if (!string.IsNullOrEmpty(lip))
                {
                    subWhere += " and LastIp = '" + SqlEscape(lip) + "'";
                }
                if (!string.IsNullOrEmpty(mail))
                {
                    subWhere += " and Email = '" + SqlEscape(mail) + "'";
                }
                if (!string.IsNullOrEmpty(rm))
                {
                    subWhere += " and RealName = '" + SqlEscape(rm) + "'";
                }

                // The subquery is added only when at least one profile filter changed subWhere
                // from its initial text.
                if (subWhere != ("where 1=1"))
                {
                    subSql = string.Format(subSql, subWhere);
                    strWhere += " and id IN ( " + subSql + " )";
                }
                // Paging numbers the rows by ID descending and takes pagesize rows after row
                // pagesize*(pageIndex-1). With ps 20 and pi 3, that gives rows 41 to 60.
                string strSQL = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pagesize, "ID", strTable, strWhere, pagesize, pageIndex);

                IList<xy_users> lisers = new General().GetDatas<xy_users>(strSQL);
                if (lisers.Count > 0)
                {
                    foreach (var item in lisers)
                    {
                        // Each returned user costs two more lookups: the profile row and RecomId,
                        // where -1 means no referrer.
                        xy_user_fields userField = GetUserFieldById(item.ID);
                        luser.Add(new OutManage.OutManage_user
                                  {
                                      Account = item.Account,
                                      Nike = item.Name,
                                      State = item.State,
                                      Address = userField.Address,
                                      AppendAccount = userField.AppendAccount,
                                      AppendIp = userField.AppendIp,
                                      AppendTime = userField.AppendTime,
                                      Email = userField.Email,
                                      LastIp = userField.LastIp,
                                      LastTime = userField.LastTime,
                                      RealName = userField.RealName,
                                      UserId = userField.UserId,
                                      Recom = RecomId(item.ID),
                                      ID = item.ID,
                                      Birthday = userField.Birthday,
                                      district = userField.district,
                                      Gender = userField.Gender,
                                      IdCard = userField.IdCard,
                                      Job = userField.Job,
                                      Mobile = userField.Mobile,
                                      MSN = userField.MSN,
                                      Phone = userField.Phone,
                                      QQ = userField.QQ,
                                      YY = userField.YY,
                                      WebSite = userField.WebSite
                                  });
                    }
                }
            }
        }
        #endregion

        #region 绑定手机

        /// <summary>
        /// 生成短信验证码
        /// </summary>
        private static int CreateVerifyCode()
        {
            // Four random bytes form an unsigned 32-bit value, which is reduced modulo 444435 and
            // offset by 123456. This gives a six-digit code from 123456 to 567890; for example, a
            // value of 1000000 gives 234586.
            byte[] bytes = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return 123456 + (int)(BitConverter.ToUInt32(bytes, 0) % (567891 - 123456));
        }

        /// <summary>
        /// 绑定号码
        /// </summary>
        /// <param name="contxt"></param>
        public void BindPhone(HttpContext contxt)
        {
            HttpResponse Response = contxt.Response;
            xy_users user = Account.LoginUser;
            if (user == null)
            {
                Response.Write("登陆信息丢失，请重新登陆！");
                return;
            }

            // The submitted code is parsed to an int, with 0 given as the fallback, and then
            // matched as text against SendCode.
            int code = XY.ToInt(contxt.Request.Params["coder"], 0);
            General general = new General();
            string sql = "select * from sms_phonelog where uid=" + user.ID + " and SendCode='" + code + "'";
            // Removes the cache entry keyed by the MD5 of this exact SQL text before the read.
            // Each query below repeats this step with its own text.
            XY.Cache.Delete(XY.MD5(sql));
            IList<sms_phonelog> lists = general.GetDatas<sms_phonelog>(sql);
            // Exactly one log row must match this user and code. SendCode keeps a single row per
            // user, so a newer code replaces the old one.
            if (lists.Count != 1)
            {
                Response.Write("验证码错误或已过期，请重新获取！");
                return;
            }
            sms_phonelog vcode = lists[0];

            DateTime dt1 = vcode.LastSendTime;
            DateTime dt2 = DateTime.Now;

            int codeTimeOut = XY.ToInt(app.Setting("sms_code_timeout"), 4);
            // Codes expire sms_code_timeout minutes (default 4) after LastSendTime. A code sent at
            // 10:00 is accepted until 10:04.
            if (dt1.AddMinutes(codeTimeOut) < dt2)
            {
                Response.Write("验证码已过期，请重新获取！");
                return;
            }
            sql = "select * from sms_bindPhone where UID=" + vcode.Uid + " and phone='" + SqlEscape(vcode.Phone) + "'";
            XY.Cache.Delete(XY.MD5(sql));
            IList<sms_bindPhone> phones = general.GetDatas<sms_bindPhone>(sql);
            // If this phone is already bound to the user, the call reports success without adding
            // a second row.
            if (phones.Count != 0)
            {
                Response.Write("200");
                return;

            }
            sms_bindPhone bp = new sms_bindPhone
            {
                BindTime = DateTime.Now,
                Phone = vcode.Phone,
                UID = vcode.Uid
            };
            // A new binding counts as successful when Add returns more than 0.
            if (general.Add(bp) > 0)
            {
                Response.Write("200");
            }
            else
            {
                Response.Write("绑定失败，请刷新页面后重试！");
            }



        }

        /// <summary>
        /// 手机发送验证码
        /// </summary>
        /// <param name="context"></param>
        public void SendCode(HttpContext context)
        {
            HttpResponse Response = context.Response;
            xy_users user = Account.LoginUser;
            if (user == null)
            {
                Response.Write("登陆信息丢失，请重新登陆！");
                return;
            }
            string phone = context.Request.Params["phone"];


            General general = new General();
            int code = CreateVerifyCode();

            // A user with any bound phone must unbind first.
            string sql = "select * from sms_bindPhone where UID=" + user.ID;
            XY.Cache.Delete(XY.MD5(sql));
            IList<sms_bindPhone> phones = general.GetDatas<sms_bindPhone>(sql);
            if (phones.Count != 0)
            {
                Response.Write("您已经绑定了手机，请先解绑手机！");
                return;

            }
            int num = 0;
            // One log row per user is expected. With more than one, the count is reported and no
            // code is sent.
            sql = "select * from sms_phonelog where uid=" + user.ID + " order by id desc";
            XY.Cache.Delete(XY.MD5(sql));
            IList<sms_phonelog> lists = general.GetDatas<sms_phonelog>(sql);
            num = lists.Count;

            if (num > 1)
            {
                Response.Write("记录数大于1，为：" + num);
                return;
            }
            // The first request creates the log row with SendCount 1.
            if (lists.Count < 1)
            {
                sms_phonelog pUpdate = new sms_phonelog
                {
                    LastSendTime = DateTime.Now,
                    Phone = phone,
                    SendCode = code + "",
                    SendCount = 1,
                    Uid = user.ID,
                };
                general.Add(pUpdate);
            }
            else
            {
                // sms_wait_code (default 10) is the minimum gap between sends in seconds, and
                // sms_max_code (default 5) is the daily cap.
                int codeWait = XY.ToInt(app.Setting("sms_wait_code"), 10);
                int codeMax = XY.ToInt(app.Setting("sms_max_code"), 5);
                sms_phonelog vcode = lists[0];
                DateTime dt = vcode.LastSendTime;
                DateTime dt2 = DateTime.Now;
                if (dt.AddSeconds(codeWait) > dt2)
                {
                    Response.Write("操作过快，请稍等一会！");
                    return;
                }
                // A send on the same calendar day as the last one counts against the cap, and a
                // new day resets the count to 1. With a cap of 5 and SendCount 5 today, the
                // request is refused; tomorrow the same row goes back to 1.
                if (dt.Year == dt2.Year && dt.Month == dt2.Month && dt.Date == dt2.Date)//当年，当月、当日
                {
                    if (vcode.SendCount >= codeMax)
                    {
                        Response.Write("您今日发送验证码次数达到上限，请明天再使用本功能！");
                        return;
                    }
                    vcode.SendCount += 1;
                }
                else//次日 重制次数为1
                {
                    vcode.SendCount = 1;
                }
                // Overwrites the phone and code on the same row, so an earlier code no longer
                // matches in BindPhone, and the phone bound there is the one from the latest
                // request.
                vcode.Phone = phone;
                vcode.SendCode = code + "";
                vcode.LastSendTime = DateTime.Now;
                general.Update<sms_phonelog>(vcode);
            }
            // The SMS is sent only after the log row is saved, and its result string is written to
            // the response unchanged.
            string res = new SMS().SendVCode(phone, code + "");
            Response.Write(res);
        }

        /// <summary>
        /// 解绑手机发送验证码
        /// </summary>
        /// <param name="context"></param>
        public void SendUnCode(HttpContext context)
        {
            HttpResponse Response = context.Response;
            xy_users user = Account.LoginUser;
            if (user == null)
            {
                Response.Write("登陆信息丢失，请重新登陆！");
                return;
            }



            General general = new General();
            int code = CreateVerifyCode();

            string sql = "select * from sms_bindPhone where UID=" + user.ID;
            XY.Cache.Delete(XY.MD5(sql));
            IList<sms_bindPhone> phones = general.GetDatas<sms_bindPhone>(sql);
            // The code goes to the phone already bound, taken from the first binding row.
            if (phones.Count != 0)
            {
                sms_bindPhone phone = phones[0];
                sql = "select * from sms_unphonelog where uid=" + user.ID + " order by id desc";
                XY.Cache.Delete(XY.MD5(sql));
                // Applies the same wait and daily-cap rules as SendCode, but tracks them in
                // sms_unphonelog, separate from the binding log.
                IList<sms_unphonelog> lists = general.GetDatas<sms_unphonelog>(sql);
                if (lists.Count < 1)
                {
                    sms_unphonelog pUpdate = new sms_unphonelog
                    {
                        LastSendTime = DateTime.Now,
                        Phone = phone.Phone,
                        SendCode = code + "",
                        SendCount = 1,
                        Uid = user.ID,
                    };
                    general.Add(pUpdate);
                }
                else
                {
                    int codeWait = XY.ToInt(app.Setting("sms_wait_code"), 10);
                    int codeMax = XY.ToInt(app.Setting("sms_max_code"), 5);
                    sms_unphonelog vcode = lists[0];
                    DateTime dt = vcode.LastSendTime;
                    DateTime dt2 = DateTime.Now;
                    if (dt.AddSeconds(codeWait) > dt2)
                    {
                        Response.Write("操作过快，请稍等一会！");
                        return;
                    }
                    if (dt.Year == dt2.Year && dt.Month == dt2.Month && dt.Date == dt2.Date)//当年，当月、当日
                    {
                        if (vcode.SendCount >= codeMax)
                        {
                            Response.Write("您今日发送验证码次数达到上限，请明天再使用本功能！");
                            return;
                        }
                        vcode.SendCount += 1;
                    }
                    else//次日 重制次数为1
                    {
                        vcode.SendCount = 1;
                    }
                    vcode.SendCode = code + "";
                    vcode.LastSendTime = DateTime.Now;
                    general.Update<sms_unphonelog>(vcode);
                }

                string res = new SMS().SendVCode(phone.Phone, code + "");
                Response.Write(res);

            }
            else
            {
                Response.Write("未获取到您的绑定手机，您可能未绑定！");
                return;
            }

        }

        /// <summary>
        /// 解绑手机
        /// </summary>
        /// <param name="contxt"></param>
        public void UNBindPhone(HttpContext contxt)
        {
            HttpResponse Response = contxt.Response;
            xy_users user = Account.LoginUser;
            if (user == null)
            {
                Response.Write("登陆信息丢失，请重新登陆！");
                return;
            }
            #region//判断是否已经绑定手机
            // Refuses the request when no phone is bound, before the code is looked at.
            string sq1 = "select * from sms_bindPhone where UID=" + user.ID;
            XY.Cache.Delete(XY.MD5(sq1));
            General og = new General();
            IList<sms_bindPhone> sphones = og.GetDatas<sms_bindPhone>(sq1);
            
            if (sphones.Count == 0)
            {
                Response.Write("未获取到您的绑定手机，您可能未绑定！");
                return;
            }
            #endregion

            int code = XY.ToInt(contxt.Request.Params["coder"], 0);
            General general = new General();
            // The code must match exactly one sms_unphonelog row for this user and be within
            // sms_code_timeout minutes, as in BindPhone.
            string sql = "select * from sms_unphonelog where uid=" + user.ID + " and SendCode='" + code + "'";
            XY.Cache.Delete(XY.MD5(sql));
            IList<sms_unphonelog> lists = general.GetDatas<sms_unphonelog>(sql);
            if (lists.Count != 1)
            {
                Response.Write("验证码错误或已过期，请重新获取！");
                return;
            }
            sms_unphonelog vcode = lists[0];

            DateTime dt1 = vcode.LastSendTime;
            DateTime dt2 = DateTime.Now;

            int codeTimeOut = XY.ToInt(app.Setting("sms_code_timeout"), 4);
            if (dt1.AddMinutes(codeTimeOut) < dt2)
            {
                Response.Write("验证码已过期，请重新获取！");
                return;
            }

            // Deletes every sms_bindPhone row for the user, after which SendCode accepts a new
            // phone.
            general.EngineSql("delete " + "sms_bindPhone" + " where UID=" + user.ID);

            Response.Write("200");
            return;
        }
        

        #endregion

    }

    #endregion
}
