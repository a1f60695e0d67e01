/*
 * Handles posted front-end commands and answers each one with a short text body. Action sets UTF-8
 * on the response and switches on the posttype value. For user_login it runs an account/IP check
 * and then User.Login. Success writes "200", after granting a login reward when GiveUserScore
 * reports success, and each failure code writes its own localized message. Any other posttype gets
 * "command error". The response is ended at the close of the method, except on the early return
 * for an unbound UMAC record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using com.ixvavia.business.View.Account;

namespace com.ixvavia.modulecontrol
{
    public class WebActionYZ
    {
        /// <summary>
        /// 对前台执行的操作
        /// </summary>
        /// <param name="contxt"></param>
        public void Action(HttpContext contxt)
        {
            contxt.Response.Clear();
            contxt.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            contxt.Response.HeaderEncoding = Encoding.GetEncoding("UTF-8");
            contxt.Response.Charset = "UTF-8";
            // Keeps IIS from replacing this body with its own error page when the status is an
            // error code.
            contxt.Response.TrySkipIisCustomErrors = true;

            // Params merges query string, form, cookies and server variables, so posttype and
            // credentials may arrive by any of them.
            System.Collections.Specialized.NameValueCollection postCol = sdk.Form(contxt.Request.Params);
            System.Collections.Specialized.NameValueCollection postCol2 = sdk.Form(contxt.Request.Form);
            string postType = postCol["posttype"];
            string vlidateCode = "";

            switch (postType)
            {
                case "user_login"://前台用户登录
                    // Login continues only when the check returns "200"; any other string is sent
                    // to the client as the reply.
                    string str1 = com.ixvavia.business.Control.SystemSecurity.IpCanLogin(postCol["username"]);
                    if (str1 != "200")
                    {
                        contxt.Response.Write(str1);
                        break;
                    }

                    #region 一系列验证略

                    int num2 = 0;
                    com.ixvavia.database.General cls3 = new com.ixvavia.database.General();
                    XY.Cache.Clear();
                    // Reads the safety-log rows keyed by XY.MD5 of the user name for this
                    // DataType; only Number2 of the first row is kept.
                    System.Collections.Generic.IList<com.ixvavia.model.xy_safety_log> list = cls3.GetDatas<com.ixvavia.model.xy_safety_log>("select * from xy_safety_log where AccIp='" + XY.MD5(postCol["username"]) + "' and DataType='IpLogion_Can_Login'");
                    com.ixvavia.model.xy_safety_log item = null;
                    if (list.Count > 0)
                    {
                        item = list[0];
                        if (item != null)
                        {
                            num2 = item.Number2;
                        }
                    }
                    #endregion 一系列验证略


                    switch (new User().Login(postCol["username"], postCol["password"], true))
                    {
                        case com.ixvavia.common.Enums.UserLogin.SUCCESS:
                            // Relies on a SUCCESS result having set Account.LoginUser.
                            com.ixvavia.model.xy_users accountByUser = new User().GetUserByAccount(Account.LoginUser.Account);
                            bool isSuccess = new User().GiveUserScore(accountByUser.ID);
                            if (isSuccess)
                            {
                                decimal exp = 0;
                                decimal Point = 0;
                                // decimal.Parse throws when either setting is missing or not
                                // numeric; exp is then cast to int, so "5.8" becomes 5.
                                exp = decimal.Parse(app.Setting("sysexp_login"));
                                Point = decimal.Parse(app.Setting("mall_login"));
                                // Point is passed before exp, and exp is passed as an int.
                                new com.ixvavia.business.VIP().UserAddExp(accountByUser.ID, Point, (int)exp, "每天登录增加");

                            }

                            contxt.Response.Write("200");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.LOCKED:
                            contxt.Response.Write(Lng.Lang("MSG-0134"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.ACTIVATION:
                            com.ixvavia.business.View.Account.AccountPassword cls4 = new com.ixvavia.business.View.Account.AccountPassword();
                            // An ACTIVATION result with an existing, unbound UMAC record answers
                            // "UMAC" instead of the activation message.
                            com.ixvavia.model.xy_AccountPassword password = cls4.GetItem(postCol["username"], "UMAC");
                            if (password != null)
                            {
                                if (!password.Isbound)
                                {
                                    contxt.Response.Write("UMAC");
                                    // Returns before Response.End below.
                                    return;
                                }
                            }
                            contxt.Response.Write(Lng.Lang("MSG-0135"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.ERROR_PAAS:
                            contxt.Response.Write(Lng.Lang("MSG-0136"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.NOT_USER:
                            contxt.Response.Write(Lng.Lang("MSG-0137"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.ERROR_CODE:
                            contxt.Response.Write(Lng.Lang("MSG-0138"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.ERROR_USER:
                            contxt.Response.Write(Lng.Lang("MSG-0139"));
                            break;
                        default:
                            contxt.Response.Write(Lng.Lang("MSG-0140"));
                            break;
                    }
                    break;
                default:
                    contxt.Response.Write("command error");
                    break;
            }
            // Ends the request after the single text reply, so nothing else is appended to it.
            contxt.Response.End();
        }

    }
}
