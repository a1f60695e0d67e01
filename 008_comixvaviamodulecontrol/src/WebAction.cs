/*
 * Routes one posted request to an account, login, password-recovery, security-question,
 * email-change, forum or phone-validation routine, chosen by its "posttype" parameter. Action
 * first resets the response to UTF-8 and reads the request through sdk.Form. It then either hands
 * the whole HttpContext to a business object or answers directly with "200", a localized message
 * from Lng.Lang, or a redirect to a static message page. Several flows span two requests: the
 * first step stores the submitted values in cookies, session state or application state and
 * redirects to a confirmation page, and the second step compares what is posted again with what
 * was stored.
 */
using com.ixvavia.business;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.BBS;
using com.ixvavia.business.View.Sociaty;
using com.ixvavia.common;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Specialized;
using System.Web;
using UserLogin = com.ixvavia.common.Enums.UserLogin;

namespace com.ixvavia.modulecontrol
{
	/// <summary>
	/// Has no fields; each call builds its own business objects, so nothing carries over between
	/// requests except what is kept in cookies, session or application state.
	/// </summary>
	public class WebAction
	{
		/// <summary>
		/// Writes exactly one reply per request and ends it. An ASP.NET Response.Redirect(url) ends
		/// the response itself, so code after a redirect in any case does not run.
		/// </summary>
		public void Action(HttpContext contxt)
		{
			// Clear drops anything already buffered so the body holds only what this dispatch
			// writes. UTF-8 is set for both body and headers so the Chinese literals and localized
			// messages reach the client intact. TrySkipIisCustomErrors keeps IIS from replacing
			// this handler's body with its own error page.
			contxt.Response.Clear();
			contxt.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
			contxt.Response.HeaderEncoding = System.Text.Encoding.GetEncoding("UTF-8");
			contxt.Response.Charset = "UTF-8";
			contxt.Response.TrySkipIisCustomErrors = true;
			// param combines query string, form, cookies and server variables (Request.Params),
			// while coll holds only the posted form; the forum and phone cases read coll, so their
			// values must come in the form body. Both collections go through sdk.Form first.
			NameValueCollection param = sdk.Form(contxt.Request.Params);
			NameValueCollection coll = sdk.Form(contxt.Request.Form);
			// A missing posttype gives null, which matches no case and ends in "command error".
			string key = param["posttype"];
			switch (key)
			{
			case "spreadusersetup":
			{
				new com.ixvavia.business.View.Sociaty.Spread().Edits(contxt);
				break;
			}
			case "tg_spreadusersetup":
			{
				// Registration from param runs before the tg_Spread edit in the same request, so
				// the edit sees the newly registered user.
				new User().Register(param, contxt);
				new com.ixvavia.business.View.Sociaty.tg_Spread().Edits(contxt);
				break;
			}
			case "ApplyMoney":
			{
				new com.ixvavia.business.View.Sociaty.SpreadUserDeil().Apply(contxt);
				break;
			}
			case "tgApplyMoney":
			{
				new com.ixvavia.business.View.Sociaty.tg_SpreadUserDeil().Apply(contxt);
				break;
			}
			case "ch":
			{
				// Does nothing, so the client gets an empty body once Response.End runs.
				break;
			}
			case "addedit":
			{
				new com.ixvavia.business.sendaddress().Edits(param, contxt);
				break;
			}
			case "add":
			{
				new com.ixvavia.business.sendaddress().add(param, contxt);
				break;
			}
			case "pan":
			{
				new User().userchaxun(param, contxt);
				break;
			}
			case "recman":
			{
				new User().checkRecMan(param, contxt);
				break;
			}
			case "reg":
			{
				new User().Register(param, contxt);
				break;
			}
			case "user_login":
			{
				// IpCanLogin answers "200" when login may go ahead; any other string is sent back
				// as the error text. The break leaves the whole case, so Login is never attempted.
				string Iphave = SystemSecurity.IpCanLogin(param["username"]);
				if (Iphave != "200")
				{
					contxt.Response.Write(Iphave);
					break;
				}
				// Each login outcome maps to its own message key from MSG-0134 to MSG-0139; any
				// other value gets MSG-0140.
				switch (new User().Login(param["username"], param["password"], true))
				{
				case UserLogin.Success:
				{
					// Depends on Login having just filled Account.LoginUser; the full user row is
					// loaded again by that account to get its ID.
					xy_users webUser = new User().GetUserByAccount(Account.LoginUser.Account);
					// The login reward is added only when GiveUserScore returns true.
					bool x = new User().GiveUserScore(webUser.ID);
					if (x)
					{
						decimal Loginexp = new decimal(0);
						decimal logincash = new decimal(0);
						// Both settings go through decimal.Parse, so a missing or non-numeric
						// setting throws here. The experience value is then cast to int, which
						// truncates: a setting of "5.9" gives 5.
						Loginexp = decimal.Parse(app.Setting("sysexp_login"));
						logincash = decimal.Parse(app.Setting("mall_login"));
						// The cash amount goes in before the experience amount, unlike the order
						// of the two settings read above.
						new VIP().UserAddExp(webUser.ID, logincash, (int)Loginexp, "每天登录增加");
					}
					// The literal "200" is the success signal; the failure branches send readable
					// text instead.
					contxt.Response.Write("200");
					break;
				}
				case UserLogin.Lock:
					contxt.Response.Write(Lng.Lang("MSG-0134"));
					break;
				case UserLogin.No:
					contxt.Response.Write(Lng.Lang("MSG-0135"));
					break;
				case UserLogin.Error:
					contxt.Response.Write(Lng.Lang("MSG-0136"));
					break;
				case UserLogin.NotMail:
					contxt.Response.Write(Lng.Lang("MSG-0137"));
					break;
				case UserLogin.Del:
					contxt.Response.Write(Lng.Lang("MSG-0138"));
					break;
				case UserLogin.OverTime:
					contxt.Response.Write(Lng.Lang("MSG-0139"));
					break;
				default:
					contxt.Response.Write(Lng.Lang("MSG-0140"));
					break;
				}
				break;
			}
			case "cpx_login":
			{
				// Same IP check and login mapping as user_login. On success it also requires a
				// recharge account for the username.
				string Iphave = SystemSecurity.IpCanLogin(param["username"]);
				if (Iphave != "200")
				{
					contxt.Response.Write(Iphave);
					break;
				}
				switch (new User().Login(param["username"], param["password"], true))
				{
				case UserLogin.Success:
				{
					xy_users webUser = new User().GetUserByAccount(Account.LoginUser.Account);
					bool x = new User().GiveUserScore(webUser.ID);
					if (x)
					{
						decimal Loginexp = new decimal(0);
						decimal logincash = new decimal(0);
						Loginexp = decimal.Parse(app.Setting("sysexp_login"));
						logincash = decimal.Parse(app.Setting("mall_login"));
						new VIP().UserAddExp(webUser.ID, logincash, (int)Loginexp, "每天登录增加");
					}
					// Runs after Login and the reward, so a username with no recharge account has
					// still gone through both before the redirect to message-12.
					xy_Recharge_Bl bldata = new com.ixvavia.business.View.Sociaty.Recharge_Bl().GetRechargeAccount(param["username"]);
					if (bldata == null)
					{
						contxt.Response.Redirect("/message-12.html");
						return;
					}
					contxt.Response.Write("200");
					break;
				}
				case UserLogin.Lock:
					contxt.Response.Write(Lng.Lang("MSG-0134"));
					break;
				case UserLogin.No:
					contxt.Response.Write(Lng.Lang("MSG-0135"));
					break;
				case UserLogin.Error:
					contxt.Response.Write(Lng.Lang("MSG-0136"));
					break;
				case UserLogin.NotMail:
					contxt.Response.Write(Lng.Lang("MSG-0137"));
					break;
				case UserLogin.Del:
					contxt.Response.Write(Lng.Lang("MSG-0138"));
					break;
				case UserLogin.OverTime:
					contxt.Response.Write(Lng.Lang("MSG-0139"));
					break;
				default:
					contxt.Response.Write(Lng.Lang("MSG-0140"));
					break;
				}
				break;
			}
			case "tg_login":
			{
				// This case skips the IpCanLogin check that user_login, cpx_login, shopIndex_login
				// and other_login perform.
				switch (new User().Login(param["username"], param["password"], true))
				{
				case UserLogin.Success:
				{
					xy_users webUser = new User().GetUserByAccount(Account.LoginUser.Account);
					bool x = new User().GiveUserScore(webUser.ID);
					if (x)
					{
						decimal Loginexp = new decimal(0);
						decimal logincash = new decimal(0);
						Loginexp = decimal.Parse(app.Setting("sysexp_login"));
						logincash = decimal.Parse(app.Setting("mall_login"));
						new VIP().UserAddExp(webUser.ID, logincash, (int)Loginexp, "每天登录增加");
					}
					// A missing tg recharge record gets a plain-text refusal rather than a
					// redirect, and the return skips Response.End.
					com.ixvavia.model.tg_Recharge_Bl bldata = new com.ixvavia.business.View.Sociaty.tg_Recharge_Bl().GetRechargeAccount(param["username"]);
					if (bldata == null)
					{
						contxt.Response.Write("登陆帐户已经停用或者已删除！");
						return;
					}
					contxt.Response.Write("200");
					break;
				}
				case UserLogin.Lock:
					contxt.Response.Write(Lng.Lang("MSG-0134"));
					break;
				case UserLogin.No:
					contxt.Response.Write(Lng.Lang("MSG-0135"));
					break;
				case UserLogin.Error:
					contxt.Response.Write(Lng.Lang("MSG-0136"));
					break;
				case UserLogin.NotMail:
					contxt.Response.Write(Lng.Lang("MSG-0137"));
					break;
				case UserLogin.Del:
					contxt.Response.Write(Lng.Lang("MSG-0138"));
					break;
				case UserLogin.OverTime:
					contxt.Response.Write(Lng.Lang("MSG-0139"));
					break;
				default:
					contxt.Response.Write(Lng.Lang("MSG-0140"));
					break;
				}
				break;
			}
			case "shopIndex_login":
			{
				// Form-style login: every known outcome is a redirect to its own message page and
				// no login reward is given; only an unknown outcome writes MSG-0140.
				string Iphave = SystemSecurity.IpCanLogin(param["username"]);
				if (Iphave != "200")
				{
					contxt.Response.Write(Iphave);
					break;
				}
				switch (new User().Login(param["username"], param["password"], true))
				{
				case UserLogin.Success:
					contxt.Response.Redirect("/shop/index.html");
					break;
				case UserLogin.Lock:
					contxt.Response.Redirect("/message-51.html");
					break;
				case UserLogin.No:
					contxt.Response.Redirect("/message-50.html");
					break;
				case UserLogin.Error:
					contxt.Response.Redirect("/message-52.html");
					break;
				case UserLogin.NotMail:
					contxt.Response.Redirect("/message-53.html");
					break;
				case UserLogin.Del:
					contxt.Response.Redirect("/message-54.html");
					break;
				case UserLogin.OverTime:
					contxt.Response.Redirect("/message-55.html");
					break;
				default:
					contxt.Response.Write(Lng.Lang("MSG-0140"));
					break;
				}
				break;
			}
			case "other_login":
			{
				string Iphave = SystemSecurity.IpCanLogin(param["username"]);
				if (Iphave != "200")
				{
					contxt.Response.Write(Iphave);
					break;
				}
				// Gives the same daily reward as user_login but redirects to message-16 on success
				// instead of writing "200".
				switch (new User().Login(param["username"], param["password"], true))
				{
				case UserLogin.Success:
				{
					xy_users webUser = new User().GetUserByAccount(Account.LoginUser.Account);
					bool x = new User().GiveUserScore(webUser.ID);
					if (x)
					{
						decimal Loginexp = new decimal(0);
						decimal logincash = new decimal(0);
						Loginexp = decimal.Parse(app.Setting("sysexp_login"));
						logincash = decimal.Parse(app.Setting("mall_login"));
						new VIP().UserAddExp(webUser.ID, logincash, (int)Loginexp, "每天登录增加");
					}
					contxt.Response.Redirect("/message-16.html");
					break;
				}
				case UserLogin.Lock:
					contxt.Response.Write(Lng.Lang("MSG-0134"));
					break;
				case UserLogin.No:
					contxt.Response.Write(Lng.Lang("MSG-0135"));
					break;
				case UserLogin.Error:
					contxt.Response.Write(Lng.Lang("MSG-0136"));
					break;
				case UserLogin.NotMail:
					contxt.Response.Write(Lng.Lang("MSG-0137"));
					break;
				case UserLogin.Del:
					contxt.Response.Write(Lng.Lang("MSG-0138"));
					break;
				case UserLogin.OverTime:
					contxt.Response.Write(Lng.Lang("MSG-0139"));
					break;
				default:
					contxt.Response.Write(Lng.Lang("MSG-0140"));
					break;
				}
				break;
			}
			case "shop_login":
			{
				// No IP check and no reward; success redirects to message-14 and failures write
				// the localized text.
				switch (new User().Login(param["username"], param["password"], true))
				{
				case UserLogin.Success:
					contxt.Response.Redirect("/message-14.html");
					break;
				case UserLogin.Lock:
					contxt.Response.Write(Lng.Lang("MSG-0134"));
					break;
				case UserLogin.No:
					contxt.Response.Write(Lng.Lang("MSG-0135"));
					break;
				case UserLogin.Error:
					contxt.Response.Write(Lng.Lang("MSG-0136"));
					break;
				case UserLogin.NotMail:
					contxt.Response.Write(Lng.Lang("MSG-0137"));
					break;
				case UserLogin.Del:
					contxt.Response.Write(Lng.Lang("MSG-0138"));
					break;
				case UserLogin.OverTime:
					contxt.Response.Write(Lng.Lang("MSG-0139"));
					break;
				default:
					contxt.Response.Write(Lng.Lang("MSG-0140"));
					break;
				}
				break;
			}
			case "cnpassword":
			{
				// This case and cnpassword, document, find_pwd1 and realname pass the whole
				// context to a User method, which reads the request and writes the reply.
				new User().PasswordChange(contxt);
				break;
			}
			case "xiugaipassword":
			{
				break;
			}
			case "document":
			{
				new User().WebDocumentChange(contxt);
				break;
			}
			case "looking":
			{
				// Answers with a fixed string and does no work.
				contxt.Response.Write("找回密码");
				break;
			}
			case "find_pwd1":
			{
				new User().FindPassword(contxt);
				break;
			}
			case "findpass":
			{
				// First step of password recovery. The username is saved in a one-day "findpass"
				// cookie that find_pwd_email and find_pwd_question read later.
				string findtype = param["findtype"];
				string username = param["username"];
				HttpCookie cook = new HttpCookie("findpass");
				cook.Expires = System.DateTime.Now.AddDays(1.0);
				cook.Values.Add("username", username);
				// The cookie is written before the user lookup, so it is set even for an unknown
				// name that then goes to message-68.
				contxt.Response.AppendCookie(cook);
				xy_users user = new User().GetUserByAccount(username);
				if (user != null)
				{
					// Only the exact value "email" picks email recovery; any other findtype,
					// including none, goes to the security-question page.
					if (findtype == "email")
					{
						xy_user_fields webuserfields = new User().GetUserFieldById(user.ID);
						// Email recovery is offered only when the user's field row exists and its
						// Email is not the empty string; otherwise message-67.
						if (webuserfields != null && webuserfields.Email != "")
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
						xy_rol webrol = new User().GetRoleByUserid(user.ID.ToString());
						// The question route needs a role row whose first question key is not
						// empty.
						if (webrol != null && webrol.sy_Key != "")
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
			}
			case "find_pwd_email":
			{
				string Email = param["Email"];
				// The username comes from the findpass cookie set by the findpass case, not from
				// this post, so that step must come first in the same browser.
				string username = contxt.Request.Cookies["findpass"]["username"].ToString();
				xy_users user = new User().GetUserByAccount(username);
				if (user != null)
				{
					xy_user_fields fields = new User().GetUserFieldById(user.ID);
					if (fields != null)
					{
						// Plain string equality, so the address must match the stored one exactly,
						// including case.
						if (Email == fields.Email)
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
			}
			case "find_pwd_question":
			{
				string Question01 = param["find_qus1"];
				string Answer01 = param["find_answer1"];
				string Question02 = param["find_qus2"];
				string Answer02 = param["find_answer2"];
				string Question03 = param["find_qus3"];
				string Answer03 = param["find_answer3"];
				string username = contxt.Request.Cookies["findpass"]["username"].ToString();
				xy_users user = new User().GetUserByAccount(username);
				if (user != null)
				{
					xy_rol role = new User().GetRoleByUserid(user.ID.ToString());
					// All six question/answer pairs must match the role row exactly; C# string ==
					// is an ordinal, case-sensitive comparison.
					if (role.sy_Key == Question01 && role.sy_Value == Answer01 && role.sy_Key1 == Question02 && role.sy_Value1 == Answer02 && role.sy_Key2 == Question03 && role.sy_Value2 == Answer03)
					{
						new User().FindPassword_Qustion(contxt, username);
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
			}
			case "realname":
			{
				new User().realname(param, contxt);
				break;
			}
			case "checkmail_mail":
			{
				new User().WebUpdateEmail(contxt);
				break;
			}
			case "mail_xia":
			{
				// Reads user_mail straight from Request.Params rather than from the sdk.Form copy.
				string email = contxt.Request.Params["user_mail"];
				if (email != "")
				{
					// CheckMailTo returns a user id for the address. A positive id that is not the
					// logged-in user's means another account already holds it, so the email_up
					// cookie is deleted and message-96 shown.
					int Id = new com.ixvavia.business.View.Account.Account().CheckMailTo(email);
					if (Account.LoginUser.ID != Id && Id > 0)
					{
						XY.CookieDelete("email_up");
						contxt.Response.Redirect("/message-96.html");
						return;
					}
					// The new address travels URL-encoded in the "email" cookie to mail_agin,
					// which decodes it and compares it with the second entry.
					contxt.Response.Cookies["email"].Value = HttpUtility.UrlEncode(email);
					contxt.Response.Redirect("/user/email_agin.html");
				}
				else
				{
					contxt.Response.Redirect("/message-73.html");
				}
				break;
			}
			case "mail_agin":
			{
				string email = param["new_user_mail"];
				string eamil1 = HttpUtility.UrlDecode(contxt.Request.Cookies["email"].Value.ToString());
				// Only a second entry identical to the first goes on to GetCreateLink_new;
				// otherwise message-74.
				if (email == eamil1)
				{
					new User().GetCreateLink_new(contxt);
				}
				else
				{
					contxt.Response.Redirect("/message-74.html");
				}
				break;
			}
			case "mail_yanzheng":
			{
				string emailold = param["user_mail_old"];
				com.ixvavia.database.Rol rol = new com.ixvavia.database.Rol();
				// Loads the logged-in user's role row; a missing row gives message-76, and a wrong
				// old address gives message-75.
				xy_rol _roldata = rol.GetRol(Account.LoginUser.ID);
				if (_roldata != null)
				{
					if (emailold == _roldata.Email)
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
			}
			case "mail_up_new":
			{
				// Entry to the changed-email step: the referring page must carry a valid sign,
				// otherwise message-77.
				System.Uri url_up = System.Web.HttpContext.Current.Request.UrlReferrer;
				if (url_up == null)
				{
					contxt.Response.Redirect("/message-77.html");
					return;
				}
				com.ixvavia.database.Rol rol = new com.ixvavia.database.Rol();
				xy_rol _roldata = rol.GetRol(Account.LoginUser.ID);
				// The expected sign is the MD5 of the role row's id joined with the sys_sign_key
				// setting.
				string md5str = XY.MD5(_roldata.id + app.Setting("sys_sign_key"));
				// Replace only removes the text "?sign=", so the query must be exactly that prefix
				// plus the hash: "?sign=abc" gives "abc", but any extra parameter makes the
				// comparison fail.
				string url_id = url_up.Query.Replace("?sign=", "");
				if (url_id != md5str)
				{
					contxt.Response.Redirect("/message-77.html");
					return;
				}
				// The hash itself is then used as a settings key, and the value stored under it
				// must equal the current user's ID.
				if (app.Setting(md5str) != Account.LoginUser.ID.ToString())
				{
					contxt.Response.Redirect("/message-77.html");
					return;
				}
				string email = param["user_mail"];
				if (email != "")
				{
					// The address is kept URL-encoded in the email_up cookie for mail_up_agin, and
					// the redirect carries the same sign forward.
					contxt.Response.Cookies["email_up"].Value = HttpUtility.UrlEncode(email);
					contxt.Response.Redirect("/user/emailup_agin.html?sign=" + md5str);
				}
				else
				{
					contxt.Response.Redirect("/message-77.html");
				}
				break;
			}
			case "mail_up_agin":
			{
				string email = param["new_user_mail"];
				// Second entry of the changed address; it must equal the decoded email_up cookie,
				// otherwise message-78.
				string eamil1 = HttpUtility.UrlDecode(contxt.Request.Cookies["email_up"].Value.ToString());
				if (eamil1 == email)
				{
					new User().GetCreateLink_new(contxt);
				}
				else
				{
					contxt.Response.Redirect("/message-78.html");
				}
				break;
			}
			case "mail":
			{
				new User().GetCreateLink(contxt);
				break;
			}
			case "protectpassword":
			{
				new User().ProtectPassword(contxt);
				break;
			}
			case "passwordprotect":
			{
				xy_rol _roldata = new User().GetRoleByUserid(Account.LoginUser.ID.ToString());
				// New security answers may be set only while at least one of the three stored
				// answers is empty; an account with all three filled gets message-61 and must use
				// the update flow.
				if (_roldata.sy_Value2 == "" || _roldata.sy_Value == "" || _roldata.sy_Value1 == "")
				{
					string key1 = param["find_qus"];
					string value1 = param["newpwd"];
					string key2 = param["find_qus1"];
					string value2 = param["newpwd1"];
					string key3 = param["find_qus2"];
					string value3 = param["newpwd2"];
					// All three questions and all three answers must be non-empty.
					if (key1 != "" && value1 != "" && key2 != "" && value2 != "" && key3 != "" && value3 != "")
					{
						// Each value goes into its own URL-encoded cookie, which
						// protectpassword_agin reads, and also into the multi-value "passprotect"
						// cookie. All of them expire after one day.
						HttpCookie cook = new HttpCookie("passprotect");
						contxt.Response.Cookies["key1_pass"].Value = HttpUtility.UrlEncode(key1);
						contxt.Response.Cookies["key1_pass"].Expires = System.DateTime.Now.AddDays(1.0);
						contxt.Response.Cookies["value1_pass"].Value = HttpUtility.UrlEncode(value1);
						contxt.Response.Cookies["value1_pass"].Expires = System.DateTime.Now.AddDays(1.0);
						contxt.Response.Cookies["key2_pass"].Value = HttpUtility.UrlEncode(key2);
						contxt.Response.Cookies["key2_pass"].Expires = System.DateTime.Now.AddDays(1.0);
						contxt.Response.Cookies["value2_pass"].Value = HttpUtility.UrlEncode(value2);
						contxt.Response.Cookies["value2_pass"].Expires = System.DateTime.Now.AddDays(1.0);
						contxt.Response.Cookies["key3_pass"].Value = HttpUtility.UrlEncode(key3);
						contxt.Response.Cookies["key3_pass"].Expires = System.DateTime.Now.AddDays(1.0);
						contxt.Response.Cookies["value3_pass"].Value = HttpUtility.UrlEncode(value3);
						contxt.Response.Cookies["value3_pass"].Expires = System.DateTime.Now.AddDays(1.0);
						cook.Expires = System.DateTime.Now.AddDays(1.0);
						cook.Values.Add("key1", key1);
						cook.Values.Add("value1", value1);
						cook.Values.Add("key2", key2);
						cook.Values.Add("value2", value2);
						cook.Values.Add("key3", key3);
						cook.Values.Add("value3", value3);
						contxt.Response.AppendCookie(cook);
						contxt.Response.Redirect("/user/passwordprotect_agin.html");
					}
					else
					{
						contxt.Response.Redirect("/message-61.html");
					}
				}
				else
				{
					contxt.Response.Redirect("/message-61.html");
				}
				break;
			}
			case "protectpassword_agin":
			{
				// Second step of first-time setup: the six values saved in cookies are decoded and
				// must all equal the six posted again before AddProtectPassword runs; otherwise
				// message-62.
				string qus11 = HttpUtility.UrlDecode(contxt.Request.Cookies["key1_pass"].Value.ToString());
				string pwd11 = HttpUtility.UrlDecode(contxt.Request.Cookies["value1_pass"].Value.ToString());
				string qus22 = HttpUtility.UrlDecode(contxt.Request.Cookies["key2_pass"].Value.ToString());
				string pwd22 = HttpUtility.UrlDecode(contxt.Request.Cookies["value2_pass"].Value.ToString());
				string qus33 = HttpUtility.UrlDecode(contxt.Request.Cookies["key3_pass"].Value.ToString());
				string pwd33 = HttpUtility.UrlDecode(contxt.Request.Cookies["value3_pass"].Value.ToString());
				string qus111 = contxt.Request.Params["find_qus"];
				string pwd111 = contxt.Request.Params["newpwd"];
				string qus222 = contxt.Request.Params["find_qus1"];
				string pwd222 = contxt.Request.Params["newpwd1"];
				string qus333 = contxt.Request.Params["find_qus2"];
				string pwd333 = contxt.Request.Params["newpwd2"];
				if (qus11 == qus111 && pwd11 == pwd111 && qus22 == qus222 && pwd22 == pwd222 && qus33 == qus333 && pwd33 == pwd333)
				{
					new User().AddProtectPassword(contxt);
				}
				else
				{
					contxt.Response.Redirect("/message-62.html");
				}
				break;
			}
			case "protectpassword_update":
			{
				string key1 = contxt.Request.Params["find_qus_old"];
				string value1 = contxt.Request.Params["newpwd_old"];
				string key2 = contxt.Request.Params["find_qus_old1"];
				string value2 = contxt.Request.Params["newpwd_old1"];
				string key3 = contxt.Request.Params["find_qus_old2"];
				string value3 = contxt.Request.Params["newpwd_old2"];
				xy_rol _roldata = new User().GetRoleByUserid(Account.LoginUser.ID.ToString());
				// An update needs all six stored fields to be non-empty (message-64 if not) and
				// all six old values to match (message-63 if not).
				if (_roldata.sy_Key != "" && _roldata.sy_Key1 != "" && _roldata.sy_Key2 != "" && _roldata.sy_Value != "" && _roldata.sy_Value1 != "" && _roldata.sy_Value2 != "")
				{
					if (_roldata.sy_Key == key1 && _roldata.sy_Value == value1 && _roldata.sy_Key1 == key2 && _roldata.sy_Value1 == value2 && _roldata.sy_Key2 == key3 && _roldata.sy_Value2 == value3)
					{
						// The session marker records that this user passed the old-answer check;
						// protectpassword_update_agin requires it. The sign in the redirect is the
						// MD5 of the user ID, not the role id, joined with sys_sign_key.
						contxt.Session["protectpassword_update"] = Account.LoginUser.ID.ToString();
						contxt.Response.Redirect("/user/passwordprotectup_new.html?sign=" + XY.MD5(Account.LoginUser.ID + app.Setting("sys_sign_key")));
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
			}
			case "protectpassword_update_new":
			{
				string key1 = contxt.Request.Params["find_qus_old"];
				string value1 = contxt.Request.Params["newpwd_old"];
				string key2 = contxt.Request.Params["find_qus_old1"];
				string value2 = contxt.Request.Params["newpwd_old1"];
				string key3 = contxt.Request.Params["find_qus_old2"];
				string value3 = contxt.Request.Params["newpwd_old2"];
				// The new values are kept in session as a six-element array in fixed order
				// (question, answer, question, answer, question, answer), and the next case reads
				// them back by index.
				contxt.Session["passprotectup"] = new string[] { key1, value1, key2, value2, key3, value3 };
				contxt.Response.Redirect("/user/passwordprotectup_agin.html?sign=" + XY.MD5(Account.LoginUser.ID + app.Setting("sys_sign_key")));
				break;
			}
			case "protectpassword_update_agin":
			{
				// as yields null both when the entry is missing and when it holds some other type;
				// either way the result is message-65.
				string[] saved_up = contxt.Session["passprotectup"] as string[];
				if (saved_up == null)
				{
					contxt.Response.Redirect("/message-65.html");
					break;
				}
				string qus11 = saved_up[0];
				string pwd11 = saved_up[1];
				string qus22 = saved_up[2];
				string pwd22 = saved_up[3];
				string qus33 = saved_up[4];
				string pwd33 = saved_up[5];
				string qus111 = contxt.Request.Params["find_qus"];
				string pwd111 = contxt.Request.Params["newpwd"];
				string qus222 = contxt.Request.Params["find_qus1"];
				string pwd222 = contxt.Request.Params["newpwd1"];
				string qus333 = contxt.Request.Params["find_qus2"];
				string pwd333 = contxt.Request.Params["newpwd2"];
				// Besides matching all six re-entered values, the session marker must equal the
				// current user's ID, so the old-answer check has to come first in this same
				// session.
				if ((string)contxt.Session["protectpassword_update"] == Account.LoginUser.ID.ToString() && qus11 == qus111 && pwd11 == pwd111 && qus22 == qus222 && pwd22 == pwd222 && qus33 == qus333 && pwd33 == pwd333)
				{
					// Both session entries are removed before the update, so posting the same
					// confirmation again fails the marker check.
					contxt.Session.Remove("protectpassword_update");
					contxt.Session.Remove("passprotectup");
					new User().UpdateProtectPassword(contxt);
				}
				else
				{
					contxt.Response.Redirect("/message-65.html");
				}
				break;
			}
			case "passwordprotect11":
			{
				new User().ProtectPassword(contxt);
				break;
			}
			case "bbs_fatie":
			{
				// New thread from the form-only collection; "200" is written whatever Add does.
				new ft().Add(coll);
				contxt.Response.Write("200");
				break;
			}
			case "bbs_huitie":
			{
				// Add returns "200" on success or its own message text, which is sent back
				// unchanged.
				string id = new ht().Add(coll);
				if (id == "200")
				{
					contxt.Response.Write("200");
				}
				else
				{
					contxt.Response.Write(id);
				}
				break;
			}
			case "bbs_bianji":
			{
				string ID = coll["evid"];
				string username = Account.LoginUser.ID.ToString();
				// Editing a thread is allowed for group 1 or when GetBBS_fatetiezi counts at least
				// one match for the thread ID and user; otherwise the reply is "q". The variable
				// named username holds the user's ID as text.
				if (Account.LoginUser.Group == 1 || new com.ixvavia.database.bbs.ft().GetBBS_fatetiezi(ID, username) > 0)
				{
					new ft().update(coll);
					contxt.Response.Write("200");
				}
				else
				{
					contxt.Response.Write("q");
				}
				break;
			}
			case "bbs_bianjiht":
			{
				string ID = coll["id"];
				string Username = Account.LoginUser.ID.ToString();
				// Username cannot be null because it comes from ToString, so in practice only a
				// missing "id" form field fails this test.
				if (ID != null && Username != null)
				{
					int _count = new com.ixvavia.database.bbs.ft().GetBBS_tiezi(ID, Username);
					if (_count > 0)
					{
						new ht().update(coll);
						contxt.Response.Write("200");
					}
					else
					{
						contxt.Response.Write("q");
					}
				}
				else
				{
					contxt.Response.Write("q");
				}
				break;
			}
			case "bbs_zdAll":
			{
				string rtnText = new ft().zdAll(coll);
				// "-1" from zdAll sends the user to message-56; any other result counts as
				// success.
				if (rtnText == "-1")
				{
					contxt.Response.Redirect("/message-56.html");
					return;
				}
				else
				{
					contxt.Response.Write("200");
				}
				break;
			}
			case "bbs_delAll":
			{
				// The bulk delete, pin, recommend and their reversal cases reply "200" without
				// checking the result of the ft call.
				new ft().deleteAll(coll);
				contxt.Response.Write("200");
				break;
			}
			case "bbs_jczdAll":
			{
				new ft().jczdAll(coll);
				contxt.Response.Write("200");
				break;
			}
			case "bbs_tjAll":
			{
				new ft().TJAll(coll);
				contxt.Response.Write("200");
				break;
			}
			case "bbs_jctjAll":
			{
				new ft().JCTJAll(coll);
				contxt.Response.Write("200");
				break;
			}
			case "phonevalidation":
			{
				// The success path writes "200" and returns, skipping Response.End; any other
				// result is written as the reply text.
				string rtnText = new SMS_Manage().PostValtate(coll["uMobile_Card"], coll["uMobile_RealName"]);
				if (rtnText == "200")
				{
					contxt.Response.Write("200");
					return;
				}
				else
				{
					contxt.Response.Write(rtnText);
				}
				break;
			}
			case "phonevalidation_ag":
			{
				// Clears the session entry keyed by this hash before validating. On success a
				// marker is stored in application state, shared across all sessions, under a key
				// that adds the user's ID to the hashed text so each user gets their own entry.
				contxt.Session.Remove(XY.MD5("cx1058987xc455x7c7455xc78xc45"));
				string rtnText = new SMS_Manage().PostValtate2(coll["uMobile_Card"], coll["uMobile_RealName"]);
				if (rtnText == "200")
				{
					contxt.Application[XY.MD5("cx1058987xc455x7c7455xc78xc45" + Account.LoginUser.ID)] = "3310101";
				}
				contxt.Response.Write(rtnText);
				break;
			}
			case "phonevalidation_ag2":
			{
				// The validation result is written as is, whatever its value.
				string rtnText = new SMS_Manage().PostValtate20(coll["uMobile_Card"], coll["uMobile_RealName"]);
				contxt.Response.Write(rtnText);
				break;
			}
			default:
				// Reached by a missing or unknown posttype.
				contxt.Response.Write("command error");
				break;
			}
			// Flushes and ends the response for every case that leaves the switch normally; the
			// cases that return skip it.
			contxt.Response.End();
		}
	}
}
