/*
 * Renders an account-area page from templates under /theme/_account/, after enforcing
 * single-session login. OnInit runs first: if the logged-in user's group does not allow multiple
 * logins, it looks up the application-wide "Online" table. If that table ties the user's MD5
 * account key to a different session ID, it logs the user out, clears the tracking cookie, and
 * ends the response with an alert. OnLoad then fills the template with settings, language,
 * connection details and request objects. It redirects to login.aspx unless the template is login
 * or loginout or an administrator account exists; otherwise it renders `_templat + ".svt"`.
 */
namespace com.ixvavia.modulecontrol
{
    using com.ixvavia.business;
    using com.ixvavia.business.View.Account;
    using com.ixvavia.common;
    using com.ixvavia.common.Enums;
    using com.ixvavia.model;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;

    [XYAttribute("d7")]
    public class Account : Page, IRequiresSessionState
    {
        private TemplateRender template = null;
        /// <summary>
        /// Template name without extension; Templat must be set before OnLoad to change which .svt
        /// file is shown and whether the login check applies.
        /// </summary>
        private string _templat = "default";

        protected override void OnLoad(EventArgs e)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            this.template = new TemplateRender("/theme/_account/");
            this.template.Put("app", new app());
            this.template.Put("cop", "示例工作室");
            this.template.Put("sysver", "3.3.3.4610");
            this.template.Put("through_date", "2015年11月4日");
            this.template.Put("through_name", "已授权");

            try
            {
                string path = Request.MapPath("/config/axcre.config");
                string s = File.ReadAllText(path);
                // The whole file text must equal the value, ignoring case only, so a trailing
                // newline prevents a match; if neither value matches, UUXRTMOD stays unset.
                if (string.Equals(s, "UUXRT", StringComparison.OrdinalIgnoreCase))
                {
                    template.Put("UUXRTMOD", "P");
                }

                if (string.Equals(s, "SMDO", StringComparison.OrdinalIgnoreCase))
                {
                    template.Put("UUXRTMOD", "A");
                }
            }
            catch
            {
                // A missing or unreadable config file falls back to "P".
                template.Put("UUXRTMOD", "P");
            }
      
            object obj2 = HttpRuntime.Cache.Get("lang_c_x");
            if (obj2 == null)
            {
                // On a cache miss, one Lng instance is cached and a second one goes to the
                // template; later requests reuse the cached instance.
                HttpRuntime.Cache.Insert("lang_c_x", new Lng());
                this.template.Put("lng", new Lng());
            }
            else
            {
                this.template.Put("lng", obj2);
            }
            this.template.Put("help_advertise_path", "http://misc.example/ad/loginad.html");
            this.template.Put("all_page_logo", "/misc/logo.png");
            this.template.Put("all_page_icon", "/misc/favicon.ico");
            this.template.Put("page_chatset", "UTF-8");
            this.template.Put("browser", XY.Browser);
            this.template.Put("rd", " setTimeout('window.location.reload()'," + 500 + "); ");
            this.template.Put("EnumManage", new EnumManage());
            this.template.Put("dateservertime", DateTime.Now);
            this.template.Put("ConnectionString", XY.ConnectionString);
            this.template.Put("Database", XY.Database);
            this.template.Put("DataSource", XY.DataSource);
            this.template.Put("PacketSize", XY.PacketSize);
            this.template.Put("ServerVersion", XY.ServerVersion);
            this.template.Put("WorkstationId", XY.WorkstationId);
            this.template.Put("request", base.Request);
            this.template.Put("response", base.Response);
            // Runs after the template exists, so Load handlers can call Put or set Templat before
            // the login check below.
            base.OnLoad(e);
            if (((this._templat != "login") && (this._templat != "loginout")) && (com.ixvavia.business.View.Account.Administrator.Admin.Account == null))
            {
                // Passing true ends the response, so the template is never shown for an
                // unauthenticated request.
                base.Response.Redirect("login.aspx", true);
            }
            else
            {
                this.template.Put("loginuser", com.ixvavia.business.View.Account.Account.LoginUser);
                stopwatch.Stop();
                // Elapsed.ToString() looks like "00:00:01.2345678"; dropping the first seven
                // characters leaves "1.2345678".
                this.template.Put("engine_time", stopwatch.Elapsed.ToString().Substring("00:00:0".Length));
                this.template.Show(this._templat + ".svt");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            if (com.ixvavia.business.View.Account.Account.LoginUser != null)
            {
                //检查用户组是否通吃
                com.ixvavia.model.xy_group apg1 = new GroupManage().GetGroupById(com.ixvavia.business.View.Account.Account.LoginUser.Group);
                // Only groups without Multiple are limited to one session.
                if (!apg1.Multiple)
                {
                    Hashtable onlines1 = (Hashtable)Application["Online"];
                    // The Online table is keyed by the MD5 of the account name, not by the account
                    // itself.
                    string ccsid1 = XY.MD5(com.ixvavia.business.View.Account.Account.LoginUser.Account);
                    if (onlines1 != null) {
                        IDictionaryEnumerator e1 = onlines1.GetEnumerator();
                        while (e1.MoveNext())
                        {
                            if (e1.Key != null && e1.Key.ToString().Equals(ccsid1))
                            {
                                // Concatenating with "" turns the value into a string, and a null
                                // value into "", before comparing it with this session's ID.
                                if (e1.Value + "" != Session.SessionID)
                                {
                                    //本人在线情况~~弹退之
                                    User user = new User();
                                    user.LoginOut();
                                    try
                                    {
                                        XY.CookieDomain = app.Setting("sys_cookie_domain");
                                        XY.Cookie(app.Setting("sys_cookie_name") + "USERTRACK", "", -9999);
                                    }
                                    catch { }
                                    Session.Remove(Session.SessionID);
                                    Application.Lock();
                                    // Writes the same table reference back under the application
                                    // lock.
                                    Application["Online"] = onlines1;
                                    Application.UnLock();
                                    Response.Write("<script>alert('你的帐号已在别处登陆，你被强迫下线！'); top.location.href = 'login.aspx'</script>");
                                    // Ending here skips base.OnInit, and OnLoad never renders the
                                    // page.
                                    Response.End();
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            base.OnInit(e);

        }
        internal static xy_users LoginUser => com.ixvavia.business.View.Account.Account.LoginUser;

        public string Templat
        {
            set
            {
                this._templat = value;
            }
        }

        /// <summary>
        /// Only usable once OnLoad has created the renderer; before that the template field is
        /// null.
        /// </summary>
        public void Put(string key, object val)
        {
            this.template.Put(key, val);
        }
    }
}
