/*
 * Holds a member's exchange-ratio record as serializable pass-through properties. It contains ids,
 * name and account strings, one decimal ratio, a time and an integer review state. Unlike
 * tg_Recharge_Bl, it carries a single ratio and no JI property.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 充值兑换比例表
    /// </summary>
    [Serializable]
    public partial class xy_Recharge_Bl : IModelContext
    {
       /// <summary>
       /// ID
       /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 会员ID
        /// </summary>
        public int UserID
        {
            // UserID is an int while username and Account are strings, and nothing checks that
            // they refer to the same member.
            get { return this._UserID; }
            set { this._UserID = value; }
        }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string username
        {
            get { return this._username; }
            set { this._username = value; }
        }
        /// <summary>
        /// 帐号
        /// </summary>
        public string Account
        {
            get { return this._Account; }
            set { this._Account = value; }
        }
        /// <summary>
        /// 兑换比例
        /// </summary>
        public decimal fcbl
        {
            // A decimal keeps a ratio such as 1.25 exact, so 200 * 1.25 yields exactly 250.
            get { return this._fcbl; }
            set { this._fcbl = value; }
        }
        /// <summary>
        /// 兑换时间
        /// </summary>
        public DateTime datetime
        {
            get { return this._datetime; }
            set { this._datetime = value; }
        }
        /// <summary>
        /// 审核状态（0未审核1以审核2拒绝）
        /// </summary>
        public int State
        {
            // Any int is accepted and stored; the commented states are not enforced.
            get { return this._State; }
            set { this._State = value; }
        }

    }
}
