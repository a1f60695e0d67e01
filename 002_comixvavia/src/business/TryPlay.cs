/*
 * Binds the logged-in trial user to a chosen account name and password, writing a plain-text
 * result to the HTTP response, then logs the user out and deletes cookies. CreateAccount builds
 * trial names prefixed _sw_.
 */
using System;
using com.ixvavia;
using com.ixvavia.model;
using System.Web;
using com.ixvavia.business.View.Account;

namespace com.ixvavia.business
{
    public class TryPlay
    {
        string CreateAccount()
        {
            // Takes 10 characters from offset 8 of the MD5 of a new GUID, giving a 14-character
            // name.
            return "_sw_" + XY.MD5(Guid.NewGuid().ToString()).Substring(8, 10);
        }

        public void FindAccount(int creCount)
        {
        }
        /// <summary>
        /// 绑定试玩账号
        /// </summary>
        public void Bind(HttpContext context)
        {
            try
            {
                string acc = context.Request.Params["acc"];
                string pwd = context.Request.Params["pwd"];
                // A missing acc or pwd parameter throws here, and the outer catch turns that into
                // the failure message.
                if (acc.Length < 4 || pwd.Length < 4)
                {
                    context.Response.Write("账号或密码长度不能少于 4 位");
                    return;
                }
                User user = new User();
                xy_users users = user.GetUserByAccount(acc);
                if (users != null)
                {
                    context.Response.Write("账号被其他人使用,请更换其他账号");
                    return;
                }
                // The record that gets bound is the logged-in user's, not one named in the
                // request.
                string account = Account.LoginUser.Account;
                users = user.GetUserByAccount(account);
                if (users == null)
                {
                    context.Response.Write("数据异常");
                    return;
                }
                if (users.IsBind)
                {
                    context.Response.Write("该账户已经执行过绑定操作,无需再次执行");
                    return;
                }
                // The chosen name goes into TestAccount, the password is stored as its MD5, and
                // IsBind blocks a second bind.
                users.TestAccount = acc;
                users.Password = XY.MD5(pwd);
                users.IsBind = true;
                user.UpdateUserInfo(users, null);
                user.LoginOut();
                // Cookie cleanup failures are swallowed, so once the record is saved the client
                // still receives 200.
                try
                {
                    XY.CookieDomain = app.Setting("sys_cookie_domain");
                    try
                    {
                        foreach (string key in context.Request.Cookies.AllKeys) XY.CookieDelete(key);
                    }
                    catch
                    {

                    }
                    XY.Cookie(app.Setting("sys_cookie_name") + "USERTRACK", "", -9999);
                    XY.Cookie(app.Setting("staticlogin") + "USERTRACK", "", -9999);
                }
                catch { }
                context.Response.Write("200");
            }
            catch (Exception)
            {
                context.Response.Write("绑定失败,请重新尝试");
            }
        }
    }
}
