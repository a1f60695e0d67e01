/*
 * Holds one promoter account record with the same properties as tg_SpreadUser except yiji_id. It
 * contains identity and contact strings, a decimal level and money totals, a creation time and an
 * extra decimal amount. Each value is stored and returned unchanged, and runtime serialization
 * copies the backing fields.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 推广员账号和收支情况记录表|v
    /// </summary>
    [Serializable]
    public partial class xy_SpreadUser : IModelContext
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
        /// 推广员ID/user
        /// </summary>
        public string Spread_ID
        {
            // Spread_ID is a string while xy_Spread_Admin.SpreadID is an int, so matching them
            // needs a conversion, for example "57" to 57.
            get { return this._Spread_ID; }
            set { this._Spread_ID = value; }
        }
        /// <summary>
        /// 推广员UserName
        /// </summary>
        public string UserName
        {
            get { return this._UserName; }
            set { this._UserName = value; }
        }

        /// <summary>
        /// 推广级别
        /// </summary>
        public decimal SPro
        {
            // A decimal that accepts fractional values such as 2.5 unchanged; nothing rounds or
            // bounds it.
            get { return this._SPro; }
            set { this._SPro = value; }
        }
        /// <summary>
        /// 推广收入积分
        /// </summary>
        public decimal Sur_Money
        {
            // Sur_Money, Cash_Money and SQ_Cash_Money are independent fields. Raising Sur_Money
            // from 100 to 150 leaves the other two as they were.
            get { return this._Sur_Money; }
            set { this._Sur_Money = value; }
        }
        /// <summary>
        /// 提现总额(已提款)
        /// </summary>
        public decimal Cash_Money
        {
            get { return this._Cash_Money; }
            set { this._Cash_Money = value; }
        }
        /// <summary>
        /// 上级的UserName,
        /// </summary>
        public string U_Card
        {
            // The parent is referenced by a string with no existence check.
            get { return this._U_Card; }
            set { this._U_Card = value; }
        }
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return this._Phone; }
            set { this._Phone = value; }
        }
        /// <summary>
        /// QQ
        /// </summary>
        public string QQ
        {
            get { return this._QQ; }
            set { this._QQ = value; }
        }
        /// <summary>
        /// 电子邮件
        /// </summary>
        public string Email
        {
            get { return this._Email; }
            set { this._Email = value; }
        }
        /// <summary>
        /// 银行名称
        /// </summary>
        public string D_Bank
        {
            get { return this._D_Bank; }
            set { this._D_Bank = value; }
        }
        /// <summary>
        /// 银行账号
        /// </summary>
        public string D_Account
        {
            // The bank fields are free strings, so account numbers keep their leading zeros
            // because no numeric conversion happens.
            get { return this._D_Account; }
            set { this._D_Account = value; }
        }
        /// <summary>
        ///银行真实姓名
        /// </summary>
        public string D_UserName
        {
            get { return this._D_UserName; }
            set { this._D_UserName = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime datetime
        {
            // The creation time is assigned by callers; no clock is read here.
            get { return this._datetime; }
            set { this._datetime = value; }
        }

        /// <summary>
        /// Has its own field and changes only by direct assignment.
        /// </summary>
        public decimal SQ_Cash_Money
        {
            get { return this._SQ_Cash_Money; }
            set { this._SQ_Cash_Money = value; }
        }
    }
}
