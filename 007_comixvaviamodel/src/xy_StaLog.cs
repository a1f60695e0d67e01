/*
 * Records one amount entry for a user as serializable pass-through properties. It holds a current
 * amount and a consumed amount as decimals, plus time, type and remark strings.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 统计表
    /// </summary>
    [Serializable]
  public partial class xy_StaLog:IModelContext
    {
        /// <summary>
        /// The lowercase id and userid are ordinary int pass-through properties like the rest.
        /// </summary>
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public int userid
        {
            get { return this._userid; }
            set { this._userid = value; }
        }
        /// <summary>
        /// 当时金额
        /// </summary>
        public decimal StaMoney_Now
        {
            // The two amounts are independent, so assigning StaMoney_XH = 30 does not change
            // StaMoney_Now.
            get { return this._StaMoney_Now; }
            set { this._StaMoney_Now = value; }
        }
        /// <summary>
        /// 消耗金额
        /// </summary>
        public decimal StaMoney_XH
        {
            get { return this._StaMoney_XH; }
            set { this._StaMoney_XH = value; }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime datetime
        {
            get { return this._datetime; }
            set { this._datetime = value; }
        }
      /// <summary>
      /// 类型
      /// </summary>
        public string Type
        {
            // Type is a free string, so callers must agree on exact spellings when filtering.
            get { return this._Type; }
            set { this._Type = value; }
        }
      /// <summary>
      /// 备注
      /// </summary>
        public string beizhu
        {
            get { return this._beizhu; }
            set { this._beizhu = value; }
        }
    }
}
