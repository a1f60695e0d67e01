/*
 * Business layer for merchant accounts, their settings, and the client users and logs tied to
 * them. Every read and write goes through one connectEngine instance. Form-driven methods read a
 * NameValueCollection, load a record, change fields, and save it with Update or Add. They return
 * "200" on success or a message string; StartCUser and StopCUser return language-table texts
 * instead. loginuser stores the login ID in the tl_loginuser cookie, and GetMore,
 * GetMerchantsByUser and GetSumData read it back with the same sys_sign_key to find the current
 * merchant's mNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.model;
using com.ixvavia.database;
using System.Collections.Specialized;
using System.Data;

namespace com.ixvavia.business.connect
{
    public class cUser
    {
        /// <summary>
        /// Shared by every method of this object.
        /// </summary>
        private connectEngine _connectUser = new connectEngine();

        /// <summary>
        /// 恢复商户
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string StartCUser(NameValueCollection form)
        {
            XY.Cache.Clear();
            int cuid = XY.ToInt(form["cuid"]);
            cf_merchants mc = GetMerchantsById(cuid);
            if (mc == null)
            {
                return "商户不存在";
            }
            // IsDelete doubles as the pause flag, with false meaning active, so restoring an
            // active merchant is refused without a database write.
            if (mc.IsDelete == false)
            {
                return "该商户当前已正常状态无需恢复！";
            }
            // Only the flag changes, but the whole entity is passed to Update; a row count above
            // zero selects the MSG-0150 text, otherwise MSG-0085.
            mc.IsDelete = false;
            long rows = _connectUser.Update<cf_merchants>(mc);
            if (XY.ToInt(rows) > 0)
            {
                return Lng.Lang("MSG-0150");
            }
            return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// 暂停商户
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string StopCUser(NameValueCollection form)
        {
            XY.Cache.Clear();
            int cuid = XY.ToInt(form["cuid"]);
            cf_merchants mc = GetMerchantsById(cuid);
            if (mc == null)
            {
                return "商户不存在";
            }
            // Mirror of StartCUser: a merchant already paused is rejected before any write.
            if (mc.IsDelete)
            {
                return "该商户当前已是暂停状态！";
            }
            mc.IsDelete = true;
            long rows = _connectUser.Update<cf_merchants>(mc);
            if (XY.ToInt(rows) > 0)
            {
                return Lng.Lang("MSG-0150");
            }
            return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// 根据ID获取商户for修改 和暂停恢复操作
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public cf_merchants GetMerchantsById(int id)
        {
            return _connectUser.GetMerchantsById(id);
        }
        /// <summary>
        /// Looks up id only within the merchant of the currently logged-in account.
        /// </summary>
        public DataTable GetMore(int id)
        {
            //当前登录账户获得商户number

            string jsonLoginUser = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key"));
            // When the cookie yields no logins object, loginuserid stays 0 and the merchant lookup
            // runs with ID 0.
            logins loginu = XY.JToObject<logins>(jsonLoginUser);
            int loginuserid = 0;
            if (loginu != null)
            {
                loginuserid = loginu.LoginID;
            }

            // A second cUser, with its own engine, is created only to resolve the merchant by
            // login ID.
            cUser cus = new cUser();
            cf_merchants us = cus.GetUser(loginuserid);
            // The merchant's mNumber is the filter that scopes the query to the logged-in
            // merchant.
            return _connectUser.GetMore(id, us.mNumber);
        }
        /// <summary>
        /// Paged listing for the logged-in merchant, resolved from the cookie exactly as in
        /// GetMore.
        /// </summary>
        public DataTable GetMerchantsByUser(int pageSize, int pageIndex)
        {
            //当前登录账户获得商户number

            string jsonLoginUser = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key"));
            logins loginu = XY.JToObject<logins>(jsonLoginUser);
            int loginuserid = 0;
            if (loginu != null)
            {
                loginuserid = loginu.LoginID;
            }

            // loginuser stores the merchant's ID as LoginID, so GetUser maps the cookie back to
            // the same merchant.
            cf_merchants us = GetUser(loginuserid);
            return _connectUser.GetMerchantsByUser(pageSize, pageIndex, us.mNumber);
        }
        public DataSet GetSumData()
        {
            //当前登录账户获得商户number

            string jsonLoginUser = XY.Decrypt3DES(XY.Cookie("tl_loginuser"), app.Setting("sys_sign_key"));
            logins loginu = XY.JToObject<logins>(jsonLoginUser);
            int loginuserid = 0;
            if (loginu != null)
            {
                loginuserid = loginu.LoginID;
            }

            cf_merchants us = GetUser(loginuserid);
            // Counts active merchants joined to cf_postuser rows whose mac equals the merchant
            // number. Single quotes are doubled to keep the number inside the SQL literal, e.g.
            // A'B becomes 'A''B', and a null number becomes ''. The ROW_NUMBER subquery does not
            // change the count.
            string tjfy = "select count(*) counts from (select ROW_NUMBER() over (order by ID desc)row,* from  dbo.cf_merchants)m inner join dbo.cf_postuser p on m.mNumber=p.mac   where m.IsDelete=0 and m.mNumber='" + (us.mNumber ?? "").Replace("'", "''") + "'";

            return _connectUser.GetSumData(tjfy);
        }
        public IList<cf_merchants> GetMerchants(int p, int p_2, out int count)
        {
            // count is filled by the engine with the total row number for paging.
            return _connectUser.GetMerchants(p, p_2, out count);
        }
        /// <summary>
        ///返回商户下的玩家
        /// </summary>
        /// <param name="p">页大小</param>
        /// <param name="p_2">当前页码</param>
        /// <param name="count">总条数</param>
        /// <returns></returns>
        public IList<cf_postuser> GetPostuser(int p, int p_2, string tiaojian, out int count)
        {
            // tiaojian is passed to the engine unchanged as the filter condition.
            return _connectUser.GetPostuser(p, p_2, tiaojian, out count);
        }
        public cf_merchants GetUser(long uid)
        {
            // The long ID is cast to int, so values beyond int range wrap: 4294967297 becomes 1.
            return _connectUser.GetMerchants((int)uid);
        }
        public cf_usersign GetUseSign(int uid)
        {
            return _connectUser.GetUseSign(uid);
        }
        public cf_merchants GetMerchantsByNumber(string uNumber)
        {
            return _connectUser.GetMerchantsByNumber(uNumber);
        }

        /// <summary>
        /// Payload serialized into the login cookie; LoginID holds the merchant's ID.
        /// </summary>
        public class logins
        {
            public int LoginID { get; set; }
            public string LoginAccount { get; set; }
        }


        public string loginuser(NameValueCollection para)
        {
            string username = sdk.Form(para["username"]);
            string userpassword = sdk.Form(CreatePassword(para["userpassword"]));
            // The length check applies to the username and to the hashed password string produced
            // by CreatePassword.
            if (username.Length < 3 || userpassword.Length < 3)
            {
                return "账号密码长度过短";
            };
            // Matches against the stored hash, since the password was run through CreatePassword
            // above.
            cf_merchants mc = _connectUser.Login(username, userpassword);
            if (mc != null)
            {
                logins lg = new logins() { LoginAccount = mc.mAccount, LoginID = mc.ID };
                // The cookie holds the 3DES-encrypted JSON of logins under sys_sign_key, the key
                // the reading methods decrypt with.
                XY.Cookie("tl_loginuser", XY.Encrypt3DES(XY.JToJson(lg), app.Setting("sys_sign_key")), 1);
                return "200";
            }
            return "账号密码错误";
        }
        /// <summary>
        /// 修改个人信息
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public string modifyuser(NameValueCollection para)
        {
            int uid = XY.ToInt(para["uid"]);
            cf_merchants cf_mer = _connectUser.GetMerchants(uid);
            if (cf_mer != null)
            {
                // Only these four fields are overwritten; a key missing from the form sets its
                // field to null, as the NameValueCollection indexer returns null.
                cf_mer.mName = para["mName"];
                cf_mer.mHome = para["mHome"];
                cf_mer.mServerIp = para["mServerIp"];
                cf_mer.mDomain = para["mDomain"];
                long rows = _connectUser.Update<cf_merchants>(cf_mer);
                if (rows > 0)
                {
                    return "200";
                }
                else
                {
                    return "修改失败";
                }
            }
            return "用户不存在,或者被删除";
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public string uppswd(NameValueCollection para)
        {
            int uid = XY.ToInt(para["uid"]);
            string old_pwd = para["old_pwd"];
            string new_pwd1 = para["new_pwd1"];
            string new_pwd2 = para["new_pwd2"];
            cf_merchants cf_mer = _connectUser.GetMerchants(uid);
            if (cf_mer != null)
            {
                // The old password is hashed the same way as the stored one before comparing.
                if (CreatePassword(old_pwd) != cf_mer.mPassword)
                {
                    return "原密码输入不正确";
                }
                // The two new entries are compared raw and case-sensitively, although
                // CreatePassword lowercases, so "Abc" and "abc" are rejected here yet would hash
                // identically.
                if (new_pwd1 != new_pwd2)
                {
                    return "两次输入密码不一致";
                }
                cf_mer.mPassword = CreatePassword(para["new_pwd1"]);
                long rows = _connectUser.Update<cf_merchants>(cf_mer);
                if (rows > 0)
                {
                    return "200";
                }
                else
                {
                    return "修改失败";
                }
            }
            return "用户不存在,或者被删除";
        }
        /// <summary>
        /// 修改加密连接
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public string modifyuserlink(NameValueCollection para)
        {
            return "123456";
        }
        /// <summary>
        /// 修改提现账户
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public string modifyuserbank(NameValueCollection para)
        {
            int uid = XY.ToInt(para["uid"]);
            // Upsert: an existing sign record for uid is updated, otherwise a new one is inserted
            // with the same fields.
            cf_usersign cf_mer = _connectUser.GetUseSign(uid);
            long rows;
            if (cf_mer != null)
            {
                cf_mer.alipayAcc = para["alipayAcc"];
                cf_mer.bankAdr = para["bankAdr"];
                cf_mer.bankNo = para["bankNo"];
                cf_mer.bankUser = para["bankUser"];
                cf_mer.email = para["email"];
                cf_mer.loginKEY = para["loginKEY"];
                cf_mer.payKEY = para["payKEY"];
                cf_mer.phone = para["phone"];
                cf_mer.QQ = para["QQ"];
                rows = _connectUser.Update<cf_usersign>(cf_mer);
                if (rows > 0)
                {
                    return "200";
                }
                else
                {
                    return "修改失败";
                }
            }
            else
            {
                cf_mer = new cf_usersign();
                // Set only on insert, since a new record has no owner yet.
                cf_mer.uid = uid;
                cf_mer.alipayAcc = para["alipayAcc"];
                cf_mer.bankAdr = para["bankAdr"];
                cf_mer.bankNo = para["bankNo"];
                cf_mer.bankUser = para["bankUser"];
                cf_mer.email = para["email"];
                cf_mer.loginKEY = para["loginKEY"];
                cf_mer.payKEY = para["payKEY"];
                cf_mer.phone = para["phone"];
                cf_mer.QQ = para["QQ"];
                rows = _connectUser.Add<cf_usersign>(cf_mer);
                if (rows > 0)
                {
                    return "200";
                }
                else
                {
                    return "修改失败";
                }
            }
        }

        private string CreatePassword(string pwd)
        {
            // Lowercases before three MD5 rounds, so passwords are case-insensitive: "Secret" and
            // "secret" store the same value. A null pwd throws on ToLower.
            return XY.MD5(XY.MD5(XY.MD5(pwd.ToLower())));
        }
        /// <summary>
        /// 创建商户
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public string Cerate(NameValueCollection f)
        {
            // Account name is checked first, then merchant number; either duplicate returns before
            // anything is inserted.
            cf_merchants cer = _connectUser.GetMerchants(f["cent_account"]);
            if (cer != null)
            {
                return "相同登录名已经存在系统";
            }
            cf_merchants cf_Number = _connectUser.GetMerchantsByNumber(f["cent_number"]);
            if (cf_Number != null)
            {
                return "相同商户编号已经存在系统";
            }
            //商家
            cf_merchants c = new cf_merchants()
            {
                mAccount = f["cent_account"],
                mPassword = CreatePassword(f["cent_password"]),
                mAddtime = XY.NowTime,
                mAddUser = "admin",
                mNumber = f["cent_number"],
                mMark = f["cent_mark"],
                mName = f["cent_name"],
                mServerIp = "",
                mHome = "",
                mDomain = ""
            };
            // mServerIp, mHome and mDomain start empty and are filled later through modifyuser;
            // mAddUser is always "admin".
            long rows = _connectUser.Add<cf_merchants>(c);
            if (rows > 0)
            {
                return "200";
            }
            return "商户开户失败,请重试";
        }

        public string GetNumber()
        {
            return _connectUser.GetNumber();
        }
        /// <summary>
        /// 根据uid，机器码校验用户
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public cf_postuser GetConnectUser(string uid, string p)
        {
            // Overload that also passes the machine code p to the engine.
            return _connectUser.GetConnectUser(uid, p);
        }
        public cf_postuser GetConnectUser(string uid)
        {
            return _connectUser.GetConnectUser(uid);
        }
        public void AddPostUser(cf_postuser mac_user)
        {
            // The engine's return value is discarded, so callers get no signal of a failed insert.
            _connectUser.Add<cf_postuser>(mac_user);
        }
        public void UpdatePostUser(cf_postuser mac_user)
        {
            _connectUser.Update<cf_postuser>(mac_user);
        }

        public void AddLog(cf_postlog log)
        {
            _connectUser.Add<cf_postlog>(log);
        }

        /// <summary>
        /// 设置支付方式
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public string SetPayType(NameValueCollection f)
        {
            // Any exception is turned into its message text, which the caller receives in place of
            // "200" or "设置失败".
            try
            {
                cf_paytype con = new cf_paytype();
                con.MacId = XY.ToInt(f["cent_pay_mac"]);
                con.PayType = f["gamedisplay"];
                long lg = 0;
                // MacId is an int, so only digits reach the SQL text.
                IList<cf_paytype> lcon = _connectUser.GetDatas<cf_paytype>("select * from cf_paytype where MacId=" + con.MacId);
                if (lcon.Count < 1)
                {
                    lg = _connectUser.Add<cf_paytype>(con);
                }
                else
                {
                    // Only the first row for this MacId is updated, and only its PayType.
                    cf_paytype cp = lcon[0];
                    cp.PayType = con.PayType;
                    lg = _connectUser.Update<cf_paytype>(cp);
                }
                if (lg > 0)
                {
                    return "200";
                }
                return "设置失败";
            }
            catch (Exception er)
            {
                return er.Message;
            }
        }

        public cf_paytype GetPayMac(int id)
        {
            // Returns the first cf_paytype row for the MacId, or null when there is none.
            IList<cf_paytype> lcon = _connectUser.GetDatas<cf_paytype>("select * from cf_paytype where MacId=" + id);
            if (lcon.Count < 1)
            {
                return null;
            }
            else
            {
                return lcon[0];
            }
        }

        public cf_gamelink GetLinks(string uAccount, int gid)
        {
            try
            {
                // The part before the first underscore is the merchant mMark, e.g. "shop1_42"
                // gives "shop1".
                string gAccount = uAccount.Split('_')[0];
                // Indexing [0] on an empty result throws, which the catch turns into null, so an
                // unknown merchant, a missing link and any other error all return null.
                cf_merchants cf_Number = _connectUser.GetDatas<cf_merchants>("select * from cf_merchants where [mMark]='" + gAccount.Replace("'", "''") + "'")[0];
                IList<cf_gamelink> links = _connectUser.GetDatas<cf_gamelink>("select * from cf_gamelink where [uid]='" + cf_Number.ID + "'");
                // Links are filtered in memory by game ID, and the first match wins.
                foreach (cf_gamelink c in links)
                {
                    if (c.gameid == gid)
                    {
                        return c;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
