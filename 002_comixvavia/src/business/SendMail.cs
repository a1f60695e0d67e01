/*
 * Sends one email described by form fields. ReceiveName is the only recipient, MainTitle the
 * subject, MainContent the body and Name the display name. The boolean from EmailManage.SendMail
 * becomes a success or failure message.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace com.ixvavia.business
{
    public class SendMail
    {
        /// <summary>
        /// 邮件发送接口
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string SendEMail(NameValueCollection form)
        {
            string EMailAddress = form["ReceiveName"].ToString();
            List<string> emailList = new List<string>();
            emailList.Add(EMailAddress);
            string subject = form["MainTitle"];
            string body = form["MainContent"];
            string displayName = form["Name"];
            bool result = Control.EmailManage.SendMail(subject, body, displayName, emailList);

            // A false result yields the message asking the user to check the address or the
            // network.
            if (result)
            { 
            return "邮件发送成功。";
            }

            return "无法发送邮件，请查询邮箱地址是否正确或者网络是否正常。"; 
        }
    }
}
