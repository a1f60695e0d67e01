/*
 * Completes a QQ OAuth sign-in. It checks the returned state against a cookie, exchanges the code
 * for an access token, then fetches the user's openid and profile. These three HTTP calls are
 * built by QQ_login, read with XY.GetUrlByStream and parsed with XY.JToObject. An unknown openid
 * gets a new local account, with rows in several tables keyed by the inserted user id, and is
 * logged in; a known openid is simply logged in. A state mismatch, a failure at the token or
 * openid step, or any exception returns false.
 */
using com.ixvavia.database;
using com.ixvavia.model;
using System;
using System.Linq;

namespace com.ixvavia.business.oauth
{
    public class QQCallBack
    {
        /// <summary>
        /// Returns true as soon as an openid and profile are parsed, whether a new account was
        /// created or an existing one logged in; every exception is caught and logged and yields
        /// false.
        /// </summary>
        public bool CakkBack(string code)
        {
            // The query-string state must equal the cookie value; an empty or missing cookie is
            // rejected first, so a missing query value cannot match a missing cookie.
            string state = XY.Cookie("qq_login_state");
            if (string.IsNullOrEmpty(state) || state != System.Web.HttpContext.Current.Request.QueryString["state"])
                return false;
            com.ixvavia.database.Account ac = new com.ixvavia.database.Account();
            score sc = new score();
            try
            {
                QQ_login qq = new QQ_login();
                string url = qq.CreateTokenUrl(code);
                string tokenresult = XY.GetUrlByStream(url, "utf-8");
                // The token reply is form-encoded text, and any reply not starting with
                // "access_token" is treated as a token error.
                if (tokenresult.StartsWith("access_token"))
                {
                    // Builds JSON from the pairs, e.g. "access_token=abc&expires_in=10" gives
                    // {"access_token":"abc","expires_in":"10",} and then the trailing comma is
                    // cut; a pair with no value has no second element and throws, ending in the
                    // catch.
                    string jsontoken = "{";
                    string[] result = tokenresult.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in result)
                    {
                        string[] resultItem = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        jsontoken += "\"" + resultItem[0] + "\":\"" + resultItem[1] + "\",";
                    }
                    jsontoken = jsontoken.Substring(0, jsontoken.Length - 1);
                    jsontoken += "}";
                    QQ_login.AccessToken jtoken = XY.JToObject<QQ_login.AccessToken>(jsontoken);

                    string openidurl = qq.CreateOpenIdUrl(jtoken.access_token);
                    string openidResult = XY.GetUrlByStream(openidurl, "utf-8");
                    // The openid reply is wrapped as callback( ... ); and the next line strips
                    // spaces, pre tags, the word callback, brackets and semicolons to leave bare
                    // JSON.
                    if (openidResult.Contains("callback"))
                    {
                        openidResult = openidResult.Replace(" ", "").Replace("<pre>", "").Replace("</pre>", "").Replace("callback", "").Replace("(", "").Replace(")", "").Replace(";", "");
                        QQ_login.UserOpenID openid = XY.JToObject<QQ_login.UserOpenID>(openidResult);

                        string userInfoUrl = qq.get_user_info(jtoken.access_token, openid.openid);
                        string userInfoResult = XY.GetUrlByStream(userInfoUrl, "utf-8");
                        QQ_login.QzongUser user = XY.JToObject<QQ_login.QzongUser>(userInfoResult);

                        // The openid is used as the local account name, and its MD5 hash as the
                        // stored password.
                        if (ac.GetUserByAccount(openid.openid) == null)
                        {
                            // Group and State set here are overwritten on the next two lines, with
                            // Group ending as the guest group.
                            xy_users model = new xy_users { Group = -1, Account = openid.openid, isdelete = false, Name = user.nickname, Password = XY.MD5(openid.openid), State = 200 };
                            model.State = 200;
                            model.Group = new com.ixvavia.business.View.Account.GroupManage().GetGuestGroup();
                            // Add returns the new user's row id, which is cast to int as the
                            // UserId/uid of each dependent row below; when the row id is not
                            // positive, no dependent rows are written and the method still returns
                            // true.
                            long row = ac.Add<xy_users>(model);
                            if (row > 0)
                            {
                                xy_user_fields fileds = new xy_user_fields
                                {
                                    UserId = (int)row,
                                    Address = "",
                                    AppendAccount = "QQlogin",
                                    AppendIp = XY.ClientIp,
                                    AppendTime = XY.NowTime,
                                    Birthday = new DateTime(2000, 1, 1),
                                    Email = "",
                                    Gender = "男",
                                    IdCard = "",
                                    Job = "",
                                    LastIp = XY.ClientIp,
                                    LastTime = new DateTime(2000, 1, 1),
                                    Mobile = "",
                                    MSN = "",
                                    Phone = "",
                                    QQ = "",
                                    RealName = "",
                                    WebSite = "",
                                    YY = ""
                                };
                                // Copies the default avatar to a file named after the row id, e.g.
                                // row 42 gives /upload/userface/user_face42.jpg.
                                string path = XY.CopyFle("/misc/user_face.jpg", "/upload/userface/user_face" + row + ".jpg");
                                ac.Add<xy_user_fields>(fileds);
                                Log.Debug("数据以入库" + row);
                                xy_rol rol = new xy_rol
                                {
                                    CheckMail = false,
                                    Email = "",
                                    firstlogin = 0,
                                    isrealname = false,
                                    logintime = DateTime.Now,
                                    realCount = 0,
                                    SignIn = 0,
                                    SignInCount = 0,
                                    SignInDate = DateTime.Now,
                                    uid = (int)row,
                                    sy_Run = false,
                                    sy_Value1 = "",
                                    sy_Key1 = "",
                                    sy_Key2 = "",
                                    sy_Value2 = "",
                                    sy_Key = "",
                                    sy_Value = ""
                                };
                                ac.Add<xy_rol>(rol);
                                xy_live live = new xy_live() { UserId = row, Live = 0, Score = new decimal(0) };
                                ac.Add<xy_live>(live);
                                // Logs in with the openid as both account and password, matching
                                // the account just stored.
                                new com.ixvavia.business.View.Account.Account().Login(openid.openid, openid.openid, true);
                            }
                        }
                        else
                        {
                            // Existing users skip creation and log in the same way.
                            Log.Debug("数据以存在");
                            new com.ixvavia.business.View.Account.Account().Login(openid.openid, openid.openid, true);
                        }
                        return true;
                    }

                    // Reached only when the openid reply lacks "callback", after which the method
                    // returns false.
                    Log.Debug("获取OPENID错误");
                }
                else
                {
                    Log.Debug("获取Token错误");
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Debug("获取QQ登录错误" + ex.Message);
                return false;
            }
        }
    }
}
