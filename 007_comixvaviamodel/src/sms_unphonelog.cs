/*
 * Tracks per-user SMS sending state as serializable pass-through properties that enforce nothing:
 * a counter, a phone string, the last code sent and the time it was sent.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 短信发送记录
    /// </summary>
    [Serializable]
    public partial class sms_unphonelog : IModelContext
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }
        /// <summary>
        /// Uid
        /// </summary>
        public int Uid
        {
            get { return this._uID; }
            set { this._uID = value; }
        }
        /// <summary>
        /// 发送次数
        /// </summary>
        public int SendCount
        {
            // Nothing here increments, caps or resets the count. A caller that wants to change it
            // must assign the new total, for example 2 becomes 3.
            get { return this._SendCount; }
            set { this._SendCount = value; }
        }
        /// <summary>
        /// 手机
        /// </summary>
        public string Phone
        {
            get { return this._Phone; }
            set { this._Phone = value; }
        }
        /// <summary>
        /// 上次发送码
        /// </summary>
        public string SendCode
        {
            // The code is kept as a string, so leading zeros, as in "0427", survive.
            get { return this._SendCode; }
            set { this._SendCode = value; }
        }
        /// <summary>
        /// 上次发送时间
        /// </summary>
        public DateTime LastSendTime
        {
            get { return this._LastSendTime; }
            set { this._LastSendTime = value; }
        }

    }
}
