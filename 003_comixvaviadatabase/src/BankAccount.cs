using System.Collections.Generic;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    /// <summary>
    /// 用户银行账户 (table xy_useraccount)
    /// </summary>
    public class BankAccount : General
    {
        public IList<xy_useraccount> GetUserBankAccount(int uid)
        {
            string sql = "select * from xy_useraccount where [Users]=" + uid;
            XY.Cache.Delete(XY.MD5(sql));
            return GetDatas<xy_useraccount>(sql);
        }

        public bool AddUserBankAccount(xy_useraccount m)
        {
            return Add(m) > 0;
        }

        public bool UpdateUserBankAccount(xy_useraccount m)
        {
            return Update(m) > 0;
        }

        /// <summary>
        /// The accounts whose Enable matches the status (1 or true: enabled; anything else: disabled).
        /// </summary>
        public IList<sp_InterfaceManager> FindBankAccount(string status)
        {
            int enable = status == "1" || (status ?? "").ToLower() == "true" ? 1 : 0;
            string sql = "select * from xy_useraccount where [Enable]=" + enable + " order by ID desc";
            XY.Cache.Delete(XY.MD5(sql));
            return GetDatas<sp_InterfaceManager>(sql);
        }
    }
}
