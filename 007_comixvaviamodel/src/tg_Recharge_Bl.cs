/*
 * Holds a per-member ratio record as serializable properties that pass values straight through to
 * their backing fields. It contains integer ids, name and account strings, two decimal ratios, a
 * timestamp and an integer review state.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 充值比例表
    /// </summary>
    [Serializable]
    public partial class tg_Recharge_Bl : IModelContext
    {

        /// <summary>
        /// Reads and writes _jI with no check, like every other property in this type.
        /// </summary>
        public int JI
        {
            get { return this._jI; }
            set { this._jI = value; }
        }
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
        /// 推广员充值比例//用户
        /// </summary>
        public decimal fcbler
        {
            // Both ratios are decimal, so base-10 values like 0.05 are stored exactly and 100 *
            // 0.05 gives exactly 5. Nothing here keeps them within a range.
            get { return this._fcbler; }
            set { this._fcbler = value; }
        }
        /// <summary>
        /// 推广员充值返利比例
        /// </summary>
        public decimal fcbl
        {
            get { return this._fcbl; }
            set { this._fcbl = value; }
        }
        /// <summary>
        /// 返利时间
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
            // Any int is accepted. The commented states are not enforced, so a stray 3 is stored
            // as 3.
            get { return this._State; }
            set { this._State = value; }
        }

    }
}
