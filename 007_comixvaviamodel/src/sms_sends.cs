/*
 * Represents one outgoing SMS entry as a serializable IModelContext type. Each property only reads
 * or writes its backing field, so nothing here links hId to a record, formats the phone number or
 * moves the status along.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 短信发送列表
    /// </summary>
    [Serializable]
    public partial class sms_sends : IModelContext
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
        /// 短信记录id
        /// </summary>
        public int hId
        {
            get { return this._hId; }
            set { this._hId = value; }
        }
        /// <summary>
        /// 用户手机号
        /// </summary>
        public string phonenumber
        {
            get { return this._phonenumber; }
            set { this._phonenumber = value; }
        }
        /// <summary>
        /// 短信息
        /// </summary>
        public string messager
        {
            get { return this._messager; }
            set { this._messager = value; }
        }
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime sendTime
        {
            get { return this._sendTime; }
            set { this._sendTime = value; }
        }
        /// <summary>
        /// 发送状态
        /// </summary>
        public string steta
        {
            // Status is a free string rather than a number, so any text is accepted and readers
            // must match the exact strings that writers used.
            get { return this._steta; }
            set { this._steta = value; }
        }

    }
}
