/*
 * Carries one withdrawal-request entry: the requesting user by numeric ID and by account string,
 * the requested amount, the bank details entered and an audit flag. Every property is a direct
 * get/set over its field, so nothing ties UserID to Account or limits the amount.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【tg_SpreadUserDeil】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：后台提现明细<br/>
    ///		生成时间：2012-11-17 12:45:01<br/>
    /// </remarks>
    [System.Serializable]
    public class tg_SpreadUserDeil : IModelContext
    {
        #region	模型安全代码
        int _iD;
        /// <summary>
        /// The numeric user ID and the Account string are stored separately; changing one leaves
        /// the other as it was.
        /// </summary>
        int _UserID;
        string _Account;
        /// <summary>
        /// A decimal that defaults to 0; negative or zero amounts are stored as given.
        /// </summary>
        decimal _ApplyMoney;
        string _D_Bank;
        string _D_Account;
        string _D_UserName;
        /// <summary>
        /// An int rather than a bool, so values other than the documented 0 and 1 can be stored; a
        /// new instance reads 0.
        /// </summary>
        int _IsSH;
        /// <summary>
        /// 构造函数
        /// </summary>
        public tg_SpreadUserDeil()
        {
        }
        /// <summary>
        /// 编号Id
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 申请用户账户
        /// </summary>
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        /// <summary>
        /// 申请用户账户
        /// </summary>
        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        /// <summary>
        /// 申请金额
        /// </summary>
        public decimal ApplyMoney
        {
            get { return _ApplyMoney; }
            set { _ApplyMoney = value; }
        }

        /// <summary>
        /// 所填开银行
        /// </summary>
        public string D_Bank
        {
            get { return _D_Bank; }
            set { _D_Bank = value; }
        }

        /// <summary>
        /// 所填银行账户
        /// </summary>
        public string D_Account
        {
            get { return _D_Account; }
            set { _D_Account = value; }
        }

        /// <summary>
        /// 所填银行账户姓名
        /// </summary>
        public string D_UserName
        {
            get { return _D_UserName; }
            set { _D_UserName = value; }
        }

        /// <summary>
        /// 是否已审核（1为已审核，0为未审核）
        /// </summary>
        public int IsSH
        {
            get { return _IsSH; }
            set { _IsSH = value; }
        }
        #endregion
    }
}
