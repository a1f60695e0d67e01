/*
 * Handles the site's user accounts: registration, sign-in and sign-out, lookups, admin edits, soft
 * deletion, approval and password changes. Registration inserts an xy_users row through _user,
 * then a field row, starting score rows and a default avatar, and can optionally send a mail and
 * sync with DiscuzTool. Registers then calls Login. Login asks the UCenter field first and runs
 * the local password check only when that returns "-155". On success it writes an encrypted
 * cookie, which LoginUser later splits back into an xy_users object. Login also records the
 * account's session id in Application["webOnline"], and MultipleOnlineWebUser compares against
 * that entry to sign out older sessions. Cookies, Session and that Application table are the state
 * shared across requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Data.Common;
using System.Web;
using System.IO;


using com.ixvavia.database;
using com.ixvavia.common.Enums;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using com.ixvavia.DB;
using com.ixvavia.business.Control;

namespace com.ixvavia.business.View.Account
{
    /// <summary>
    /// Each instance creates its own data-access objects in its field initialisers. Code that does
    /// new Account(), as MulitpleOnlineWebUser does, gets fresh instances rather than shared ones.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// _user serves almost every read and write here: user and field rows, referrer lookups,
        /// UCenter link rows and the raw scalar query in CheckMailTo and GiveUserScore.
        /// </summary>
        database.Account _user = new database.Account();
        database.Config _config = new database.Config();
        /// <summary>
        /// _score receives the starting xy_score row for every new account, and in Registers also
        /// the xy_live row.
        /// </summary>
        database.score _score = new database.score();
        /// <summary>
        /// Only Login calls this. Its string result decides whether the local password check runs
        /// at all.
        /// </summary>
        UCenterTool UCenter = new UCenterTool();

        /// <summary>
        /// 验证邮箱(密保)是否存在
        /// </summary>
        /// <param name="mail"></param>
        /// <returns></returns>
        public int CheckMailTo(string mail)
        {
            // The address goes through sdk.RemoveErrorChar first. Single quotes are then doubled
            // so the value stays one SQL string literal, and null becomes an empty string.
            mail = sdk.RemoveErrorChar(mail);
            int userid =XY.ToInt(_user.GetObject("select UserId from [xy_user_fields] where [Email] ='" + (mail ?? "").Replace("'", "''") + "'"));
            // The answer depends on the role row for that user id. No role and a role whose
            // CheckMail flag is false both give -1, so callers cannot tell an unknown address from
            // an unconfirmed one.
            model.xy_rol role = new database.Rol().GetUserRolById(userid);
            if (role == null)
            {
                return -1;
            }
            else
            {
                // When CheckMail is set, the caller gets the role's uid as the account to act on.
                if (role.CheckMail)
                {
                    return role.uid;
                }
                else
                {
                    return -1;
                }
            }
        }

      
        /// <summary>
        /// 判断用户登录是否隔天，判断是否发元宝
        /// </summary>
        /// <returns></returns>
        public bool GiveUserScore(int UserId)
        {
            // Any exception lands in the catch and returns false, so no daily reward is given. One
            // example is a null field row for UserId, which throws at LastTime.
            try
            {
                model.xy_user_fields xy_user_fields = new User().GetUserFieldById(UserId);
                string uselasttime = xy_user_fields.LastTime.ToString();
                string nowTimeStr = System.DateTime.Now.ToString();
                // Both times are spliced into the SQL as their default string forms, and the
                // database computes DATEDIFF in days. That counts calendar-day boundaries crossed,
                // not full 24-hour spans. For example, last 23:50 and now 00:10 the next day gives
                // 1, so a new day counts after 20 minutes.
                int iyzUserLastTime = XY.ToInt(_user.GetObject("select DATEDIFF(day,'" + uselasttime + "','" + nowTimeStr + "')"));
                // Registration methods create the field row with LastTime 2000-01-01, so the first
                // check after registering returns true.
                if (iyzUserLastTime >= 1)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 推广注册
        /// </summary>
        public bool tg_Register(string name, string passsword, string email, string idcrad
            , string realnames, string realname, string job, string mobile, string phone, string qq, string msn, string yy, string website,string zhi)
        {
             // An empty or null referrer becomes "self", the same marker Registers stores in
             // AppendAccount for ordinary sign-ups.
             if (realnames == "" || realnames == null)
                {
                    realnames = "self";
                }
            
            // The row is built before the duplicate check. Group -1 is replaced by the guest group
            // below, and State 200 is a value Login's switch lets through to the cookie step.
            model.xy_users user = new model.xy_users()
            {
                Group = -1,//未审核状态
                Account = name,
                isdelete = false,
                Name = name,
                Password = CreatePassword(passsword),
                State = 200
            };


            // An existing account with this name ends the call with false before anything is
            // written.
            model.xy_users getUser = _user.GetUserByAccount(name);

            if (getUser != null)
            {
                return false;//已存在
            }
            else
            {
                // With review switched on, State 3 makes Login return Examined until CheckUser
                // sets the state to 200.
                if (app.Setting("user_reg_check") == "on")
                {
                    user.State = 3;//注册审核中
                }

              user.Group = new GroupManage().GetGuestGroup();
                // Add returns the new row id. The field row, score row and avatar file name below
                // are all keyed on it.
                long id = _user.Add<model.xy_users>(user);
                // If a field row already exists for the new id, only email, gender, id card and
                // real name are overwritten, and the other arguments are not stored. Otherwise a
                // full row is inserted.
                model.xy_user_fields userfield = GetUserFieldById((int)id);
                if (userfield != null)
                {
                    userfield.Email = email;
                    userfield.Gender = "男";
                    userfield.IdCard = idcrad;
                    userfield.RealName = realname;
                    _user.Update<model.xy_user_fields>(userfield);
                }
                else
                {
                    // Birthday and LastTime start at 2000-01-01. The old LastTime makes the
                    // daily-login check treat the first sign-in as a new day.
                    model.xy_user_fields xyuserfield = new model.xy_user_fields()
                        {
                            UserId = (int)id,
                            Address = "",
                            AppendAccount = realnames,
                            AppendIp = XY.ClientIp,
                            AppendTime = XY.NowTime,
                            Birthday = new DateTime(2000, 1, 1),
                            Email = email,
                            Gender = "男",
                            IdCard = idcrad,
                            Job = job,
                            LastIp = XY.ClientIp,
                            LastTime = new DateTime(2000, 1, 1),
                            Mobile = mobile,
                            MSN = msn,
                            Phone = phone,
                            QQ = qq,
                            RealName = realname,
                            WebSite = website,
                            YY = yy,
                            Sui = zhi
                        };
                    _user.Add<model.xy_user_fields>(xyuserfield);
                }
                // Only a positive id goes on to the score row, avatar, mail and DiscuzTool steps.
                // Otherwise the call returns false.
                if (id > 0)
                {
                    string score = "0";

                    // score is parsed from the literal "0", so each new account starts at zero
                    // with uVip 0.
                    model.xy_score userscore = new model.xy_score()
                    {
                        score = int.Parse(score),
                        uID = (int)id,
                        string3="",
                        string4="",
                        string5="",
                        uVip=0
                    };
                    _score.Add<model.xy_score>(userscore);
                    // Each user gets a copy of the shared default face image named by id. For
                    // example, id 42 gives /upload/userface/user_face42.jpg.
                    XY.CopyFle("/misc/user_face.jpg", "/upload/userface/user_face" + id + ".jpg");
                    if (app.Setting("user_reg_mail_send") == "on")
                    {
                        //发送注册邮件
                        DateTime now = XY.NowTime;
                        string link = app.Setting("sys_site").ToString();
                        link = link.StartsWith("http://") ? link : "http://" + link;
                        string mailtext = app.Setting("mt1");


                        // Placeholders $link, $account, $pwd, $data and $time are replaced in that
                        // order. $data takes the date as yyyy-MM-dd and $time the clock as
                        // HH:mm:ss.
                        mailtext = mailtext.Replace("$link", link).Replace("$account", name).Replace("$pwd", passsword)
                            .Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));
                        System.Collections.Generic.List<string> tos = new System.Collections.Generic.List<string>();
                        tos.Add(email);
                        EmailManage.SendMail(app.Setting("mt1_title"), mailtext, name, tos);
                    }

                    // The same name, password and email go to DiscuzTool.Register once the local
                    // account exists. Unlike Registers, this path neither signs the user in,
                    // awards registration points, adds an xy_live row nor calls
                    // SystemSecurity.IpReg.
                    DiscuzTool.Register(name, passsword, email);


                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 注册用户
        /// </summary>
        public bool Register(string name, string passsword, string email,string idcrad
            ,string realname,string job,string mobile,string phone,string qq,string msn,string yy,string website,string zhi)
        {
            // Passes four empty region parts, so a newly inserted field row gets district "|||".
            return Registers(name, passsword, email, idcrad, realname, job, mobile, phone, qq, msn, yy, website, zhi, "", "", "", "");
        }
        /// <summary>
        /// 注册用户
        /// </summary>
        public bool Registers(string name, string passsword, string email, string idcrad
    , string realname, string job, string mobile, string phone, string qq, string msn, string yy, string website, string zhi,
            string province,string city,string county,string village )
        {
            // Here the duplicate check runs before the row is built. A taken name returns false
            // with nothing written.
            model.xy_users getUser = _user.GetUserByAccount(name);

            if (getUser != null)
            {
                return false;//已存在
            }
            else
            {
                model.xy_users user = new model.xy_users()
                {
                    Group = -1,//未审核状态
                    Account = name,
                    isdelete = false,
                    Name = name,
                    Password = CreatePassword(passsword),
                    State = 200
                };
                if (app.Setting("user_reg_check") == "on")
                {
                    user.State = 3;//注册审核中
                }

              user.Group = new GroupManage().GetGuestGroup();
                // Add returns the new row id. The award, field row, score rows, avatar and sign-in
                // below all use it.
                long id = _user.Add<model.xy_users>(user);

                decimal exp = new decimal(0);
                decimal mall = new decimal(0);
                // Both settings are parsed inside one try. If sysexp_reg fails, both stay 0. If
                // sysexp_reg parses but mall_reg does not, exp keeps its value and mall stays 0.
                try
                {
                    exp = decimal.Parse(app.Setting("sysexp_reg"));
                    mall = decimal.Parse(app.Setting("mall_reg"));
                }
                catch (Exception)
                {
                }
                // exp is truncated by the int cast, so a setting of 2.7 awards 2. mall is passed
                // on as a decimal unchanged.
                new VIP().UserAddExp(XY.ToInt(id), mall, (int)exp, "注册增加");

                model.xy_user_fields userfield = GetUserFieldById((int)id);
                if (userfield != null)
                {
                    userfield.Email = email;
                    userfield.Gender = "男";
                    userfield.IdCard = idcrad;
                    userfield.RealName = realname;
                    _user.Update<model.xy_user_fields>(userfield);
                }
                else
                {
                    string ip = XY.ClientIp.ToString();
                    try
                    {
                        // AppendIp defaults to the client address. A non-empty uxhostip request
                        // parameter replaces it, and if reading the request throws, the default
                        // stays.
                        string setip = HttpContext.Current.Request.Params["uxhostip"];
                        if (!string.IsNullOrEmpty(setip))
                        {
                            ip = setip;
                        }
                    }
                    catch { }

                    // Region parts are joined with '|'. For example, province A, city B and an
                    // empty county and village give "A|B||".
                    string qukuai = string.Format("{0}|{1}|{2}|{3}", province, city, county, village);

            
	
                    // AppendAccount is fixed to "self" here. LastIp takes the client address even
                    // when AppendIp came from uxhostip.
                    model.xy_user_fields xyuserfield = new model.xy_user_fields()
                        {
                            UserId = (int)id,
                            Address = "",
                            AppendAccount = "self",
                            AppendIp = ip ,
                            AppendTime = XY.NowTime,
                            Birthday = new DateTime(2000, 1, 1),
                            Email = email,
                            Gender = "男",
                            IdCard = idcrad,
                            Job = job,
                            LastIp = XY.ClientIp,
                            LastTime = new DateTime(2000, 1, 1),
                            Mobile = mobile,
                            MSN = msn,
                            Phone = phone,
                            QQ = qq,
                            RealName = realname,
                            WebSite = website,
                            YY = yy,
                            Sui = zhi,
                            district=qukuai
                        };
                    _user.Add<model.xy_user_fields>(xyuserfield);
                }
                if (id > 0)
                {
                    string score = "0";

                    model.xy_score userscore = new model.xy_score()
                    {
                        score = int.Parse(score),
                        uID = (int)id,
                        string3="",
                        string4="",
                        string5="",
                        uVip=0
                    };
                    // Two starting rows go through _score: the xy_score balance here, and an
                    // xy_live record with Live 0 and Score 0 just below.
                    _score.Add<model.xy_score>(userscore);

                    _score.Add<model.xy_live>(new xy_live()
                    {
                        UserId = id,
                        Live = 0,
                        Score = new decimal(0)
                    });

                    XY.CopyFle("/misc/user_face.jpg", "/upload/userface/user_face" + id + ".jpg");
                    if (app.Setting("user_reg_mail_send") == "on")
                    {
                        //发送注册邮件
                        DateTime now = XY.NowTime;
                        string link = app.Setting("sys_site").ToString();
                        link = link.StartsWith("http://") ? link : "http://" + link;
                        string mailtext = app.Setting("mt1");


                        mailtext = mailtext.Replace("$link", link).Replace("$account", name).Replace("$pwd", passsword)
                            .Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));
                        System.Collections.Generic.List<string> tos = new System.Collections.Generic.List<string>();
                        tos.Add(email);
                        EmailManage.SendMail(app.Setting("mt1_title"), mailtext, name, tos);
                    }

                    //与论坛同步注册
                    DiscuzTool.Register(name, passsword, email);
                    //注册后自动登录
                    Login(name, passsword, true);

                    // Login runs before the address goes to SystemSecurity.IpReg, and its
                    // UserLogin result is not checked. The method returns true even when the new
                    // account is under review (State 3) and Login wrote no cookie.
                    Control.SystemSecurity.IpReg(XY.ClientIp);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }




        /// <summary>
        /// UC注册给XY插入UC_uid和账号
        /// </summary>
        public string UCenter_regXY(string uc_uid, string XY_account)
        {
            // Stores the link between an external uc_uid and a local account. A positive insert id
            // gives the string "200" and anything else gives "error".
            model.xy_UCenter UCenter = new model.xy_UCenter()
            {
                UC_uid = uc_uid,
                XY_account = XY_account
            };

            long iyzResult = _user.Add<xy_UCenter>(UCenter);

            if (iyzResult > 0)
            {
                return "200";
            }
            else
            {
                return "error";
            }

        }

        /// <summary>
        /// 用UC_uid查询XY账号密码
        /// </summary>
        public model.xy_UCenter UCenter_selectXY(string uc_uid)
        {
            // Returns whatever _user.UC_idGetAccount finds for the link rows written by
            // UCenter_regXY.
            model.xy_UCenter UCinfo = _user.UC_idGetAccount(uc_uid);
            return UCinfo;
        }

        /// <summary>
        /// 最新用户
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<model.xy_users> GetNewUsers(int pagesize, int index, out int count)
        {

            // Paging is delegated to _user: pagesize rows for page index, with count set to the
            // total for the caller's pager.
            return _user.GetNewUsers(pagesize, index, out count);
        }

        /// <summary>
        /// 获取有效的会员
        /// </summary>
        /// <param name="pagesize">每页显示数量</param>
        /// <param name="index">当前页</param>
        /// <param name="count">总数量</param>
        /// <returns></returns>
        public IList<model.xy_users> GetUsers(int pagesize, int index, out int count)
        {
            // Same paging contract as GetNewUsers. Which users count as valid is decided by
            // _user.GetUsers.
            return _user.GetUsers(pagesize, index, out count);
        }



        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <param name="remembername"></param>
        /// <returns></returns>
        public virtual UserLogin Login(string account, string password, bool remembername)
        {
            // The UCenter result picks the path. "-155" runs the local check and cookie issue
            // below. "200" returns Success at once with no local cookie or webOnline bookkeeping.
            // Any other string is logged and mapped to a failure code.
            string result = UCenter.Login(account, password, "0");

            if (result == "-155")
            {
                // Passwords are compared in the form CreatePassword produces, which is the same
                // form registration and User_EngPassword store.
                string pwd = CreatePassword(password);

                model.xy_users User = GetUserByAccount(account);
                User = GetUserByTestAccount(account);

                // A missing user returns MemberEmpty. A wrong password is first recorded against
                // the typed account through SystemSecurity.AccountEntPwdError, and then
                // InvalidCredentials is returned.
                if (User == null)
                {
                    return UserLogin.MemberEmpty;//会员不存在
                }
                else if (User.Password != pwd)
                {
                    SystemSecurity.AccountEntPwdError(account);
                    return UserLogin.InvalidCredentials;//认证失败
                }
                if (User.Password == pwd)
                {
                    // The daily reward runs before the State switch, for any account whose
                    // password matches. An exception inside is logged and sign-in carries on.
                    try
                    {
                        //判断用户是隔天登录
                        bool result2 = new User().GiveUserScore(User.ID);
                        if (result2)
                        {
                            //每天登录增加经验值
                            decimal exp = new decimal(0);
                            decimal mall = new decimal(0);
                            try
                            {
                                mall = decimal.Parse(app.Setting("mall_login"));
                            }
                            catch (Exception)
                            {
                            }
                            new VIP().UserAddExp(User.ID, mall, (int)exp, "每天登录增加");
                        }
                    }
                    catch (Exception er)
                    {
                        Log.Error(er.Message, er);
                    }
                }




                // States 1 to 4 each stop with their own code and write no cookie. Any other
                // value, such as 200 from registration or CheckUser, goes on to sign in.
                switch (User.State)
                {
                    case 1:
                        return UserLogin.InvalidNumberOfLogins;//邮箱未验证
                    case 2:
                        return UserLogin.StopUsing;//用户禁用
                    case 3:
                        return UserLogin.Examined;//已提交注册审核
                    case 4:
                        return UserLogin.SpReg;
                    default:
                        //创建HttpCookie对象 
                        string oldaccount = User.Account;
                        // A TestAccount not starting with _sw_ replaces Account and Name for the
                        // cookie payload. Account is restored from oldaccount before the database
                        // update and swapped in again after it.
                        if (!string.IsNullOrEmpty(User.TestAccount))
                        {
                            if (!User.TestAccount.StartsWith("_sw_"))
                            {
                                User.Account = User.TestAccount;
                                User.Name = User.TestAccount;
                            }
                        }

                        // This is the payload layout that LoginUser reads back by position. For
                        // example, id 7, account tom, group 3 and name Tom give
                        // id=7&account=tom&group=3&name=Tom, which is encrypted as one string.
                        string uid = string.Format("id={0}&account={1}&group={2}&name={3}", User.ID, User.Account, User.Group, User.Name);
                        string str = XY.Encrypt3DES(uid, "{COOKIE-ENCRYPTION-KEY}");


                        HttpCookie staticlogin = new HttpCookie("staticlogin");
                        staticlogin.Value = str;
                        staticlogin.Domain = app.Setting("sys_cookie_domain");

                        // Two cookies carry the same encrypted value: staticlogin, and one named
                        // from sys_cookie_name plus USERTRACK, which is the name LoginUser reads.
                        // Both use the sys_cookie_domain setting.
                        string cookiename = app.Setting("sys_cookie_name") + "USERTRACK";
                        HttpCookie uc = new HttpCookie(cookiename);
                        uc.Value = str;
                        uc.Domain = app.Setting("sys_cookie_domain");
                        // Without remembername, neither cookie gets an Expires value, so both last
                        // only for the browser session.
                        if (remembername)
                        {
                            // A timeout below 1, such as 0 or -5, is raised to 1440 minutes, which
                            // is one day.
                            int timeout = XY.ToInt(app.Setting("sys_cookie_timeout"), 1440);
                            if (timeout < 1)
                            {
                                timeout = 1440;
                            }
                            uc.Expires = DateTime.Now.AddMinutes(timeout);
                            staticlogin.Expires = DateTime.Now.AddMinutes(timeout);
                        }
                        HttpContext.Current.Response.Cookies.Add(uc);
                        HttpContext.Current.Response.Cookies.Add(staticlogin);
                        HttpContext.Current.Request.Cookies.Set(uc); // as .NET does (Mono does not): LoginUser reads it in this request

                        User.Account = oldaccount;
                        // LastIp and LastTime are refreshed on each local sign-in, and the next
                        // daily check measures against LastTime. With no field row, only the user
                        // row is written.
                        model.xy_user_fields userfield = GetUserFieldById(User.ID);
                        if (userfield != null)
                        {
                            userfield.LastIp = XY.ClientIp;
                            userfield.LastTime = DateTime.Now;
                            UpdateUserInfo(User, userfield);
                        }
                        else
                        {
                            UpdateUserInfo(User, null);
                        }

                        if (!string.IsNullOrEmpty(User.TestAccount))
                        {
                            if (!User.TestAccount.StartsWith("_sw_"))
                            {
                                User.Account = User.TestAccount;
                            }
                        }
                        // Any failure in the online bookkeeping, such as a missing session, is
                        // swallowed. The cookies are already set and Success is still returned.
                        try
                        {
                            // Application["webOnline"] maps XY.MD5 of the typed account to the
                            // session id of its latest sign-in. Whether the key is found or not,
                            // it ends up pointing at this session, so a later sign-in elsewhere
                            // overwrites it.
                            Hashtable table = (Hashtable)HttpContext.Current.Application["webOnline"];
                            if (table != null)
                            {
                                IDictionaryEnumerator enumerator = table.GetEnumerator();
                                string key = "";
                                while (enumerator.MoveNext())
                                {
                                    if ((enumerator.Key != null) && enumerator.Key.ToString().Equals(XY.MD5(account)))
                                    {
                                        key = XY.MD5(account);
                                        table[key] = HttpContext.Current.Session.SessionID;
                                        break;
                                    }
                                }
                                if (key == "")
                                {
                                    table[XY.MD5(account)] = HttpContext.Current.Session.SessionID;
                                }
                            }
                            else
                            {
                                // On first use a new table is created. Either way the table is
                                // stored back inside Application.Lock and UnLock.
                                table = new Hashtable();
                                table.Add(XY.MD5(account), HttpContext.Current.Session.SessionID);
                            }
                            // The session also keeps an entry under its own id, which
                            // MultipleOnlineWebUser removes when it signs that session out.
                            HttpContext.Current.Session.Add(HttpContext.Current.Session.SessionID, HttpContext.Current.Session.SessionID);
                            HttpContext.Current.Application.Lock();
                            HttpContext.Current.Application["webOnline"] = table;
                            HttpContext.Current.Application.UnLock();
                        }
                        catch (Exception)
                        {
                        }
                        return UserLogin.Success;//登录成功
                }
            }
            else
                if (result == "200")
                {
                    return UserLogin.Success;//登录成功
                }
                else
                {
                    // The raw UCenter message is logged and then mapped. Only the wrong-password
                    // text gives InvalidCredentials. Every other result, including a communication
                    // failure, gives MemberEmpty.
                    Log.Error("UC登录出错，详细信息为：" + result);
                    switch (result)
                    {
                        case "用户不存在，或者被删除":
                            return UserLogin.MemberEmpty;//会员不存在
                        case "密码错":
                            return UserLogin.InvalidCredentials;//认证失败
                        case "通信失败":
                            return UserLogin.MemberEmpty;//会员不存在
                        default:
                            return UserLogin.MemberEmpty;
                    }
                }
        }

        /// <summary>
        /// 是否启用多人登陆
        /// </summary>
        public static bool MulitpleOnlineWebUser
        {
            get
            {
                // Builds a throwaway Account just to run the instance check.
                Account Acc = new Account();
                return Acc.MultipleOnlineWebUser();
            }
        }

        /// <summary>
        /// 是否启用多人登陆
        /// </summary>
        public bool MultipleOnlineWebUser()
        {
            try
            {

                // The method returns false only when all of these hold: a session exists, the
                // login cookie decodes, the user's group disallows multiple sign-ins, and
                // webOnline holds this account's key with a different session id.
                if (HttpContext.Current.Session != null)
                {
                    if (LoginUser != null)
                    {
                        var group = new GroupManage().GetGroupById(LoginUser.Group);//用户组
                        if (!group.Multiple)
                        {
                            Hashtable tb = (Hashtable)HttpContext.Current.Application["webOnline"];
                            string testAccountmd5 = XY.MD5(LoginUser.Account);
                            if (tb != null)
                            {
                                System.Collections.IDictionaryEnumerator enumerator = tb.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    if ((enumerator.Key != null) && enumerator.Key.ToString().Equals(testAccountmd5))
                                    {
                                        // A different stored session id means a newer sign-in
                                        // holds this account's slot. This session is then signed
                                        // out: LoginOut expires the request's cookies, XY.Cookie
                                        // is called for the USERTRACK name with an empty value and
                                        // -9999, and the session's self-entry is removed.
                                        if (Convert.ToString(enumerator.Value) != HttpContext.Current.Session.SessionID)
                                        {
                                            User user = new User();
                                            UserLoginOut exitString = user.LoginOut();
                                            try
                                            {
                                                XY.CookieDomain = app.Setting("sys_cookie_domain");
                                                XY.Cookie(app.Setting("sys_cookie_name") + "USERTRACK", "", -9999);
                                            }
                                            catch
                                            {
                                            }
                                            HttpContext.Current.Session.Remove(HttpContext.Current.Session.SessionID);
                                            HttpContext.Current.Application.Lock();
                                            // The table is written back unchanged, so the newer
                                            // session's entry stays in place.
                                            HttpContext.Current.Application["webOnline"] = tb;
                                            HttpContext.Current.Application.UnLock();
                                            return false;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception, such as a null group from GetGroupById, falls through to here, so an
            // error path returns true.
            return true;
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        public static model.xy_users LoginUser
        {
            get
            {
                try
                {
                    // The cookie name is built from sys_cookie_name once and stored under
                    // "cookie_name". Later reads take that stored value instead of the setting.
                    string cacheName = "cookie_name";
                    string cookiename = "";
                    if (XY.Cache.Get(cacheName) == null)
                    {
                        cookiename = app.Setting("sys_cookie_name") + "USERTRACK";
                        XY.Cache.Add(cacheName, cookiename);
                    }
                    else
                    {
                        cookiename = XY.Cache.Get(cacheName).ToString();
                    }
                    // A missing cookie, an empty value or an undecodable one all give null rather
                    // than an exception.
                    HttpCookie cookie = HttpContext.Current.Request.Cookies[cookiename];
                    if (cookie == null)
                    {
                        return null;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(cookie.Value))
                        {
                            return null;
                        }
                        else
                        {
                            if (cookie.Value.Length < 1)
                            {
                                return null;
                            }
                            else
                            {
                                // Fields are read by position in the order Login writes them, with
                                // each name= prefix stripped. A decoded value with fewer than four
                                // parts throws IndexOutOfRange, and the catch returns null.
                                string cook = XY.Decrypt3DES(cookie.Value, "{COOKIE-ENCRYPTION-KEY}");
                                string[] cooks = cook.Split('&');
                                // The object is built from the cookie alone, with only ID,
                                // Account, Group and Name set. Callers needing the stored row use
                                // GetLoginUsers.
                                model.xy_users user = new model.xy_users();
                                user.ID = XY.ToInt(cooks[0].Replace("id=", ""));
                                user.Account = cooks[1].Replace("account=", "");
                                user.Group = XY.ToInt(cooks[2].Replace("group=", ""));
                                user.Name = cooks[3].Replace("name=", ""); ;
                                return user;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 退出登录
        /// </summary>
        public virtual UserLoginOut LoginOut()
        {
            // Each cookie the request sent is answered with a same-named empty cookie dated a day
            // back on the configured domain, which tells the browser to drop it. Session and
            // webOnline entries are not touched here.
            int count = HttpContext.Current.Request.Cookies.Count;
            for (int i = 0; i < count; i++)
            {
                HttpCookie cookie;
                string name = HttpContext.Current.Request.Cookies[i].Name;
                cookie = new HttpCookie(name);

                cookie.Domain = app.Setting("sys_cookie_domain");
                cookie.Expires = DateTime.Now.AddDays(-1);
                HttpContext.Current.Response.Cookies.Add(cookie);

            }
            return UserLoginOut.Success;
        }

        #region Uity

        /// <summary>
        /// 获取用户附加数据
        /// </summary>
        public model.xy_user_fields GetUserFieldById(int uid)
        {
            // Field rows can be null; registration and Login check for that before using one.
            return _user.GetUserFieldById(uid);
        }

        /// <summary>
        /// 获取推广管理员数据
        /// </summary>
        public model.xy_Spread_Admin GetSpreadById(int uid)
        {
            return _user.GetSpreadById(uid);
        }

        /// <summary>
        /// 获取推广用户数据
        /// </summary>
        public model.xy_SpreadUser GetSpreadUserById(int uid)
        {
            return _user.GetSpreadUserById(uid);
        }
        /// <summary>
        /// 获取充值比例管理员数据
        /// </summary>
        public model.xy_Recharge_Bl GetRechargeById(int uid)
        {
            return _user.GetRechargeById(uid);
        }

        /// <summary>
        /// 格式化密码
        /// </summary>
        internal static string CreatePassword(string password)
        {
            // Registration, Login and User_EngPassword all store or compare passwords through this
            // one call. Changing it would make stored values stop matching what Login computes.
            return XY.MD5(password);
        }


        /// <summary>
        /// 游戏账号
        /// </summary>
        /// <param name="gameid"></param>
        /// <param name="serverid"></param>
        /// <returns></returns>
        public string zhanghao(string gameid, string serverid)
        {
            // gameid and serverid go through XY.ToInt before being spliced in. Grouping by Name
            // returns each user name once per game and server.
            string sql = "select xy_users.Name from xy_mygame left join xy_users on xy_users.ID=xy_mygame.UserID where GameId="
                + XY.ToInt(gameid) + " and ServerId=" + XY.ToInt(serverid) + " group by xy_users.Name";

            DataTable dt = new General().GetDataTable(sql);


            string result = "";
            // Names are joined with newlines: rows a, b and c give "a\nb\nc", a single row gives
            // just that name, and no rows give an empty string.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == 0)
                {
                    result = dt.Rows[i][0].ToString();
                }
                else
                {
                    result = result + "\n" + dt.Rows[i][0].ToString();
                }
            }

            return result;
        }


        /// <summary>
        /// 游戏账号
        /// </summary>
        /// <param name="gameid"></param>
        /// <param name="serverid"></param>
        /// <returns></returns>
        public string tuiguanghao(string gameid, string serverid)
        {
            // Same query shape as zhanghao, but it lists names linked through tg_Spread_Admin
            // instead of xy_mygame.
            string sql = "select xy_users.Name from tg_Spread_Admin left join xy_users on xy_users.ID=tg_Spread_Admin.UserID where GameId="
                + XY.ToInt(gameid) + " and ServerId=" + XY.ToInt(serverid) + " group by xy_users.Name";

            DataTable dt = new General().GetDataTable(sql);


            string result = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == 0)
                {
                    result = dt.Rows[i][0].ToString();
                }
                else
                {
                    result = result + "\n" + dt.Rows[i][0].ToString();
                }
            }

            return result;
        }



        /// <summary>
        /// 根据账号获取推广员信息
        /// </summary>
        public model.tg_SpreadUser tg_GetSpUserByAccount(string account)
        {
            // Before the lookup, drops any entry XY.Cache holds under the key derived from this
            // query text.
            XY.Cache.Delete(XY.MD5("select * from tg_SpreadUser where UserName='" + account + "'"));
            return _user.tg_GetSpUserByAccount(account);
        }

        /// <summary>
        /// 根据账号获取推广员信息
        /// </summary>
        public model.xy_SpreadUser GetSpUserByAccount(string account)
        {
            // Same cache removal as tg_GetSpUserByAccount, for the xy_SpreadUser query text.
            XY.Cache.Delete(XY.MD5("select * from xy_SpreadUser where UserName='" + account + "'"));
            return _user.GetSpUserByAccount(account);
        }

        /// <summary>
        /// 根据账号获取用户信息
        /// </summary>
        public model.xy_users GetUserByAccount(string account)
        {
            // Looks up by Account first and falls back to GetUserByTestAccount when that finds
            // nothing.
            XY.Cache.Delete(XY.MD5("select * from xy_users where Account='" + account + "'"));
            model.xy_users get = _user.GetUserByAccount(account);
            if (get == null)
            {
                return GetUserByTestAccount(account);
            }
            else return get;
        }

        /// <summary>
        /// 根据账号获取用户信息
        /// </summary>
        public model.xy_users GetUserByTestAccount(string account)
        {
            XY.Cache.Delete(XY.MD5("select * from xy_users where TestAccount='" + account + "'"));
            return _user.GetUserByAccount(account);
        }

        /// <summary>
        /// 根据用户ID获得用户角色
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public model.xy_rol GetRoleByUserid(string userid)
        {
            // Drops the cache entry for the role query text before asking _user.GetRoleByUserid.
            XY.Cache.Delete(XY.MD5("select * from xy_rol where uid='" + userid + "'"));
            return _user.GetRoleByUserid(userid);
        }

        /// <summary>
        /// 根据账号获取用户信息
        /// </summary>
        public model.xy_users GetUserByAccount(int id)
        {
            // This overload takes the numeric user id; EditUser, DeleteUser, CheckUser and
            // User_EngPassword use it.
            return _user.GetUserByAccount(id);
        }

        /// <summary>
        /// 获取全部用户
        /// </summary>
        public IList<model.xy_users> GetUser()
        {
            return _user.GetUser();
        }

        /// <summary>
        /// 修改用户信息
        /// </summary>
        public void UpdateUserInfo(model.xy_users user, model.xy_user_fields field)
        {

            // Either argument may be null to skip that table. Login and User_EngPassword pass a
            // null field row when only the user row changes.
            if (user != null)
            {
                _user.Update<xy_users>(user);
            }
            if (field != null)
            {
                _user.Update<xy_user_fields>(field);
            }
        }

        /// <summary>
        /// 修改某个用户信息
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string EditUser(NameValueCollection form)
        {
            // A non-matching user_id returns the MSG-0146 text before anything changes.
            model.xy_users user = GetUserByAccount(XY.ToInt(form["user_id"]));

            if (user == null)
            {
                return Lng.Lang("MSG-0146");
            }
            // The user row and field row are saved together before any referrer handling, so a
            // later referrer message still leaves these edits saved.
            user.Group = XY.ToInt(form["Group"]);
            user.Name = form["nickName"];
            model.xy_user_fields userfile = GetUserFieldById(user.ID);
            userfile.Email = form["Email"];
            userfile.RealName = form["RealName"];
            userfile.IdCard = form["IdCard"];
            userfile.Gender = form["Gender"];
            userfile.Phone = form["Phone"];
            userfile.Mobile = form["Mobile"];
            userfile.QQ = form["QQ"];
            userfile.YY = form["YY"];
            userfile.MSN = form["MSN"];
            userfile.WebSite = form["WebSite"];
            userfile.Address = form["Address"];
            userfile.Job = form["Job"];
            userfile.Birthday = XY.ToDateTime(form["Birthday"]);
            UpdateUserInfo(user, userfile);

            // The referrer name is trimmed. An empty value skips the referrer steps, and the call
            // returns "200".
            string spteam = form["spread_user"].Trim();
            if (!string.IsNullOrEmpty(spteam))
            {
                database.Spread spread = new database.Spread();
                database.tg_Spread tgspread = new database.tg_Spread();
                string path = HttpContext.Current.Request.MapPath("/config/cplian.txt");
                if (System.IO.File.Exists(path))
                {
                    string weburl = System.IO.File.ReadAllText(path) + "tg_gai.ashx";
                    // Example body: userid=12&caozuo=xiugai&spread_user=sp01&username=u12.
                    string poststr = string.Format("userid={0}&caozuo={1}&spread_user={2}&username={3}", user.ID, "xiugai", spteam, user.Name);

                    string data = XY.GetUrlByWebClient(weburl, poststr, "utf-8");

                    return data;
                }

                if (!string.IsNullOrEmpty(spteam))
                {
                    // The referrer is looked up in both referrer systems, xy_SpreadUser and
                    // tg_SpreadUser, and must exist in at least one.
                    model.xy_SpreadUser spUser = GetSpUserByAccount(spteam);
                    model.tg_SpreadUser tgspUser = tg_GetSpUserByAccount(spteam);

                    if (tgspUser == null && spUser == null)
                    {
                        return "推广员不存在。";
                    }
                    // An existing link for this user is updated in each system where one exists.
                    // If the user is linked in a system where the referrer is absent, the mismatch
                    // message is returned, possibly after the other system was already updated.
                    model.xy_Spread_Admin getUser = spread.GetSpreadBase(user.Name);
                    model.tg_Spread_Admin tggetUser = spread.tg_GetSpreadBase(user.Name);
                    if (getUser != null)
                    {
                        if (spUser != null)
                        {
                            spread.SpreadUserBase(getUser.UserID, spUser.Spread_ID.ToString());
                        }
                        else
                        {
                            return "推广员不存在或者推广员不再同一系统中。";
                        }

                    }
                    if (tggetUser != null)
                    {
                        if (tgspUser != null)
                        {
                            tgspread.SpreadUserBase(tggetUser.UserID, Convert.ToInt32(tgspUser.Spread_ID).ToString());
                        }
                        else
                        {
                            return "推广员不存在或者推广员不再同一系统中。";
                        }

                    }
                    // A user linked in neither system gets a new link in each system where the
                    // referrer exists, and in both when it exists in both.
                    if (getUser == null && tggetUser == null)
                    {
                        if (tgspUser != null)
                        {
                            tgspread.SpreadUserBaseAdd(user.ID, Convert.ToInt32(tgspUser.Spread_ID), user.Account);
                        }
                        if (spUser != null)
                        {
                            spread.SpreadUserBaseAdd(user.ID, Convert.ToInt32(spUser.Spread_ID), user.Account);
                        }
                    }
                }

            }
            return "200";
        }

        /// <summary>
        /// 取得登录的用户资料
        /// </summary>
        /// <returns></returns>
        internal model.xy_users GetLoginUsers()
        {
            // Requires a decodable login cookie, since a null LoginUser throws on .ID. Returns the
            // stored row rather than the cookie copy.
            return GetUserByAccount(LoginUser.ID);
        }

        /// <summary>
        /// 删除用户信息
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteUser(NameValueCollection form)
        {
            // An evid above 0 soft-deletes one user. Otherwise every user from GetUser is marked
            // deleted, and the first failed update returns MSG-0085 with earlier users already
            // changed.
            int id = XY.ToInt(form["evid"]);
            if (id > 0)
            {
                model.xy_users user = GetUserByAccount(id);
                // Rows are flagged isdelete rather than removed. Each one is also recorded through
                // Recycle.DeleteItem under LoginUser's account, so a signed-in user is needed.
                user.isdelete = true;
                long result = _user.Update<model.xy_users>(user);
                if (result == -1)
                {
                    return Lng.Lang("MSG-0085");
                }
                //参数：用户ID，1角色2用户，用户名，操作人
                new Control.Recycle().DeleteItem(user.ID, Recycles.users, user.Account, LoginUser.Account);
                Log.Warning("删除用户到回收站：" + user.Account);
            }
            else
            {
                IList<model.xy_users> user = GetUser();
                for (int i = 0; i < user.Count; i++)
                {
                    user[i].isdelete = true;
                    long result = _user.Update<model.xy_users>(user[i]);
                    if (result == -1)
                    {
                        return Lng.Lang("MSG-0085");
                    }
                    //参数：用户ID，1角色2用户，用户名，操作人
                    new Control.Recycle().DeleteItem(user[i].ID, Recycles.users, user[i].Account, LoginUser.Account);
                    Log.Warning("删除用户到回收站：" + user[i].Account);
                }
            }
            return "200";
        }

        /// <summary>
        /// 审核会员
        /// </summary>
        public string CheckUser(NameValueCollection form)
        {
            // lock(this) serialises only calls made on this same instance.
            lock (this)
            {
                int id = XY.ToInt(form["evid"]);
                if (id > 0)
                {
                    model.xy_users user = GetUserByAccount(id);

                    // State 200 is a value Login's switch lets through, so an approved user can
                    // sign in afterwards.
                    user.State = 200;
                    long result = _user.Update<model.xy_users>(user);
                    if (result == -1)
                    {
                        return Lng.Lang("MSG-0085");
                    }

                    Log.Info("用户" + user.Account + "被" + LoginUser.Account + "审核通过");
                    if (app.Setting("user_checked_mail_send") == "on")
                    {
                        //发送注册邮件
                        DateTime now = XY.NowTime;
                        string link = app.Setting("sys_site").ToString();
                        link = link.StartsWith("http://") ? link : "http://" + link;
                        string mailtext = app.Setting("mt2");


                        mailtext = mailtext.Replace("$link", link).Replace("$account", user.Account)
                            .Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));
                        System.Collections.Generic.List<string> tos = new System.Collections.Generic.List<string>();
                        // The approval mail goes to the email in the user's field row. It uses
                        // template mt2 with the registration placeholders except $pwd.
                        tos.Add(GetUserFieldById(user.ID).Email);
                        EmailManage.SendMail(app.Setting("mt2_title"), mailtext, user.Account, tos);
                    }
                }
                else
                {
                    // With no positive evid, every user is set to 200 and mailed, including ones
                    // already approved. The first failed update returns MSG-0085 and leaves
                    // earlier users changed.
                    IList<model.xy_users> user = GetUser();
                    for (int i = 0; i < user.Count; i++)
                    {
                        user[i].State = 200;
                        long result = _user.Update<model.xy_users>(user[i]);
                        if (result == -1)
                        {
                            return Lng.Lang("MSG-0085");
                        }
                        Log.Info("用户" + user[i].Account + "被" + LoginUser.Account + "审核通过");
                        if (app.Setting("user_checked_mail_send") == "on")
                        {
                            //发送注册邮件
                            DateTime now = XY.NowTime;
                            string link = app.Setting("sys_site").ToString();
                            link = link.StartsWith("http://") ? link : "http://" + link;
                            string mailtext = app.Setting("mt2");


                            mailtext = mailtext.Replace("$link", link).Replace("$account", user[i].Account)
                                .Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));
                            System.Collections.Generic.List<string> tos = new System.Collections.Generic.List<string>();
                            tos.Add(GetUserFieldById(user[i].ID).Email);
                            EmailManage.SendMail(app.Setting("mt2_title"), mailtext, user[i].Account, tos);
                        }
                    }
                }
                return "200";
            }

        }

        /// <summary>
        /// 查找用户信息
        /// </summary>
        /// <param name="Request"></param>
        /// <param name="size"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<model.xy_users> Seach(HttpRequest Request, int size, int index, out int count)
        {
            string Group = Request.Params["user_select_group"];

            // count starts at 0 and is then assigned by _user.Seach.
            count = 0;

            // Dates are parsed only when given, so an absent bound reaches _user.Seach as null.
            DateTime? start;
            start = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_start"]))
            {
                start = XY.ToDateTime(Request.Params["addtime_start"]);
            }
            DateTime? end = null;
            if (!string.IsNullOrEmpty(Request.Params["addtime_end"]))
            {
                end = XY.ToDateTime(Request.Params["addtime_end"]);
            }


            // Text filters stay empty strings when their parameter is blank. The group value is
            // passed as it arrived.
            string account = "";
            if (!string.IsNullOrEmpty(Request.Params["user_account"]))
            {
                account = Request.Params["user_account"];
            }

            string userid = "";
            if (!string.IsNullOrEmpty(Request.Params["user_ID"]))
            {
                userid = Request.Params["user_ID"];
            }

            string nickName = "";
            if (!string.IsNullOrEmpty(Request.Params["user_name"]))
            {
                nickName = Request.Params["user_name"];
            }

            string state = "";
            if (!string.IsNullOrEmpty(Request.Params["user_state"]))
            {
                state = Request.Params["user_state"];
            }

            return _user.Seach(account, userid, nickName, state, start, end, Group, size, index, out count);
        }

        /// <summary>
        /// 编辑用户密码
        /// </summary>
        public string User_EngPassword(HttpContext context)
        {
            // Session["CCDOM"] must have been set by an earlier page load. Without it the call
            // stops with the page-expired message.
            object code = context.Session["CCDOM"];
            if (code == null)
            {
                return "页面已过期,请重新加载";
            }
            string newpwd = sdk.Form(context.Request.Params)["newp"];
            string newrepwd = sdk.Form(context.Request.Params)["newp2"];
            string userid = sdk.Form(context.Request.Params)["userid"];
            string len = app.Setting("sys_user_password_length");

            // Both entries are compared after Trim. The trimmed length must reach
            // sys_user_password_length and be at least 1. For example, with a length of 6, "abc12"
            // fails and "abc123" passes.
            if (newpwd.Trim() != newrepwd.Trim() || newrepwd.Trim().Length < XY.ToInt(len) || newrepwd.Trim().Length < 1)
            {
                return "两次密码不相同,或长度错误,(最小长度:" + len + ")";
            }
           
            // The target is the user named by the posted userid, not the signed-in user.
            model.xy_users get = GetUserByAccount(XY.ToInt(userid));

            if (get == null)
            {
                return "该用户密码拒绝被修改!";
            }

             // The trimmed new password is stored through CreatePassword, the form Login compares
             // against.
             get.Password = CreatePassword(newrepwd.Trim());
             UpdateUserInfo(get, null);

            // The whole session is cleared and its timeout set to 20 minutes, so CCDOM must be set
            // again before another change.
            context.Session.Clear();
            context.Session.Timeout = 20;

            return "200";
        }
        #endregion
    }
}
