/*
 * Routes a posted web request to one handler, chosen by its "posttype" field. The handlers cover
 * login, registration, password recovery, e-mail binding, security questions, forum actions and
 * phone checks. The single entry method prepares a UTF-8 response, builds two name-value
 * collections from the request, runs exactly one switch case and then ends the response. Flows
 * with several steps carry state between requests: the recovery username and pending e-mail
 * addresses travel in cookies, while the security-question update keeps its verification marker
 * and new answers in session state. Most cases hand the work to business classes and then write a
 * short code such as "200", write a localized message, or redirect to a numbered message page.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Collections.Specialized;
using System.Web.Security ;
using com.ixvavia.model;

using com.ixvavia.common;

using com.ixvavia.business ;
using com.ixvavia.business.View;

using System.Text;

using System.Web;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.BBS;
using com.ixvavia.business.View.Account;

namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// The class has no fields; every case creates the business objects it needs, so nothing is
    /// kept between calls to Action.
    /// </summary>
    public class tg_Action
    {
        /// <summary>
        /// Handles one request from start to finish and returns nothing. Results reach the client
        /// only through the response body, cookies, session or application state, or a redirect
        /// written on contxt.
        /// </summary>
        public void Action(System .Web .HttpContext contxt )
        {
            // Clearing first discards anything already buffered, so the body holds only what the
            // chosen case writes.
            contxt.Response.Clear();
            // Body, headers and the declared charset are all set to UTF-8, so non-ASCII text, such
            // as the Chinese string written by the "looking" case, is encoded the same way
            // everywhere.
            contxt.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            contxt.Response.HeaderEncoding = Encoding.GetEncoding("UTF-8");
            contxt.Response.Charset = "UTF-8";
            // Lets IIS pass the handler's own error responses through instead of replacing them
            // with its custom error pages.
            contxt.Response.TrySkipIisCustomErrors = true;
            // Request.Params merges the query string, form fields, cookies and server variables,
            // so form_data can pick up a value from any of those sources. Most login and recovery
            // cases read from it.
            NameValueCollection form_data = sdk.Form(contxt.Request.Params);
            // Despite its name, files is built from the posted form fields only. The forum and
            // phone cases read from it, so a value sent only in the query string is not visible to
            // them.
            NameValueCollection files = sdk.Form(contxt.Request.Form);

            // A missing posttype is null, matches no case and falls to the default branch, which
            // writes "command error".
            string posttype = form_data["posttype"];
            switch (posttype)
            {
                #region 推广设置
                // The spreadusersetup and ApplyMoney handlers receive the whole context, so they
                // read their own inputs and write their own response.
                case "spreadusersetup":
                    new Spread().Edits(contxt);
                    break;
                #endregion
                #region CPS申请
                case "ApplyMoney":
                    new SpreadUserDeil().Apply(contxt);
                    break;
                #endregion
                #region 充值报表查询
                case "ch":

                    break;
                #endregion
                #region 收货地址编辑
                case "addedit":
                    // Both address cases pass form_data together with the context, so their fields
                    // may come from either the query string or the form.
                    new sendaddress().Edits(form_data, contxt);
                    break;
                #endregion
                #region 收货地址修改
                case "add":
                    new sendaddress().add(form_data, contxt);
                    break;
                #endregion
                #region 用户查询
                case "pan":
                    new User().userchaxun(form_data, contxt);
                    break;
                #endregion
                #region 注册模块
                case "reg":

                    // Register receives form_data and the context and produces its own response.
                    new User().Register(form_data, contxt);
                    break;
                #endregion
                #region 登录模块
                case "user_login":

                    // Login receives the raw username and password, and every login case passes
                    // true as the third argument. The Enums.UserLogin result selects the branch;
                    // for example, PasswordError writes the text for MSG-0138.
                    switch (new User().Login(form_data["username"], form_data["password"], true))
                    {

                        case com.ixvavia.common.Enums.UserLogin.Success:
                            #region 送VIP
                            // Reads Account.LoginUser only after Login has returned Success, so
                            // this lookup depends on Login running first in the same request.
                            xy_users us = new User().GetUserByAccount(Account.LoginUser.Account);

                            // The daily bonus is granted only when GiveUserScore returns true. A
                            // false result skips it, and the client still receives "200".
                            if (new User().GiveUserScore(us.ID) == true)
                            {
                                decimal vip_exp = 0;
                                decimal vip_price = 0;
                                // Both settings must parse as decimals. decimal.Parse throws on a
                                // missing or non-numeric value, which stops the request before
                                // "200" is written.
                                vip_exp = decimal.Parse(app.Setting("sysexp_login"));
                                vip_price = decimal.Parse(app.Setting("mall_login"));


                                // Experience is cast to int, which drops the fraction, so a
                                // sysexp_login value of 12.9 grants 12. The mall_login amount is
                                // passed on as a decimal.
                                new VIP().UserAddExp(us.ID, vip_price, (int)vip_exp, "每天登录增加");

                            }
                            #endregion
                            // The caller must compare the body with "200" exactly, because every
                            // failure branch writes message text instead.
                            contxt.Response.Write("200");
                            break;
                        // Each listed failure value has its own message key, from MSG-0134 to
                        // MSG-0139. Any other value falls to MSG-0140.
                        case com.ixvavia.common.Enums.UserLogin.AccountEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0134"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountNotExist:
                            contxt.Response.Write(Lng.Lang("MSG-0135"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserFail:
                            contxt.Response.Write(Lng.Lang("MSG-0136"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0137"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordError:
                            contxt.Response.Write(Lng.Lang("MSG-0138"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserErrorMax:
                            contxt.Response.Write(Lng.Lang("MSG-0139"));
                            break;
                        default:
                            contxt.Response.Write(Lng.Lang("MSG-0140"));
                            break;
                    }

                    break;
                #endregion
                #region 充值登录模块
                // Runs the same login and daily bonus as user_login, then checks that the username
                // has a recharge account.
                case "cpx_login":
                    switch (new User().Login(form_data["username"], form_data["password"], true))
                    {

                        case com.ixvavia.common.Enums.UserLogin.Success:
                            #region 送VIP
                            xy_users us1 = new User().GetUserByAccount(Account.LoginUser.Account);

                            if (new User().GiveUserScore(us1.ID) == true)
                            {
                                decimal vip_exp = 0;
                                decimal vip_price = 0;
                                vip_exp = decimal.Parse(app.Setting("sysexp_login"));
                                vip_price = decimal.Parse(app.Setting("mall_login"));


                                new VIP().UserAddExp(us1.ID, vip_price, (int)vip_exp, "每天登录增加");

                            }
                            #endregion
                            // The lookup uses the submitted username rather than the account read
                            // back from LoginUser. It runs after the bonus, so a user without a
                            // recharge account still gets the daily bonus before being sent to
                            // message-12.
                            xy_Recharge_Bl bank1 = new Recharge_Bl().GetRechargeAccount(form_data["username"]);
                            if (bank1 == null)
                            {
                                // Redirect with a single argument ends the response itself, so
                                // neither the return nor the Response.End at the bottom is
                                // reached.
                                contxt.Response.Redirect("/message-12.html");
                                return;
                            }
                            contxt.Response.Write("200");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0134"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountNotExist:
                            contxt.Response.Write(Lng.Lang("MSG-0135"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserFail:
                            contxt.Response.Write(Lng.Lang("MSG-0136"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0137"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordError:
                            contxt.Response.Write(Lng.Lang("MSG-0138"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserErrorMax:
                            contxt.Response.Write(Lng.Lang("MSG-0139"));
                            break;
                        default:
                            contxt.Response.Write(Lng.Lang("MSG-0140"));
                            break;
                    }

                    break;
                #endregion
                #region 商城首页登录模块
                // No daily bonus is granted here, and every listed outcome redirects to a page
                // rather than writing text. Only an unlisted result writes the MSG-0140 text.
                case "shopIndex_login":
                    switch (new User().Login(form_data["username"], form_data["password"], true))
                    {
                        case com.ixvavia.common.Enums.UserLogin.Success:
                            contxt.Response.Redirect("/shop/index.html"); //跳转商城首页
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountEmpty:
                            contxt.Response.Redirect("/message-51.html");//请输入账号
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountNotExist: //账号不存在
                            contxt.Response.Redirect("/message-50.html");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserFail: //账号审核中
                            contxt.Response.Redirect("/message-52.html");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordEmpty: //请输入登录密码
                            contxt.Response.Redirect("/message-53.html");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordError: //密码错误
                            contxt.Response.Redirect("/message-54.html");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserErrorMax: //账号已冻结
                            contxt.Response.Redirect("/message-55.html");
                            break;
                        default:
                            contxt.Response.Write(Lng.Lang("MSG-0140"));
                            break;
                    }

                    break;
                #endregion
                #region 其他模块登陆
                // Grants the same daily bonus as user_login but redirects to message-16 on success
                // instead of writing "200". Failures still write message text.
                case "other_login":

                    switch (new User().Login(form_data["username"], form_data["password"], true))
                    {

                        case com.ixvavia.common.Enums.UserLogin.Success:
                            #region 送VIP
                            xy_users us5 = new User().GetUserByAccount(Account.LoginUser.Account);

                            if (new User().GiveUserScore(us5.ID) == true)
                            {
                                decimal vip_exp = 0;
                                decimal vip_price = 0;
                                vip_exp = decimal.Parse(app.Setting("sysexp_login"));
                                vip_price = decimal.Parse(app.Setting("mall_login"));


                                new VIP().UserAddExp(us5.ID, vip_price, (int)vip_exp, "每天登录增加");

                            }
                            #endregion
                            contxt.Response.Redirect("/message-16.html");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0134"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountNotExist:
                            contxt.Response.Write(Lng.Lang("MSG-0135"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserFail:
                            contxt.Response.Write(Lng.Lang("MSG-0136"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0137"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordError:
                            contxt.Response.Write(Lng.Lang("MSG-0138"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserErrorMax:
                            contxt.Response.Write(Lng.Lang("MSG-0139"));
                            break;
                        default:
                            contxt.Response.Write(Lng.Lang("MSG-0140"));
                            break;
                    }
                    break;
                #endregion
                #region 商店登录模块
                // Success redirects to message-14 without a daily bonus. Failures write the same
                // message keys as user_login.
                case "shop_login":

                    switch (new User().Login(form_data["username"], form_data["password"], true))
                    {

                        case com.ixvavia.common.Enums.UserLogin.Success:
                            contxt.Response.Redirect("/message-14.html");
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0134"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.AccountNotExist:
                            contxt.Response.Write(Lng.Lang("MSG-0135"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserFail:
                            contxt.Response.Write(Lng.Lang("MSG-0136"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordEmpty:
                            contxt.Response.Write(Lng.Lang("MSG-0137"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.PasswordError:
                            contxt.Response.Write(Lng.Lang("MSG-0138"));
                            break;
                        case com.ixvavia.common.Enums.UserLogin.UserErrorMax:
                            contxt.Response.Write(Lng.Lang("MSG-0139"));
                            break;
                        default:
                            contxt.Response.Write(Lng.Lang("MSG-0140"));
                            break;
                    }

                    break;
                #endregion
                #region 密码修改模块
                case "cnpassword":
                    // PasswordChange and WebDocumentChange take only the context and read their
                    // own inputs from it.
                    new User().PasswordChange(contxt);
                    break;
                #endregion
                #region 个人信息修改模块

                case "xiugaipassword":

                    break;
                #endregion
                #region 个人简介
                case "document":
                    new User().WebDocumentChange(contxt);
                    break;
                #endregion
                #region 找回密码模块

                case "looking":
                    contxt.Response.Write("找回密码");
                    break;
                case "find_pwd1":
                    new User().FindPassword(contxt);
                    break;

                // First recovery step. It records the username in a "findpass" cookie valid for
                // one day, then redirects according to findtype. The later find_pwd_email and
                // find_pwd_question cases read the name back from this cookie, so they need this
                // step to have run in the same browser within the day.
                case "findpass":
                    string findtype = form_data["findtype"];
                    string user = form_data["username"];
                    // The cookie is appended before the user lookup, so it is set even when the
                    // account does not exist and message-68 follows.
                    HttpCookie cookie = new HttpCookie("findpass");
                    cookie.Expires = DateTime.Now.AddDays(1);
                    cookie.Values.Add("username", user);
                    contxt.Response.AppendCookie(cookie);

                    xy_users userinfo = new User().GetUserByAccount(user);
                    if (userinfo != null)
                    {
                        // Only the exact value "email" takes the e-mail route. Any other findtype,
                        // including a missing one, takes the security-question route.
                        if (findtype == "email")
                        {
                            xy_user_fields userfields = new User().GetUserFieldById(userinfo.ID);
                            // The e-mail route needs a stored, non-empty address; otherwise the
                            // client goes to message-67, the same page the question route uses
                            // when no first question is stored.
                            if (userfields != null && userfields.Email != "")
                            {
                                contxt.Response.Redirect("/findpass/findpassemail.html");
                            }
                            else
                            {
                                contxt.Response.Redirect("/message-67.html");
                            }
                        }
                        else
                        {
                            // The question route only checks that the first stored question key is
                            // non-empty before sending the user to the question page.
                            xy_rol roles = new User().GetRoleByUserid(userinfo.ID.ToString());
                            if (roles != null && roles.sy_Key != "")
                            {
                                contxt.Response.Redirect("/findpass/findpassqestion.html");
                            }
                            else
                            {
                                contxt.Response.Redirect("/message-67.html");
                            }
                        }
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-68.html");
                    }

                    break;
                case "find_pwd_email":
                    string useremail = form_data["Email"];
                    // The account name comes from the findpass cookie, not from this form, and is
                    // also the name passed to FindPassword_Email.
                    string username = contxt.Request.Cookies["findpass"]["username"].ToString();
                    xy_users userinfo1 = new User().GetUserByAccount(username);
                    if (userinfo1 != null)
                    {
                        xy_user_fields userfields1 = new User().GetUserFieldById(userinfo1.ID);
                        if (userfields1 != null)
                        {
                            if (useremail == userfields1.Email)
                            {
                                new User().FindPassword_Email(contxt, username);
                            }
                            else
                            {
                                contxt.Response.Redirect("/message-69.html");
                            }
                        }
                        else
                        {
                            contxt.Response.Redirect("/message-68.html");
                        }
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-68.html");
                    }
                    break;
                case "find_pwd_question":
                    // The three submitted pairs are compared with sy_Key/sy_Value,
                    // sy_Key1/sy_Value1 and sy_Key2/sy_Value2, in that order. All six values must
                    // match exactly, so a correct answer under the wrong question still fails with
                    // message-70.
                    string que1 = form_data["find_qus1"];
                    string ans1 = form_data["find_answer1"];
                    string que2 = form_data["find_qus2"];
                    string ans2 = form_data["find_answer2"];
                    string que3 = form_data["find_qus3"];
                    string ans3 = form_data["find_answer3"];
                    string username1 = contxt.Request.Cookies["findpass"]["username"].ToString();
                    xy_users userinfo2 = new User().GetUserByAccount(username1);
                    if (userinfo2 != null)
                    {
                        xy_rol userroles = new User().GetRoleByUserid(userinfo2.ID.ToString());
                        if (userroles.sy_Key == que1 && userroles.sy_Value == ans1 && userroles.sy_Key1 == que2 && userroles.sy_Value1 == ans2 && userroles.sy_Key2 == que3 && userroles.sy_Value2 == ans3)
                        {
                            new User().FindPassword_Qustion(contxt, username1);
                        }
                        else
                        {
                            contxt.Response.Redirect("/message-70.html");
                        }

                    }
                    else
                    {
                        contxt.Response.Redirect("/message-68.html");
                    }

                    break;
                #endregion
                #region 真实姓名修改
                case "realname":
                    // The realname handler receives both form_data and the context.
                    new User().realname(form_data, contxt);
                    break;
                #endregion
                #region 绑定邮箱
                case "checkmail_mail":
                    new User().WebUpdateEmail(contxt);
                    break;
                // First step of binding an address. The address is checked against existing
                // accounts, stored in the "email" cookie, and confirmed on the next page by
                // mail_agin.
                case "mail_xia":
                    // Reads Request.Params directly rather than form_data.
                    string user_mail_xia = contxt.Request.Params["user_mail"];
                    if (user_mail_xia != "")
                    {
                        com.ixvavia.business.View.Account.Account accm_xia = new com.ixvavia.business.View.Account.Account();
                        // The value from CheckMailTo is compared with the logged-in user's ID, so
                        // it is treated as the ID of the account that already holds the address,
                        // with 0 or less meaning none. For example, a result of 57 for user 12
                        // leads to message-96, while a result of 12 or 0 lets the flow continue.
                        int count_xia = accm_xia.CheckMailTo(user_mail_xia);
                        if (Account.LoginUser.ID != count_xia && count_xia > 0)
                        {
                            // Any pending "email_up" value is deleted too, before the redirect.
                            XY.CookieDelete("email_up");
                            contxt.Response.Redirect("/message-96.html");
                            return;
                        }
                        // URL-encoding keeps characters such as "@" and "+" intact in the cookie.
                        // mail_agin decodes the value before comparing.
                        contxt.Response.Cookies["email"].Value = HttpUtility.UrlEncode(user_mail_xia);
                        contxt.Response.Redirect("/user/email_agin.html");
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-73.html");
                    }
                    break;
                case "mail_agin":
                    // Confirmation step: the retyped address must equal the one stored in the
                    // "email" cookie, which must therefore exist. Despite its name, oldemailhash
                    // holds the decoded address itself.
                    string new_user_email = form_data["new_user_mail"];
                    string oldemailhash = HttpUtility.UrlDecode(contxt.Request.Cookies["email"].Value.ToString());
                    if (new_user_email == oldemailhash)
                    {
                        // Calls the same link creation method as mail_up_agin.
                        new User().GetCreateLink_new(contxt);
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-74.html");
                    }

                    break;
                // Before changing a bound address, the user must retype the current one. It is
                // compared with the Email of the logged-in user's role record, and message-76
                // follows when no record exists.
                case "mail_yanzheng":
                    string old_user_email = form_data["user_mail_old"];
                    com.ixvavia.business.View.Account.Account acc = new com.ixvavia.business.View.Account.Account();
                    xy_rol roles_old = acc.GetRoleByUserid(Account.LoginUser.ID.ToString());
                    if (roles_old != null)
                    {
                        if (old_user_email == roles_old.Email)
                        {
                            new User().GetCreateLink_OldEmail(contxt);
                        }
                        else
                        {
                            contxt.Response.Redirect("/message-75.html");
                        }
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-76.html");
                    }

                    break;
                // The new address is stored in the "email_up" cookie, and mail_up_agin confirms it
                // on the next page. An empty value goes to message-77.
                case "mail_up_new":
                    string user_mail_xin = form_data["user_mail"];
                    if (user_mail_xin != "")
                    {
                        contxt.Response.Cookies["email_up"].Value = HttpUtility.UrlEncode(user_mail_xin);
                        contxt.Response.Redirect("/user/emailup_agin.html");
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-77.html");
                    }
                    break;
                case "mail_up_agin":
                    string new_user_email_up = form_data["new_user_mail"];
                    // Requires the "email_up" cookie from mail_up_new. On a match this calls
                    // GetCreateLink_new, the same method mail_agin uses.
                    string newemailhash = HttpUtility.UrlDecode(contxt.Request.Cookies["email_up"].Value.ToString());
                    if (newemailhash == new_user_email_up)
                    {
                        new User().GetCreateLink_new(contxt);
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-78.html");
                    }
                    break;

                case "mail":
                    new User().GetCreateLink(contxt);
                    break;
                #endregion
                #region 安全中心
                #region 设置安全密码
                case "protectpassword":
                    // passwordprotect11 below calls this same ProtectPassword method.
                    new User().ProtectPassword(contxt);
                    break;
                #endregion
                #region 密码保护
                case "passwordprotect":
                    User ac = new User();
                    xy_rol passroles = ac.GetRoleByUserid(Account.LoginUser.ID.ToString());
                    // Questions may be set only while at least one of the three stored answers is
                    // empty. Once all three are filled, message-61 follows, and changes have to go
                    // through protectpassword_update instead.
                    if (passroles.sy_Value2 == "" || passroles.sy_Value == "" || passroles.sy_Value1 == "")
                    {
                        new User().AddProtectPassword(contxt);
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-61.html");
                    }
                    break;
                case "protectpassword_agin":
                    // Confirmation step for setting questions. Six URL-decoded cookies, key1_pass
                    // through value3_pass, hold the earlier entry and must already exist. All six
                    // must match the retyped values before AddProtectPassword runs; otherwise
                    // message-62 follows.
                    string type_key1 = HttpUtility.UrlDecode(contxt.Request.Cookies["key1_pass"].Value.ToString());
                    string type_value1 = HttpUtility.UrlDecode(contxt.Request.Cookies["value1_pass"].Value.ToString());
                    string type_key2 = HttpUtility.UrlDecode(contxt.Request.Cookies["key2_pass"].Value.ToString());
                    string type_value2 = HttpUtility.UrlDecode(contxt.Request.Cookies["value2_pass"].Value.ToString());
                    string type_key3 = HttpUtility.UrlDecode(contxt.Request.Cookies["key3_pass"].Value.ToString());
                    string type_value3 = HttpUtility.UrlDecode(contxt.Request.Cookies["value3_pass"].Value.ToString());
                    // Field pairs find_qus/newpwd, find_qus1/newpwd1 and find_qus2/newpwd2
                    // correspond to the first, second and third cookie pairs.
                    string find_qus_new1 = contxt.Request.Params["find_qus"];
                    string newpwd_new1 = contxt.Request.Params["newpwd"];
                    string find_qus_new2 = contxt.Request.Params["find_qus1"];
                    string newpwd_new2 = contxt.Request.Params["newpwd1"];
                    string find_qus_new3 = contxt.Request.Params["find_qus2"];
                    string newpwd_new3 = contxt.Request.Params["newpwd2"];
                    if (type_key1 == find_qus_new1 && type_value1 == newpwd_new1 && type_key2 == find_qus_new2 && type_value2 == newpwd_new2 && type_key3 == find_qus_new3 && type_value3 == newpwd_new3)
                    {
                        new User().AddProtectPassword(contxt);
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-62.html");
                    }
                    break;
                #endregion
                #region 修改安全密码
                case "protectpassword_update":
                    // First of three update steps: the user proves they know the current questions
                    // and answers. The fields find_qus_old/newpwd_old, find_qus_old1/newpwd_old1
                    // and find_qus_old2/newpwd_old2 map to the first, second and third stored
                    // pairs.
                    string find_qus_old1 = contxt.Request.Params["find_qus_old"];
                    string newpwd_old1 = contxt.Request.Params["newpwd_old"];
                    string find_qus_old2 = contxt.Request.Params["find_qus_old1"];
                    string newpwd_old2 = contxt.Request.Params["newpwd_old1"];
                    string find_qus_old3 = contxt.Request.Params["find_qus_old2"];
                    string newpwd_old3 = contxt.Request.Params["newpwd_old2"];
                    User acc1 = new User();
                    xy_rol roles_old12 = acc1.GetRoleByUserid(Account.LoginUser.ID.ToString());
                    // An update needs all six stored values to be non-empty; otherwise message-64
                    // follows.
                    if (roles_old12.sy_Key != "" && roles_old12.sy_Key1 != "" && roles_old12.sy_Key2 != "" && roles_old12.sy_Value != "" && roles_old12.sy_Value1 != "" && roles_old12.sy_Value2 != "")
                    {
                        if (roles_old12.sy_Key == find_qus_old1 && roles_old12.sy_Value == newpwd_old1 && roles_old12.sy_Key1 == find_qus_old2 && roles_old12.sy_Value1 == newpwd_old2 && roles_old12.sy_Key2 == find_qus_old3 && roles_old12.sy_Value2 == newpwd_old3)
                        {
                            // The marker holds the user ID as a string. protectpassword_update_new
                            // and protectpassword_update_agin both check it, so those steps only
                            // pass after this one succeeds for the same logged-in user in the same
                            // session.
                            contxt.Session["passprotectup_verified"] = Account.LoginUser.ID.ToString();
                            contxt.Response.Redirect("/user/passwordprotectup_new.html");
                        }
                        else
                        {
                            contxt.Response.Redirect("/message-63.html");
                        }
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-64.html");
                    }
                    break;
                case "protectpassword_update_new":
                    // Second step. It reuses the "old" field names from the first step, but these
                    // values are the new questions and answers, and they are only held in session
                    // until the agin step confirms them.
                    string find_qus_old11 = contxt.Request.Params["find_qus_old"];
                    string newpwd_old11 = contxt.Request.Params["newpwd_old"];
                    string find_qus_old21 = contxt.Request.Params["find_qus_old1"];
                    string newpwd_old21 = contxt.Request.Params["newpwd_old1"];
                    string find_qus_old31 = contxt.Request.Params["find_qus_old2"];
                    string newpwd_old31 = contxt.Request.Params["newpwd_old2"];
                    // string.Equals(object) is true only when the session value is a string with
                    // the same text. A missing marker, or one stored for another user ID, sends
                    // the client to message-63.
                    if (!Account.LoginUser.ID.ToString().Equals(contxt.Session["passprotectup_verified"]))
                    {
                        contxt.Response.Redirect("/message-63.html");
                        return;
                    }
                    // The array order is question 1, answer 1, question 2, answer 2, question 3,
                    // answer 3; protectpassword_update_agin reads indexes 0 to 5 in that same
                    // order.
                    contxt.Session["passprotectup"] = new string[] { find_qus_old11, newpwd_old11, find_qus_old21, newpwd_old21, find_qus_old31, newpwd_old31 };
                    contxt.Response.Redirect("/user/passwordprotectup_agin.html");
                    break;
                case "tg_neifa":
                    //推广补偿
                    string rtcode = new tg_Manage().Compensation(contxt);
                    contxt.Response.Write(rtcode);
                    break;
                case "protectpassword_update_agin":

                    // Third step. Both session entries must be present and the marker must match
                    // the logged-in user; otherwise message-65 follows.
                    string[] saved_up = contxt.Session["passprotectup"] as string[];
                    if (saved_up == null || !Account.LoginUser.ID.ToString().Equals(contxt.Session["passprotectup_verified"]))
                    {
                        contxt.Response.Redirect("/message-65.html");
                        return;
                    }
                    string type_key11 = saved_up[0];
                    string type_value11 = saved_up[1];
                    string type_key21 = saved_up[2];
                    string type_value21 = saved_up[3];
                    string type_key31 = saved_up[4];
                    string type_value31 = saved_up[5];
                    // The retyped values use the same find_qus/newpwd field names as
                    // protectpassword_agin, and all six must equal the saved array.
                    string find_qus_new11 = contxt.Request.Params["find_qus"];
                    string newpwd_new11 = contxt.Request.Params["newpwd"];
                    string find_qus_new21 = contxt.Request.Params["find_qus1"];
                    string newpwd_new21 = contxt.Request.Params["newpwd1"];
                    string find_qus_new31 = contxt.Request.Params["find_qus2"];
                    string newpwd_new31 = contxt.Request.Params["newpwd2"];
                    if (type_key11 == find_qus_new11 && type_value11 == newpwd_new11 && type_key21 == find_qus_new21 && type_value21 == newpwd_new21 && type_key31 == find_qus_new31 && type_value31 == newpwd_new31)
                    {
                        // Both session entries are removed before the update. Repeating the
                        // confirmation afterwards fails the guard and lands on message-65, so a
                        // new change has to start again from protectpassword_update.
                        contxt.Session.Remove("passprotectup");
                        contxt.Session.Remove("passprotectup_verified");
                        new User().UpdateProtectPassword(contxt);
                    }
                    else
                    {
                        contxt.Response.Redirect("/message-65.html");
                    }

                    break;
                case "passwordprotect11":
                    new User().ProtectPassword(contxt);
                    break;
                #endregion
                #endregion
                #region 论坛发帖
                case "bbs_fatie":
                    // The forum cases pass the files collection. bbs_fatie, bbs_bianji,
                    // bbs_bianjiht, bbs_delAll, bbs_jczdAll, bbs_tjAll and bbs_jctjAll write "200"
                    // once their call returns; only bbs_huitie and bbs_zdAll look at a returned
                    // string.
                    new ft().Add(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region BBS回帖
                case "bbs_huitie":
                    string json1 = new ht().Add(files);
                    // The returned string is written as-is whether or not it is "200", so the
                    // caller sees the handler's own result text.
                    if (json1 == "200")
                    {
                        contxt.Response.Write("200");
                    }
                    else
                    {
                        contxt.Response.Write(json1);
                    }
                    break;
                #endregion
                #region BBS帖子编辑
                case "bbs_bianji":
                    new ft().update(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region BBS帖子编辑ht
                case "bbs_bianjiht":
                    new ht().update(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region BBS帖子置顶实现
                case "bbs_zdAll":
                    string permissions = new ft().zdAll(files);
                    // Only "-1" redirects to message-56. Any other return value, not just a
                    // specific success code, writes "200".
                    if (permissions == "-1")
                    {
                        contxt.Response.Redirect("/message-56.html");
                        return;
                    }
                    else
                    {
                        contxt.Response.Write("200");
                    }
                    break;
                #endregion
                #region BBS帖子删除实现
                case "bbs_delAll":
                    new ft().deleteAll(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region BBS帖子精彩置顶实现
                case "bbs_jczdAll":
                    new ft().jczdAll(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region BBS帖子推荐实现
                case "bbs_tjAll":
                    new ft().TJAll(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region BBS帖子精彩推荐实现
                case "bbs_jctjAll":
                    new ft().JCTJAll(files);
                    contxt.Response.Write("200");
                    break;
                #endregion
                #region 手机验证
                case "phonevalidation":
                    // The mobile number and real name come from the form fields in files, and the
                    // returned string is written unchanged.
                    string rtcode1 = new SMS_Manage().PostValtate(files["uMobile_Card"], files["uMobile_RealName"]);

                    if (rtcode1 == "200")
                    {
                        contxt.Response.Write("200");
                        // Returning here skips the Response.End call at the end of the method.
                        return;
                    }
                    else
                    {
                        contxt.Response.Write(rtcode1);
                    }
                    break;
                case "phonevalidation_ag":
                    // The session entry under this hashed key is removed before the check, so an
                    // earlier value is gone even if the check then fails.
                    contxt.Session.Remove(XY.MD5("cx1058987xc455x7c7455xc78xc45"));
                    string rtcode2 = new SMS_Manage().PostValtate2(files["uMobile_Card"], files["uMobile_RealName"]);

                    if (rtcode2 == "200")
                    {

                        // Application state is shared by every user, so this key mixes in the
                        // logged-in user's ID to keep a separate entry per user. The entry is set
                        // only when the result is "200" and is not cleared here when a later check
                        // fails.
                        contxt.Application[XY.MD5("cx1058987xc455x7c7455xc78xc45" + Account.LoginUser.ID)] = "3310101";
                    }
                    contxt.Response.Write(rtcode2);
                    break;
                case "phonevalidation_ag2":
                    // Whatever PostValtate20 returns is written, with no branch on its value.
                    string rtcode3 = new SMS_Manage().PostValtate20(files["uMobile_Card"], files["uMobile_RealName"]);
                    {
                        contxt.Response.Write(rtcode3);
                    }
                    break;
                #endregion
                default:
                    // Any posttype not listed above, including a missing one, gets this fixed
                    // text.
                    contxt.Response.Write("command error");
                    break;


            }

            // Response.End flushes the body and stops the request. In classic ASP.NET it does this
            // by aborting the thread, so any code placed after this call would not run.
            contxt.Response.End();
        }
    }
}
