/*
 * Wraps the remote user-management and passport services for registration, password change and
 * login. Every password goes through Common.Md5ByGame before leaving this class, so the services
 * only receive the hashed form. The client IP comes from Common.GetUserIpAddress. Service codes
 * are returned as integers, and CheckLoginName and ResetPassWord also turn outcomes into
 * user-facing messages.
 */
using System;
using System.Net;
using System.Data;

using System.Data.SqlClient;

using Hall.Interface;

using System.Web;
using System.Security.Cryptography;

namespace talveMex
{
    /// <summary>
    /// 核心逻辑类
    /// </summary>
    public class Core
    {
        /// <summary>
        /// 检查登录名的合法性
        /// </summary>
        public static string CheckLoginName(string loginName)
        {
            // A name already on record is rejected before its characters are checked. An empty
            // string from both checks means the name is acceptable.
            DataTable dt = RemoteServer.UserManageSrv.GetUserInfo(loginName);
            if (dt != null && dt.Rows.Count > 0)
            {
                return ("用户名已存在，请更换用户名再注册"); //已存在
            }

            // The service returns the offending text, or an empty string when nothing is
            // disallowed.
            string inputName = RemoteServer.UserManageSrv.CheckInputName(loginName);
            if (inputName != "")
            {
                return ("用户名中不能有以下信息：" + inputName + "\n请确保用户名是只有汉字、英文和数字的组合"); //包含特殊字符
            }

            return "";
        }

        /// <summary>
        /// 新建一个账户
        /// </summary>
        /// <param name="loginName">登录名</param>
        /// <param name="passWord">密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="strOutMsg">输出的结果语句</param>
        public static int CreateAccount(string loginName, string passWord, string email, out string strOutMsg)
        {
            strOutMsg = "";

            //默认值
            int gate = 116;
            int gender = 1;
            bool pin = true;
            string Name = "果果";
            string srv = "";
            string birthday = "1900-1-1";
            string country = "";
            string corp = "";
            string headimg = "";
            string Email = email;
            string qq = "";
            string passport = "";
            string money = "0";
            string sid = "";

            Random rmd = new Random();

            int isExsitNickName = 1;
            string nickName = "";

            // Draws random nicknames until the service reports 0 for the name. Next(1000000)
            // yields 0 to 999999, so a draw looks like "mgyx48213".
            while (isExsitNickName != 0)
            {
                nickName = "mgyx" + rmd.Next(1000000);
                isExsitNickName = RemoteServer.UserManageSrv.IsExistNickname(nickName);
            }

            // Uses the same hashing as LoginCheck and ResetPassWord, so the stored value matches
            // later logins.
            passWord = Common.Md5ByGame(passWord);

            string cip = Common.GetUserIpAddress();
            if (cip.Length > 15)
            {
                cip = cip.Substring(0, 15);
            }

            string fromurl = "";
            // Records the first address of this web server's host. Any lookup failure leaves it
            // empty, so the value becomes only the fixed suffix.
            try
            { 
                string host = Dns.GetHostName();
                IPAddress[] ip = Dns.GetHostByName(host).AddressList;
                fromurl = ip[0].ToString();
            }
            catch { }

            fromurl += "|seltevo|reg.html";

            int recode;
            recode = RemoteServer.UserManageSrv.CreateAccountV3(loginName, passWord, nickName, gate, cip, pin,
                      Name, gender, srv, birthday, country, corp, Email, qq, headimg, "", passport, money, sid, "", "", fromurl, out strOutMsg);
            return recode;
        }

        /// <summary>
        /// 修改用户密码
        /// </summary>
        public static int ResetPassWord(string loginName,string oldPwd, string newPwd, out string strOutMsg)
        {
            strOutMsg = "";
            
            DataTable userdt = RemoteServer.UserManageSrv.GetUserInfo(loginName); 
            // This -4 is produced here, not by the service, for a name with no record.
            if (userdt == null || userdt.Rows.Count == 0)
            {
                strOutMsg = "帐号有问题，不能修改，请联系客服。";
                return -4;
            }

            // Only the first row's uid column is used.
            int uid = Convert.ToInt32(userdt.Rows[0]["uid"]);

            newPwd = Common.Md5ByGame(newPwd);
            oldPwd = Common.Md5ByGame(oldPwd);

            int recode = RemoteServer.UserManageSrv.ResetPwdMD5(uid,oldPwd, newPwd);

            // Maps service codes to messages. The HTML comments carry diagnostic detail that the
            // rendered page hides, while the visible text stays generic. The raw code is still
            // returned to the caller.
            switch (recode)
            {
                case 0:
                    strOutMsg = "密码修改成功，请牢记您的密码。";
                    break;
                case -1:
                    strOutMsg = "密码修改失败，请重新修改。";
                    break;
                case -2:
                    strOutMsg = "帐号有问题，不能修改，请联系客服。";
                    break;
                case -3:
                    strOutMsg = "棋牌游戏旧密码不正确，请将棋牌游戏密码修改为页游密码后再提交。";
                    break;
                case -99:
                    strOutMsg = "<!--99执行数据的时候异常错误-->服务器忙,请稍候重新再试";
                    break;
                case -98:
                    strOutMsg = "<!--98游戏服务器代码表没有数据-->服务器忙,请稍候重新再试";
                    break;
                case -97:
                    strOutMsg = "<!--97传入的uid参数可能不存在-->您的帐号可能不存在，请联系客服";
                    break;
                case -96:
                    strOutMsg = "<!--96无法创建游戏代理的远程服务对象-->服务器忙,请稍候重新再试";
                    break;
                case -95:
                    strOutMsg = "<!--95错误-->";
                    break;
                default:
                    strOutMsg = "<!--发生了未知错误,返回值是:" + recode.ToString() + "-->服务器忙,请稍候重新再试";
                    break;
            }
            return recode;
        }

        /// <summary>
        /// 检查登录
        /// </summary>
        public static int LoginCheck(string loginName,string pwd)
        {
            // Hashed the same way as at registration and sent with the client IP. The passport
            // service's code is returned unchanged.
            pwd = Common.Md5ByGame(pwd);
            string cip = Common.GetUserIpAddress();
            int code = RemoteServer.PassportSrv.UserMd5Logon(loginName, pwd, cip);
            return code;
        }


    }

}
