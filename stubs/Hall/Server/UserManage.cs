// Stands in for the game "Hall" account service (Hall.Interface.IUserManage) behind UserManagerUrl.
using System;
using System.Data;
using System.Linq;
using System.Text;
using Hall.Interface;

namespace HallServer
{
    public class UserManage : MarshalByRefObject, IUserManage
    {
        public override object InitializeLifetimeService() { return null; }

        public DataTable GetUserInfo(string account)
        {
            DataTable dt = new DataTable("UserInfo");
            dt.Columns.Add("uid", typeof(int));
            dt.Columns.Add("account", typeof(string));
            dt.Columns.Add("nickname", typeof(string));
            dt.Columns.Add("email", typeof(string));
            dt.Columns.Add("gate", typeof(int));
            dt.Columns.Add("gender", typeof(int));
            dt.Columns.Add("regip", typeof(string));
            dt.Columns.Add("regtime", typeof(DateTime));
            lock (Accounts.Lock)
            {
                Account a;
                if (account != null && Accounts.ByName.TryGetValue(account, out a))
                    dt.Rows.Add(a.Uid, a.Name, a.Nickname, a.Email, a.Gate, a.Gender, a.Ip, a.Created);
            }
            return dt;
        }

        // Names hold only letters (Chinese or Latin) and digits; answers the characters that are not.
        public string CheckInputName(string name)
        {
            StringBuilder bad = new StringBuilder();
            foreach (char c in name ?? "")
                if (!char.IsLetterOrDigit(c) && bad.ToString().IndexOf(c) < 0) bad.Append(c);
            return bad.ToString();
        }

        public int IsExistNickname(string nickname)
        {
            lock (Accounts.Lock)
                return Accounts.ByName.Values.Any(a => a.Nickname == nickname) ? 1 : 0;
        }

        public int CreateAccountV3(string account, string password, string nickname, int gate, string ip, bool pin,
            string name, int gender, string srv, string birthday, string country, string corp, string email,
            string qq, string headimg, string reserved1, string passport, string money, string sid,
            string reserved2, string reserved3, string fromurl, out string strOutMsg)
        {
            if (string.IsNullOrEmpty(account) || CheckInputName(account) != "")
            {
                strOutMsg = "用户名不合法";
                return -1;
            }
            lock (Accounts.Lock)
            {
                if (Accounts.ByName.ContainsKey(account))
                {
                    strOutMsg = "用户名已存在";
                    return -2;
                }
                if (IsExistNickname(nickname) != 0)
                {
                    strOutMsg = "昵称已存在";
                    return -3;
                }
                Account a = new Account
                {
                    Uid = Accounts.ByUid.Count + 1, Name = account, Password = password, Nickname = nickname,
                    Email = email, Ip = ip, Gate = gate, Gender = gender, Created = DateTime.Now
                };
                Accounts.ByName[account] = a;
                Accounts.ByUid[a.Uid] = a;
            }
            strOutMsg = "注册成功";
            return 0;
        }

        public int ResetPwdMD5(int uid, string oldPwd, string newPwd)
        {
            lock (Accounts.Lock)
            {
                Account a;
                if (!Accounts.ByUid.TryGetValue(uid, out a)) return -97;
                if (!string.Equals(a.Password, oldPwd, StringComparison.OrdinalIgnoreCase)) return -3;
                a.Password = newPwd;
                return 0;
            }
        }
    }
}
