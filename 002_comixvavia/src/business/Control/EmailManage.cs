using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;

namespace com.ixvavia.business.Control
{
    /// <summary>
    /// 邮件发送: SMTP with the settings sys_smtp_host, sys_smtp_port (25 when unset),
    /// sys_smtp_from and, when the server wants a login, sys_smtp_user / sys_smtp_password.
    /// </summary>
    public static class EmailManage
    {
        /// <summary>Sends one HTML mail to all addresses; false when it could not be sent.</summary>
        public static bool SendMail(string subject, string body, string displayName, List<string> to)
        {
            try
            {
                using (var mail = new MailMessage())
                {
                    mail.From = new MailAddress(app.Setting("sys_smtp_from"), displayName, Encoding.UTF8);
                    foreach (string address in to)
                    {
                        mail.To.Add(address.Trim());
                    }
                    mail.Subject = subject;
                    mail.SubjectEncoding = Encoding.UTF8;
                    mail.Body = body;
                    mail.BodyEncoding = Encoding.UTF8;
                    mail.IsBodyHtml = true;
                    using (var smtp = new SmtpClient(app.Setting("sys_smtp_host"), XY.ToInt(app.Setting("sys_smtp_port"), 25)))
                    {
                        string user = app.Setting("sys_smtp_user");
                        if (!string.IsNullOrEmpty(user))
                        {
                            smtp.Credentials = new System.Net.NetworkCredential(user, app.Setting("sys_smtp_password"));
                        }
                        smtp.Send(mail);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("邮件发送失败:" + subject, ex);
                return false;
            }
        }
    }
}
