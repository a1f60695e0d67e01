/*
 * Records one exchange entry as serializable pass-through properties: a product name, a quantity,
 * a time, a user id and two integer score amounts.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 用户兑换记录表
    /// </summary>
    [Serializable]
    public partial class xy_notes : IModelContext
    {

        /// <summary>
        /// 自增ID
        /// </summary>
        public int ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }
        /// <summary>
        /// 兑换的商品名称
        /// </summary>
        public string pName
        {
            // The product is recorded by name, not by xy_product.ID, so renaming a product does
            // not change past entries.
            get { return this._pName; }
            set { this._pName = value; }
        }
        /// <summary>
        /// 兑换的商品数量
        /// </summary>
        public int pNumber
        {
            get { return this._pNumber; }
            set { this._pNumber = value; }
        }
        /// <summary>
        /// 兑换时间
        /// </summary>
        public DateTime time
        {
            get { return this._time; }
            set { this._time = value; }
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int uID
        {
            get { return this._uID; }
            set { this._uID = value; }
        }
        /// <summary>
        /// 扣除积分
        /// </summary>
        public int scoredown
        {
            // scoredown and score are independent ints, and nothing computes one from the other or
            // from pNumber. For example, 3 items at 100 each do not yield 300 unless a caller
            // assigns it.
            get { return this._scoredown; }
            set { this._scoredown = value; }
        }
        /// <summary>
        /// 获取积分
        /// </summary>
        public int score
        {
            get { return this._score; }
            set { this._score = value; }
        }

    }
}
