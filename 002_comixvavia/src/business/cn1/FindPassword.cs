/*
 * Handles password recovery for user accounts. Find either emails a one-hour recovery link or, for
 * phone and other types, sets a new random password and returns it followed by an <EOF> marker.
 * CallBack checks a link key from that email against the stored record, resets the password and
 * mails the new one. Results are string codes: 200 and 201 for success, 303 and 4047 from Find,
 * and 88 to 93 from CallBack, one per rejection reason.
 */
namespace com.ixvavia.business.cn1
{
    using com.ixvavia.business.Control;
    using com.ixvavia.database;
    using com.ixvavia.model;
    using com.ixvavia.model.cn1;
    using System;
    using System.Collections.Generic;

    public class FindPassword
    {
        public string Find(FindType findType, xy_users user, xy_user_fields userfile, xy_rol rol)
        {
            if (findType == FindType.Email)
            {
                try
                {
                    // key1 ties the link to the user's ID, profile ID and current email; key2 is a
                    // random 32-hex-digit GUID, so each request yields a different link.
                    xy_mailpassword entity = new xy_mailpassword {
                        key1 = XY.MD5(user.ID + "_email_" + userfile.ID + userfile.Email).ToLower(),
                        key2 = Guid.NewGuid().ToString().Replace("-", "").ToLower(),
                        navthis = true,
                        sendTime = DateTime.Now,
                        used = false,
                        uid = user.ID
                    };
                    // links is the value carried in the email and the one CallBack looks up; it is
                    // hashed from both keys.
                    entity.links = XY.MD5("s1=" + entity.key2 + "&s2=" + entity.key1).ToLower();
                    LinkManage manage = new LinkManage();
                    long num = manage.Add<xy_mailpassword>(entity);
                    if (num <= 0L)
                    {
                        return "303";
                    }
                    // Once the new row is saved, older rows for the same user lose navthis, so
                    // only the newest link is accepted.
                    manage.EngineSql("update xy_mailpassword set navthis = 0 where ID!=" + num + " and uid=" + user.ID);
                    string str = app.Setting("sys_site").ToString();
                    List<string> toUser = new List<string> {
                        userfile.Email
                    };
                    string str2 = "http://" + str + "/api/cn1/find.aspx?" + entity.links;
                    DateTime now = DateTime.Now;
                    string mailBasis = app.Setting("mt7");
                    // The mt7 template's placeholders are replaced with the site, the link, the
                    // account name and the send date and time.
                    mailBasis = mailBasis.Replace("$link", str).Replace("$mailnk", str2).Replace("$account", user.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));
                    EmailManage.SendMail(app.Setting("mt7_title"), mailBasis, user.Account, toUser);
                    return "200";
                }
                catch (Exception)
                {
                    return "4047";
                }
            }
            if (findType == FindType.Phone)
            {
                try
                {
                    View.Account.Account account = new View.Account.Account();
                    // The new password is 8 hex characters taken from position 6 of a dash-free
                    // GUID. Only its MD5 is stored, so the returned text is the only copy.
                    string str3 = Guid.NewGuid().ToString().Replace("-", "").Substring(6, 8);
                    user.Password = XY.MD5(str3);
                    account.UpdateUserInfo(user, null);
                    return (str3 + "<EOF>");
                }
                catch (Exception)
                {
                    return "4047";
                }
            }
            // The Auestion type, and any other value, reaches this block, which does the same
            // reset as Phone.
            try
            {
                View.Account.Account account = new View.Account.Account();
                string str3 = Guid.NewGuid().ToString().Replace("-", "").Substring(6, 8);
                user.Password = XY.MD5(str3);
                account.UpdateUserInfo(user, null);
                return (str3 + "<EOF>");
            }
            catch (Exception)
            {
                return "4047";
            }
        }

        public string CallBack(string qKey)
        {
            // The key must be as long as the 32-character literal and made only of hex digits
            // before it is put into the query, so no other characters reach the SQL text.
            if (string.IsNullOrEmpty(qKey) || (qKey.Length != "31e56294c065bb2f8b757758931d18e8".Length))
            {
                return "88";
            }
            foreach (char ch in qKey)
            {
                if (!Uri.IsHexDigit(ch))
                {
                    return "93";
                }
            }
            LinkManage manage = new LinkManage();
            IList<xy_mailpassword> datas = manage.GetDatas<xy_mailpassword>("select * from xy_mailpassword where links='" + qKey + "'");
            // Zero matching rows and several matching rows are both rejected with 93.
            if (datas.Count != 1)
            {
                return "93";
            }
            xy_mailpassword password = datas[0];
            if (!password.navthis)
            {
                return "92";
            }
            if (password.used)
            {
                return "91";
            }
            // Links expire one hour after sendTime; at exactly one hour the link is already
            // rejected with 90.
            if (!(password.sendTime.AddHours(1.0) > DateTime.Now))
            {
                return "90";
            }
            View.Account.Account account = new View.Account.Account();
            xy_users outObj = account.GetUserByAccount((int) password.uid);
            xy_user_fields fields = account.GetUserFieldById((int) password.uid);
            xy_rol userRolById = new Control.Rol().GetUserRolById((int) password.uid);
            // key1 is rebuilt from the user's current data, so a link sent before the email or
            // profile changed no longer matches and returns 89.
            string str = XY.MD5(outObj.ID + "_email_" + fields.ID + fields.Email).ToLower();
            string str2 = XY.MD5("s1=" + password.key2 + "&s2=" + str).ToLower();
            if (str2 != qKey)
            {
                return "89";
            }
            string str3 = Guid.NewGuid().ToString().Replace("-", "").Substring(6, 8);
            outObj.Password = XY.MD5(str3);
            account.UpdateUserInfo(outObj, null);
            // Setting used and clearing navthis makes the same link return 92 if it is opened
            // again, since navthis is checked first.
            password.used = true;
            password.navthis = false;
            manage.Update<xy_mailpassword>(password);
            string str4 = app.Setting("mt6");
            DateTime now = XY.NowTime;
            string str5 = "http://" + app.Setting("sys_site").ToString();
            str4 = str4.Replace("$link", str5).Replace("$pwd", str3).Replace("$account", outObj.Account).Replace("$data", now.ToString("yyyy-MM-dd")).Replace("$time", now.ToString("HH:mm:ss"));
            List<string> toUser = new List<string> {
                fields.Email
            };
            EmailManage.SendMail(app.Setting("mt6_title"), str4, outObj.Account, toUser);
            return "201";
        }

        public enum FindType
        {
            Email,
            Auestion,
            Phone
        }
    }
}
