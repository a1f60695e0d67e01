/*
 * User bank-account operations over database.BankAccount. SaveBankAccount chooses insert or update
 * from the id argument and maps the data layer's boolean to "200" or a retry message. The two
 * readers forward their arguments straight to the data layer.
 */
using System;
using System.Collections.Generic;
using com.ixvavia.database;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Account
{
    /// <summary>
    /// 用户银行账户处理操作
    /// </summary>
    public class Bank
    {
        database.BankAccount _account = new database.BankAccount();

        /// <param name="uid">用户编号</param>
        /// <returns>用户银行账户信息</returns>
        public IList<xy_useraccount> GetUserBankAccount(int uid)
        {
            return _account.GetUserBankAccount(uid);
        }

        /// <summary>
        /// 保存新的银行账户信息
        /// </summary>
        /// <param name="uid">用户编号</param>
        /// <param name="name">用户银行姓名</param>
        /// <param name="banktype">用户针对银行账户</param>
        /// <param name="account">用户银行账户号码</param>
        /// <param name="id">用户银行账户号码对应的银行账户ID</param>
        /// <returns>成功</returns>
        public string SaveBankAccount(int uid, string name, string banktype, string account, int id)
        {
            bool result;

            // An id below 1 (zero or negative) means a new account. Any positive id updates that
            // row with the given values.
            if (id < 1)
            {
                xy_useraccount model = new xy_useraccount
                {
                    Account = account,
                    RealName = name,
                    Ts = XY.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"), "0001-01-01"),
                    Enable = true,
                    UsePeople = banktype,
                    Users = XY.ToInt(uid)
                };
                result = _account.AddUserBankAccount(model);
            }
            else
            {
                xy_useraccount model = new xy_useraccount
                {
                    Account = account,
                    RealName = name,
                    Ts = DateTime.Now,
                    Enable = true,
                    UsePeople = banktype,
                    Users = XY.ToInt(uid),
                    ID = id
                };
                result = _account.UpdateUserBankAccount(model);
            }

            if (result == false)
                return "添加失败,请重试！";
            else
                return "200";
        }

        /// <summary>
        /// 查询用户银行账户
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public IList<sp_InterfaceManager> GetBankAccount(string status)
        {
            
            return _account.FindBankAccount(status);
        }
      
    }
}
