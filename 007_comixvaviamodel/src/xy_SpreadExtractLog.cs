/*
 * Logs one withdrawal review entry as serializable pass-through properties. It links to a
 * withdrawal by ExtractId and keeps a message, a decimal amount and a time.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 推广员推广提现记录日志
    /// </summary>
    [Serializable]
    public partial class xy_SpreadExtractLog : IModelContext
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
        /// 提现Id
        /// </summary>
        public int ExtractId
        {
            // A plain int with no existence check, so 0, or an id with no matching withdrawal, is
            // stored as given.
            get { return this._extractId; }
            set { this._extractId = value; }
        }
        /// <summary>
        /// 审核说明
        /// </summary>
        public string Message
        {
            get { return this._message; }
            set { this._message = value; }
        }
        /// <summary>
        /// 提现的总量
        /// </summary>
        public decimal Money
        {
            // A decimal, so amounts like 99.99 are kept exactly.
            get { return this._money; }
            set { this._money = value; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime AddTime
        {
            get { return this._addTime; }
            set { this._addTime = value; }
        }

    }
}
