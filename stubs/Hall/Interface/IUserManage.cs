// Stands in for Hall.Interface.IUserManage, the account service of the game "Hall" servers reached over
// .NET remoting (010 talveMex RemoteServer/Core). Only the members 010 calls.
using System.Data;

namespace Hall.Interface
{
    public interface IUserManage
    {
        /// <summary>The account's row (column uid, ...); no rows when the account is unknown.</summary>
        DataTable GetUserInfo(string account);

        /// <summary>"" when the name is fine, else the characters it may not hold.</summary>
        string CheckInputName(string name);

        /// <summary>0 when the nickname is free, 1 when taken.</summary>
        int IsExistNickname(string nickname);

        /// <summary>0 on success; otherwise a negative code, message in strOutMsg.</summary>
        int CreateAccountV3(string account, string password, string nickname, int gate, string ip, bool pin,
            string name, int gender, string srv, string birthday, string country, string corp, string email,
            string qq, string headimg, string reserved1, string passport, string money, string sid,
            string reserved2, string reserved3, string fromurl, out string strOutMsg);

        /// <summary>0 done, -97 uid unknown, -3 old password wrong (codes as 010 Core reads them).</summary>
        int ResetPwdMD5(int uid, string oldPwd, string newPwd);
    }
}
