using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    // Registration, login and the user centre over HTTP, as start.sh serves the portal
    // (base URL from PORTAL_URL if set). Mail goes to the SMTP sink (stubs/Smtp), which writes run/mail/*.eml.
    public class AccountTests
    {
        static readonly string Base = SiteBrowser.Portal;
        const string Act = SiteBrowser.WebAction, ActYZ = "/api/webactionyz.ashx", CookieName = SiteBrowser.CookieName;

        static string NewName() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 11); }

        // Registers a new member in a new browser (registration signs the member in).
        static SiteBrowser Member(out string name, out string pwd) { return SiteBrowser.Member("t", out name, out pwd); }

        static SiteBrowser Login(string name, string pwd, out string reply, string url = Act, string type = "user_login")
        {
            var b = new SiteBrowser();
            reply = b.SignIn(name, pwd, type, url);
            return b;
        }

        static string[] Questions(string type, string a)
        {
            return new[] { "posttype", type, "find_qus", "pet", "newpwd", "rex" + a, "find_qus1", "town", "newpwd1", "hill" + a,
                "find_qus2", "color", "newpwd2", "blue" + a };
        }

        // The body of the newest message the SMTP sink wrote for this recipient (base64/quoted-printable undone).
        static string MailTo(string address)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "BackEnd.sln"))) dir = dir.Parent;
            for (int i = 0; i < 50; i++)
            {
                var file = new DirectoryInfo(Path.Combine(dir.FullName, "run", "mail")).GetFiles("*.eml")
                    .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault(f => File.ReadAllText(f.FullName).Contains(address));
                if (file != null)
                {
                    string text = File.ReadAllText(file.FullName);
                    int split = text.IndexOf("\r\n\r\n");
                    string head = text.Substring(0, split), body = text.Substring(split + 4);
                    if (Regex.IsMatch(head, "Content-Transfer-Encoding: *base64", RegexOptions.IgnoreCase))
                        return Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", "")));
                    if (Regex.IsMatch(head, "Content-Transfer-Encoding: *quoted-printable", RegexOptions.IgnoreCase))
                        return Encoding.UTF8.GetString(Regex.Replace(body.Replace("=\r\n", ""), "=([0-9A-F]{2})",
                            m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString()).Select(c => (byte)c).ToArray());
                    return body;
                }
                System.Threading.Thread.Sleep(100);
            }
            throw new Exception("no mail to " + address);
        }

        // The lines the SMS sink (stubs/Sms) recorded.
        static string SmsLog()
        {
            using (var client = new WebClient()) return client.DownloadString((Environment.GetEnvironmentVariable("SMS_URL") ?? "http://127.0.0.1:9400").TrimEnd('/') + "/log");
        }

        [Fact]
        public void RegisterSignsTheNewMemberInAndRefusesATakenName()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            Assert.True(b.SignedIn);
            Assert.Contains(name, b.Get("/user.html"));
            Assert.Equal("用户名已存在", new SiteBrowser().Post(Act, "posttype", "reg", "regtype", "station", "username", name,
                "password1", pwd, "password2", pwd, "CBAgree", "on"));
        }

        [Fact]
        public void RegisterChecksAgreementNameRulesAndPasswords()
        {
            Func<string, string, string, string, string> reg = (agree, name, p1, p2) => new SiteBrowser().Post(Act, "posttype", "reg",
                "regtype", "station", "username", name, "password1", p1, "password2", p2, "CBAgree", agree);
            Assert.Equal("请阅读并同意用户注册协议！", reg("", NewName(), "secret1", "secret1"));
            Assert.Equal("用户名长度过短，最少（4）个字符", reg("on", "ab", "secret1", "secret1"));
            Assert.Equal("用户名不合法,只能由小写字母和数字组成！", reg("on", "Upper" + NewName(), "secret1", "secret1"));
            Assert.Equal("该用户名禁止注册", reg("on", "root", "secret1", "secret1"));
            Assert.Equal("密码长度过短，最少（6）个字符", reg("on", NewName(), "abc", "abc"));
            Assert.Equal("两次密码不相同", reg("on", NewName(), "secret1", "secret2"));
            Assert.Equal("密码不能包含特殊字符", reg("on", NewName(), "secret!1", "secret!1"));
        }

        [Fact]
        public void NameAndRecommenderChecks()
        {
            string name, pwd;
            Member(out name, out pwd);
            var b = new SiteBrowser();
            Assert.Equal("用户名检测成功!", b.Post(Act, "posttype", "pan", "username", NewName()));
            Assert.Equal("用户名已存在", b.Post(Act, "posttype", "pan", "username", name));
            Assert.Equal("该用户名禁止注册", b.Post(Act, "posttype", "pan", "username", "system"));
            Assert.Equal("推荐人不存在!", b.Post(Act, "posttype", "recman", "Recommend", NewName()));
            Assert.Equal("推荐人检测成功!", b.Post(Act, "posttype", "recman", "Recommend", "admin")); // seeded promoter
            Assert.Equal("200", b.Post(Act, "posttype", "reg", "regtype", "station", "username", NewName(),
                "password1", "secret1", "password2", "secret1", "CBAgree", "on", "Recommend", "admin"));
        }

        [Fact]
        public void LoginSetsTheCookieAndAWrongPasswordDoesNot()
        {
            string name, pwd, reply;
            Member(out name, out pwd);
            var b = Login(name, pwd, out reply);
            Assert.Equal("200", reply);
            Assert.True(b.SignedIn);
            Assert.Contains("<span id=\"account\">" + name + "</span>", b.Get("/user.html"));

            var wrong = Login(name, pwd + "x", out reply);
            Assert.Equal("登录失败", reply); // MSG-0140
            Assert.False(wrong.SignedIn);
        }

        [Fact]
        public void LoginVariantsAndWebActionYZ()
        {
            string name, pwd, reply;
            Member(out name, out pwd);
            Assert.True(Login(name, pwd, out reply, ActYZ).SignedIn);
            Assert.Equal("200", reply);
            var b = Login(name, pwd, out reply, Act, "other_login");
            Assert.Equal("/message-16.html", new Uri(new Uri(Base), b.Location).AbsolutePath);
            b = Login(name, pwd, out reply, Act, "shop_login");
            Assert.Equal("/message-14.html", new Uri(new Uri(Base), b.Location).AbsolutePath);
            b = Login(name, pwd, out reply, Act, "shopIndex_login");
            Assert.Equal("/shop/index.html", new Uri(new Uri(Base), b.Location).AbsolutePath);
            Assert.True(b.SignedIn);
            // promoter logins also need a promoter top-up row, which a plain member lacks
            b = Login(name, pwd, out reply, Act, "cpx_login");
            Assert.Equal("/message-12.html", new Uri(new Uri(Base), b.Location).AbsolutePath);
            Login(name, pwd, out reply, Act, "tg_login");
            Assert.Equal("登陆帐户已经停用或者已删除！", reply);
        }

        [Fact]
        public void AccountLocksAfterTheConfiguredNumberOfWrongPasswords()
        {
            string name, pwd, reply;
            Member(out name, out pwd);
            for (int i = 0; i < 5; i++) Login(name, "wrong" + i, out reply); // sys-cef-entpwd-error = 5
            var b = Login(name, pwd, out reply);
            Assert.Equal("您密码输入次数过多,账户暂被锁定!", reply);
            Assert.False(b.SignedIn);
            Login(name, pwd, out reply, ActYZ);
            Assert.Equal("您密码输入次数过多,账户暂被锁定!", reply);
        }

        [Fact]
        public void LoginCookieExpiresAfterTheConfiguredTimeout()
        {
            string name, pwd, reply;
            Member(out name, out pwd);
            var b = Login(name, pwd, out reply);
            var expires = b.GetCookie(CookieName).Expires; // sys_cookie_timeout = 1440 minutes
            Assert.InRange(expires, DateTime.Now.AddMinutes(1430), DateTime.Now.AddMinutes(1450));
            Assert.Equal(b.GetCookie(CookieName).Value, b.GetCookie("staticlogin").Value);
        }

        [Fact]
        public void ChangePasswordThenSignInWithTheNewOne()
        {
            string name, pwd, reply;
            var b = Member(out name, out pwd);
            Assert.Equal("/message-3.html", b.Do("posttype", "cnpassword", "pwd", pwd + "x", "newp", "newpass1", "newp2", "newpass1"));
            Assert.Equal("/message-4.html", b.Do("posttype", "cnpassword", "pwd", pwd, "newp", "newpass1", "newp2", "newpass1"));
            Login(name, "newpass1", out reply);
            Assert.Equal("200", reply);
            Login(name, pwd, out reply);
            Assert.NotEqual("200", reply);
        }

        [Fact]
        public void ChangePasswordChecksLengthAndRepeat()
        {
            string name, pwd, reply;
            var b = Member(out name, out pwd);
            Assert.Equal("/message-2.html", b.Do("posttype", "cnpassword", "pwd", pwd, "newp", "newpass1", "newp2", "newpass2"));
            Assert.Equal("/message-6.html", b.Do("posttype", "cnpassword", "pwd", pwd, "newp", "abc", "newp2", "abc"));
            Login(name, pwd, out reply);
            Assert.Equal("200", reply);
        }

        [Fact]
        public void EditProfileShowsOnTheDocumentPage()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            string id = NewName();
            Assert.Equal("/message-1.html", b.Do("posttype", "document", "nikname", "Nick<b>onload" + id, "birthday", "1990-01-02", "u_qq", "123456", "u_job", "tester",
                "district_user_provinces", "-5", "district_user_city", "3"));
            string page = b.Get("/user/document.html");
            Assert.Contains("name=\"nikname\" value=\"nickb" + id + "\"", page); // lower case, markup and event names removed
            Assert.Contains("name=\"u_qq\" value=\"123456\"", page);
            Assert.Contains("(0|3|0|0)", page); // a negative district number is stored as 0
        }

        [Fact]
        public void RealNameIsCheckedAndShown()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            Assert.Equal("/message-18.html", b.Do("posttype", "realname", "u_RealName", "张三", "u_Card", "11010519491231002X"));
            string page = b.Get("/user/realname.html");
            Assert.Contains("id=\"realname-done\"", page);
            Assert.Contains("110105********002X", page);
        }

        [Fact]
        public void RealNameRefusesEmptyNonChineseNamesAndBadCards()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            Assert.Equal("/message-19.html", b.Do("posttype", "realname", "u_RealName", "", "u_Card", "11010519491231002X"));
            Assert.Equal("/message-20.html", b.Do("posttype", "realname", "u_RealName", "Zhang", "u_Card", "11010519491231002X"));
            Assert.Equal("/message-21.html", b.Do("posttype", "realname", "u_RealName", "张三", "u_Card", ""));
            Assert.Equal("/message-22.html", b.Do("posttype", "realname", "u_RealName", "张三", "u_Card", "110105194912310021"));
            Assert.DoesNotContain("id=\"realname-done\"", b.Get("/user/realname.html"));
        }

        [Fact]
        public void FindPasswordByEmailMailsANewOne()
        {
            string name, pwd, reply;
            var b = Member(out name, out pwd);
            string mail = name + "@example.com";
            Assert.Equal("/message-23.html", b.Do("posttype", "checkmail_mail", "new_user_mail", mail));

            var anon = new SiteBrowser();
            Assert.Equal("/message-68.html", anon.Do("posttype", "findpass", "username", NewName(), "findtype", "email"));
            Assert.Equal("/findpass/findpassemail.html", anon.Do("posttype", "findpass", "username", name, "findtype", "email"));
            Assert.Contains("value=\"find_pwd_email\"", anon.Get("/findpass/findpassemail.html"));
            Assert.Equal("/message-69.html", anon.Do("posttype", "find_pwd_email", "Email", "x" + mail));
            Assert.Equal("/message-58.html", anon.Do("posttype", "find_pwd_email", "Email", mail));

            string newPwd = Regex.Match(MailTo(mail), "new password is (\\w+)").Groups[1].Value;
            Assert.NotEqual("", newPwd);
            Login(name, newPwd, out reply);
            Assert.Equal("200", reply);
        }

        [Fact]
        public void FindPasswordBySecurityQuestions()
        {
            string name, pwd, reply;
            var b = Member(out name, out pwd);
            b.Do(Questions("passwordprotect", "1"));
            Assert.Equal("/message-30.html", b.Do(Questions("protectpassword_agin", "1")));

            var anon = new SiteBrowser();
            Assert.Equal("/message-39.html", anon.Do("posttype", "find_pwd1", "username", name, "findtype", "question_answer",
                "find_qus", "pet", "find_answer", "cat"));
            string form = anon.Do("posttype", "find_pwd1", "username", name, "findtype", "question_answer", "find_qus", "pet", "find_answer", "rex1");
            string newPwd = Regex.Match(form, "name='pwd' value='(\\w+)'").Groups[1].Value;
            Assert.Contains("action='/user/findes.html'", form);
            Login(name, newPwd, out reply);
            Assert.Equal("200", reply);
            Assert.Contains("<b id=\"pwd\">" + newPwd + "</b>", anon.Post("/user/findes.html", "pwd", newPwd));

            Assert.Equal("/findpass/findpassqestion.html", anon.Do("posttype", "findpass", "username", name, "findtype", "question"));
            Assert.Contains("value=\"find_pwd_question\"", anon.Get("/findpass/findpassqestion.html"));
            Assert.Equal("/message-70.html", anon.Do("posttype", "find_pwd_question", "find_qus1", "pet", "find_answer1", "rex1",
                "find_qus2", "town", "find_answer2", "hill1", "find_qus3", "color", "find_answer3", "red"));
            form = anon.Do("posttype", "find_pwd_question", "find_qus1", "pet", "find_answer1", "rex1",
                "find_qus2", "town", "find_answer2", "hill1", "find_qus3", "color", "find_answer3", "blue1");
            Login(name, Regex.Match(form, "name='pwd' value='(\\w+)'").Groups[1].Value, out reply);
            Assert.Equal("200", reply);
        }

        [Fact]
        public void BindEmailSendsTheCheckMail()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            string mail = "bind" + name + "@example.com";
            Assert.Equal("/user/email_agin.html", b.Do("posttype", "mail_xia", "user_mail", mail));
            Assert.Equal("/message-74.html", b.Do("posttype", "mail_agin", "new_user_mail", "other" + mail));
            Assert.Equal("/message-82.html", b.Do("posttype", "mail_agin", "new_user_mail", mail));
            string link = Regex.Match(MailTo(mail), "/api/email/ReEmail\\.aspx\\?[^\\s<\"]+").Value;
            Assert.Contains("checked: False", b.Get("/user/email.html"));
            b.Get(link);
            Assert.Equal("/message-79.html", b.Location);
            Assert.Contains("<span id=\"bound-email\">" + mail + "</span>, checked: True", b.Get("/user/email.html"));
            b.Get(link);
            Assert.Equal("/message-80.html", b.Location); // a link works once
            // changing the bound address starts with a check mail to the old one
            Assert.Equal("/message-75.html", b.Do("posttype", "mail_yanzheng", "user_mail_old", "other" + mail));
            Assert.Equal("/message-82.html", b.Do("posttype", "mail_yanzheng", "user_mail_old", mail));
            b.Get(Regex.Match(MailTo(mail), "/api/email/OldEmail\\.aspx\\?[^\\s<\"]+").Value);
            Assert.StartsWith("/user/emailup_new.html?sign=", b.Location);
            // the plain bind form (posttype mail) stores the address unchecked until its link is opened
            var c = Member(out name, out pwd);
            mail = "link" + name + "@example.com";
            c.Do("posttype", "mail", "user_mail", mail, "new_user_mail", mail);
            Assert.Contains("<span id=\"bound-email\">" + mail + "</span>, checked: False", c.Get("/user/email.html"));
        }

        [Fact]
        public void ChangeOfTheBoundAddressGetsToTheNewAddressStep()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            string mail = "up" + name + "@example.com";
            b.Do("posttype", "mail_xia", "user_mail", mail);
            b.Do("posttype", "mail_agin", "new_user_mail", mail);
            b.Get(Regex.Match(MailTo(mail), "/api/email/ReEmail\\.aspx\\?[^\\s<\"]+").Value);
            Assert.Equal("/message-82.html", b.Do("posttype", "mail_yanzheng", "user_mail_old", mail));
            b.Get(Regex.Match(MailTo(mail), "/api/email/OldEmail\\.aspx\\?[^\\s<\"]+").Value);
            b.Referer = b.Target; // the new-address form posts from the page the link leads to
            Assert.StartsWith("/user/emailup_agin.html?sign=", b.Do("posttype", "mail_up_new", "user_mail", "new" + mail));
        }

        [Fact]
        public void ChangeProfileEmailChecksTheAddress()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            Assert.Equal("/message-24.html", b.Do("posttype", "checkmail_mail", "new_user_mail", "not-an-address"));
            Assert.Equal("/message-23.html", b.Do("posttype", "checkmail_mail", "new_user_mail", name + "@example.org"));
            Assert.Contains("<span id=\"email\">" + name + "@example.org</span>", b.Get("/user/email.html"));
        }

        [Fact]
        public void SetSecurityQuestionsTwiceToConfirm()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            Assert.Equal("/user/passwordprotect_agin.html", b.Do(Questions("passwordprotect", "9")));
            Assert.Equal("/message-62.html", b.Do(Questions("protectpassword_agin", "8")));
            Assert.Equal("/message-30.html", b.Do(Questions("protectpassword_agin", "9")));
            Assert.Contains("Questions set: True", b.Get("/user/passwordprotect.html"));
            Assert.Equal("/message-61.html", b.Do(Questions("passwordprotect", "7"))); // already set
        }

        [Fact]
        public void ChangingTheQuestionsNeedsTheOldAnswers()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            Assert.Equal("/message-64.html", b.Do("posttype", "protectpassword_update", "find_qus_old", "pet", "newpwd_old", "rex"));
            b.Do(Questions("passwordprotect", "5"));
            b.Do(Questions("protectpassword_agin", "5"));
            Func<string, string> update = a => b.Do("posttype", "protectpassword_update", "find_qus_old", "pet", "newpwd_old", "rex" + a,
                "find_qus_old1", "town", "newpwd_old1", "hill" + a, "find_qus_old2", "color", "newpwd_old2", "blue" + a);
            Assert.Equal("/message-63.html", update("4"));
            Assert.StartsWith("/user/passwordprotectup_new.html?sign=", update("5"));
            Assert.StartsWith("/user/passwordprotectup_agin.html?sign=", b.Do("posttype", "protectpassword_update_new",
                "find_qus_old", "pet", "newpwd_old", "rex6", "find_qus_old1", "town", "newpwd_old1", "hill6", "find_qus_old2", "color", "newpwd_old2", "blue6"));
            Assert.Equal("/message-65.html", b.Do(Questions("protectpassword_update_agin", "7")));
            Assert.Equal("/message-60.html", b.Do(Questions("protectpassword_update_agin", "6")));
            Assert.Equal("/message-63.html", update("5")); // the old answers no longer pass
            Assert.StartsWith("/user/passwordprotectup_new.html?sign=", update("6"));
            Assert.Equal("/message-31.html", b.Do("posttype", "protectpassword", "find_qus_old", "food", "newpwd_old", "rex0", "find_qus", "pet", "newpwd", "rex7"));
            Assert.Equal("/message-30.html", b.Do("posttype", "protectpassword", "find_qus_old", "pet", "newpwd_old", "rex6", "find_qus", "pet", "newpwd", "rex7"));
        }

        [Fact]
        public void SaveShippingAddress()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            string reply = b.Do("posttype", "add", "name", "Li", "address", "Road 1", "phone", "13800138000", "zcode", "100000", "add", "myshop");
            Assert.Equal("<script>window.location.href='/shop/myshoplogin/6/1.html'</script>", reply);
            Assert.Contains("手机号不合法", b.Do("posttype", "add", "name", "Li", "address", "Road 1", "phone", "12ab", "zcode", "100000", "add", "myshop"));
            Assert.Contains("邮政编码不能为中文", b.Do("posttype", "add", "name", "Li", "address", "Road 1", "phone", "13800138000", "zcode", "北京", "add", "myshop"));
            Assert.Contains("该地址不存在", b.Do("posttype", "addedit", "sid", "999999", "name", "Li", "phone", "13800138000"));
            // an ordinary word such as "and" is no attack
            Assert.Equal(reply, b.Do("posttype", "add", "name", "Li", "address", "Park and Ride Road", "phone", "13800138000", "zcode", "100000", "add", "myshop"));
        }

        // The phonevalidation posttypes check the code SMS.SendValidationCode texts (site/api/sendvalidationcode.ashx, sms_sp_posturl).
        [Fact]
        public void PhoneValidationWithTheTextedCode()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            string phone = "137" + new Random().Next(10000000, 99999999);
            Assert.Equal("200", b.Post("/api/sendvalidationcode.ashx", "phone", phone, "type", "phonevalidation"));
            Assert.Equal("200", b.Post("/api/sendvalidationcode.ashx", "phone", phone, "type", "phonevalidation")); // a second code the same day
            string code = Regex.Match(SmsLog(), "(?s).*ntext=Code%20to%20bind%20your%20phone%3A%20(\\d+)&numbers=" + phone + "&").Groups[1].Value;
            Assert.NotEqual("", code);
            new SiteBrowser().SignIn(name, pwd); // a sign-in elsewhere while the code waits
            Assert.Equal("验证码不正确", b.Do("posttype", "phonevalidation", "uMobile_Card", phone, "uMobile_RealName", code == "234685" ? "234686" : "234685"));
            Assert.Equal("200", b.Do("posttype", "phonevalidation", "uMobile_Card", phone, "uMobile_RealName", code));
            Assert.Contains("name=\"u_mobile\" value=\"" + phone + "\"", b.Get("/user/document.html"));
            Assert.Equal("您已经绑定了手机!", b.Post("/api/sendvalidationcode.ashx", "phone", phone, "type", "phonevalidation"));
            string other, otherPwd;
            var o = Member(out other, out otherPwd);
            Assert.Equal("200", b.Post("/api/sendvalidationcode.ashx", "phone", phone, "type", "phonevalidation_ag"));
            // the checked code opens the next step (phonevalidation_ag2) for this member only
            code = Regex.Match(SmsLog(), "(?s).*ntext=Code%20to%20check%20your%20bound%20phone%3A%20(\\d+)&numbers=" + phone + "&").Groups[1].Value;
            Assert.Equal("200", b.Do("posttype", "phonevalidation_ag", "uMobile_Card", phone, "uMobile_RealName", code));
            o.Get("/user/phonevalidation_ag2.html");
            Assert.Equal("/user/phonevalidation_ag.html", o.Location);
            b.Get("/user/phonevalidation_ag2.html");
            Assert.Equal(200, b.Status);
        }

        // The phone page's own flow (User.SendCode / BindPhone, sms_phonelog -> sms_bindPhone): the code goes to the
        // SMS gateway (sms_sp2_posturl, the sink on 9400), which logs the form it got.
        [Fact]
        public void BindPhoneWithTheTextedCode()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            string phone = "139" + new Random().Next(10000000, 99999999);
            Assert.Equal("200", b.Post("/api/sendcode.ashx", "phone", phone));
            string code = Regex.Match(SmsLog(), "ntext=(\\d+)&numbers=" + phone + "&.*&acc=" + name).Groups[1].Value;
            Assert.NotEqual("", code);
            Assert.Equal("验证码错误或已过期，请重新获取！", b.Post("/api/bindphone.ashx", "coder", code == "123456" ? "123457" : "123456"));
            Assert.Equal("200", b.Post("/api/bindphone.ashx", "coder", code));
            Assert.Contains("Bound phone: " + phone, b.Get("/user/phone.html"));
            Assert.Equal("您已经绑定了手机，请先解绑手机！", b.Post("/api/sendcode.ashx", "phone", phone));
        }

        [Fact]
        public void UserCentrePagesShowTheMember()
        {
            string name, pwd;
            var b = Member(out name, out pwd);
            foreach (var page in new[] { "/user.html", "/user/document.html", "/user/password.html", "/user/realname.html", "/user/email.html",
                "/user/passwordprotect.html", "/user/phone.html", "/user/order.html", "/user/order_game.html", "/user/order_station.html",
                "/user/userlog.html", "/user/scorelog.html", "/user/mycard.html", "/user/mygame.html", "/user/face.html" })
            {
                string html = b.Get(page);
                Assert.True(b.Status == 200, page + ": " + b.Status + " " + html);
                Assert.Contains("<span id=\"account\">" + name + "</span>", html);
            }
        }

        [Fact]
        public void UserCentreSendsVisitorsToTheLoginPage()
        {
            var anon = new SiteBrowser();
            anon.Get("/user/document.html");
            Assert.Equal("/login.html", new Uri(new Uri(Base), anon.Location).AbsolutePath);
            Assert.Contains("name=\"posttype\" value=\"user_login\"", anon.Get("/login.html"));
            Assert.Contains("at least 4 characters", anon.Get("/user/reg.html"));
            Assert.Contains("name=\"posttype\" value=\"findpass\"", anon.Get("/findpass/fil1.html"));
        }
    }
}
